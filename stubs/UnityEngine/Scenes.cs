// Stand-in for Unity's scene management: the host registers a layout (a build action) for each
// scene name; a load destroys what is not kept, builds the layout, wakes it and raises sceneLoaded.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; }
        public Scene(string name) { this.name = name; }
        public int buildIndex => SceneManager.order.IndexOf(name);
        /// <summary>
        /// Only the active scene counts as loaded here, since no scene is ever added beside it; in
        /// Unity an additively loaded scene is loaded too.
        /// </summary>
        public bool isLoaded => name == SceneManager.activeName;
        public bool IsValid() => name != null;
        public GameObject[] GetRootGameObjects() { string n = name; return Engine.Live().Where(g => g.transform.parent == null && g.scene.name == n).ToArray(); }
        public static bool operator ==(Scene a, Scene b) => a.name == b.name;
        public static bool operator !=(Scene a, Scene b) => a.name != b.name;
        public override bool Equals(object o) => o is Scene s && s == this;
        public override int GetHashCode() => name?.GetHashCode() ?? 0;
    }

    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        internal static readonly List<string> order = new List<string>();
        static readonly Dictionary<string, Action> layouts = new Dictionary<string, Action>();
        internal static string activeName;
        static string pending;
        static readonly List<AsyncOperation> loading = new List<AsyncOperation>();

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene> sceneUnloaded;

        /// <summary>The host's part: what a scene holds, built when the scene loads.</summary>
        public static void AddLayout(string name, Action build)
        {
            if (!order.Contains(name)) order.Add(name);
            layouts[name] = build;
        }

        internal static void ResetScenes()
        {
            activeName = null; pending = null; loading.Clear();
            sceneLoaded = null; sceneUnloaded = null;
        }

        public static int sceneCountInBuildSettings => order.Count;
        public static Scene GetActiveScene() => new Scene(activeName);
        public static Scene GetSceneByName(string name) => new Scene(name);

        public static void LoadScene(string name) => LoadScene(name, LoadSceneMode.Single);
        public static void LoadScene(int index) => LoadScene(index >= 0 && index < order.Count ? order[index] : "#" + index);
        /// <summary>
        /// The mode is ignored: every load, Additive included, destroys the unkept root objects and
        /// replaces the active scene, and sceneLoaded reports Single, whereas Unity keeps the open
        /// scenes on an Additive load.
        /// </summary>
        public static void LoadScene(string name, LoadSceneMode mode)
        {
            if (!layouts.ContainsKey(name))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            pending = name;
        }

        public static AsyncOperation LoadSceneAsync(string name) => LoadSceneAsync(name, LoadSceneMode.Single);
        public static AsyncOperation LoadSceneAsync(int index) => LoadSceneAsync(order[index]);
        public static AsyncOperation LoadSceneAsync(string name, LoadSceneMode mode)
        {
            if (!layouts.ContainsKey(name))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return null;
            }
            var op = new AsyncOperation { scene = name };
            loading.Add(op);
            return op;
        }

        internal static void EndOfFrame()
        {
            foreach (AsyncOperation op in loading.ToArray())
            {
                // Progress rises a fixed step at each end of frame up to 0.9, unlike Unity, where
                // it follows the real load.
                op.progress = Math.Min(0.9f, op.progress + 0.15f);
                if (op.progress >= 0.9f && op.allowSceneActivation)
                {
                    loading.Remove(op);
                    Load(op.scene);
                    op.progress = 1;
                    op.isDone = true;
                    op.Done();
                }
            }
            if (pending != null)
            {
                string name = pending;
                pending = null;
                Load(name);
            }
        }

        static void Load(string name)
        {
            Scene old = GetActiveScene();
            foreach (GameObject go in Engine.Live().Where(g => g.transform.parent == null && !g.kept)) Engine.DestroyNow(go);
            if (old.name != null) sceneUnloaded?.Invoke(old);
            activeName = name;
            Engine.levelLoadTime = Time.time;
            Engine.Print("Scene loaded: " + name);
            Engine.Hold(layouts[name]);
            Engine.WakeAll();
            // As the application starts, its scripts hear that it is not paused.
            if (old.name == null) Engine.Broadcast("OnApplicationPause", false);
            sceneLoaded?.Invoke(GetActiveScene(), LoadSceneMode.Single);
        }
    }
}

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal string scene;
        public bool allowSceneActivation { get; set; } = true;
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
        public int priority { get; set; }
        public event Action<AsyncOperation> completed;
        internal void Done() => completed?.Invoke(this);
    }
}
