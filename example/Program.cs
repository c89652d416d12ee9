// ホスト: Unity の代わりにシーンを組んでゲームを始め、標準入力のコマンドでタッチとメッセージを送り、画面を文字で出す
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        // Scenes.Register has to come first, because Application.LoadLevel only stores the name in
        // Engine.levelToLoad. That way the builder for "SceneTop" is registered before the name is
        // handed over.
        Scenes.Register();
        Application.LoadLevel("SceneTop");
        Engine.Run(0.1f);
        string line;
        // The loop stops at end of input or at a line that is "quit" after trimming. In either
        // case "> quit" is printed next and the engine is shut down.
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            // RemoveEmptyEntries keeps doubled spaces from making empty arguments. A blank line
            // gives no words and is skipped without an echo.
            string[] a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (a.Length == 0) continue;
            Console.WriteLine("> " + line);
            // N picks among objects with the same name, counted from 1, so "click Cheek 2" sends
            // OnClick to the second match. "send" passes ARG as the message argument, or null when
            // it is missing. "wait" parses seconds with the invariant culture, so "0.5" always
            // uses a dot.
            if (a[0] == "click" && a.Length > 1) Find(a[1], a.Length > 2 ? int.Parse(a[2]) : 1)?.SendMessage("OnClick");
            else if (a[0] == "send" && a.Length > 2) Find(a[1], 1)?.SendMessage(a[2], a.Length > 3 ? a[3] : null);
            else if (a[0] == "wait" && a.Length > 1) Engine.Run(float.Parse(a[1], CultureInfo.InvariantCulture));
            else if (a[0] == "show") Show();
            else Console.WriteLine("commands: click NAME [N] | send NAME METHOD [ARG] | wait SECONDS | show | quit");
        }
        Console.WriteLine("> quit");
        Engine.Quit();
    }

    // 名前が NAME の N 番目の表示中オブジェクト
    static GameObject Find(string name, int n)
    {
        // Skip(n - 1) skips nothing when n is 1 or less, so an N of 0 or a negative N also gives
        // the first match.
        GameObject g = Engine.Objects.Where(o => o.name == name).Skip(n - 1).FirstOrDefault();
        // On no match the message is printed and null is returned, which the ?. at the call sites
        // turns into no SendMessage.
        if (g == null) Console.WriteLine("no active object " + name);
        return g;
    }

    // 画面: シーン、表示中のオブジェクト、再生中の音、表示中の広告
    static void Show()
    {
        Console.WriteLine("level " + Application.loadedLevelName + ", time " + Time.time.ToString("0.00", CultureInfo.InvariantCulture));
        GameDataManager data = GameDataManager.Instance;
        // GameDataManager.Instance can be null, and then the data line is left out.
        if (data != null) Console.WriteLine("results no " + data._ResultsNo + ", percentage " + data._Percentage + ", Gallery " + data._ReturnGameData("Gallery"));
        foreach (GameObject g in Engine.Objects)
        {
            List<string> parts = new List<string> { "  " + Path(g.transform) };
            // Only tags other than Unity's default "Untagged" are printed.
            if (g.tag != "Untagged") parts.Add("[" + g.tag + "]");
            if (g.transform.localPosition.y != 0) parts.Add("y " + g.transform.localPosition.y);
            UISprite sprite = g.GetComponent<UISprite>();
            if (sprite != null) parts.Add("sprite " + sprite.spriteName + " alpha " + sprite.alpha.ToString("0.00", CultureInfo.InvariantCulture));
            UILabel label = g.GetComponent<UILabel>();
            if (label != null) parts.Add("label \"" + label.text + "\"");
            Console.WriteLine(string.Join(" ", parts));
        }
        // Lists the clip name of every AudioSource on the listed objects whose isPlaying is true.
        Console.WriteLine("sounds: " + string.Join(" ", Engine.Objects.SelectMany(g => g.GetComponents<AudioSource>()).Where(s => s.isPlaying).Select(s => s.clip.name)));
        AdsManager ads = AdsManager.instance;
        if (ads == null) return;
        // Slot numbers are printed from 1, as ctrlShowBanner and ctrlShowIcon count them. With
        // banners 1 and 3 and the icon shown this gives "banner1 banner3 icon1".
        IEnumerable<string> shown = ads.CArr_AdsBanner.Select((b, i) => b.gcAdsBanner.blShow ? "banner" + (i + 1) : null)
            .Concat(ads.CArr_AdsIcon.Select((b, i) => b.gcAdsIcon.blShow ? "icon" + (i + 1) : null)).Where(s => s != null);
        // "settings not loaded" is added while blAdAwake is still false, that is, before
        // AdsManager.AdAwake has run.
        Console.WriteLine("ads: " + string.Join(" ", shown) + ", wall " + ads.E_ShowWall + (ads.blAdAwake ? "" : ", settings not loaded"));
    }

    static string Path(Transform t)
    {
        // Recurses up to the root, so the eye sprite of the title face prints as
        // "MainPanel/Face/FaceEye".
        return t.parent == null ? t.name : Path(t.parent) + "/" + t.name;
    }
}
