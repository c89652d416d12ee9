// テストの共通: Unity の再生開始のように static の値と世界を空にし、ホストのシーンで SceneTop から始める
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Game
{
    /// <summary>
    /// The process id in the folder name keeps parallel test processes apart.
    /// </summary>
    static readonly string root = Path.Combine(Path.GetTempPath(), "diagnosis-tests-" + Environment.ProcessId);
    /// <summary>
    /// Read once at class initialisation, before any test sets AdsURL, so Start can restore the
    /// default each time.
    /// </summary>
    static readonly string defaultAds = Scenes.AdsURL;
    /// <summary>
    /// Counts fresh starts so each one gets its own save folder: 1, 2, 3 and so on.
    /// </summary>
    static int runs;
    public static string Folder;

    static Game()
    {
        // Removes every run's folder when the test process exits.
        AppDomain.CurrentDomain.ProcessExit += (s, e) => { if (Directory.Exists(root)) Directory.Delete(root, true); };
    }

    // テスト用の一時フォルダ
    public static string Temp(string name)
    {
        // CreateDirectory returns the existing folder when it is already there.
        return Directory.CreateDirectory(Path.Combine(root, name)).FullName;
    }

    // 新しいセーブデータ (keepData なら前のまま) で SceneTop (または scene) から始める
    public static void Start(bool keepData = false, string adsUrl = null, string scene = "SceneTop")
    {
        // Nulls every writable static field in the game assembly; for value-type fields SetValue
        // with null stores the default. Literals and readonly fields are skipped. Open generic
        // types are left out because their static fields cannot be set without a closed type.
        foreach (Type t in typeof(GameManager).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters))
            foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, null);
        // With keepData the previous Folder is reused, so saves from the last start are still
        // there.
        if (!keepData) Folder = Path.Combine(root, (++runs).ToString());
        Engine.Reset(Folder);
        Scenes.Register();
        Scenes.AdsURL = adsUrl ?? defaultAds;
        Load(scene);
    }

    public static void Load(string scene)
    {
        Application.LoadLevel(scene);
        // One 0.1-second run lets the newly loaded scene start before the caller checks it.
        Engine.Run(0.1f);
    }

    public static GameObject App { get { return GameObject.FindGameObjectWithTag("AppManager"); } }
    public static GameObject Obj(string name) { return Engine.Objects.FirstOrDefault(g => g.name == name); }
    public static GameObject[] All(string name) { return Engine.Objects.Where(g => g.name == name).ToArray(); }
    public static string Sprite(string name) { return Obj(name).GetComponent<UISprite>().spriteName; }
    public static void Click(string name) { Obj(name).SendMessage("OnClick"); }

    public static string[] Playing()
    {
        return App.GetComponents<AudioSource>().Where(s => s.isPlaying).Select(s => s.clip.name).ToArray();
    }

    // 各フレームのスプライト名の変化 (時刻, 名前)
    public static List<KeyValuePair<float, string>> Changes(UISprite sprite, float seconds)
    {
        // The first entry is the current name at the current time, even when nothing changes
        // later.
        List<KeyValuePair<float, string>> list = new List<KeyValuePair<float, string>> { new KeyValuePair<float, string>(Time.time, sprite.spriteName) };
        for (float end = Time.time + seconds; Time.time < end;)
        {
            // Run(0) advances one frame; only frames whose name differs from the last recorded one
            // are added.
            Engine.Run(0);
            if (sprite.spriteName != list.Last().Value) list.Add(new KeyValuePair<float, string>(Time.time, sprite.spriteName));
        }
        return list;
    }

    public static string Output(Action act)
    {
        StringWriter w = new StringWriter();
        TextWriter old = Console.Out;
        Console.SetOut(w);
        try { act(); }
        finally { Console.SetOut(old); }
        return w.ToString();
    }
}

// メッセージの受け手
public class Probe : MonoBehaviour
{
    public readonly List<object> got = new List<object>();
    /// <summary>
    /// The overloads record a call without an argument as "none" and an int call as the int itself.
    /// </summary>
    void Hit() { got.Add("none"); }
    void Hit(int i) { got.Add(i); }
    void HitStr(string s) { got.Add(s); }
    void HitArr(string[] a) { got.Add(string.Join("|", a)); }
}
