// Stand-in for the engine, written from the scripts' calls: time, input, the camera, sound,
// animation, sprites, quitting and the player loop that the host runs one frame at a time.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// One frame is 0.02 s of game time times timeScale.
    /// </summary>
    public static class Time
    {
        public static float time;
        /// <summary>
        /// Always 0.02 × timeScale here, in Update as in FixedUpdate, unlike Unity, where deltaTime
        /// in Update is the real frame time.
        /// </summary>
        public static float deltaTime;
        public static float timeScale = 1;
    }

    public static class Input
    {
        static float horizontal;
        static float vertical;
        static bool pause;
        static bool mouse0;
        static bool firstFrame;
        public static Vector3 mousePosition;

        /// <summary>
        /// Host: holds these for the coming frames; a held button or key is down in the first of them.
        /// </summary>
        public static void Hold(float horizontal, float vertical, bool pause, bool mouse0, Vector3 mousePosition)
        {
            Input.horizontal = horizontal;
            Input.vertical = vertical;
            Input.pause = pause;
            Input.mouse0 = mouse0;
            Input.mousePosition = mousePosition;
            firstFrame = true;
        }

        public static float GetAxis(string axisName)
        {
            return axisName == "Horizontal" ? horizontal : axisName == "Vertical" ? vertical : 0;
        }

        public static bool GetButtonDown(string buttonName)
        {
            return firstFrame && pause && buttonName == "Pause";
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return firstFrame && mouse0 && key == KeyCode.Mouse0;
        }

        internal static void EndFrame()
        {
            firstFrame = false;
        }
    }

    /// <summary>
    /// Orthographic, size 5, on an 800 by 600 screen.
    /// </summary>
    public class Camera : Behaviour
    {
        public static Camera main
        {
            get { return GameObject.FindGameObjectsWithTag("MainCamera").Select(obj => obj.GetComponent<Camera>()).FirstOrDefault(camera => camera != null && camera.enabled); }
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 at = transform.position;
            return new Vector3(at.x + (position.x - 400) / 60, at.y + (position.y - 300) / 60, at.z + position.z);
        }
    }

    public class AudioSource : Component
    {
        /// <summary>
        /// Stays true once Play is called in this stub, unlike Unity, where it turns false when a
        /// clip ends.
        /// </summary>
        public bool isPlaying;
        public float time;

        public void Play()
        {
            isPlaying = true;
        }
    }

    public class Animator : Component
    {
        Dictionary<string, float> parameters = new Dictionary<string, float>();

        public void SetBool(string name, bool value) { parameters[name] = value ? 1 : 0; }
        public void SetFloat(string name, float value) { parameters[name] = value; }
        public bool GetBool(string name) { return GetFloat(name) != 0; }
        public float GetFloat(string name) { return parameters.GetValueOrDefault(name); }

        internal override Component CopyTo(GameObject owner)
        {
            Animator copy = (Animator)base.CopyTo(owner);
            copy.parameters = new Dictionary<string, float>(parameters);
            return copy;
        }
    }

    public class SpriteRenderer : Component
    {
        public Color color;
    }

    public static class Application
    {
        internal static List<GameObject> destroyed = new List<GameObject>();

        /// <summary>
        /// Host: set once the game asks to quit.
        /// </summary>
        public static bool quitting;

        public static void Quit()
        {
            // Only sets the flag the host loop checks, whereas in a Unity player Quit closes the
            // application.
            quitting = true;
        }

        /// <summary>
        /// Host: runs one frame of the player loop on active objects and enabled scripts.
        /// </summary>
        public static void RunFrame()
        {
            Time.deltaTime = 0.02f * Time.timeScale;
            Time.time += Time.deltaTime;
            Send("Start");
            if (Time.timeScale > 0)
            {
                // FixedUpdate runs exactly once per frame here, unlike Unity, which runs it zero
                // or more times per frame depending on the fixed timestep.
                Send("FixedUpdate");
                Physics2D.Step();
            }
            Send("Update");
            foreach (Coroutine coroutine in Coroutine.running.ToList())
            {
                if (Time.time >= coroutine.until)
                {
                    coroutine.Step();
                }
            }
            List<GameObject> leaving = destroyed.SelectMany(obj => obj.WithChildren()).ToList();
            foreach (GameObject obj in destroyed)
            {
                obj.transform.parent = null;
            }
            GameObject.scene.RemoveAll(leaving.Contains);
            Coroutine.running.RemoveAll(coroutine => leaving.Contains(coroutine.owner.gameObject));
            destroyed.Clear();
            SceneManager.LoadRequested();
            Input.EndFrame();
        }

        static void Send(string message)
        {
            foreach (MonoBehaviour script in GameObject.scene.SelectMany(obj => obj.components.OfType<MonoBehaviour>()).ToList())
            {
                if (script.enabled && script.gameObject.activeInHierarchy && script.started == (message != "Start"))
                {
                    script.started = true;
                    script.Send(message);
                }
            }
        }
    }
}
