/*
 * Checks the guidance panels. Opening one hides every ad banner, taps on BtnClose close it, and
 * closing brings back the scene's banners and button flags. Banners reads the blShow flag of each
 * banner in array order.
 */
using UnityEngine;
using Xunit;

// ガイダンス
public class GuidanceTests
{
    public GuidanceTests() { Game.Start(); }

    static bool[] Banners()
    {
        return System.Array.ConvertAll(AdsManager.instance.CArr_AdsBanner, b => b.gcAdsBanner.blShow);
    }

    [Fact]
    public void GuidanceHidesBannersAndClosesAfterItsTaps()
    {
        Game.Click("BtnGuidance3");
        Engine.Run(0.5f);
        GameObject guide = Game.Obj("Guidance_Staff(Clone)");
        Assert.Equal("_SettingObject", guide.transform.parent.name);
        Assert.Equal("MainPanel", guide.transform.parent.parent.name);
        // The panel is placed under MainPanel's _SettingObject at y -55.
        Assert.Equal(-55f, guide.transform.localPosition.y);
        Assert.Equal(new[] { false, false, false }, Banners());
        // Cleared first so the test can see that closing turns it back on.
        BtnActController.GameButtonFlg = false;
        for (int i = 0; i < 3; i++) Game.Click("BtnClose");
        // App buttons stay off while the panel closes.
        Assert.False(BtnActController.AppButtonFlg);
        Engine.Run(0.7f);
        Assert.NotNull(Game.Obj("Guidance_Staff(Clone)"));
        Engine.Run(0.1f);
        // The close finishes between 0.7 and 0.8 seconds after the last tap.
        Assert.Null(Game.Obj("Guidance_Staff(Clone)"));
        // In SceneTop closing restores the second and third banners only.
        Assert.Equal(new[] { false, true, true }, Banners());
        Assert.True(BtnActController.AppButtonFlg);
        Assert.True(BtnActController.GameButtonFlg);
    }

    [Fact]
    public void GuidanceOneShowsWallTwo()
    {
        Game.App.SendMessage("InstanceGuidance", 1);
        // Guidance 1 selects the AppliPromotion wall.
        Assert.Equal(AdsDataClass.enumAdnWall_Android.AppliPromotion, AdsManager.instance.E_ShowWall);
        Assert.True(BtnActController.AppButtonFlg);
    }

    [Fact]
    public void ClosingWhilePlayingGivesBackThePlayBanner()
    {
        Game.Load("ScenePlay");
        Game.App.SendMessage("InstanceGuidance", 2);
        Engine.Run(0.1f);
        Assert.Equal(new[] { false, false, false }, Banners());
        Game.Click("BtnClose");
        // This guidance closes after two taps.
        Game.Click("BtnClose");
        Engine.Run(0.8f);
        Assert.Null(Game.Obj("Guidance_Gyallery(Clone)"));
        // In ScenePlay only the first banner comes back, and the game main flag is set again.
        Assert.Equal(new[] { true, false, false }, Banners());
        Assert.True(GameMain.GameMainFlg);
    }
}
