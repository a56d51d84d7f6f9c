/*
 * Drives the game end to end: Scene resets shared statics and loads scene 0, the menu, or scene 1,
 * the level, through Program.Load, then each test feeds Program.Run commands and asserts on the
 * scripts' objects, components and tags. Commands are a leading number with held inputs such as
 * Horizontal=1, Mouse0=x,y or Pause, or click followed by a button label, and Run also returns a
 * text reply.
 */
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the example's own scenes through its commands and reads the scripts' objects.
/// </summary>
public class GameTests
{
    /// <summary>
    /// Set by Scene: the Player-tagged crab in scene 1, null in the menu scene.
    /// </summary>
    static Transform player;

    static void Scene(int index)
    {
        // Death, goal and pause screens leave timeScale at 0 and shell pickups raise shells, so
        // each load starts from reset values.
        Time.timeScale = 1;
        Collectibles.shells = 0;
        Application.quitting = false;
        Program.Load(index);
        player = index == 1 ? GameObject.FindGameObjectWithTag("Player").transform : null;
    }

    static T Find<T>() where T : Component
    {
        return UnityEngine.Object.FindObjectOfType<T>();
    }

    static GameObject[] Tagged(string tag)
    {
        return GameObject.FindGameObjectsWithTag(tag);
    }

    static GameObject Spawn(int fish, float x)
    {
        // Clones prefab number fish from the spawner's array at (x, 0, 0), unrotated, so scene 1
        // must already be loaded.
        return UnityEngine.Object.Instantiate(Find<FishSpawner>().fish[fish], new Vector3(x, 0, 0), Quaternion.identity);
    }

    /// <summary>
    /// While the quit dialog is open, Start gives a reply beginning with nothing pressed; No hides
    /// the dialog and shows both texts again.
    /// </summary>
    [Fact]
    public void QuitDialogOpensClosesAndBlocksStart()
    {
        Scene(0);
        menuScript menu = Find<menuScript>();
        Program.Run("click Exit");
        Assert.True(menu.quitMenu.enabled);
        Assert.StartsWith("nothing pressed", Program.Run("click Start"));
        Program.Run("click No");
        Assert.False(menu.quitMenu.enabled);
        Assert.True(menu.startText.enabled && menu.exitText.enabled);
    }

    [Fact]
    public void StartLoadsTheLevel()
    {
        Scene(0);
        Program.Run("click Start");
        Assert.NotNull(Find<CrabMove>());
    }

    [Fact]
    public void YesQuits()
    {
        Scene(0);
        Program.Run("click Exit");
        Program.Run("click Yes");
        Assert.True(Application.quitting);
    }

    /// <summary>
    /// Thirty steps right move the crab past 0.5 and leave y at exactly 0.
    /// </summary>
    [Fact]
    public void Walking()
    {
        Scene(1);
        Program.Run("30 Horizontal=1");
        Assert.True(player.position.x > 0.5f);
        Assert.Equal(0, player.position.y);
    }

    /// <summary>
    /// Five steps of Vertical=1 lift the crab above y = 0.3.
    /// </summary>
    [Fact]
    public void JumpLiftsOffTheGround()
    {
        Scene(1);
        Program.Run("5 Vertical=1");
        Assert.True(player.position.y > 0.3f);
    }

    /// <summary>
    /// After a jump and 30 idle steps, sideways input still moves the crab and sets the Animator's
    /// Speed to 1.
    /// </summary>
    [Fact]
    public void SwimmingAfterAJump()
    {
        Scene(1);
        Program.Run("5 Vertical=1");
        Program.Run("30");
        Program.Run("30 Horizontal=1");
        Assert.True(player.position.x > 0.3f);
        Assert.Equal(1, Find<CrabMove>().GetComponent<Animator>().GetFloat("Speed"));
    }

    /// <summary>
    /// Down on the ground enables the joint and Holding and keeps x at 0 despite Horizontal=1; one
    /// step without down releases it.
    /// </summary>
    [Fact]
    public void GripHoldsTheCrabUntilReleased()
    {
        Scene(1);
        Program.Run("10 Horizontal=1 Vertical=-1");
        Assert.True(player.GetComponent<FixedJoint2D>().enabled);
        Assert.Equal(0, player.position.x);
        Assert.True(Find<CrabMove>().GetComponent<Animator>().GetBool("Holding"));
        Program.Run("1");
        Assert.False(player.GetComponent<FixedJoint2D>().enabled);
    }

    /// <summary>
    /// From x = -10.2, one step of down must still grip.
    /// </summary>
    [Fact]
    public void SecondFootAloneCountsAsGround()
    {
        Scene(1);
        player.position = new Vector3(-10.2f, 0, 0);
        Program.Run("1 Vertical=-1");
        Assert.True(player.GetComponent<FixedJoint2D>().enabled);
    }

    /// <summary>
    /// Aiming at (460, 360) gives a velocity with equal positive x and y, 45 degrees, at speed 10;
    /// the bullet survives 46 steps and is gone by step 56.
    /// </summary>
    [Fact]
    public void ShotFliesTowardTheMouseAndDespawns()
    {
        Scene(1);
        Program.Run("1 Mouse0=460,360");
        Vector2 velocity = Tagged("Bullet").Single().GetComponent<Rigidbody2D>().velocity;
        Assert.True(velocity.x > 0);
        Assert.Equal(velocity.x, velocity.y, 4);
        Assert.Equal(10, velocity.magnitude, 2);
        Assert.True(player.GetComponent<AudioSource>().isPlaying);
        Program.Run("45");
        Assert.Single(Tagged("Bullet"));
        Program.Run("10");
        Assert.Empty(Tagged("Bullet"));
    }

    /// <summary>
    /// Clicks during the 10 steps after a shot add no bullet; a click after 20 more idle steps
    /// does.
    /// </summary>
    [Fact]
    public void ShotCooldown()
    {
        Scene(1);
        Program.Run("1 Mouse0=460,300");
        Program.Run("10 Mouse0=460,300");
        Assert.Single(Tagged("Bullet"));
        Program.Run("20");
        Program.Run("1 Mouse0=460,300");
        Assert.Equal(2, Tagged("Bullet").Length);
    }

    /// <summary>
    /// After 100 steps right the camera is past x = 1 but still behind the crab.
    /// </summary>
    [Fact]
    public void CameraFollowsThePlayer()
    {
        Scene(1);
        Program.Run("100 Horizontal=1");
        float x = Camera.main.transform.position.x;
        Assert.True(x > 1 && x < player.position.x);
    }

    /// <summary>
    /// The camera at y = 1 ignores a player at 0.5 but follows one at 2.5; a camera at x = -10 is
    /// set to -3.3 in one step.
    /// </summary>
    [Fact]
    public void CameraDeadZoneWithAdjustAndConstraints()
    {
        Scene(1);
        Transform cam = Camera.main.transform;
        cam.position = new Vector3(0, 1, -10);
        player.position = new Vector3(0, 0.5f, 0);
        Program.Run("1");
        Assert.Equal(1, cam.position.y);
        player.position = new Vector3(0, 2.5f, 0);
        Program.Run("1");
        Assert.True(cam.position.y > 1);
        cam.position = new Vector3(-10, 1, -10);
        Program.Run("1");
        Assert.Equal(-3.3f, cam.position.x);
    }

    /// <summary>
    /// Each layer's x equals the camera's x times 0.8 and 0.4, to three decimals.
    /// </summary>
    [Fact]
    public void ParallaxLayersMoveByTheirScale()
    {
        Scene(1);
        Program.Run("100 Horizontal=1");
        Transform[] layers = Find<Parallax>().backGround;
        Assert.Equal(Camera.main.transform.position.x * 0.8f, layers[0].position.x, 3);
        Assert.Equal(Camera.main.transform.position.x * 0.4f, layers[1].position.x, 3);
    }

    /// <summary>
    /// The first enemy lies on the edge of a 14 by 10 box around the spawner: one offset coordinate
    /// is ±7 or ±5, and neither goes beyond.
    /// </summary>
    [Fact]
    public void FishSpawnsOnTheSpawnBoxEdge()
    {
        Scene(1);
        while (Tagged("Enemy").Length == 0)
        {
            Program.Run("1");
        }
        Vector3 offset = Tagged("Enemy")[0].transform.position - Find<FishSpawner>().transform.position;
        Assert.True(Mathf.Abs(Mathf.Abs(offset.x) - 7) < 0.01f || Mathf.Abs(Mathf.Abs(offset.y) - 5) < 0.01f);
        Assert.True(Mathf.Abs(offset.x) <= 7 && Mathf.Abs(offset.y) <= 5);
    }

    /// <summary>
    /// Four hundred idle steps end on the death screen.
    /// </summary>
    [Fact]
    public void FishChasesAndKillsAWaitingPlayer()
    {
        Scene(1);
        Program.Run("400");
        Assert.True(Find<PauseAndRespawn>().deathScreen.activeSelf);
    }

    /// <summary>
    /// For both prefabs, a fish at x = 3 shot toward (580, 300) is Dead with its collider off by
    /// step 31, rises over the next 10 steps and is gone within 50 more.
    /// </summary>
    [Fact]
    public void ShotFishDiesRisesAndIsDestroyed()
    {
        for (int fish = 0; fish < 2; fish++)
        {
            Scene(1);
            GameObject target = Spawn(fish, 3);
            Program.Run("1 Mouse0=580,300");
            Program.Run("30");
            Assert.True(target.GetComponent<Animator>().GetBool("Dead"));
            Assert.False(target.GetComponent<Collider2D>().enabled);
            float y = target.transform.position.y;
            Program.Run("10");
            Assert.True(target.transform.position.y > y);
            Program.Run("50");
            Assert.Empty(Tagged("Enemy"));
        }
    }

    /// <summary>
    /// Each tint channel of fish 0 lies between 180/255 and 1, and alpha is 1.
    /// </summary>
    [Fact]
    public void SquiptTintWithinRange()
    {
        Scene(1);
        GameObject fish = Spawn(0, 6);
        Program.Run("1");
        Color tint = fish.GetComponent<SpriteRenderer>().color;
        foreach (float channel in new[] { tint.r, tint.g, tint.b })
        {
            Assert.InRange(channel, 180 / 255f, 1);
        }
        Assert.Equal(1, tint.a);
    }

    /// <summary>
    /// After 210 steps one wave is more than 5 units ahead of the crab; it moves left and is gone
    /// within 210 more steps.
    /// </summary>
    [Fact]
    public void WavesSpawnAheadTravelLeftAndVanish()
    {
        Scene(1);
        Program.Run("210");
        GameObject wave = Tagged("Wave").Single();
        float x = wave.transform.position.x;
        Assert.True(x > player.position.x + 5);
        Program.Run("10");
        Assert.True(wave.transform.position.x < x);
        Program.Run("200");
        Assert.DoesNotContain(wave, Tagged("Wave"));
    }

    /// <summary>
    /// Fifty steps right collect one shell: the count becomes 1, the counter text becomes X 1, and
    /// the crab's AudioSource plays.
    /// </summary>
    [Fact]
    public void ShellCountsUpdatesTheCounterAndPlays()
    {
        Scene(1);
        Program.Run("50 Horizontal=1");
        Assert.Equal(1, Collectibles.shells);
        Assert.Equal("X 1", GameObject.FindGameObjectWithTag("ShellCounter").GetComponent<UnityEngine.UI.Text>().text);
        Assert.True(Find<CrabMove>().GetComponent<AudioSource>().isPlaying);
    }

    /// <summary>
    /// A pickup 0.6 above the crab's start stays, while one placed on the crab's position is taken.
    /// </summary>
    [Fact]
    public void PickupTakenByThePlayerRootOnly()
    {
        Scene(1);
        GameObject pickup = GameObject.FindGameObjectWithTag("Pickup");
        pickup.transform.position = new Vector3(0, 0.6f, 0);
        Program.Run("2");
        Assert.Single(Tagged("Pickup"));
        pickup.transform.position = new Vector3(0, 0, 0);
        Program.Run("2");
        Assert.Empty(Tagged("Pickup"));
    }

    /// <summary>
    /// After 120 steps right the index is 1 and the point's Open is set; Retry keeps the index at
    /// 1.
    /// </summary>
    [Fact]
    public void CheckPointClaimedOnce()
    {
        Scene(1);
        Program.Run("120 Horizontal=1");
        PauseAndRespawn flow = Find<PauseAndRespawn>();
        Assert.Equal(1, flow.currentCheckPoint);
        Assert.True(Find<CheckPoint>().GetComponentInChildren<Animator>().GetBool("Open"));
        flow.Retry();
        Program.Run("2");
        Assert.Equal(1, flow.currentCheckPoint);
    }

    /// <summary>
    /// Walking 100 steps left ends on the death screen with timeScale at 0.
    /// </summary>
    [Fact]
    public void SpikesShowTheDeathScreen()
    {
        Scene(1);
        Program.Run("100 Horizontal=-1");
        Assert.True(Find<PauseAndRespawn>().deathScreen.activeSelf);
        Assert.Equal(0, Time.timeScale);
    }

    /// <summary>
    /// Walking 250 steps right shows the goal menu and stops time.
    /// </summary>
    [Fact]
    public void GoalShowsTheGoalMenu()
    {
        Scene(1);
        Program.Run("250 Horizontal=1");
        Assert.True(Find<PauseAndRespawn>().goalMenu.activeSelf);
        Assert.Equal(0, Time.timeScale);
    }

    /// <summary>
    /// Pause toggles the pause menu, and timeScale switches between 0 and 1.
    /// </summary>
    [Fact]
    public void PauseTogglesThePauseMenu()
    {
        Scene(1);
        Program.Run("1 Pause");
        Assert.True(Find<PauseAndRespawn>().pauseMenu.activeSelf);
        Assert.Equal(0, Time.timeScale);
        Program.Run("1 Pause");
        Assert.False(Find<PauseAndRespawn>().pauseMenu.activeSelf);
        Assert.Equal(1, Time.timeScale);
    }

    /// <summary>
    /// While dead, Pause neither opens the menu nor restores timeScale.
    /// </summary>
    [Fact]
    public void PauseIgnoredWhileDead()
    {
        Scene(1);
        Program.Run("100 Horizontal=-1");
        Program.Run("1 Pause");
        Assert.False(Find<PauseAndRespawn>().pauseMenu.activeSelf);
        Assert.Equal(0, Time.timeScale);
    }

    /// <summary>
    /// Retry puts the crab and the camera near x = 8 within 5 steps and removes the fish spawned at
    /// 12.
    /// </summary>
    [Fact]
    public void RetryRespawnsAtTheLastCheckPointAndClearsEnemies()
    {
        Scene(1);
        Program.Run("120 Horizontal=1");
        Spawn(1, 12);
        Program.Run("1 Pause");
        Program.Run("click Retry");
        Program.Run("5");
        Assert.Equal(8, player.position.x, 1);
        Assert.Empty(Tagged("Enemy"));
        Assert.Equal(8, Camera.main.transform.position.x, 1);
    }

    /// <summary>
    /// Menu on the death screen loads the menu with timeScale at 1; after a reload, Quit on the
    /// pause menu sets quitting.
    /// </summary>
    [Fact]
    public void MenuChangesSceneUnpausedAndQuitQuits()
    {
        Scene(1);
        Program.Run("100 Horizontal=-1");
        Program.Run("click Menu");
        Assert.NotNull(Find<menuScript>());
        Assert.Equal(1, Time.timeScale);
        Scene(1);
        Program.Run("1 Pause");
        Program.Run("click Quit");
        Assert.True(Application.quitting);
    }
}
