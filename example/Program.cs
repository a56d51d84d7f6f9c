/*
 * Drives the game scripts from the console, in place of the engine host. The static constructor
 * registers the two scene builders with the scene manager. Main loads the menu and then feeds each
 * input line to Run until the game quits or input ends. Run either presses a named button or holds
 * axis and button input for a number of frames, then reports the scene's state through Status. The
 * builders create a scene's objects, wire the scripts' fields, and refill the shared button list
 * and the menu, flow, far and near references that Run and Status read.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Does the engine host's part: builds the menu (scene 0) and the level (scene 1) from the scripts,
/// reads typed commands, runs frames and prints what happened.
/// </summary>
public static class Program
{
    /// <summary>
    /// Holds the buttons of the loaded scene only. Each builder clears it first, so if a clicked
    /// button is gone from the list afterwards, the click loaded another scene.
    /// </summary>
    static List<Button> buttons = new List<Button>();
    /// <summary>
    /// Set only while the menu scene is loaded and null in the level, which is how Status tells the
    /// two scenes apart.
    /// </summary>
    static menuScript menu;
    static PauseAndRespawn flow;
    /// <summary>
    /// Background layers kept by BuildLevel so Status can print their x positions.
    /// </summary>
    static Transform far, near;

    static Program()
    {
        // Scene loads call these through SceneManager at the end of the frame that asked for them:
        // index 0 builds the menu and index 1 the level.
        SceneManager.builders[0] = BuildMenu;
        SceneManager.builders[1] = BuildLevel;
    }

    public static void Main()
    {
        Load(0);
        string line;
        // Stops when a script has called Application.Quit or when standard input ends and ReadLine
        // returns null. A quit reached during a command still lets that command's status print
        // first.
        while (!Application.quitting && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine(Run(line));
        }
        Console.WriteLine("quit");
    }

    /// <summary>
    /// Loads a scene and runs the frame that starts its scripts.
    /// </summary>
    public static void Load(int index)
    {
        // Clears held input first, so no press from a previous command is down in the loading
        // frames.
        Input.Hold(0, 0, false, false, new Vector3(0, 0, 0));
        SceneManager.LoadScene(index);
        // The first frame ends by clearing the old scene and running the new builder. The second
        // sends Start to the new scripts before their first FixedUpdate and Update, so each Load
        // advances Time.time by 0.04 at timeScale 1.
        Application.RunFrame();
        Application.RunFrame();
    }

    /// <summary>
    /// Runs one command: "N [Horizontal=v] [Vertical=v] [Pause] [Mouse0=x,y]" or "click NAME".
    /// </summary>
    public static string Run(string line)
    {
        // Splitting drops repeated spaces. An empty line leaves no words, and words[0] then throws
        // IndexOutOfRangeException, which the catch below turns into the cannot-read reply.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        int frames;
        float horizontal = 0, vertical = 0;
        bool pause = false, mouse = false;
        Vector3 at = new Vector3(0, 0, 0);
        try
        {
            if (words[0] == "click" && words.Length == 2)
            {
                // Takes the first button of that name that can be pressed now. The level has
                // several buttons named Retry, Menu or Quit, but hidden menus are inactive, so
                // while one menu is shown only its button matches.
                Button button = buttons.FirstOrDefault(b => b.gameObject.name == words[1] && Pressable(b));
                if (button == null)
                {
                    return "nothing pressed: no " + words[1] + " button can be pressed; " + Status();
                }
                // The handler runs outside any frame, and one frame follows so scripts react to
                // it. A scene load it requests happens at the end of that frame.
                button.onClick();
                Application.RunFrame();
                if (!buttons.Contains(button))
                {
                    // A scene was loaded: its scripts start before the next command, as the engine's do before any input.
                    Application.RunFrame();
                }
                return Status();
            }
            // A frame count that overflows int throws OverflowException and is caught. A zero or
            // negative count runs no frames and only reports.
            frames = int.Parse(words[0], CultureInfo.InvariantCulture);
            foreach (string[] pair in words.Skip(1).Select(word => word.Split('=')))
            {
                if (pair[0] == "Horizontal" && pair.Length == 2)
                {
                    // Values outside the stick range are clamped: Horizontal=3 holds 1, while
                    // Horizontal=-0.5 holds -0.5.
                    horizontal = Mathf.Clamp(Number(pair[1]), -1, 1);
                }
                else if (pair[0] == "Vertical" && pair.Length == 2)
                {
                    vertical = Mathf.Clamp(Number(pair[1]), -1, 1);
                }
                else if (pair[0] == "Pause" && pair.Length == 1)
                {
                    pause = true;
                }
                else if (pair[0] == "Mouse0" && pair.Length == 2 && pair[1].Split(',').Length == 2)
                {
                    mouse = true;
                    // Mouse0 takes a screen point in pixels. The stub camera maps pixels to world
                    // units at 60 per unit around the screen centre (400,300), so Mouse0=460,300
                    // lands one unit right of the camera.
                    at = new Vector3(Number(pair[1].Split(',')[0]), Number(pair[1].Split(',')[1]), 0);
                }
                else
                {
                    // Any other word, a Pause with a value, or an axis or Mouse0 without one
                    // rejects the whole line before any input is held or any frame run.
                    throw new FormatException();
                }
            }
        }
        catch (Exception e) when (e is FormatException || e is OverflowException || e is IndexOutOfRangeException)
        {
            return "cannot read: " + line;
        }
        // Held values stay for all the frames, but Pause and Mouse0 count as pressed only in the
        // first, so "5 Pause" gives one Pause press, not five.
        Input.Hold(horizontal, vertical, pause, mouse, at);
        // Stops early once a script has asked to quit, so no further frames run after
        // Application.Quit.
        for (int i = 0; i < frames && !Application.quitting; i++)
        {
            Application.RunFrame();
        }
        return Status();
    }

    public static string Status()
    {
        if (menu != null)
        {
            // In the menu scene only the quit dialog's Canvas and the Start and Exit buttons'
            // enabled flags are reported.
            return "menu: quit dialog " + OnOff(menu.quitMenu.enabled) + ", Start " + OnOff(menu.startText.enabled) + ", Exit " + OnOff(menu.exitText.enabled);
        }
        // Tag lookups find only active objects, so the inactive prefabs for bullets, fish and
        // waves are never counted, only their live copies.
        Transform player = GameObject.FindGameObjectWithTag("Player").transform;
        GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
        // Names each active menu, joined with "+" when more than one is shown (for example
        // "pause+death"); "none" is printed below when none is active.
        string shown = string.Join("+", new[] { ("pause", flow.pauseMenu), ("death", flow.deathScreen), ("goal", flow.goalMenu) }.Where(m => m.Item2.activeSelf).Select(m => m.Item1));
        return "t=" + Number(Time.time) + " player=" + Point(player.position) + " cam=" + Point(Camera.main.transform.position)
            + " bg=(" + Number(far.position.x) + "," + Number(near.position.x) + ") grip=" + OnOff(player.GetComponent<FixedJoint2D>().enabled)
            + " shells=" + GameObject.FindGameObjectWithTag("ShellCounter").GetComponent<Text>().text + " checkpoint=" + flow.currentCheckPoint
            + " pickups=" + GameObject.FindGameObjectsWithTag("Pickup").Length + " bullets=" + GameObject.FindGameObjectsWithTag("Bullet").Length
            + " waves=" + GameObject.FindGameObjectsWithTag("Wave").Length + " enemies=" + enemies.Length
            + string.Concat(enemies.Select(enemy => " " + Point(enemy.transform.position)))
            + " menu=" + (shown == "" ? "none" : shown) + " timeScale=" + Number(Time.timeScale);
    }

    /// <summary>
    /// A disabled Canvas on the button or any ancestor blocks it, as does the button being disabled
    /// or inactive in the hierarchy. The quit dialog's Yes and No hang under its Canvas, while the
    /// level menus' buttons follow their menu's active flag instead.
    /// </summary>
    static bool Pressable(Button button)
    {
        for (Transform t = button.transform; t != null; t = t.parent)
        {
            Canvas canvas = t.GetComponent<Canvas>();
            if (canvas != null && !canvas.enabled)
            {
                return false;
            }
        }
        return button.enabled && button.gameObject.activeInHierarchy;
    }

    static float Number(string text)
    {
        // Invariant culture makes "0.5" parse the same under any system locale, and
        // NumberStyles.Float also accepts a sign and an exponent, as in "5e-1".
        return float.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture);
    }

    static string Number(float value)
    {
        // Two decimals with a dot, so 3.14159 prints as 3.14 and -0.5 as -0.50.
        return value.ToString("0.00", CultureInfo.InvariantCulture);
    }

    static string Point(Vector3 at)
    {
        return "(" + Number(at.x) + "," + Number(at.y) + ")";
    }

    static string OnOff(bool on)
    {
        return on ? "on" : "off";
    }

    static void BuildMenu()
    {
        buttons.Clear();
        // Each builder drops the other scene's reference: flow is null in the menu and menu is
        // null in the level.
        flow = null;
        menu = Make("Menu", 0, 0, null).AddComponent<menuScript>();
        menu.startText = AddButton("Start", null, menu.StartLevel);
        menu.exitText = AddButton("Exit", null, menu.ExitPress);
        GameObject quitMenu = Make("QuitMenu", 0, 0, null);
        menu.quitMenu = quitMenu.AddComponent<Canvas>();
        AddButton("Yes", quitMenu.transform, menu.ExitGame);
        AddButton("No", quitMenu.transform, menu.NoPress);
    }

    static void BuildLevel()
    {
        buttons.Clear();
        menu = null;
        GameObject ground = Make("Ground", 10, -1, null);
        // Layer 8 matches the mask 1 << 8 given to CrabMove below, so ground checks find this box
        // and not the other objects, which stay on layer 0.
        ground.layer = 8;
        // Centred at (10,-1) and 40 by 1, the box's top edge is at y = -0.5 and it runs from x =
        // -10 to 30.
        Box(ground, 40, 1);

        GameObject player = Make("Player", 0, 0, null);
        player.tag = "Player";
        player.AddComponent<Rigidbody2D>();
        Box(player, 0.5f, 0.5f);
        // Starts disabled. When enabled in the stub physics, this joint on the player pins the
        // player and the crab below it in place.
        player.AddComponent<FixedJoint2D>().enabled = false;
        player.AddComponent<AudioSource>();
        // The crab is the player's child, so the stub physics moves the player, the top of the
        // hierarchy, by the crab's velocity, and the crab follows at its offset.
        GameObject crab = Make("Crab", 0, 0, player.transform);
        crab.tag = "Player2";
        // Drag 2 scales velocity by 1 - 2 × 0.02 = 0.96 on each physics step at timeScale 1.
        crab.AddComponent<Rigidbody2D>().drag = 2;
        Box(crab, 1, 1);
        crab.AddComponent<Animator>();
        crab.AddComponent<AudioSource>();
        CrabMove move = crab.AddComponent<CrabMove>();
        move.accel = 20;
        move.swimAccel = 8;
        move.swimAnimSpeed = 1;
        move.maxSpeed = 4;
        move.jumpForce = 300;
        move.groundCheckRadius = 0.1f;
        move.shotCooldown = 0.5f;
        move.bulletSpeed = 10;
        move.ground = 1 << 8;
        move.right = Make("Right", 1, 0, crab.transform).transform;
        // The feet sit at the crab's bottom corners, 0.4 left and right and 0.5 down. At the start
        // a foot's y of -0.5 equals the ground's top edge, so with radius 0.1 the crab begins on
        // the ground.
        move.groundCheckTransforms = new[] { Make("FootLeft", -0.4f, -0.5f, crab.transform).transform, Make("FootRight", 0.4f, -0.5f, crab.transform).transform };
        // An inactive prefab runs no scripts, takes part in no overlaps and is invisible to tag
        // searches until Instantiate copies it.
        move.bullet = Prefab("Bullet", 0.2f);
        move.bullet.tag = "Bullet";
        move.bullet.AddComponent<Rigidbody2D>();
        move.bullet.AddComponent<BulletScript>().duration = 1;

        // Box returns the collider, so the chain reaches back to its object to add the script.
        Box(Make("Spikes", -5, 0, null), 1, 1).gameObject.AddComponent<KillTrigger>();
        foreach (float x in new float[] { 3, 5 })
        {
            Box(Make("Shell", x, 0, null), 0.5f, 0.5f).gameObject.AddComponent<Collectibles>().bob = 0.005f;
        }
        GameObject pickup = Make("Pickup", 4, 0, null);
        pickup.tag = "Pickup";
        Box(pickup, 0.5f, 0.5f).gameObject.AddComponent<Pickup>();
        GameObject checkPoint = Make("CheckPoint", 8, 0, null);
        Box(checkPoint, 1, 1).gameObject.AddComponent<CheckPoint>();
        Make("Door", 8, 0, checkPoint.transform).AddComponent<Animator>();
        Box(Make("Goal", 14, 0, null), 1, 1).gameObject.AddComponent<Goal>();

        GameObject cam = Make("Main Camera", 0, 0, null);
        // Tagged MainCamera and given a Camera so that Camera.main finds it; Status reads the
        // camera position from there.
        cam.tag = "MainCamera";
        cam.transform.position = new Vector3(0, 0, -10);
        cam.AddComponent<Camera>();
        CrabCam follow = cam.AddComponent<CrabCam>();
        follow.margin = new Vector2(1, 1);
        follow.smooth = new Vector2(3, 3);
        follow.adjust = new Vector2(0, 1);
        follow.useConstraints = true;
        follow.minPos = new Vector2(-3.3f, 0);
        follow.maxPos = new Vector2(23.3f, 5);
        Parallax parallax = Make("Background", 0, 0, null).AddComponent<Parallax>();
        far = Make("Far", 0, 0, null).transform;
        near = Make("Near", 0, 0, null).transform;
        parallax.backGround = new[] { far, near };
        parallax.parallaxScale = new[] { 0.8f, 0.4f };

        // As a child of the camera, the spawner keeps its offset and moves with it.
        FishSpawner spawner = Make("FishSpawner", 0, 0, cam.transform).AddComponent<FishSpawner>();
        spawner.xDist = 7;
        spawner.yDist = 5;
        spawner.spawnTime = 3;
        spawner.fish = new[] { Prefab("Squipt", 1), Prefab("WolfFish", 1) };
        // Only Squipt gets a SpriteRenderer; WolfFish has none.
        spawner.fish[0].AddComponent<SpriteRenderer>();
        Squipt squipt = spawner.fish[0].AddComponent<Squipt>();
        WolfFish wolfFish = spawner.fish[1].AddComponent<WolfFish>();
        squipt.speed = wolfFish.speed = 2;
        squipt.deathTime = wolfFish.deathTime = 1;
        squipt.floatSpeed = wolfFish.floatSpeed = 0.05f;
        foreach (GameObject fish in spawner.fish)
        {
            fish.tag = "Enemy";
            fish.AddComponent<Animator>();
            fish.AddComponent<AudioSource>();
        }
        WaveSystem waves = Make("WaveSystem", 0, 0, null).AddComponent<WaveSystem>();
        waves.intervalBase = 3;
        waves.intervalVar = 1;
        waves.spawnDistance = 10;
        waves.wave = Prefab("Wave", 1);
        waves.wave.tag = "Wave";
        Wave wave = waves.wave.AddComponent<Wave>();
        wave.speed = 0.1f;
        wave.deSpawn = -10;

        GameObject counter = Make("ShellCounter", 0, 0, null);
        counter.tag = "ShellCounter";
        // Starts at "X 0"; Status prints this text as the shell count.
        counter.AddComponent<Text>().text = "X 0";
        GameObject respawn = Make("PauseAndRespawn", 0, 0, null);
        respawn.tag = "Respawn";
        flow = respawn.AddComponent<PauseAndRespawn>();
        // Two respawn points: StartPoint at (0,0) and the checkpoint at (8,0).
        flow.checkPoints = new[] { Make("StartPoint", 0, 0, null).transform, checkPoint.transform };
        flow.wSystem = waves;
        move.death = flow;
        // Each menu is built inactive with its buttons wired to PauseAndRespawn methods; the Menu
        // entries pass 0, the menu scene's build index, to ChangeScene.
        flow.deathScreen = Menu("DeathScreen", ("Retry", flow.Retry), ("Menu", () => flow.ChangeScene(0)), ("Quit", flow.Quit));
        flow.pauseMenu = Menu("PauseMenu", ("Resume", flow.DeactivatePauseMenu), ("Retry", flow.Retry), ("Quit", flow.Quit));
        flow.goalMenu = Menu("GoalMenu", ("Menu", () => flow.ChangeScene(0)), ("Quit", flow.Quit));
    }

    static GameObject Make(string name, float x, float y, Transform parent)
    {
        GameObject obj = new GameObject(name);
        // The parent is set before the position because the stub Transform stores the offset from
        // the parent, which makes (x, y) a world position here.
        obj.transform.parent = parent;
        obj.transform.position = new Vector3(x, y, 0);
        return obj;
    }

    static Collider2D Box(GameObject obj, float width, float height)
    {
        Collider2D box = obj.AddComponent<Collider2D>();
        box.size = new Vector2(width, height);
        return box;
    }

    /// <summary>
    /// An inactive object with a square box, kept for Instantiate.
    /// </summary>
    static GameObject Prefab(string name, float size)
    {
        // Built at the origin and deactivated. Instantiate activates and places the copy, so the
        // prefab itself never runs or collides.
        GameObject prefab = Box(Make(name, 0, 0, null), size, size).gameObject;
        prefab.SetActive(false);
        return prefab;
    }

    static Button AddButton(string name, Transform parent, Action press)
    {
        Button button = Make(name, 0, 0, parent).AddComponent<Button>();
        button.onClick = press;
        // Registered so the click command in Run can find it by object name.
        buttons.Add(button);
        return button;
    }

    static GameObject Menu(string name, params (string, Action)[] entries)
    {
        GameObject canvas = Make(name, 0, 0, null);
        canvas.AddComponent<Canvas>();
        foreach ((string label, Action press) in entries)
        {
            AddButton(label, canvas.transform, press);
        }
        // Deactivated after its buttons are added, so they stay unpressable and the menu stays out
        // of Status until a script activates it.
        canvas.SetActive(false);
        return canvas;
    }
}
