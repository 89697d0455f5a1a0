// Stand-in for the Unity engine (UnityEngine): time, input, physics queries, resources, saved
// preferences, logging, the application and the social platform. Unity is the host and is not
// rebuilt; these keep what the game sets and answer from the host's state (see Host).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Time
    {
        internal static double s_Time;
        internal static double s_RealTime;
        public static float deltaTime = 1f / 60f;
        public static float timeScale = 1f;

        public static float time { get { return (float)s_Time; } }
        public static float realtimeSinceStartup { get { return (float)s_RealTime; } }
    }

    public enum KeyCode
    {
        None,
        Escape
    }

    public static class Input
    {
        internal static bool s_Down, s_Held, s_Up;
        internal static KeyCode s_Key;
        public static Vector3 mousePosition;

        /// <summary>
        /// Only button 0 is ever reported here; Unity also reports the right and middle buttons.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && s_Down; }
        public static bool GetMouseButton(int button) { return button == 0 && s_Held; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && s_Up; }
        public static bool GetKeyDown(KeyCode key) { return key != KeyCode.None && s_Key == key; }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

        static bool Hittable(GameObject go)
        {
            Vector3 scale = go.transform.lossyScale;
            return go.activeInHierarchy && go.GetComponent<Collider>().enabled && scale.x != 0f && scale.y != 0f;
        }

        /// <summary>Reports the collider of the object under the pointer, if it can be hit, or of a
        /// sibling that covers it: one in front of it at the same spot (a ball still in its box: the box).</summary>
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
        {
            // The ray and maxDistance are ignored in this stub: the hit comes from the host's
            // pointer object and hit point, not from a cast through the scene as in Unity.
            hit = new RaycastHit();
            GameObject target = Host.s_Pointer;
            if (target == null || !Hittable(target))
            {
                return false;
            }
            Transform parent = target.transform.parent;
            Vector3 at = target.transform.position;
            foreach (Transform other in parent == null ? Host.s_Roots : parent.m_Children)
            {
                if (other.position.x == at.x && other.position.y == at.y && other.position.z < at.z && Hittable(other.gameObject))
                {
                    target = other.gameObject;
                }
            }
            hit.collider = target.GetComponent<Collider>();
            hit.point = Host.s_HitPoint;
            return true;
        }

        public static bool Raycast(Ray ray, out RaycastHit hit) { return Raycast(ray, out hit, float.PositiveInfinity); }
    }

    /// <summary>Blank assets by folder: Materials give a white Material, Sounds an AudioClip, else a
    /// prefab GameObject named after the path's last part. The same path gives the same asset.</summary>
    public static class Resources
    {
        static Dictionary<string, Object> s_Loaded = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            Object asset;
            if (!s_Loaded.TryGetValue(path, out asset))
            {
                string last = path.Substring(path.LastIndexOf('/') + 1);
                if (path.Contains("Materials/"))
                {
                    asset = new Material { name = last };
                }
                else if (path.Contains("Sounds/"))
                {
                    asset = new AudioClip { name = last };
                }
                else
                {
                    asset = new GameObject(last, true);
                }
                s_Loaded[path] = asset;
            }
            return asset;
        }
    }

    /// <summary>Kept in a JSON file: FilePath, by default PLAYERPREFS_PATH or ./playerprefs.json.</summary>
    public static class PlayerPrefs
    {
        public static string FilePath = Environment.GetEnvironmentVariable("PLAYERPREFS_PATH") ?? "playerprefs.json";

        class Data
        {
            public Dictionary<string, int> Ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, string> Strings { get; set; } = new Dictionary<string, string>();
        }

        static Data s_Data;
        static string s_LoadedFrom;

        static Data Prefs
        {
            get
            {
                if (s_Data == null || s_LoadedFrom != FilePath)
                {
                    s_LoadedFrom = FilePath;
                    s_Data = File.Exists(FilePath) ? JsonSerializer.Deserialize<Data>(File.ReadAllText(FilePath)) : new Data();
                }
                return s_Data;
            }
        }

        static T Get<T>(Dictionary<string, T> values, string key, T defaultValue)
        {
            T value;
            return values.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static int GetInt(string key, int defaultValue = 0) { return Get(Prefs.Ints, key, defaultValue); }
        public static string GetString(string key, string defaultValue = "") { return Get(Prefs.Strings, key, defaultValue); }

        /// <summary>
        /// Each set writes the file at once in this stub; Unity keeps the change in memory until
        /// Save or a normal quit.
        /// </summary>
        public static void SetInt(string key, int value) { Prefs.Ints[key] = value; Save(); }
        public static void SetString(string key, string value) { Prefs.Strings[key] = value; Save(); }

        public static void Save() { File.WriteAllText(FilePath, JsonSerializer.Serialize(Prefs)); }
    }

    public static class Debug
    {
        public static void Log(object message) { Host.Print(message == null ? "Null" : message.ToString()); }
        /// <summary>
        /// Logged the same way as Log, with no error level, unlike Unity's LogError.
        /// </summary>
        public static void LogError(object message) { Log(message); }
    }

    public enum RuntimePlatform
    {
        Android,
        IPhonePlayer
    }

    public static class Application
    {
        public static int targetFrameRate;
        public static RuntimePlatform platform = RuntimePlatform.Android;

        public static void Quit() { Host.QuitRequested = true; }
        /// <summary>
        /// Only logs the address here; Unity opens it with the system's browser or handler.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
    }

    /// <summary>A local player whose sign-in succeeds; reported scores and progress are kept, and the
    /// UI calls log what they would show.</summary>
    public static class Social
    {
        class LocalUser : ILocalUser
        {
            public string id { get { return "local"; } }

            public void Authenticate(Action<bool> callback)
            {
                s_Authenticated = true;
                callback(s_Authenticated);
            }
        }

        class Score : IScore
        {
            public string userID { get; set; }
            public long value { get; set; }
            public int rank { get; set; }
        }

        static LocalUser s_LocalUser = new LocalUser();
        static bool s_Authenticated;
        public static Dictionary<string, long> Scores = new Dictionary<string, long>();
        public static Dictionary<string, double> Progress = new Dictionary<string, double>();

        public static ILocalUser localUser { get { return s_LocalUser; } }

        internal static void SignOut() { s_Authenticated = false; }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            if (s_Authenticated && !string.IsNullOrEmpty(board))
            {
                long best;
                Scores[board] = Scores.TryGetValue(board, out best) ? Math.Max(best, score) : score;
            }
            callback(s_Authenticated);
        }

        public static void ReportProgress(string id, double progress, Action<bool> callback)
        {
            if (s_Authenticated)
            {
                Progress[id] = progress;
            }
            callback(s_Authenticated);
        }

        public static void LoadScores(string board, Action<IScore[]> callback)
        {
            long best;
            callback(Scores.TryGetValue(board, out best)
                ? new IScore[] { new Score { userID = s_LocalUser.id, value = best, rank = 1 } }
                : new IScore[0]);
        }

        public static void ShowLeaderboardUI() { Debug.Log("Social: leaderboard"); }
        public static void ShowAchievementsUI() { Debug.Log("Social: achievements"); }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        string id { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface IScore
    {
        string userID { get; }
        long value { get; }
        int rank { get; }
    }
}
