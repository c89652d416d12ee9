// Unity エンジンの代わり: 時間、乱数、リソース、PlayerPrefs、アプリケーション、WWW、音、画面と小さな値の型
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute { public RequireComponent(Type type, Type type2 = null) { } }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }
        public override string ToString() { return "(" + x + ", " + y + ", " + z + ")"; }
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public static class Mathf { public static int Max(int a, int b) { return Math.Max(a, b); } }
    /// <summary>
    /// Returns text unchanged and draws nothing, unlike Unity, which draws an editable field.
    /// </summary>
    public static class GUI { public static string TextField(Rect position, string text) { return text; } }
    public enum ScreenOrientation { Portrait, LandscapeLeft, AutoRotation }

    public static class Screen
    {
        /// <summary>
        /// width and height are fixed writable fields here, while Unity's are read-only properties
        /// of the real screen.
        /// </summary>
        public static int width = 640, height = 1136;
        public static ScreenOrientation orientation = ScreenOrientation.Portrait;
    }

    public static class Time
    {
        public static float time { get { return (float)Engine.time; } }
        public static float deltaTime { get { return Engine.FrameTime; } }
    }

    public static class Random
    {
        internal static System.Random rnd = new System.Random();
        public static int Range(int min, int max) { return min < max ? rnd.Next(min, max) : min; }
        public static float Range(float min, float max) { return min + (float)rnd.NextDouble() * (max - min); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }

    public static class Profiler { public static uint usedHeapSize { get { return (uint)System.GC.GetTotalMemory(false); } } }
    public static class SystemInfo { public static int systemMemorySize { get { return (int)(System.GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / 1048576); } } }

    public class TextAsset : Object
    {
        public string text { get; }
        public TextAsset(string text) { this.text = text; }
    }

    public sealed class AudioClip : Object
    {
        public float length { get; }

        // WAV のヘッダから長さを読む
        internal AudioClip(string name, byte[] wav)
        {
            this.name = name;
            int byteRate = BitConverter.ToInt32(wav, 28);
            for (int pos = 12; pos + 8 <= wav.Length; pos += 8 + BitConverter.ToInt32(wav, pos + 4))
                if (Encoding.ASCII.GetString(wav, pos, 4) == "data") { length = (float)BitConverter.ToInt32(wav, pos + 4) / byteRate; break; }
        }
    }

    public sealed class AudioSource : Component
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        double start = -1;
        public bool isPlaying { get { return start >= 0 && clip != null && (loop || Engine.time - start < clip.length); } }
        public void Play() { start = Engine.time; }
        public void Stop() { start = -1; }
    }

    public sealed class Animation : Component
    {
        /// <summary>
        /// A field that starts true and is cleared only by Stop, whereas Unity's
        /// Animation.isPlaying reports whether a clip is actually playing.
        /// </summary>
        public bool isPlaying = true;
        public void Stop() { isPlaying = false; }
    }

    public sealed class BoxCollider : Component { }

    public static class Resources
    {
        // 登録されたプレハブ、なければ Resources フォルダのファイル
        public static Object Load(string path)
        {
            GameObject prefab;
            if (Engine.prefabs.TryGetValue(path, out prefab)) return prefab;
            string dir = Path.Combine(Engine.resources, Path.GetDirectoryName(path));
            string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            if (file == null) return null;
            if (file.EndsWith(".wav")) return new AudioClip(Path.GetFileName(path), File.ReadAllBytes(file));
            // Any matched file other than .wav comes back as a TextAsset, while Unity imports
            // images, prefabs and other assets as their own types.
            return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
        }

        /// <summary>
        /// Does nothing here, whereas Unity frees unreferenced assets and returns an
        /// AsyncOperation.
        /// </summary>
        public static void UnloadUnusedAssets() { }
    }

    public static class PlayerPrefs
    {
        internal static Dictionary<string, object> data;
        static string file { get { return Path.Combine(Engine.folder, "PlayerPrefs.txt"); } }

        static Dictionary<string, object> Data
        {
            get
            {
                if (data != null) return data;
                data = new Dictionary<string, object>();
                if (File.Exists(file))
                    foreach (string[] p in File.ReadAllLines(file).Select(l => l.Split('\t')).Where(p => p.Length == 3))
                        data[p[1]] = p[0] == "i" ? (object)int.Parse(p[2]) : p[2];
                return data;
            }
        }

        public static int GetInt(string key, int defaultValue = 0) { object v; return Data.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
        public static void SetInt(string key, int value) { Data[key] = value; }
        public static string GetString(string key, string defaultValue = "") { object v; return Data.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
        public static void SetString(string key, string value) { Data[key] = value; }
        public static bool HasKey(string key) { return Data.ContainsKey(key); }
        public static void DeleteAll() { Data.Clear(); }

        public static void Save()
        {
            Directory.CreateDirectory(Engine.folder);
            File.WriteAllLines(file, Data.Select(kv => (kv.Value is int ? "i\t" : "s\t") + kv.Key + "\t" + kv.Value));
        }
    }

    public static class Application
    {
        public static bool isPlaying { get { return true; } }
        public static string loadedLevelName { get { return Engine.loadedLevel; } }

        public static string temporaryCachePath
        {
            get { return Directory.CreateDirectory(Path.Combine(Engine.folder, "Cache")).FullName; }
        }

        public static void LoadLevel(string name) { Engine.levelToLoad = name; }

        // ブラウザはないので URL を出力する
        public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }
    }

    public sealed class WWW
    {
        static readonly HttpClient client = new HttpClient();
        Task<byte[]> task;
        byte[] mBytes;
        string mError;
        public string url { get; }

        public WWW(string url)
        {
            this.url = url;
            if (!url.StartsWith("file://")) { task = client.GetByteArrayAsync(url); return; }
            try { mBytes = File.ReadAllBytes(url.Substring(7)); }
            catch (Exception e) { mError = e.Message; }
        }

        public bool isDone
        {
            get
            {
                // 待っている間は、フレームが実時間で 1 フレーム分かかる
                try { task?.Wait(TimeSpan.FromSeconds(Engine.FrameTime)); }
                catch (AggregateException) { }
                if (task == null || !task.IsCompleted) return task == null;
                if (task.IsCompletedSuccessfully) mBytes = task.Result;
                else mError = task.Exception == null ? "canceled" : task.Exception.GetBaseException().Message;
                task = null;
                return true;
            }
        }

        public string error { get { return isDone ? mError : null; } }
        public byte[] bytes { get { return isDone ? mBytes : null; } }
        public string text { get { return bytes == null ? "" : Encoding.UTF8.GetString(bytes); } }
    }
}
