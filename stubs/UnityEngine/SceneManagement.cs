// Stands in for the engine: scenes by name. A load takes effect at the start of the next frame.
using System;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public enum LoadSceneMode { Single, Additive }

    public struct LoadSceneParameters
    {
        public LoadSceneMode loadSceneMode;

        public LoadSceneParameters(LoadSceneMode mode) { loadSceneMode = mode; }
    }

    public static class SceneManager
    {
        static Scene active;
        static string pending;

        /// <summary>The host builds the scene's objects here.</summary>
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() { return active; }

        public static void LoadScene(string sceneName, LoadSceneParameters parameters) { pending = sceneName; }

        /// <summary>Every object goes, the active scene takes the new name, and the host builds it.</summary>
        internal static void LoadPending()
        {
            if (pending == null)
            {
                return;
            }
            foreach (GameObject o in Engine.objects.ToArray())
            {
                Engine.Remove(o);
            }
            Engine.toAwake.Clear();
            active = new Scene { name = pending };
            pending = null;
            sceneLoaded?.Invoke(active, LoadSceneMode.Single);
        }
    }
}
