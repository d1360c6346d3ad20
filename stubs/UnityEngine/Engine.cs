// Stand-in for the Unity engine's player loop and scene loading: the host registers a builder per
// scene and runs the frames; one frame is 1/60 s of unscaled time.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        public static readonly List<GameObject> objects = new List<GameObject>();
        internal static bool building;
        internal static int frameCount;

        /// <summary>Drops every object and starts time again, as a fresh start of the program.</summary>
        public static void Reset()
        {
            objects.Clear();
            Time.time = 0;
            Time.timeScale = 1;
            Application.hasQuit = false;
        }

        public static void Frame()
        {
            SceneManager.LoadPending();
            frameCount++;
            Time.unscaledDeltaTime = 1f / 60;
            Time.deltaTime = Time.unscaledDeltaTime * Time.timeScale;
            Time.time += Time.deltaTime;

            ForEach(true, s => { if (!s.started) { s.started = true; s.Send("Start"); } });
            ForEach(true, s => { if (s.started) s.Send("FixedUpdate"); });
            Physics2D.Step();
            ForEach(true, s => { if (s.started) s.Send("Update"); });
            ForEach(false, s => s.RunRoutines());
            Renderer.CheckVisibility();

            objects.RemoveAll(o => o.destroyed);
            Input.pressed.Clear();
        }

        private static void ForEach(bool enabledOnly, Action<MonoBehaviour> action)
        {
            foreach (GameObject o in objects.ToArray())
                foreach (MonoBehaviour script in o.GetComponents<MonoBehaviour>())
                    if (o.live && !o.destroyed && (script.enabled || !enabledOnly))
                        action(script);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        private static readonly Dictionary<int, Action> _builders = new Dictionary<int, Action>();
        private static int? _pending;
        private static int _active = -1;

        /// <summary>Called by the host: build makes the objects of the scene with that build index.</summary>
        public static void AddBuilder(int buildIndex, Action build) { _builders[buildIndex] = build; }

        public static void LoadScene(int sceneBuildIndex) { _pending = sceneBuildIndex; }
        public static void LoadSceneAsync(int sceneBuildIndex) { _pending = sceneBuildIndex; }
        public static Scene GetActiveScene() { return new Scene { buildIndex = _active }; }

        /// <summary>Replaces the objects of the old scene, but those kept by DontDestroyOnLoad, with the new scene's.</summary>
        internal static void LoadPending()
        {
            if (_pending == null)
                return;
            _active = _pending.Value;
            _pending = null;
            Engine.objects.RemoveAll(o => !o.kept);
            Engine.building = true;
            _builders[_active]();
            Engine.building = false;
            foreach (GameObject o in Engine.objects.ToArray())
                o.Refresh();
        }
    }
}
