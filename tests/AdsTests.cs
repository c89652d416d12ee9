using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

// 広告設定のダウンロード、広告の表示、動画広告、シェアとレビュー
public class AdsTests
{
    const string Settings = @"[
 {""adType"": ""banner"", ""number"": 1, ""switchTime"": 30.0, ""rateAdfuri"": 50, ""rateNend"": 30, ""rateImobile"": 20},
 {""adType"": ""banner"", ""number"": 2, ""switchTime"": 15.5, ""rateAdfuri"": 50, ""rateNend"": 50, ""rateImobile"": 0},
 {""adType"": ""banner"", ""number"": 4, ""switchTime"": 9.0, ""rateAdfuri"": 1, ""rateNend"": 1, ""rateImobile"": 1},
 {""adType"": ""icon"", ""number"": 1, ""switchTime"": 20.0, ""rateNend"": 60, ""rateImobile"": 40},
 {""adType"": ""intersU"", ""frequency"": 3, ""interval"": 60.0, ""rateAdfuri"": 10, ""rateNend"": 20, ""rateImobile"": 30, ""rateAid"": 40},
 {""adType"": ""intersW"", ""frequency1"": 2, ""frequency2"": 4, ""interval1"": 30.0, ""interval2"": 90.0, ""target1"": ""Nend"", ""target2"": ""Aid""},
 {""adType"": ""wall"", ""target1"": ""Adfuri"", ""target2"": ""Adcrops"", ""target3"": ""Other""}
]";

    // 設定サーバーの代わりのフォルダ
    static string Server(string version)
    {
        string dir = Game.Temp("ads-" + System.Guid.NewGuid());
        File.WriteAllText(Path.Combine(dir, "version.txt"), version);
        File.WriteAllText(Path.Combine(dir, "AdsSetting.json"), Settings);
        return dir;
    }

    static AdsManager Ads { get { return AdsManager.instance; } }

    static bool[] Banners()
    {
        return System.Array.ConvertAll(Ads.CArr_AdsBanner, b => b.gcAdsBanner.blShow);
    }

    [Fact]
    public void NewerVersionIsFetchedCachedAndParsed()
    {
        Game.Start(adsUrl: "file://" + Server("3") + "/");
        Engine.Run(0.1f);
        Assert.True(Ads.blAdAwake);
        Assert.Equal(3, PlayerPrefs.GetInt("AdsVer_Pub"));
        Assert.Equal(Settings, File.ReadAllText(Path.Combine(Application.temporaryCachePath, "AdsSetting.json")));
        AdsDataClass.AdsDataBanner b1 = Ads.CArr_AdsBanner[0].gcAdsBanner.C_AdsDataBanner, b2 = Ads.CArr_AdsBanner[1].gcAdsBanner.C_AdsDataBanner;
        Assert.Equal(new float[] { 30f, 50, 30, 20, 15.5f, 0, 50, 0 }, new float[] { b1.fSwitchTime, b1.iRateAdfuri, b1.iRateNend, b1.iRateIm, b2.fSwitchTime, b2.iRateAdfuri, b2.iRateNend, b2.iRateIm });
        Assert.Equal(0f, Ads.CArr_AdsBanner[2].gcAdsBanner.C_AdsDataBanner.fSwitchTime);
        AdsDataClass.AdsDataIcon icon = Ads.CArr_AdsIcon[0].gcAdsIcon.C_AdsDataIcon;
        Assert.Equal(new float[] { 20f, 60, 40 }, new float[] { icon.fSwitchTime, icon.iRateNend, icon.iRateIm });
        AdsDataClass.AdsDataInters inters = Ads.C_AdsInters.gcAdsInters.C_AdsDataInters;
        AdsDataClass.AdsDataUInters u = inters.C_AdsDataUInters;
        AdsDataClass.AdsDataWInters w = inters.C_AdsDataWInters;
        Assert.Equal(new float[] { 3, 60f, 10, 20, 30, 40 }, new float[] { u.iFrequency, u.fInterval, u.iRateAdfuri, u.iRateNend, u.iRateIm, u.iRateAid });
        Assert.Equal(new float[] { 2, 4, 30f, 90f }, new float[] { w.iFrequency, w.iWFrequency, w.fInterval1, w.fInterval2 });
        Assert.Equal(new[] { AdsDataClass.enumAdnWInters.Nend, AdsDataClass.enumAdnWInters.Aid }, new[] { w.E_AdnWI_Android1, w.E_AdnWI_Android2 });
        Assert.Equal(new[] { AdsDataClass.enumAdnWall_Android.Adfuri, AdsDataClass.enumAdnWall_Android.None, AdsDataClass.enumAdnWall_Android.None },
            System.Array.ConvertAll(Ads.C_AdsWall.gcAdsWall.C_AdsDataWall.CArr_AdsDataWallTarget, t => t.E_AdnWall_Android));
    }

    [Fact]
    public void SameVersionReadsTheCache()
    {
        string dir = Server("3");
        Game.Start(adsUrl: "file://" + dir + "/");
        Engine.Run(0.1f);
        File.Delete(Path.Combine(dir, "AdsSetting.json"));
        Game.Start(keepData: true, adsUrl: "file://" + dir + "/");
        Engine.Run(0.1f);
        Assert.Equal(30f, Ads.CArr_AdsBanner[0].gcAdsBanner.C_AdsDataBanner.fSwitchTime);
    }

    [Fact]
    public void UnreachableVersionWithNothingSavedKeepsDefaults()
    {
        Game.Start(adsUrl: "file://" + Path.Combine(Game.Temp("no-server"), "none") + "/");
        Engine.Run(0.1f);
        Assert.True(Ads.blAdAwake);
        Assert.Equal(0f, Ads.CArr_AdsBanner[0].gcAdsBanner.C_AdsDataBanner.fSwitchTime);
        Assert.False(PlayerPrefs.HasKey("AdsVer_Pub"));
        // 応答しないサーバーはタイムアウトで読めなかったことになる
        TcpListener silent = new TcpListener(IPAddress.Loopback, 0);
        silent.Start();
        try
        {
            Ads.blAdAwake = false;
            Ads.C_AdsWWWInfo.URL = "http://" + silent.LocalEndpoint + "/";
            Ads.C_AdsWWWInfo.fTimeOut = 0.2f;
            Ads.GetComponent<AdsWWW>().WWWConnectStart();
            Engine.Run(0.4f);
        }
        finally { silent.Stop(); }
        Assert.True(Ads.blAdAwake);
        Assert.False(PlayerPrefs.HasKey("AdsVer_Pub"));
    }

    [Fact]
    public void DebugRecordsTheStepsAndSavesTheDevVersion()
    {
        Game.Start(adsUrl: "file://" + Server("2") + "/");
        Ads.bAdsDebug = true;
        Ads.GetComponent<AdsWWW>().WWWConnectStart();
        Engine.Run(0.1f);
        Assert.Equal(2, PlayerPrefs.GetInt("AdsVer_Dev"));
        foreach (string step in new[] { "---WWWConnectStart---", "Ver Get OK", "NewFileGet Success", "banner1 Param Set Start", "wall Param Set Start" })
            Assert.Contains(step, Ads.C_AdsDebugWWW.strEtc);
    }

    [Theory]
    [InlineData(640, 1136, true)]
    [InlineData(768, 1024, false)]
    public void IconShowsOnTallScreens(int width, int height, bool shown)
    {
        Screen.width = width;
        Screen.height = height;
        try { Game.Start(); }
        finally { Screen.width = 640; Screen.height = 1136; }
        Assert.Equal(shown, Ads.CArr_AdsIcon[0].gcAdsIcon.blShow);
    }

    [Fact]
    public void BannersFollowTheScene()
    {
        Game.Start();
        Assert.Equal(new[] { false, true, true }, Banners());
        Game.Load("ScenePlay");
        Assert.Equal(new[] { true, false, false }, Banners());
        Game.Load("SceneIllustratedBook");
        Assert.Equal(new[] { false, true, false }, Banners());
    }

    [Fact]
    public void WallButtonsShowTheNetworksOfTheSettings()
    {
        Game.Start();
        BtnActController.AppButtonFlg = false;
        Game.App.SendMessage("callWallApp");
        Assert.Equal(AdsDataClass.enumAdnWall_Android.imobile, Ads.E_ShowWall);
        Assert.True(BtnActController.AppButtonFlg);
        Game.App.SendMessage("callWallApp_ApPr");
        Assert.Equal(AdsDataClass.enumAdnWall_Android.AppliPromotion, Ads.E_ShowWall);
    }

    [Fact]
    public void VideoAdPlaysBehindTheBackWallOnce()
    {
        Game.Start();
        string log = Game.Output(() =>
        {
            Game.Click("BtnVideo");
            Engine.Run(0.4f);
            Assert.Equal("EffectPanel", Game.Obj("BackWall(Clone)").transform.parent.name);
            Game.App.SendMessage("callVideoApp");
            BtnActController.AppButtonFlg = false;
            Engine.Run(0.6f);
        });
        Assert.Null(Game.Obj("BackWall(Clone)"));
        Assert.Single(System.Text.RegularExpressions.Regex.Matches(log, "play video creative_video-trigger"));
        Assert.Contains("CallBack Success", log);
        Assert.True(BtnActController.AppButtonFlg);
    }

    [Fact]
    public void VideoAdWithoutAppIdRemovesTheWall()
    {
        Game.Start();
        AdsManagerVideo.Instance.AppliId_Android = "";
        string log = Game.Output(() =>
        {
            Game.App.SendMessage("callVideoApp");
            Engine.Run(2.9f);
            Assert.NotNull(Game.Obj("BackWall(Clone)"));
            Engine.Run(0.2f);
        });
        Assert.Null(Game.Obj("BackWall(Clone)"));
        Assert.DoesNotContain("play video", log);
    }

    [Fact]
    public void ShareAndReviewOpenEscapedUrls()
    {
        Game.Start();
        SocialManager.Instance.strMessage = "A&B ?";
        SocialManager.Instance.strShortURL = "http://x.jp/a?b=1";
        string log = Game.Output(() =>
        {
            foreach (string f in new[] { "callLine", "callTwitter", "callReview" })
            {
                BtnActController.AppButtonFlg = false;
                Game.App.SendMessage(f);
                Assert.True(BtnActController.AppButtonFlg);
            }
        });
        Assert.Contains("OpenURL: http://line.me/R/msg/text/?A%26B%20%3F%0Ahttp%3A%2F%2Fx.jp%2Fa%3Fb%3D1\n", log);
        Assert.Contains("OpenURL: https://twitter.com/intent/tweet?text=A%26B%20%3F&url=http%3A%2F%2Fx.jp%2Fa%3Fb%3D1\n", log);
        Assert.Contains("OpenURL: market://details?id=com.example.diagnosis\n", log);
    }
}
