using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// シーンの流れ、アプリのボタン、ゲームのボタン、セーブデータ、デバッグ表示
public class AppTests
{
    /// <summary>
    /// Every test starts with Game.Start, which clears static fields and uses a new save folder, so
    /// no state carries over between tests.
    /// </summary>
    public AppTests() { Game.Start(); }

    [Fact]
    public void OneAppManagerSurvivesEveryScene()
    {
        AppMainManager first = AppMainManager.Instance;
        // The flag is cleared before each message, so the assert shows that this load set it back
        // to true.
        foreach (string f in new[] { "AppLoadIllustratedBook", "AppLoadStart", "AppLoadTitle" })
        {
            BtnActController.AppButtonFlg = false;
            Game.App.SendMessage(f);
            Engine.Run(0.1f);
            Assert.True(BtnActController.AppButtonFlg);
        }
        Assert.Equal("SceneTop", Application.loadedLevelName);
        // Scene loads must not add a second AppManager; the object and Instance from the first
        // scene stay.
        Assert.Single(Engine.Objects, g => g.tag == "AppManager");
        Assert.Same(first, AppMainManager.Instance);
        Assert.Same(first.gameObject, Game.App);
    }

    /// <summary>
    /// Result 1 gives 100 and result 6 gives 0. The steps down are 25, 20, 20, 15 and 20.
    /// </summary>
    [Theory]
    [InlineData(1, 100f)]
    [InlineData(2, 75f)]
    [InlineData(3, 55f)]
    [InlineData(4, 35f)]
    [InlineData(5, 20f)]
    [InlineData(6, 0f)]
    public void AppLoadResultSetsNumberAndPercentage(int no, float percentage)
    {
        Game.App.SendMessage("AppLoadResult", no);
        Engine.Run(0.1f);
        Assert.Equal("SceneResults", Application.loadedLevelName);
        Assert.Equal(no, GameDataManager.Instance._ResultsNo);
        Assert.Equal(percentage, GameDataManager.Instance._Percentage);
    }

    [Fact]
    public void AppButtonPlaysStopsBgmFadesThenSends()
    {
        Game.Load("ScenePlay");
        // The first click clears AppButtonFlg and leaves only SE_Button playing, so the BGM has
        // stopped.
        Game.Click("BtnResult3");
        Assert.False(BtnActController.AppButtonFlg);
        Assert.Equal(new[] { "SE_Button" }, Game.Playing());
        // The flag is still false here, so this click is dropped and _ResultsNo stays 3, not 4.
        Game.Click("BtnResult4");
        // The black fade is made under EffectPanel. At 0.8 s it is partly faded and the scene has
        // not changed. The scene changes by 1.2 s.
        Engine.Run(0.4f);
        UISprite black = Game.Obj("Effect_Brack(Clone)").GetComponent<UISprite>();
        Assert.Equal("EffectPanel", black.transform.parent.name);
        Engine.Run(0.4f);
        Assert.InRange(black.alpha, 0.5f, 0.75f);
        Assert.Equal("ScenePlay", Application.loadedLevelName);
        Engine.Run(0.4f);
        Assert.Equal("SceneResults", Application.loadedLevelName);
        Assert.Equal(3, GameDataManager.Instance._ResultsNo);
    }

    [Fact]
    public void AppButtonSendsIntOnlyFromOneAndIgnoresEmptyName()
    {
        Probe probe = Game.App.AddComponent<Probe>();
        AppButtonManager button = Game.Obj("BtnLine").GetComponent<AppButtonManager>();
        button.functionName = "Hit";
        Game.Click("BtnLine");
        // The first click sends Hit with no argument. Once intArgument is 2, the int is passed.
        Engine.Run(1f);
        button.intArgument = 2;
        // Each click clears AppButtonFlg, so it is set again before every later click.
        BtnActController.AppButtonFlg = true;
        Game.Click("BtnLine");
        Engine.Run(1f);
        Assert.Equal(new object[] { "none", 2 }, probe.got);
        // An empty function name sends nothing and leaves the flag set.
        button.functionName = "";
        BtnActController.AppButtonFlg = true;
        Game.Click("BtnLine");
        Assert.True(BtnActController.AppButtonFlg);
        Assert.Equal(2, probe.got.Count);
        Probe other = new GameObject("Other").AddComponent<Probe>();
        // A set TargetObj takes the messages instead of the app object.
        button.TargetObj = other.gameObject;
        button.functionName = "Hit";
        for (int i = 0; i < 2; i++)
        {
            BtnActController.AppButtonFlg = true;
            Game.Click("BtnLine");
            Engine.Run(1f);
        }
        Assert.Equal(new object[] { 2, 2 }, other.got);
    }

    [Fact]
    public void GameButtonReachesEachTargetWithEachArgument()
    {
        Probe app = Game.App.AddComponent<Probe>();
        Probe main = Game.Obj("MainPanel").AddComponent<Probe>();
        Probe other = new GameObject("Other").AddComponent<Probe>();
        GameButtonManager b = new GameObject("Btn").AddComponent<GameButtonManager>();
        b.functionName = "Hit";
        // With the default target and no argument, the app object gets a plain Hit.
        b.gameObject.SendMessage("OnClick");
        b.TargetType = GameButtonManager.enumTargetType.MainPanel;
        b.ArgumentUseFlg = true;
        b.intArgument = 4;
        b.gameObject.SendMessage("OnClick");
        b.TargetType = GameButtonManager.enumTargetType.ObjectSelect;
        b.TargetObj = other.gameObject;
        b.functionName = "HitStr";
        b.strArgument = "abc";
        b.gameObject.SendMessage("OnClick");
        b.functionName = "HitArr";
        // arrFlg sends intArgument and strArgument as one string array, here {"4","abc"}.
        b.arrFlg = true;
        b.gameObject.SendMessage("OnClick");
        Assert.Equal(new object[] { "none" }, app.got);
        Assert.Equal(new object[] { 4 }, main.got);
        Assert.Equal(new object[] { "abc", "4|abc" }, other.got);
    }

    [Fact]
    public void GameButtonWaitsForItsFlagUnlessTold()
    {
        Probe app = Game.App.AddComponent<Probe>();
        GameButtonManager b = new GameObject("Btn").AddComponent<GameButtonManager>();
        b.functionName = "Hit";
        // While GameButtonFlg is false a click is dropped unless DoNotUseflags is set, so only the
        // second click arrives.
        BtnActController.GameButtonFlg = false;
        b.gameObject.SendMessage("OnClick");
        b.DoNotUseflags = true;
        b.gameObject.SendMessage("OnClick");
        Assert.Single(app.got);
    }

    [Fact]
    public void SaveDataPersistsAcrossRuns()
    {
        GameDataManager data = GameDataManager.Instance;
        // A new folder starts Gallery as six '0' characters. Saving index 2 sets that character to
        // '1', giving "001000".
        Assert.Equal("000000", PlayerPrefs.GetString("Gallery"));
        data._SAVEGameDate("Gallery", 2);
        Assert.Equal('1', data._ReturnGameOnlyData("Gallery", 2));
        // keepData reuses the folder, so the record is read back from the saved prefs.
        Game.Start(keepData: true);
        Assert.Equal("001000", GameDataManager.Instance._ReturnGameData("Gallery"));
        // 別のスクリプトの Awake が先に Instance を読むシーンでも読み込む
        Engine.Scene("GalleryFirst", () =>
        {
            GameObject g = new GameObject("Gallery");
            g.AddComponent<GalleryCintroller>().ParentObj_1 = g;
            // Scenes.SceneTop is private. It builds the normal top scene here after the Gallery
            // object already exists.
            typeof(Scenes).GetMethod("SceneTop", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
        });
        Game.Start(keepData: true, scene: "GalleryFirst");
        Assert.Equal("001000", GameDataManager.Instance._ReturnGameData("Gallery"));
    }

    [Fact]
    public void UnknownRecordSavesNothing()
    {
        // An unknown record name writes no key. Reads return "" and a space character.
        GameDataManager.Instance._SAVEGameDate("Nothing", 0);
        Assert.False(PlayerPrefs.HasKey("Nothing"));
        Assert.Equal("", GameDataManager.Instance._ReturnGameData("Nothing"));
        Assert.Equal(' ', GameDataManager.Instance._ReturnGameOnlyData("Nothing", 0));
    }

    [Fact]
    public void DebugCallsFillAndResetTheRecords()
    {
        Game.Load("ScenePlay");
        // setAllPlayerPrefs also returns to SceneTop, and deleteAllPlayerPrefs also removes
        // AdsVer_Pub.
        Game.App.SendMessage("setAllPlayerPrefs");
        Engine.Run(0.1f);
        Assert.Equal("SceneTop", Application.loadedLevelName);
        Assert.Equal("111111", GameDataManager.Instance._ReturnGameData("Gallery"));
        Game.App.SendMessage("deleteAllPlayerPrefs");
        Assert.Equal("000000", PlayerPrefs.GetString("Gallery"));
        Assert.False(PlayerPrefs.HasKey("AdsVer_Pub"));
    }

    [Fact]
    public void DebugLabelShowsMemory()
    {
        Engine.Run(0.1f);
        // The label holds two whole numbers followed by MB.
        Assert.Matches(@"^\d+ / \d+ MB$", Game.Obj("DebugLabel").GetComponent<UILabel>().text);
    }
}
