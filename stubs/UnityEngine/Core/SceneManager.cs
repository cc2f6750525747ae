// Stand-in for UnityEngine.SceneManagement (engine): scenes by name or build index; loading destroys what DontDestroyOnLoad did not keep and raises sceneLoaded (scene content is the host's part).
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal int index;
        internal string sceneName;
        public string name => sceneName;
        public int buildIndex => index;
    }

    public static class SceneManager
    {
        // The scene names by build index, as the build settings list them (set by the host).
        public static string[] scenesInBuild { get; set; } = new string[0];
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        static int active;
        sealed class Pending { public int index; public LoadSceneMode mode; public AsyncOperation op; public int frame; }
        static readonly List<Pending> pending = new List<Pending>();

        public static Scene GetActiveScene() => Make(active);
        static Scene Make(int i) => new Scene { index = i, sceneName = i >= 0 && i < scenesInBuild.Length ? scenesInBuild[i] : "" };

        public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);
        public static void LoadScene(string sceneName, LoadSceneMode mode) => Queue(IndexOf(sceneName), mode, null);

        public static AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(sceneName, LoadSceneMode.Single);
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) => QueueAsync(IndexOf(sceneName), mode);
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) => LoadSceneAsync(sceneBuildIndex, LoadSceneMode.Single);
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode) => QueueAsync(Check(sceneBuildIndex), mode);

        static int IndexOf(string name)
        {
            int i = Array.IndexOf(scenesInBuild, name);
            if (i < 0) Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings (SceneManager.scenesInBuild).");
            return i;
        }
        static int Check(int i)
        {
            if (i >= 0 && i < scenesInBuild.Length) return i;
            Debug.LogError("Cannot load scene: Invalid scene with build index: " + i + " (SceneManager.scenesInBuild).");
            return -1;
        }

        static void Queue(int index, LoadSceneMode mode, AsyncOperation op)
        {
            if (index >= 0) pending.Add(new Pending { index = index, mode = mode, op = op, frame = Time.frameCount });
        }
        static AsyncOperation QueueAsync(int index, LoadSceneMode mode)
        {
            if (index < 0) return null;
            var op = new AsyncOperation();
            Queue(index, mode, op);
            return op;
        }

        // Called by the frame loop at the end of each frame: a load requested during a frame happens at its end;
        // an async load reaches progress 0.9 one frame later and completes at the end of the frame once allowSceneActivation is true.
        internal static void EndOfFrame()
        {
            foreach (var p in pending.ToArray())
            {
                if (p.op != null)
                {
                    if (p.op.progress < 0.9f) { if (Time.frameCount > p.frame) p.op.progress = 0.9f; continue; }
                    if (!p.op.allowSceneActivation) continue;
                }
                pending.Remove(p);
                Load(p.index, p.mode);
                p.op?.Finish();
            }
        }

        static void Load(int index, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
            {
                var roots = GameObject.all.FindAll(g => !g.destroyed && g.transform.parent == null && !g.keep && !g.asset);
                foreach (var g in roots) g.DisableAll(); // the scene's objects are all disabled before any is destroyed
                foreach (var g in roots) g.DestroyNow();
                active = index;
                Time.LevelLoaded();
            }
            Scene s = Make(index);
            sceneLoaded?.Invoke(s, mode);
            if (mode == LoadSceneMode.Single)
                foreach (var b in Behaviour.all.ToArray()) if (!b.destroyed && b.live) b.Message("OnLevelWasLoaded", index);
        }

        internal static void Reset() { active = 0; pending.Clear(); }
    }
}
