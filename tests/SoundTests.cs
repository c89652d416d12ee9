/*
 * Checks the AudioManager taken from GC.C_AudioManager after a fresh start. Its AudioSource
 * components sit on the AppManager object. Game.Playing lists the clip names of the sources that
 * are playing, which is how most assertions read state.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// サウンド (GameManager が登録した Resources/Audio の音)
public class SoundTests
{
    readonly AudioManager audio;

    public SoundTests()
    {
        Game.Start();
        audio = GC.C_AudioManager;
    }

    static AudioSource Source(string name)
    {
        // First throws when no source has that clip name.
        return Game.App.GetComponents<AudioSource>().First(s => s.clip.name == name);
    }

    [Fact]
    public void PlaysStopsByTypeAndFadesOut()
    {
        Assert.Equal(new[] { "BGM_Top" }, Game.Playing());
        Assert.Equal(0.3f, audio._ReturnSoundLength("SE_Button"), 3);
        audio._Play("SE_GameStart");
        // Stopping by type BGM leaves the sound effect playing.
        audio._Stop(enumSoundType.BGM, true);
        Assert.Equal(new[] { "SE_GameStart" }, Game.Playing());
        audio._Play("BGM_GameMain");
        AudioSource bgm = Source("BGM_GameMain");
        audio._StopEffect("BGM_GameMain", 1f);
        Engine.Run(0.5f);
        // The 1-second fade brings the volume down from 0.4, so at 0.5 seconds it is about 0.2.
        Assert.InRange(bgm.volume, 0.15f, 0.25f);
        Assert.True(bgm.isPlaying);
        Engine.Run(0.6f);
        Assert.False(bgm.isPlaying);
        // After the fade the sound is stopped and its volume goes back to 0.4.
        Assert.Equal(0.4f, bgm.volume);
        Assert.Empty(Game.Playing());
    }

    [Fact]
    public void BatchStopSparesBatchControlUnlessForced()
    {
        audio._Destroy("SE_GameStart");
        audio._SetData("SE_GameStart", enumSoundType.SE, false, 1.0f, true);
        audio._Play("SE_GameStart");
        // The unforced stop ends SE_GameStart but leaves BGM_Top playing; the forced stop ends it
        // too.
        audio._Stop(false);
        Assert.Equal(new[] { "BGM_Top" }, Game.Playing());
        audio._Stop(true);
        Assert.Empty(Game.Playing());
        audio._Play("BGM_Top");
        audio._StopEffect("BGM_Top", 1f);
        audio._Stop(enumSoundType.BGM);
        audio._Destroy(enumSoundType.BGM);
        // Neither the unforced stop nor the unforced destroy ends a BGM that is fading, so it
        // plays until the fade is done.
        Assert.Equal(new[] { "BGM_Top" }, Game.Playing());
        Engine.Run(1.1f);
        Assert.Empty(Game.Playing());
        audio._Destroy(enumSoundType.BGM, true);
        // The forced destroy of BGM leaves two sources.
        Assert.Equal(2, Game.App.GetComponents<AudioSource>().Length);
    }

    [Fact]
    public void FadeCutShortStopsOrKeepsItsSoundAtItsVolume()
    {
        AudioSource top = Source("BGM_Top"), main = Source("BGM_GameMain");
        audio._StopEffect("BGM_Top", 1f);
        Engine.Run(0.5f);
        audio._Play("BGM_Top");
        Engine.Run(0.6f);
        Assert.True(top.isPlaying);
        // Playing a sound again during its fade cancels the fade and restores its volume of 1.
        Assert.Equal(1f, top.volume);
        audio._Play("BGM_GameMain");
        audio._StopEffect("BGM_Top", 1f);
        Engine.Run(0.5f);
        audio._StopEffect("BGM_GameMain", 1f);
        // Starting a fade on another sound stops BGM_Top, which was still fading, and leaves its
        // volume at 1.
        Assert.False(top.isPlaying);
        Assert.Equal(1f, top.volume);
        Engine.Run(0.5f);
        audio._Stop("BGM_GameMain");
        // Stopping a sound during its fade resets its volume to 0.4.
        Assert.Equal(0.4f, main.volume);
    }

    [Fact]
    public void SetDataOnceDestroyFreesTheSlot()
    {
        audio._SetData("BGM_Top", enumSoundType.SE, false, 0.1f, false);
        // Registering an existing name again adds a fifth source.
        Assert.Equal(5, Game.App.GetComponents<AudioSource>().Length);
        audio._Destroy("BGM_Top");
        Assert.Equal(4, Game.App.GetComponents<AudioSource>().Length);
        Assert.Empty(Game.Playing());
        // After destroy the name is unknown, and its length reads as 0.
        Assert.Equal(0f, audio._ReturnSoundLength("BGM_Top"));
        audio._SetData("BGM_Top", enumSoundType.SE, false, 0.1f, false);
        audio._Play("BGM_Top");
        Assert.Equal(2f, audio._ReturnSoundLength("BGM_Top"));
        Engine.Run(2.1f);
        // Registered as a non-looping SE, the 2-second clip ends within 2.1 seconds.
        Assert.Empty(Game.Playing());
    }

    [Fact]
    public void UnknownOrEmptyNamesAreIgnored()
    {
        audio._Play("Nothing");
        audio._Play("");
        Assert.Equal(0f, audio._ReturnSoundLength("Nothing"));
        Assert.Equal(0f, audio._ReturnSoundLength(""));
        // Unknown or empty names start nothing and leave the BGM as it was.
        Assert.Equal(new[] { "BGM_Top" }, Game.Playing());
    }
}
