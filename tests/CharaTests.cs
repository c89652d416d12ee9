/*
 * Checks the character stand, its face parts and the sprite animators in the running scene. The
 * constructor runs Game.Start for every test. The helpers find the one object whose name starts
 * with MainAnimation_ and its named child sprites. Tests drive the code through SendMessage,
 * CharaManager calls and scene loads. Timing checks use Game.Changes, which steps frames and
 * records each sprite name change with its time.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// キャラクター、スプライトアニメーション
public class CharaTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so every test starts from a reset world in
    /// SceneTop.
    /// </summary>
    public CharaTests() { Game.Start(); }

    static GameObject Stand()
    {
        // Single throws when there is no stand or more than one, so each lookup also proves that a
        // replaced stand did not stay beside its successor.
        return Engine.Objects.Single(g => g.name.StartsWith("MainAnimation_"));
    }

    static UISprite Part(string name)
    {
        // When the child is missing, FindChild returns null and the GetComponent call throws, so a
        // renamed part fails the test at this point.
        return Stand().transform.FindChild(name).GetComponent<UISprite>();
    }

    static string[] Names(List<KeyValuePair<float, string>> changes)
    {
        // Drops the times and keeps the names in change order, with the starting name first.
        return changes.Select(c => c.Value).ToArray();
    }

    [Fact]
    public void ChangeCharaStandReplacesTheStand()
    {
        GameObject old = Stand();
        Assert.Equal("MainAnimation_TopScene(Clone)", old.name);
        Animation anim = old.GetComponent<Animation>();
        CharaManager.Instance.ChangeCharaStand(CharaDeclaration.EnumCharaType.Type_B);
        Assert.False(anim.isPlaying);
        // Unity's overloaded equality makes a destroyed object compare equal to null, so this
        // proves the old stand was destroyed and not just hidden.
        Assert.True(old == null);
        Assert.Equal("MainAnimation_Results_2(Clone)", Stand().name);
        Assert.Equal("Chara", Stand().transform.parent.name);
    }

    [Fact]
    public void PlayingStandIsOneOfFour()
    {
        // Only the last of these calls decides the stand; the test expects argument 6 to leave
        // Nolmal_3.
        CharaManager.Instance.ChangeCharaStandinPlaying(3);
        CharaManager.Instance.ChangeCharaStandinPlaying(5);
        CharaManager.Instance.ChangeCharaStandinPlaying(6);
        Assert.Equal("MainAnimation_Nolmal_3(Clone)", Stand().name);
        HashSet<string> seen = new HashSet<string>();
        // The four-variant check depends on 30 random picks with argument 0 reaching each variant
        // at least once.
        for (int i = 0; i < 30; i++)
        {
            CharaManager.Instance.ChangeCharaStandinPlaying(0);
            seen.Add(Stand().name);
        }
        // "MainAnimation_" has 14 characters and "Nolmal_" has 7, so index 21 is the variant
        // digit: "MainAnimation_Nolmal_3(Clone)" gives "3".
        Assert.Equal(new[] { "1", "2", "3", "4" }, seen.Select(n => n.Substring(21, 1)).OrderBy(n => n));
    }

    [Fact]
    public void ChangeFaceSetsEyeMouthEyebrowAndCheek()
    {
        // Each digit picks one part in turn: "102" gives eye1_0, mouth0 and brow2, and this code
        // also turns Cheek on.
        Stand().SendMessage("ChangeFace", "102");
        Assert.Equal(new[] { "eye1_0", "mouth0", "brow2" }, new[] { "Eye", "Mouth", "Eyebrow" }.Select(p => Part(p).spriteName));
        Assert.True(Stand().transform.FindChild("Cheek").gameObject.activeSelf);
        // Output captures the console text written during the message, so the log line can be
        // checked.
        string log = Game.Output(() => Stand().SendMessage("ChangeFace", "x21"));
        Assert.Contains(">>>>NotIndex", log);
        // With the non-digit "x" the eye falls back to index 0, and the other digits still apply:
        // 2 gives mouth2 and 1 gives brow1.
        Assert.Equal(new[] { "eye0_0", "mouth2", "brow1" }, new[] { "Eye", "Mouth", "Eyebrow" }.Select(p => Part(p).spriteName));
        Assert.False(Stand().transform.FindChild("Cheek").gameObject.activeSelf);
    }

    [Fact]
    public void PlaySEPlaysThroughTheAudioManager()
    {
        Stand().SendMessage("PlaySE", "SE_Button");
        Assert.Contains("SE_Button", Game.Playing());
    }

    [Fact]
    public void ChangeAnimationChangesStandEverySecondCallWhilePlaying()
    {
        GameObject top = Stand();
        // In SceneTop two ChangeAnimation messages keep the same stand object.
        top.SendMessage("ChangeAnimation");
        top.SendMessage("ChangeAnimation");
        Assert.Same(top, Stand());
        Game.Load("ScenePlay");
        GameObject play = Stand();
        play.SendMessage("ChangeAnimation");
        Assert.Same(play, Stand());
        // In ScenePlay the second message replaces the stand, so changes happen on every second
        // call.
        play.SendMessage("ChangeAnimation");
        Assert.NotSame(play, Stand());
    }

    [Fact]
    public void EyeBlinksTwiceThenAgainLater()
    {
        Stand().SendMessage("ChangeFace", "000");
        List<KeyValuePair<float, string>> c = Game.Changes(Part("Eye"), 6f);
        float t0 = c[0].Key;
        // The eye runs eye0_0, eye0_1, eye0_2 twice in a row, then begins again later.
        Assert.Equal(new[] { "eye0_0", "eye0_1", "eye0_2", "eye0_0", "eye0_1", "eye0_2", "eye0_0", "eye0_1" }, Names(c).Take(8));
        Assert.InRange(c[1].Key - t0, 0.98f, 1.04f);
        // Index 6 ends the double blink and index 7 starts the next one, so the pause between
        // blinks is about 3 to 4 seconds.
        Assert.InRange(c[7].Key - c[6].Key, 2.98f, 4.04f);
        Stand().SendMessage("ChangeFace", "200");
        // With eye index 2 no blink frames appear in 5 seconds, so the list holds only the
        // starting name.
        Assert.Equal(new[] { "eye2_0" }, Names(Game.Changes(Part("Eye"), 5f)));
    }

    [Fact]
    public void FaceAnimeBlinks()
    {
        List<KeyValuePair<float, string>> c = Game.Changes(Game.Obj("FaceEye").GetComponent<UISprite>(), 1.5f);
        // Within 1.5 seconds FaceEye runs its three frames twice and is back on face_eye0.
        Assert.Equal(new[] { "face_eye0", "face_eye1", "face_eye2", "face_eye0", "face_eye1", "face_eye2", "face_eye0" }, Names(c));
    }

    [Fact]
    public void RandomSpritePicksPrefixedNamesEverySwitchTimeUntilPaused()
    {
        UISprite star = Game.Obj("Star").GetComponent<UISprite>();
        List<KeyValuePair<float, string>> c = Game.Changes(star, 20f);
        Assert.All(c, n => Assert.StartsWith("star_", n.Value));
        Assert.True(c.Count > 4);
        // Skip(2) zipped with Skip(1) pairs each change with the change before it and leaves out
        // the first entry, which holds the start time and is not a change. Gaps only need to be
        // near whole seconds, because a random pick of the same name records no change and doubles
        // the gap.
        Assert.All(c.Skip(2).Zip(c.Skip(1), (a, b) => a.Key - b.Key), d => Assert.InRange(d - System.Math.Round(d), -0.05, 0.05));
        star.gameObject.SendMessage("Pause");
        // After Pause the list holds only the starting name.
        Assert.Single(Game.Changes(star, 5f));
        // 名前の指定がなければアトラスのすべてから選ぶ
        UISprite all = new GameObject("All").AddComponent<UISprite>();
        all.atlas = star.atlas;
        // SwitchTime is set to 1 second, so 20 seconds gives about twenty picks from the whole
        // atlas.
        Engine.Set(all.gameObject.AddComponent<RandomSpriteChange>(), "SwitchTime", 1f);
        // "button" does not have the star_ prefix, which shows that names come from the whole
        // atlas.
        Assert.Contains("button", Names(Game.Changes(all, 20f)));
    }

    [Fact]
    public void AnimationSpriteLoopsItsFrames()
    {
        List<KeyValuePair<float, string>> c = Game.Changes(Game.Obj("Logo").GetComponent<UISprite>(), 2.05f);
        Assert.Equal(new[] { "logo_1", "logo_2", "logo_1", "logo_2", "logo_1" }, Names(c));
        // Logo frames alternate about every half second: in 2.05 seconds that is four changes
        // after the start.
        Assert.All(c.Skip(2).Zip(c.Skip(1), (a, b) => a.Key - b.Key), d => Assert.InRange(d, 0.49f, 0.52f));
    }

    [Fact]
    public void AnimationSpriteMiniAdvancesByRateAndStops()
    {
        GameObject arrow = Game.Obj("Arrow");
        // In 1.55 seconds the arrow plays its three frames and loops back to arrow_1.
        Assert.Equal(new[] { "arrow_1", "arrow_2", "arrow_3", "arrow_1" }, Names(Game.Changes(arrow.GetComponent<UISprite>(), 1.55f)));
        Engine.Set(arrow.GetComponent<AnimationSpriteMini>(), "LoopFlg", false);
        // With LoopFlg off the arrow stops on arrow_3 and does not return to arrow_1 within 3
        // seconds.
        Assert.Equal(new[] { "arrow_1", "arrow_2", "arrow_3" }, Names(Game.Changes(arrow.GetComponent<UISprite>(), 3f)));
        // Reloading the scene gives a fresh Arrow, so the stop below is not masked by the earlier
        // LoopFlg change.
        Game.Load("SceneTop");
        arrow = Game.Obj("Arrow");
        arrow.SendMessage("SpriteAnime_Stop");
        // After SpriteAnime_Stop the sprite does not change for 2 seconds.
        Assert.Single(Game.Changes(arrow.GetComponent<UISprite>(), 2f));
    }
}
