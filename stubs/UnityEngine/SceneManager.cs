// Stand-in for the engine, written from the scripts' calls: loading scenes by build index.
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// Host: what builds each scene, by build index.
        /// </summary>
        public static Dictionary<int, System.Action> builders = new Dictionary<int, System.Action>();
        static int requested = -1;

        /// <summary>
        /// Loads at the end of the frame: the old scene's objects leave, then the scene's builder runs.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            requested = sceneBuildIndex;
        }

        internal static void LoadRequested()
        {
            if (requested < 0)
            {
                return;
            }
            GameObject.scene.Clear();
            Coroutine.running.Clear();
            Physics2D.Clear();
            int index = requested;
            requested = -1;
            builders[index]();
        }
    }
}
