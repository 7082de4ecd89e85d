/*
 * xUnit tests that build small scenes through the Level helpers, step the game frame by frame with
 * Play and Input, and read what each AudioSource recorded in its played list, along with music
 * volume, sprite colour and clutter sprites. Each test starts from Play.Fresh. The one that hooks
 * the static SceneManager.sceneLoaded event unhooks it in finally so later tests are not affected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class AudioTests
{
    /// <summary>The times at which a jump's notes sound, and their note indices.</summary>
    static List<(float time, int note)> Melody(AudioSource source, int frames)
    {
        List<(float, int)> melody = new List<(float, int)>();
        for (int i = 0; i < frames; i++)
        {
            int before = source.played.Count;
            Play.Frames(1);
            foreach (AudioClip clip in source.played.Skip(before))
            {
                melody.Add((Time.time, Array.IndexOf(Level.notes, clip.name.Split('/')[2])));
            }
        }
        return melody;
    }

    /// <summary>
    /// Player 0 jumps with W and must sound 3 to 5 notes in 100 frames, 0.18 to 0.4 s apart; player
    /// 1 uses UpArrow and must sound 4 to 6 notes, 0.04 to 0.17 s apart. In both cases the first
    /// note is index 1 from the d folder, and each later note moves one or two places in
    /// Level.notes.
    /// </summary>
    [Theory]
    [InlineData(0, 3, 5, 0.18f, 0.4f)]
    [InlineData(1, 4, 6, 0.04f, 0.17f)]
    public void JumpPlaysAMelodyInItsRhythm(int number, int fewest, int most, float shortest, float longest)
    {
        Play.Fresh();
        Level.Ground(0, -0.5f, 40, 1);
        KeyCode jump = number == 0 ? KeyCode.W : KeyCode.UpArrow;
        GameObject player = Level.Player(number, 0, KeyCode.A, KeyCode.D, jump, KeyCode.S);
        Play.Frames(5);
        Input.Hold(jump);
        List<(float time, int note)> melody = Melody(player.GetComponent<AudioSource>(), 100);
        Assert.InRange(melody.Count, fewest, most);
        Assert.Equal(1, melody[0].note);
        Assert.StartsWith("sounds/" + (number == 0 ? "piano" : "flute") + "/d/", player.GetComponent<AudioSource>().played[0].name);
        for (int i = 1; i < melody.Count; i++)
        {
            Assert.InRange(melody[i].time - melody[i - 1].time, shortest, longest);
            Assert.InRange(Math.Abs(melody[i].note - melody[i - 1].note), 1, 2);
        }
    }

    [Fact]
    public void AnInstrumentOfThreeNotesKeepsPlaying()
    {
        Play.Fresh();
        Level.Ground(0, -0.5f, 40, 1);
        GameObject player = Level.Player(0, 0, KeyCode.A, KeyCode.D, KeyCode.W, KeyCode.S);
        player.GetComponent<MusicPlayerScript>().notes = Level.notes.Take(3).ToArray();
        Play.Frames(5);
        AudioSource source = player.GetComponent<AudioSource>();
        // The jumps run on a worker task so that a hang fails the test after 30 seconds instead of
        // blocking the run. The 20 jumps must give 60 to 100 clips, all from the c, d or e
        // folders.
        bool ended = Task.Run(() =>
        {
            for (int jump = 0; jump < 20; jump++)
            {
                Play.Tap(KeyCode.W);
                Play.Frames(60);
            }
        }).Wait(TimeSpan.FromSeconds(30));
        Assert.True(ended);
        Assert.InRange(source.played.Count, 60, 100);
        Assert.All(source.played, clip => Assert.Matches("^sounds/piano/[cde]/", clip.name));
    }

    [Fact]
    public void FallingBelowTheBoundPlaysDeathFadesMusicAndReloads()
    {
        // Level.Build handles sceneLoaded, so it builds Level1 here and builds it again when the
        // fall reloads the scene.
        SceneManager.sceneLoaded += Level.Build;
        try
        {
            Play.Fresh("Level1");
            GameObject player = GameObject.Find("Player0");
            AudioSource music = Camera.main.GetComponent<AudioSource>();
            AudioSource death = GameObject.Find("FreeFallBound").GetComponent<AudioSource>();
            player.transform.position = new Vector3(0, -5, 0);
            // Waits as many frames as the fall takes, until the bound plays its clip, then 45
            // more. By then the music is mid-fade at 0.5 to 0.6 and the old player still exists.
            // After the reload 10 frames later, the old reference converts to false and a new
            // Player0 stands at the start.
            while (death.played.Count == 0)
            {
                Play.Frames(1);
            }
            Play.Frames(45);
            Assert.Equal(new[] { "death" }, death.played.Select(c => c.name));
            Assert.InRange(music.volume, 0.5f, 0.6f);
            Assert.True(player);
            Play.Frames(10);
            Assert.False(player);
            Assert.Equal(new Vector3(-8, 0.45f, 0), GameObject.Find("Player0").transform.position);
            Assert.Equal("Level1", SceneManager.GetActiveScene().name);
        }
        finally
        {
            SceneManager.sceneLoaded -= Level.Build;
        }
    }

    [Fact]
    public void ExitSoundsWhenItOpensAndWhenTheLevelEnds()
    {
        Play.Fresh();
        Level.Ground(0, -0.5f, 40, 1);
        Level.Player(0, -0.5f, KeyCode.A, KeyCode.D, KeyCode.W, KeyCode.S);
        Level.Player(1, 0.5f, KeyCode.LeftArrow, KeyCode.RightArrow, KeyCode.UpArrow, KeyCode.DownArrow);
        AudioSource music = Level.CameraRig().GetComponent<AudioSource>();
        GameObject exit = Level.Exit(0, 0.75f);
        // Both players stand under the exit at x 0 and no orb exists, so within two frames the
        // exit sounds appear, then end. The music then falls to 0 within 100 frames and is back
        // near 0.5, to one decimal, 1000 frames later.
        Play.Frames(2);
        Assert.Equal(new[] { "appear", "end" }, exit.GetComponent<AudioSource>().played.Select(c => c.name));
        Play.Frames(100);
        Assert.Equal(0, music.volume, 3);
        Play.Frames(1000);
        Assert.Equal(0.5f, music.volume, 1);
    }

    [Fact]
    public void OrbAlphaPulsesWhileItsColourStays()
    {
        Play.Fresh();
        SpriteRenderer sprite = Level.Orb(0, 0).GetComponent<SpriteRenderer>();
        // The colour is set after the orb is made. Over 300 frames red, green and blue must stay
        // as set, the alpha must dip to 0.11 or less, and after that low it must rise above 0.89.
        sprite.color = new Color(1, 0.5f, 0.25f, 1);
        float[] alphas = new float[300];
        for (int i = 0; i < alphas.Length; i++)
        {
            Play.Frames(1);
            alphas[i] = sprite.color.a;
            Assert.Equal((1, 0.5f, 0.25f), (sprite.color.r, sprite.color.g, sprite.color.b));
        }
        int low = Array.IndexOf(alphas, alphas.Min());
        Assert.InRange(alphas[low], 0, 0.11f);
        Assert.True(alphas.Skip(low).Max() > 0.89f);
    }

    [Fact]
    public void ClutterTakesOneOfItsSpritesWhereTheNoiseIsHigh()
    {
        Play.Fresh();
        // Steps x by 0.1 from 0.1 until Mathf.PerlinNoise(x*5, 0) is above 0.5 for high and at
        // most 0.5 for low. This puts one clutter where the noise is high and one where it is not.
        float high = 0.1f, low = 0.1f;
        while (Mathf.PerlinNoise(high * 5, 0) <= 0.5f) high += 0.1f;
        while (Mathf.PerlinNoise(low * 5, 0) > 0.5f) low += 0.1f;
        SpriteRenderer swapped = Level.Clutter(high, 0).GetComponent<SpriteRenderer>();
        SpriteRenderer kept = Level.Clutter(low, 0).GetComponent<SpriteRenderer>();
        GameObject bare = Level.Make("Clutter", high, 0);
        Level.Art(bare);
        // An empty clutters array must leave the sprite as it was, even where the noise is high.
        bare.AddComponent<ClutterRandomizer>().clutters = new Sprite[0];
        Play.Frames(1);
        Assert.Contains(swapped.sprite.name, new[] { "stone", "grass" });
        Assert.Equal("Clutter", kept.sprite.name);
        Assert.Equal("Clutter", bare.GetComponent<SpriteRenderer>().sprite.name);
    }
}
