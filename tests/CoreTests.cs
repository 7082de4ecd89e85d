/*
 * xUnit tests for camera following, parallax, the animation tester, grid snapping, music fades,
 * scene changes and the end-of-level menu, each built from a fresh scene and stepped with
 * Play.Frames. Tests that change static state, such as the Application flags and the sceneLoaded
 * and quitting handlers, restore it in finally.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class CoreTests
{
    [Fact]
    public void CameraEasesToThePlayersMidpointAndSnaps()
    {
        Play.Fresh();
        GameObject camera = Level.Make("Camera", 0, 0);
        // The two followed objects are at (2,0) and (4,2), with midpoint (3,1). After one frame x
        // is 0.06 and z is -0.02, each 2% of the way from 0 toward 3 and toward -1. After 400
        // frames the camera sits exactly at (3,1,-1).
        camera.AddComponent<FollowScript>().followeds = new[] { Level.Make("a", 2, 0), Level.Make("b", 4, 2) };
        Play.Frames(1);
        Assert.Equal(0.06f, camera.transform.position.x, 4);
        Assert.Equal(-0.02f, camera.transform.position.z, 4);
        Play.Frames(400);
        Assert.Equal(new Vector3(3, 1, -1), camera.transform.position);
    }

    [Fact]
    public void ParallaxLayersShiftAgainstTheCamera()
    {
        Play.Fresh();
        GameObject camera = Level.Make("Camera", 0, 0);
        camera.AddComponent<Camera>();
        Transform far = Level.Make("Far", 1, 2, camera.transform).transform;
        Transform near = Level.Make("Near", 0, 0, camera.transform).transform;
        ParallaxController parallax = camera.AddComponent<ParallaxController>();
        parallax.horizontalBound = 10;
        parallax.layerHorizontalSlack = new float[] { 2, 4 };
        Play.Frames(1);
        camera.transform.position = new Vector3(5, 0, -1);
        // The expected local positions fit a shift of camera x over horizontalBound times each
        // layer's slack: 5/10×2 = 1 moves Far from 1 to 0, and 5/10×4 = 2 moves Near from 0 to -2.
        // The y values are untouched.
        Play.Frames(1);
        Assert.Equal(new Vector3(0, 2, 0), far.localPosition);
        Assert.Equal(new Vector3(-2, 0, 0), near.localPosition);

        Play.Fresh();
        camera = Level.Make("Camera", 0, 0);
        Level.Make("Only", 0, 0, camera.transform);
        camera.AddComponent<ParallaxController>().layerHorizontalSlack = new float[] { 1, 2 };
        // Two slack values for a single child layer must throw; xUnit's Throws<Exception> passes
        // only for exactly Exception, not a subclass.
        Assert.Throws<Exception>(() => Play.Frames(1));
    }

    [Fact]
    public void AnimationTesterAdjustsParametersOnRelease()
    {
        Play.Fresh();
        GameObject o = Level.Make("Tester", 0, 0);
        Animator animator = o.AddComponent<Animator>();
        o.AddComponent<AnimationTerster>();
        Play.Frames(1);
        Input.Hold(KeyCode.A);
        // inAir stays false while A is held and turns true on the frame after release; the next
        // tap turns it false again.
        Play.Frames(1);
        Assert.False(animator.GetBool("inAir"));
        Input.Release(KeyCode.A);
        Play.Frames(1);
        Assert.True(animator.GetBool("inAir"));
        Play.Tap(KeyCode.A);
        Assert.False(animator.GetBool("inAir"));

        Play.Tap(KeyCode.W);
        Assert.Equal(0.05f, animator.GetFloat("xSpeed"), 4);
        for (int i = 0; i < 30; i++)
        {
            Play.Tap(KeyCode.Q);
        }
        Assert.Equal(-1, animator.GetFloat("xSpeed"));
        Play.Tap(KeyCode.X);
        Play.Tap(KeyCode.Z);
        Play.Tap(KeyCode.Z);
        Assert.Equal(-0.05f, animator.GetFloat("ySpeed"), 4);
    }

    [Fact]
    public void DiscretePositioningSnapsOnlyInTheEditor()
    {
        Play.Fresh();
        GameObject snapped = Level.Make("Snapped", 2.3f, -0.8f);
        DiscretePositioning grid = snapped.AddComponent<DiscretePositioning>();
        grid.phase = new Vector2(0.5f, 0);
        grid.mod = new Vector2(1, 0.5f);
        GameObject free = Level.Make("Free", 2.3f, 0.3f);
        free.AddComponent<DiscretePositioning>().mod = new Vector2(0, 1);
        // Application.isEditor and isPlaying are static, so they are set for this test only and
        // restored in finally.
        Application.isEditor = true;
        Application.isPlaying = false;
        try
        {
            Play.Frames(1);
            // Snapped rounds to phase plus a multiple of mod: (2.3-0.5)/1 = 1.8 rounds to 2,
            // giving 2.5, and -0.8/0.5 = -1.6 rounds to -2, giving -1. Free has a zero x mod and
            // is expected to stay wholly in place, y included.
            Assert.Equal(new Vector3(2.5f, -1, 0), snapped.transform.position);
            Assert.Equal(new Vector3(2.3f, 0.3f, 0), free.transform.position);
            Application.isPlaying = true;
            snapped.transform.position = new Vector3(2.3f, -0.8f, 0);
            // Once isPlaying is true, an object moved off the grid is left where it is.
            Play.Frames(1);
            Assert.Equal(new Vector3(2.3f, -0.8f, 0), snapped.transform.position);
        }
        finally
        {
            Application.isEditor = false;
            Application.isPlaying = true;
        }
    }

    [Fact]
    public void MusicFadesOutAndBackIn()
    {
        Play.Fresh();
        GameObject camera = Level.CameraRig();
        AudioSource music = camera.GetComponent<AudioSource>();
        Play.Frames(1);
        camera.GetComponent<AudioController>().FadeOut(false);
        // FadeOut(false) halves the volume in 50 frames, reaches 0 in 100 and then holds 0.
        // FadeOut(true) then brings it from 0 to 0.5 after 1002 frames and back to full 1000
        // frames later.
        Play.Frames(50);
        Assert.Equal(0.5f, music.volume, 3);
        Play.Frames(50);
        Assert.Equal(0, music.volume, 3);
        Play.Frames(100);
        Assert.Equal(0, music.volume);

        camera.GetComponent<AudioController>().FadeOut(true);
        Play.Frames(1002);
        Assert.Equal(0.5f, music.volume, 2);
        Play.Frames(1000);
        Assert.Equal(1, music.volume);
    }

    [Fact]
    public void LevelsMovesBetweenScenes()
    {
        Action<Scene, LoadSceneMode> build = (scene, mode) => Level.LevelsObject();
        SceneManager.sceneLoaded += build;
        bool quit = false;
        Action quitting = () => quit = true;
        Application.quitting += quitting;
        try
        {
            Play.Fresh("Level1");
            // Calls a Levels method, then steps one frame, because a scene load takes effect only
            // at the start of the next frame, and returns the scene active after that.
            string Call(Action<Levels> call)
            {
                call(GameObject.FindGameObjectWithTag("Levels").GetComponent<Levels>());
                Play.Frames(1);
                return SceneManager.GetActiveScene().name;
            }
            // The expected order is Level1, Level2, Menu. LoadNextLevel from Credits gives Menu,
            // LoadLevelNumber(2) gives Menu as well, and 1 and 0 give Level2 and Level1.
            Assert.Equal("Level2", Call(l => l.LoadNextLevel()));
            Assert.Equal("Menu", Call(l => l.LoadNextLevel()));
            Assert.Equal("Credits", Call(l => l.LoadCredits()));
            Assert.Equal("Menu", Call(l => l.LoadNextLevel()));
            Assert.Equal("Menu", Call(l => l.LoadLevelNumber(2)));
            Assert.Equal("Level2", Call(l => l.LoadLevelNumber(1)));
            Assert.Equal("Menu", Call(l => l.LoadMenu()));
            Assert.Equal("Level1", Call(l => l.LoadLevelNumber(0)));

            // Escape leads to Menu, and Return there reloads Menu. The old Levels object is gone,
            // shown by its reference converting to false, and a new one exists.
            Play.Tap(KeyCode.Escape);
            Play.Frames(1);
            Assert.Equal("Menu", SceneManager.GetActiveScene().name);
            GameObject before = GameObject.FindGameObjectWithTag("Levels");
            Play.Tap(KeyCode.Return);
            Play.Frames(1);
            Assert.Equal("Menu", SceneManager.GetActiveScene().name);
            Assert.False(before);
            Assert.True(GameObject.FindGameObjectWithTag("Levels"));

            // CloseGame must raise Application.quitting; this handler and the sceneLoaded one are
            // removed in finally because both events are static.
            Call(l => l.CloseGame());
            Assert.True(quit);
        }
        finally
        {
            SceneManager.sceneLoaded -= build;
            Application.quitting -= quitting;
        }
    }

    [Fact]
    public void MenuPanelShowsOnceTheLevelIsFinished()
    {
        Play.Fresh();
        Level.CameraRig();
        EndScript end = Level.Exit(0, 0).GetComponent<EndScript>();
        GameMenu menu = Level.Make("Menu", 0, 0).AddComponent<GameMenu>();
        menu.panel = Level.Make("Panel", 0, 0, menu.transform);
        menu.panel.SetActive(false);
        // The panel stays hidden while the exit is not finished and shows on the first frame after
        // finished is set.
        Play.Frames(5);
        Assert.False(menu.panel.activeSelf);
        end.finished = true;
        Play.Frames(1);
        Assert.True(menu.panel.activeSelf);
    }
}
