/*
 * Checks that the music plays and takes up a new saved MusicVolume within a frame, and that
 * SoundFXManager scales effect volumes by the saved SoundFXVolume, removes one-shot sounds once
 * their clip ends, and keeps at most one boulder sound.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SoundTests : SceneTest
{
    [Fact]
    public void MusicPlaysAtTheSavedVolume()
    {
        Load(0);
        AudioSource music = Find<AudioSource>("MusicManager");
        Assert.True(music.isPlaying);
        PlayerPrefs.SetFloat("MusicVolume", 0.5f);
        Frames(1);
        Assert.Equal(0.5f, music.volume);
    }

    [Fact]
    public void SoundEffectsPlayAtTheSavedScaleUntilTheirClipEnds()
    {
        Load(0);
        SoundFXManager manager = SoundFXManager.instance;
        // 44100 samples at 44100 Hz make a 1 s clip, or 60 frames.
        AudioClip thud = AudioClip.Create("thud", 44100, 1, 44100, false);
        AudioClip crash = AudioClip.Create("crash", 44100, 1, 44100, false);
        Assert.Equal(0.8f, manager.applySoundFXVolume(0.8f));

        // With the scale at 0.5, 0.8 becomes 0.4 and 0.6 becomes 0.3.
        PlayerPrefs.SetFloat("SoundFXVolume", 0.5f);
        manager.PlaySoundFXClip(thud, manager.transform, 0.8f);
        manager.PlayRandomSoundFXClip(new[] { crash, crash }, manager.transform, 0.6f);
        Assert.Equal(new[] { (thud, 0.4f), (crash, 0.3f) }, SoundFX().Select(source => (source.clip, source.volume)));
        Frames(30);
        Assert.Equal(2, SoundFX().Length);
        // After 61 frames, just over 1 s, both sounds are gone.
        Frames(31);
        Assert.Empty(SoundFX());

        manager.PlayBoulderSoundFX(thud, manager.transform, 1f);
        // A second boulder sound while one is playing adds nothing.
        manager.PlayBoulderSoundFX(thud, manager.transform, 1f);
        Assert.Single(SoundFX());
        manager.StopBoulderSoundFX();
        Frames(1);
        Assert.Empty(SoundFX());
        manager.PlayBoulderSoundFX(thud, manager.transform, 1f);
        Assert.Single(SoundFX());
        Frames(30);
        manager.StopBoulderSoundFX();
        manager.PlayBoulderSoundFX(thud, manager.transform, 1f);
        // 45 frames are 0.75 s, so the restarted sound is still alive and the stopped one is gone.
        Frames(45);
        Assert.Single(SoundFX());
    }
}
