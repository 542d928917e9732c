// Stand-in for UnityEngine.SceneManagement (SceneManager, Scene, LoadSceneMode) and
// UnityEngine.AsyncOperation. A scene is what the start program registered with
// StandInPlayer.RegisterScene: its build action makes the scene's objects; build index = order.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    internal sealed class SceneData
    {
        internal static readonly SceneData DontDestroy = new SceneData("DontDestroyOnLoad", -1);
        internal readonly string name;
        internal readonly int buildIndex;
        internal bool isLoaded = true;
        internal SceneData(string name, int buildIndex) { this.name = name; this.buildIndex = buildIndex; }
    }

    public struct Scene
    {
        internal readonly SceneData data;
        internal Scene(SceneData data) { this.data = data; }
        public string name => data?.name;
        public int buildIndex => data?.buildIndex ?? -1;
        public bool IsValid() => data != null;
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene(StandInPlayer.active);
        public static Scene GetSceneByName(string name) => new Scene(StandInPlayer.loaded.FirstOrDefault(s => s.name == name));
        public static bool SetActiveScene(Scene scene)
        {
            if (scene.data == null || !StandInPlayer.loaded.Contains(scene.data)) return false;
            StandInPlayer.active = scene.data;
            return true;
        }

        public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);
        public static void LoadScene(int sceneBuildIndex) => LoadScene(sceneBuildIndex, LoadSceneMode.Single);
        /// <summary>
        /// An unknown name becomes index -1, so the error logged by RequestLoad names build index
        /// -1, whereas Unity's message names the scene.
        /// </summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode) => StandInPlayer.RequestLoad(StandInPlayer.IndexOf(sceneName), mode, null);
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode) => StandInPlayer.RequestLoad(sceneBuildIndex, mode, null);

        public static AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(sceneName, LoadSceneMode.Single);
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) => LoadSceneAsync(sceneBuildIndex, LoadSceneMode.Single);
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) => LoadSceneAsync(StandInPlayer.IndexOf(sceneName), mode);
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode)
        {
            var op = new AsyncOperation();
            return StandInPlayer.RequestLoad(sceneBuildIndex, mode, op) ? op : null;
        }

        [Obsolete("Use SceneManager.UnloadSceneAsync.")]
        public static bool UnloadScene(int sceneBuildIndex) => StandInPlayer.Unload(StandInPlayer.loaded.FirstOrDefault(s => s.buildIndex == sceneBuildIndex));
    }
}

namespace UnityEngine
{
    public enum ThreadPriority { Low = 0, BelowNormal = 1, Normal = 2, High = 4 }

    /// <summary>A scene load: progress reaches 0.9 one frame after the request and stays there until
    /// allowSceneActivation; the scene is then activated at the end of a frame and isDone is set.</summary>
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
    }

    public static partial class StandInPlayer
    {
        private sealed class PendingLoad { internal int index; internal LoadSceneMode mode; internal AsyncOperation op; }
        private static readonly List<(string name, Action build)> registered = new List<(string, Action)>();
        private static readonly List<PendingLoad> pendingLoads = new List<PendingLoad>();
        internal static readonly List<SceneData> loaded = new List<SceneData>();
        internal static SceneData active;
        private static SceneData buildingScene;
        internal static bool building;

        static StandInPlayer() { ResetScenes(); }

        internal static SceneData SceneForNew => buildingScene ?? active;

        /// <summary>Registers a scene the code can load: build makes its objects and sets their fields.
        /// Its build index is the registration order. Scripts added in build wake up (fields filled,
        /// Awake, OnEnable) once build returns, as a loaded scene's scripts do.</summary>
        public static void RegisterScene(string name, Action build) => registered.Add((name, build));

        private static void ResetScenes()
        {
            registered.Clear(); pendingLoads.Clear(); loaded.Clear();
            buildingScene = null; building = false;
            active = new SceneData("", -1);
            loaded.Add(active);
        }

        internal static int IndexOf(string name) => registered.FindIndex(r => r.name == name);

        internal static bool RequestLoad(int index, LoadSceneMode mode, AsyncOperation op)
        {
            if (index < 0 || index >= registered.Count)
            {
                Debug.LogError("Scene with build index " + index + " couldn't be loaded because it has not been added to the build settings (StandInPlayer.RegisterScene).");
                return false;
            }
            pendingLoads.Add(new PendingLoad { index = index, mode = mode, op = op });
            return true;
        }

        /// <summary>Loads asked for outside a frame (e.g. by the start program) happen before the next frame.</summary>
        private static void ApplySceneLoads()
        {
            foreach (PendingLoad p in pendingLoads.Where(p => p.op == null).ToList()) { pendingLoads.Remove(p); Load(p.index, p.mode); }
        }

        private static void EndSceneFrame()
        {
            ApplySceneLoads();
            foreach (PendingLoad p in pendingLoads.ToList())
            {
                if (p.op.progress < 0.9f) p.op.progress = 0.9f;
                else if (p.op.allowSceneActivation)
                {
                    pendingLoads.Remove(p);
                    Load(p.index, p.mode);
                    p.op.progress = 1f;
                    p.op.isDone = true;
                }
            }
            DestroyMarked();
        }

        private static void Load(int index, LoadSceneMode mode)
        {
            var scene = new SceneData(registered[index].name, index);
            // Unity prints nothing when a scene loads; this line writes one console line for each
            // load, whether Single or Additive.
            Console.WriteLine("[scene] " + scene.name + (mode == LoadSceneMode.Additive ? " loaded (additive)" : " loaded"));
            if (mode == LoadSceneMode.Single)
            {
                foreach (GameObject g in RootObjects.Where(g => g.sceneData != SceneData.DontDestroy)) DestroyNow(g);
                foreach (SceneData s in loaded) s.isLoaded = false;
                loaded.Clear();
                active = scene;
            }
            loaded.Add(scene);
            buildingScene = scene;
            building = true;
            try
            {
                try { registered[index].build(); }
                finally { building = false; }
                foreach (MonoBehaviour mb in behaviours.Where(mb => !mb.attached).ToList()) Attach(mb, true);
            }
            finally { buildingScene = null; }
        }

        internal static bool Unload(SceneData scene)
        {
            if (scene == null || !loaded.Contains(scene)) return false;
            foreach (GameObject g in RootObjects.Where(g => g.sceneData == scene)) DestroyNow(g);
            scene.isLoaded = false;
            loaded.Remove(scene);
            if (active == scene) active = loaded.FirstOrDefault();
            return true;
        }
    }
}
