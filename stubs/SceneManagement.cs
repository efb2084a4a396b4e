// A plain stand-in for the Unity engine (UnityEngine.SceneManagement), not Unity itself: one scene is
// loaded at a time, built by what the start registers for its name, as Unity's scene files would.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal int handle;
        public string name { get; internal set; }

        public static bool operator ==(Scene a, Scene b) => a.handle == b.handle;
        public static bool operator !=(Scene a, Scene b) => a.handle != b.handle;
    }

    public static class SceneManager
    {
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static Scene active;
        static string pending;

        public static void Register(string name, Action build) { scenes[name] = build; }

        // Takes effect at the start of the next frame.
        public static void LoadScene(string sceneName) { pending = sceneName; }

        public static Scene GetActiveScene() => active;

        public static Scene GetSceneByName(string name) => active.name == name ? active : new Scene();

        // The old scene's objects go, but those kept by DontDestroyOnLoad; the new ones get Awake.
        internal static void LoadPending()
        {
            if (pending == null)
            {
                return;
            }
            foreach (GameObject old in Engine.objects.Where(o => !o.persistent))
            {
                Object.Destroy(old);
            }
            Engine.objects.RemoveAll(o => o.destroyed);
            int kept = Engine.objects.Count;
            active = new Scene { handle = active.handle + 1, name = pending };
            pending = null;
            scenes[active.name]();
            foreach (GameObject built in Engine.objects.Skip(kept).Where(o => o.activeInHierarchy).ToList())
            {
                Engine.Send(built.components, "Awake");
            }
        }
    }
}
