// ホスト: Unity エディタのシーンとプレハブの中身 (コードが読むコンポーネントとインスペクタの値だけ)
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Builds each scene and prefab from code. Every builder creates GameObjects, adds components and
/// writes their inspector fields by name through Engine.Set.
/// </summary>
public static class Scenes
{
    // 広告設定の置き場所 (既定は同梱の stubs/AdsServer)
    public static string AdsURL = Environment.GetEnvironmentVariable("ADS_URL") ?? "file://" + Path.Combine(AppContext.BaseDirectory, "AdsServer") + "/";

    public static void Register()
    {
        // Each scene name maps to its builder and each prefab path to a factory. Resources.Load
        // returns a registered prefab before it looks at any files.
        Engine.Scene("SceneTop", SceneTop);
        Engine.Scene("ScenePlay", ScenePlay);
        Engine.Scene("SceneIllustratedBook", SceneIllustratedBook);
        Engine.Scene("SceneResults", SceneResults);

        Engine.Prefab("Effect/Effect_Brack", () =>
        {
            GameObject g = Sprite("Effect_Brack", null, "Black");
            // The tween's receiver is the object itself, so the finished fade sends EndEvent back
            // to the same object, where EndAnimeTarget sits.
            Add<TweenAlpha>(g, "eventReceiver", g, "callWhenFinished", "EndEvent");
            Add<EndAnimeTarget>(g);
            return g;
        });
        Engine.Prefab("Gallery/GalleryOPEN", () =>
        {
            // A gallery entry is a button calling AppLoadResult with the default argument 0, with
            // a child sprite named "img".
            GameObject g = Button(null, "GalleryOPEN", "AppLoadResult");
            Sprite("img", g);
            return g;
        });
        Engine.Prefab("Gallery/GalleryCLOSE", () => Sprite("GalleryCLOSE", null));
        // The foreach variable is a fresh variable on each pass, so each factory keeps its own
        // name. For example, "Chara/MainAnimation_Results_3" builds an object named
        // "MainAnimation_Results_3".
        foreach (string n in new[] { "Results_1", "Results_2", "Results_3", "Results_4", "Results_5", "Results_6", "TopScene", "Nolmal_1", "Nolmal_2", "Nolmal_3", "Nolmal_4", "Nolmal_5" })
            Engine.Prefab("Chara/MainAnimation_" + n, () => Chara("MainAnimation_" + n));
        // Both guidance prefabs share one layout and differ only in name and in SkipCount, which
        // is 1 and 2.
        Engine.Prefab("Guidance/Guidance_Gyallery", () => Guidance("Guidance_Gyallery", 1));
        Engine.Prefab("Guidance/Guidance_Staff", () => Guidance("Guidance_Staff", 2));
        Engine.Prefab("Ads/BackWall", () => Sprite("BackWall", null));
    }

    static void SceneTop()
    {
        // All app-wide managers share this one object tagged AppManager, and the other scenes
        // build no such object.
        GameObject app = Obj("AppManager", null, "AppManager");
        Add<AppMainManager>(app);
        Add<BtnActController>(app);
        Add<AudioManager>(app);
        // The single save record "Gallery" starts at six zeros, has six ones as its maximum, and
        // becomes the only entry of C_GameData.
        GameDataManager.ClassGameData record = new GameDataManager.ClassGameData { PrsDataName = "Gallery" };
        Engine.Set(record, "PrsDataInit", "000000");
        Engine.Set(record, "PrsDataMAX", "111111");
        Add<GameDataManager>(app, "C_GameData", new[] { record });
        // No prefab is registered under CSV/Question or CSV/Results, so these load files from the
        // Resources folder.
        Add<CSVReader>(app, "CSV_Question", Resources.Load("CSV/Question"), "CSV_Results", Resources.Load("CSV/Results"));
        AdsManager ads = Add<AdsManager>(app);
        // The settings location comes from AdsURL, so setting ADS_URL points the ads at another
        // folder or server.
        ads.C_AdsWWWInfo = new AdsManager.AdsWWWInfo { URL = AdsURL, Ver = "version.txt", Setting = "AdsSetting.json" };
        Add<AdsWWW>(app);
        Add<AdsUseDefine>(app);
        Add<AdsViewSeting>(app);
        Add<Ads_iOSViewSeting>(app);
        // classCallBack is a CallBack component added to the same object, and go_BackWallimage is
        // the BackWall prefab registered above.
        Add<AdsManagerVideo>(app, "AppliId_Android", "diagnosis-app", "TriggerKey_Android", "video-trigger", "SecretKey_Android", "secret",
            "classCallBack", Add<CallBack>(app), "go_BackWallimage", Resources.Load("Ads/BackWall"));
        Add<SocialManager>(app, "strMessage", "あなたのタイプを診断しよう！", "strShortURL", "http://example.com/app", "strReviewURL", "market://details?id=com.example.diagnosis");
        // The debug script's target is a child object, DebugLabel, that carries a UILabel.
        Add<DebugScript>(app, "setobj", Add<UILabel>(Obj("DebugLabel", app)).gameObject);

        GameObject main = Panels();
        Add<TopSceneController>(main);
        Add<CharaManager>(Obj("Chara", main));
        // The start button plays SE_GameStart instead of the default SE_Button.
        Button(main, "BtnStart", "AppLoadStart", 0, true, "SE_GameStart");
        Button(main, "BtnGallery", "AppLoadIllustratedBook");
        // The three guidance buttons pass 1, 2 and 3 as intArgument and do not fade out.
        for (int i = 1; i <= 3; i++) Button(main, "BtnGuidance" + i, "InstanceGuidance", i, false);
        Button(main, "BtnLine", "callLine", 0, false);
        Button(main, "BtnTwitter", "callTwitter", 0, false);
        Button(main, "BtnReview", "callReview", 0, false);
        Button(main, "BtnWall1", "callWallApp", 0, false);
        Button(main, "BtnWall2", "callWallApp_ApPr", 0, false);
        Button(main, "BtnVideo", "callVideoApp", 0, false);
        Button(main, "BtnDeleteData", "deleteAllPlayerPrefs", 0, false);
        Button(main, "BtnSetData", "setAllPlayerPrefs");

        // 飾りのアニメーション
        GameObject face = Obj("Face", main);
        // FaceAnime gets one ClassFaceName entry holding three eye frames, plus the FaceEye
        // child's sprite to change.
        Add<FaceAnime>(face, "uisEye", Sprite("FaceEye", face, "face_eye0").GetComponent<UISprite>(),
            "C_Eye", Faces(typeof(FaceAnime), new[] { "face_eye0", "face_eye1", "face_eye2" }));
        GameObject star = Sprite("Star", main, "star_1");
        // The atlas lists "button" and three names that start with "star_", which is the prefix
        // given to RandomSpriteChange.
        star.GetComponent<UISprite>().atlas = Add<UIAtlas>(star, "spriteList",
            new[] { "button", "star_1", "star_2", "star_3" }.Select(n => new UISpriteData { name = n }).ToList());
        Add<RandomSpriteChange>(star, "OneSpriteName", "star_", "SwitchTime", 1f);
        GameObject logo = Sprite("Logo", main, "logo_1");
        // The arrays run in parallel: one animation, "logo", on the logo sprite, with 2 frames,
        // logo_1 and logo_2, each lasting 0.5.
        Add<AnimationSprite>(logo, "sAnimeName", new[] { "logo" }, "uisObj", new[] { logo.GetComponent<UISprite>() }, "iSpriteAnimeIndexCount", new[] { 2 },
            "sSpriteName", new[] { new[] { "logo_1", "logo_2" } }, "fSpriteTime", new[] { new[] { 0.5f, 0.5f } });
        GameObject arrow = Sprite("Arrow", main, "arrow_1");
        // Three arrow frames, each with time 2.
        Add<AnimationSpriteMini>(arrow, "uisObj", arrow.GetComponent<UISprite>(), "sSpriteName", new[] { "arrow_1", "arrow_2", "arrow_3" }, "fSpriteTime", new[] { 2f, 2f, 2f });
    }

    static void ScenePlay()
    {
        GameObject main = Panels();
        Add<GameMain>(main);
        Add<CharaManager>(Obj("Chara", main));
        // One result button per result, from 1 to GameDataManager.MaxResults, each passing its own
        // number to AppLoadResult.
        for (int i = 1; i <= GameDataManager.MaxResults; i++) Button(main, "BtnResult" + i, "AppLoadResult", i);
        Button(main, "BtnTitle", "AppLoadTitle");
    }

    static void SceneIllustratedBook()
    {
        GameObject main = Panels();
        // The gallery controller gets the List child as ParentObj_1.
        Add<GalleryCintroller>(main, "ParentObj_1", Obj("List", main));
        Button(main, "BtnTitle", "AppLoadTitle");
        Add<Textreader>(Obj("Textreader", main));
    }

    static void SceneResults()
    {
        GameObject main = Panels();
        // The results screen uses the smaller gallery controller on the same List layout.
        Add<GalleryCintroller_Mini>(main, "ParentObj_1", Obj("List", main));
        Button(main, "BtnTitle", "AppLoadTitle");
    }

    // 各シーン共通: MainPanel (子に _SettingObject) と EffectPanel
    static GameObject Panels()
    {
        GameObject main = Obj("MainPanel", null, "MainPanel");
        Obj("_SettingObject", main);
        // EffectPanel is a root of its own, not a child of MainPanel.
        Obj("EffectPanel", null, "EffectPanel");
        return main;
    }

    static GameObject Chara(string name)
    {
        GameObject g = Obj(name);
        Add<Animation>(g);
        GameObject cheek = Sprite("Cheek", g, "cheek");
        // The cheek starts inactive. CharaFaceChange below gets three eye sets of 3, 2 and 1
        // frames, plus mouth and eyebrow sprites with three names each.
        cheek.SetActive(false);
        Add<CharaFaceChange>(g,
            "uisEye", Sprite("Eye", g, "eye0_0").GetComponent<UISprite>(),
            "C_Eye", Faces(typeof(CharaFaceChange), new[] { "eye0_0", "eye0_1", "eye0_2" }, new[] { "eye1_0", "eye1_1" }, new[] { "eye2_0" }),
            "uisMouth", Sprite("Mouth", g, "mouth0").GetComponent<UISprite>(),
            "stMouth_SpriteName", new[] { "mouth0", "mouth1", "mouth2" },
            "uisEyebrow", Sprite("Eyebrow", g, "brow0").GetComponent<UISprite>(),
            "stEyebrow_SpriteName", new[] { "brow0", "brow1", "brow2" },
            "goCheek", cheek);
        Add<AnimeEven>(g);
        return g;
    }

    static GameObject Guidance(string name, int skipCount)
    {
        GameObject g = Sprite(name, null);
        Add<Guidane>(g, "SkipCount", skipCount);
        GameObject close = Sprite("BtnClose", g);
        Add<BoxCollider>(close);
        // The close button's GameButtonManager targets the guidance object itself and calls
        // CloseGuidane on it, with DoNotUseflags set.
        Add<GameButtonManager>(close, "TargetType", GameButtonManager.enumTargetType.ObjectSelect, "TargetObj", g,
            "functionName", "CloseGuidane", "DoNotUseflags", true);
        return g;
    }

    // エディタの Eye 名前群 (private なクラスの配列)
    static Array Faces(Type owner, params string[][] eyes)
    {
        // GetNestedType with NonPublic finds the private ClassFaceName. Array.CreateInstance makes
        // an array of that exact type so Engine.Set can store it in the field. Each string array
        // becomes one element's stEye_SpriteName, so three arrays give three elements.
        Type t = owner.GetNestedType("ClassFaceName", BindingFlags.NonPublic);
        Array a = Array.CreateInstance(t, eyes.Length);
        for (int i = 0; i < eyes.Length; i++)
        {
            object f = Activator.CreateInstance(t);
            Engine.Set(f, "stEye_SpriteName", eyes[i]);
            a.SetValue(f, i);
        }
        return a;
    }

    static GameObject Button(GameObject parent, string name, string function, int arg = 0, bool fade = true, string sound = "SE_Button")
    {
        // A button is a sprite with a BoxCollider and an AppButtonManager. By default it passes 0,
        // fades out and plays SE_Button.
        GameObject g = Sprite(name, parent);
        Add<BoxCollider>(g);
        Add<AppButtonManager>(g, "functionName", function, "intArgument", arg, "OnFadeOut", fade, "PlaySound", sound);
        return g;
    }

    static GameObject Sprite(string name, GameObject parent, string sprite = null)
    {
        GameObject g = Obj(name, parent);
        // Without a sprite name the object's own name is used, so Button(main, "BtnTitle", ...)
        // shows the sprite "BtnTitle".
        Add<UISprite>(g, "spriteName", sprite ?? name);
        return g;
    }

    static GameObject Obj(string name, GameObject parent = null, string tag = null)
    {
        GameObject g = new GameObject(name);
        // Tag and parent are set only when given; otherwise the object keeps its default tag and
        // stays a root.
        if (tag != null) g.tag = tag;
        if (parent != null) g.transform.parent = parent.transform;
        return g;
    }

    // コンポーネントを付け、インスペクタの値 (名前, 値, ...) を入れる
    static T Add<T>(GameObject g, params object[] fields) where T : Component, new()
    {
        T c = g.AddComponent<T>();
        // fields holds name/value pairs, so i steps by 2. For example, ("functionName",
        // "AppLoadTitle", "intArgument", 0) sets two fields.
        for (int i = 0; i < fields.Length; i += 2) Engine.Set(c, (string)fields[i], fields[i + 1]);
        return c;
    }
}
