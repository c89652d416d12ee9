/*
 * Checks the gallery list, the mini gallery on the results screen, the black fade effect and
 * EndAnimeTarget messages. The constructor starts a fresh game and saves gallery entries 0, 2 and
 * 5 before any test loads a scene that reads them. Items collects the children of the object named
 * List in Engine.Objects order, and the tests index rows by that order.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// ギャラリー、フェードとアニメーション終了
public class GalleryTests
{
    public GalleryTests()
    {
        Game.Start();
        // The saved indices 0, 2 and 5 are zero-based, so rows 1, 3 and 6 are expected to open.
        foreach (int i in new[] { 0, 2, 5 }) GameDataManager.Instance._SAVEGameDate("Gallery", i);
    }

    static GameObject[] Items()
    {
        return Engine.Objects.Where(g => g.transform.parent != null && g.transform.parent.name == "List").ToArray();
    }

    [Fact]
    public void GalleryOpensSavedResultsAndLeadsToThem()
    {
        Game.Load("SceneIllustratedBook");
        // Loading the gallery scene creates exactly one black fade object.
        Assert.Single(Game.All("Effect_Brack(Clone)"));
        GameObject[] items = Items();
        Assert.Equal(new[] { "GalleryOPEN(Clone)", "GalleryCLOSE(Clone)", "GalleryOPEN(Clone)", "GalleryCLOSE(Clone)", "GalleryCLOSE(Clone)", "GalleryOPEN(Clone)" }, items.Select(g => g.name));
        // Rows step down 95 units each: row n sits at -95 × n, so row 5 is at -475.
        Assert.Equal(new[] { 0f, -95f, -190f, -285f, -380f, -475f }, items.Select(g => g.transform.localPosition.y));
        // Only open rows have an AppButtonManager, and each intArgument is the saved index plus
        // one: 0→1, 2→3, 5→6.
        Assert.Equal(new[] { 1, 3, 6 }, items.Select(g => g.GetComponent<AppButtonManager>()).Where(b => b != null).Select(b => b.intArgument));
        Assert.Equal("GalleryButton3", items[2].transform.FindChild("img").GetComponent<UISprite>().spriteName);
        Assert.True(BtnActController.AppButtonFlg);
        items[2].SendMessage("OnClick");
        // The click only loads SceneResults after a delay, which is why the test runs 1.2 seconds
        // before checking the scene.
        Engine.Run(1.2f);
        Assert.Equal("SceneResults", Application.loadedLevelName);
        Assert.Equal(3, GameDataManager.Instance._ResultsNo);
    }

    [Fact]
    public void MiniGalleryShowsResultLetters()
    {
        Game.Load("SceneResults");
        GameObject[] items = Items();
        Assert.Equal(new[] { "ResultList_A", "GalleryCLOSE", "ResultList_C", "GalleryCLOSE", "GalleryCLOSE", "ResultList_F" }, items.Select(g => g.GetComponent<UISprite>().spriteName));
        // In the mini gallery the sixth row sits at -550.
        Assert.Equal(-550f, items[5].transform.localPosition.y);
    }

    [Fact]
    public void BlackFadesInAndOutThenGoes()
    {
        GameManager.Brack_IN();
        GameManager.Brack_OUT();
        UISprite[] black = Game.All("Effect_Brack(Clone)").Select(g => g.GetComponent<UISprite>()).ToArray();
        Engine.Run(0.4f);
        // Both fades are about half done after 0.4 seconds.
        Assert.InRange(black[0].alpha, 0.45f, 0.55f);
        Assert.InRange(black[1].alpha, 0.45f, 0.55f);
        Engine.Run(0.3f);
        // By 0.7 seconds the first fade's alpha is below the second's.
        Assert.True(black[0].alpha < black[1].alpha);
        Engine.Run(0.2f);
        // Both black objects are destroyed by 0.9 seconds.
        Assert.Empty(Game.All("Effect_Brack(Clone)"));
    }

    [Fact]
    public void EndEventSendsOnlyASetMessage()
    {
        Probe main = Game.Obj("MainPanel").AddComponent<Probe>();
        EndAnimeTarget end = new GameObject("End").AddComponent<EndAnimeTarget>();
        end.EndEvent();
        // Without stEndEvent nothing reaches MainPanel, and by default the object destroys itself.
        Assert.Empty(main.got);
        Assert.Null(Game.Obj("End"));
        end = new GameObject("End").AddComponent<EndAnimeTarget>();
        end.stEndEvent = "Hit";
        end.blDestroyFlg = false;
        end.EndEvent();
        end.EndEvent_SetString("Hit");
        // EndEvent and EndEvent_SetString each call Hit on MainPanel with no argument, so Probe
        // records "none" twice; with blDestroyFlg off the object stays.
        Assert.Equal(new object[] { "none", "none" }, main.got);
        Assert.NotNull(Game.Obj("End"));
    }
}
