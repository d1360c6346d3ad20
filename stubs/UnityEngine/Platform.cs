// Stand-in for the Unity engine's platform services: Time, Screen, Application, PlayerPrefs (a
// file in persistentDataPath), JsonUtility (System.Text.Json), Debug, Input (keys pressed by the host).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float fixedDeltaTime { get { return 0.02f; } }
        public static float timeScale { get; set; } = 1;
    }

    public static class Screen
    {
        /// <summary>
        /// Always 1920 by 1080 in this stub, unlike Unity, where the size follows the actual screen
        /// or window.
        /// </summary>
        public static int width { get { return 1920; } }
        public static int height { get { return 1080; } }
        public static int sleepTimeout { get; set; }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Application
    {
        private static string _persistentDataPath = ".";
        /// <summary>Set by the host; PlayerPrefs are read again from the new folder.</summary>
        public static string persistentDataPath
        {
            get { return _persistentDataPath; }
            set { _persistentDataPath = value; PlayerPrefs.prefs = null; }
        }
        public static int targetFrameRate { get; set; }
        /// <summary>Set by Quit; the host ends when it is.</summary>
        public static bool hasQuit { get; internal set; }

        public static void Quit()
        {
            Debug.Log("Application.Quit");
            hasQuit = true;
        }

        public static void LoadLevel(int index) { SceneManager.LoadScene(index); }
    }

    public static class PlayerPrefs
    {
        internal static Dictionary<string, float> prefs;

        private static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }
        private static Dictionary<string, float> Prefs
        {
            get
            {
                return prefs ?? (prefs = File.Exists(FilePath)
                    ? JsonSerializer.Deserialize<Dictionary<string, float>>(File.ReadAllText(FilePath))
                    : new Dictionary<string, float>());
            }
        }

        private static void Set(string key, float value)
        {
            Prefs[key] = value;
            // Each set rewrites the file at once in this stub, while Unity keeps changes in memory
            // until PlayerPrefs.Save or quitting.
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Prefs));
        }

        public static bool HasKey(string key) { return Prefs.ContainsKey(key); }
        /// <summary>
        /// Unity keeps ints and floats as separate types. Here both are stored as floats, so GetInt
        /// truncates: 2.9 set with SetFloat reads as 2, and SetInt(16777217) reads back as
        /// 16777216.
        /// </summary>
        public static int GetInt(string key) { return (int)GetFloat(key); }
        public static float GetFloat(string key) { return Prefs.TryGetValue(key, out float value) ? value : 0; }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
    }

    public static class JsonUtility
    {
        private static readonly JsonSerializerOptions Options = new JsonSerializerOptions { IncludeFields = true };

        public static string ToJson(object obj) { return JsonSerializer.Serialize(obj, obj.GetType(), Options); }

        public static T FromJson<T>(string json)
        {
            try
            {
                return JsonSerializer.Deserialize<T>(json, Options);
            }
            catch (JsonException e)
            {
                throw new ArgumentException(e.Message, e);
            }
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public enum KeyCode { Escape }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();

        /// <summary>Called by the host: the key is down for the next frame.</summary>
        public static void Press(KeyCode key) { pressed.Add(key); }
        public static bool GetKeyDown(KeyCode key) { return pressed.Contains(key); }
    }
}
