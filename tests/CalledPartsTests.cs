using System;
using System.Reflection;
using Xunit;

/// <summary>
/// Parts that other scripts call, called in the running game as a script would.
/// </summary>
public class CalledPartsTests
{
    [Fact]
    public void AudioManagerPlaysStopsMutesAndRemoves()
    {
        GameSession game = new GameSession();
        game.Start(MenuTests.Loaded);
        dynamic audio = game.Get("SEHAudioManager", "Instance");
        dynamic sound = Enum.ToObject(game.Type("AudioType"), 0);
        audio.PlayAudio("ui_next", false, true, sound);
        dynamic pitched = audio.PlayAudioSoundPitch("ui_died", 2f);
        Assert.Equal(2f, (float)pitched.pAudioSource.pitch);
        Assert.True(audio.IsAudioPlaying("ui_next"));
        Assert.Equal(1f, (float)audio.GetAudioTime("ui_next"));
        Assert.Null(audio.PlayAudio("no_such_sound", false, true, sound));

        game.Run("wait 1.1");
        Assert.False(audio.IsAudioPlaying("ui_next"));
        Assert.True(audio.IsAudioPlaying("bg_music"));
        audio.PlayAudio("ui_next", false, true, sound);
        audio.StopAllAudio();
        Assert.False(audio.IsAudioPlaying("ui_next"));
        Assert.True(audio.IsAudioPlaying("bg_music"));

        audio.ResumeBGM(false);
        Assert.False(audio.IsAudioPlaying("bg_music"));
        audio.ResumeBGM(true);
        audio.MuteBackground(true);
        audio.SetBGVolume(0.5f);
        Assert.Contains("Audio_bg_music (0.0, 0.0, 0.0) [playing, muted]", game.Run("world"));
        audio.MuteAllAudio(false);
        audio.StopBackground();
        Assert.False(audio.IsAudioPlaying("bg_music"));

        audio.RemoveAudio("ui_next");
        Assert.False(audio.IsHasAudio("ui_next"));
        audio.ClearAllAudio();
        Assert.False(audio.IsHasAudio("bg_music"));
        Assert.DoesNotContain("Audio_", game.Run("world"));

        game.Data.pSound = 0;
        Assert.Null(audio.PlayAudio("ui_next", false, true, sound));
    }

    [Fact]
    public void JoystickThumbFollowsATouchWithinItsRadius()
    {
        GameSession game = new GameSession();
        game.Start(MenuTests.Loaded);
        Type gameObject = game.Type("UnityEngine.GameObject");
        dynamic stick = Activator.CreateInstance(gameObject, "Stick");
        dynamic thumb = Activator.CreateInstance(gameObject, "Thumb");
        dynamic sprite = Activator.CreateInstance(gameObject, "Sprite");
        stick.transform.SetParent(game.Get("UIManage", "Instance").pCanvas.transform, false);
        stick.transform.localPosition = (dynamic)Activator.CreateInstance(game.Type("UnityEngine.Vector3"), 0f, 0f, 1000f);
        thumb.transform.SetParent(stick.transform, false);
        sprite.transform.SetParent(thumb.transform, false);
        dynamic joystick = thumb.AddComponent(game.Type("JoystickThumb"));
        game.Run("frames 1", "touch 1080 960", "frames 1");
        Assert.Equal(0f, (float)joystick.pDir.x);

        joystick.OnPress(true);
        game.Run("touch 1080 960", "frames 1");
        Assert.Equal(100f, (float)joystick.pDir.x, 2);
        Assert.Equal(0f, (float)joystick.pDir.z, 2);

        joystick.OnPress(false);
        Assert.Equal(0f, (float)thumb.transform.localPosition.x);
        Assert.Equal(0f, (float)joystick.pDir.x);
    }

    [Fact]
    public void PanelsAreFetchedByTypeAndClearedForFreshOnes()
    {
        GameSession game = new GameSession();
        game.Start(MenuTests.Loaded);
        dynamic ui = game.Get("UIManage", "Instance");
        MethodInfo get = ((object)ui).GetType().GetMethod("Get");
        object tip = get.MakeGenericMethod(game.Type("TipPanel")).Invoke(ui, new object[] { "TipPanel" });
        Assert.Same(ui.GetPanel("TipPanel"), tip);
        Assert.Null(get.MakeGenericMethod(game.Type("MainPanel")).Invoke(ui, new object[] { "TipPanel" }));

        ui.ClearUI();
        Assert.Equal("", game.Run("screen").Replace("> screen\n", ""));
        Assert.NotSame(tip, ui.GetPanel("TipPanel"));
    }
}
