/*
 * Drives the game through Program.Start and text commands passed to Program.Run, then checks panel
 * visibility, Time.timeScale, music and object positions through the GameManager and UIManager
 * singletons. Parallel runs are disabled because every test shares these static singletons and the
 * global time scale, and each test starts with a fresh Program.Start.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class MenuTests
{
    /// <summary>
    /// Read anew on each access, so after a restart it returns the replacement instance rather than
    /// the old one.
    /// </summary>
    private static UIManager ui => UIManager.Instance;

    /// <summary>
    /// Music counts as on while the AudioSource on the GameManager's object is playing.
    /// </summary>
    private static bool musicOn => GameManager.Instance.GetComponent<AudioSource>().isPlaying;

    [Fact]
    public void StartOpensFrozenOnTheStartPage()
    {
        Program.Start();

        Assert.True(ui.startMenu.activeSelf);
        Assert.False(ui.hud.activeSelf || ui.pauseMenuAndroid.activeSelf || ui.winMenu.activeSelf || ui.playButton.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        // The first camera is expected to start rolled half a turn about z.
        Assert.Equal(180f, Camera.allCameras[0].transform.rotation.eulerAngles.z);
    }

    [Fact]
    public void PlayShowsTheGameAndTimeRuns()
    {
        Program.Start();
        Program.Run("play");
        Program.Run("wait 1");

        Assert.True(ui.hud.activeSelf);
        Assert.False(ui.startMenu.activeSelf || ui.pauseMenuAndroid.activeSelf || ui.winMenu.activeSelf || ui.playButton.activeSelf);
        Assert.True(musicOn);
        Assert.Equal(1f, Time.timeScale);
        float runnerX = GameManager.Instance.goodRunner.transform.position.x;
        float copX = GameManager.Instance.badCop.transform.position.x;
        Assert.InRange(runnerX, 4.9f, 5.3f);
        Assert.InRange(copX, -5.1f, -4.7f);
        // Each camera trails its target by up to two units. For example, a runner at x 5 puts the
        // reference at 6, so camera 1 must be between 4 and 6.
        Assert.InRange(Camera.allCameras[1].transform.position.x - (runnerX + 1), -2f, 0f);
        Assert.InRange(Camera.allCameras[0].transform.position.x - (copX + 5), -2f, 0f);
    }

    [Fact]
    public void PauseFreezesTheGameUntilResumed()
    {
        Program.Start();
        Program.Run("play");
        Program.Run("pause");
        // Taken while paused, so any later movement would show that time kept running.
        float x = GameManager.Instance.goodRunner.transform.position.x;
        Program.Run("shoot");
        Program.Run("throw");
        Program.Run("wait 1");

        Assert.True(ui.pauseMenuAndroid.activeSelf && ui.playButton.activeSelf);
        Assert.False(musicOn);
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(x, GameManager.Instance.goodRunner.transform.position.x);
        // Shoot and throw commands given while paused must spawn neither bullets nor throwables.
        Assert.Equal(0, Program.Count<Bullet>() + Program.Count<Throwable>());

        // Pause acts as a toggle, and play also resumes from the paused state.
        Program.Run("pause");
        Assert.True(ui.hud.activeSelf && musicOn && !ui.pauseMenuAndroid.activeSelf);
        Program.Run("pause");
        Program.Run("play");
        Assert.True(ui.hud.activeSelf && musicOn && !ui.pauseMenuAndroid.activeSelf);
    }

    [Fact]
    public void RestartLoadsSceneZeroAgain()
    {
        Program.Start();
        Program.Run("play");
        Program.Run("wait 1");
        GameManager oldGame = GameManager.Instance;
        UIManager oldUi = UIManager.Instance;

        // Restart must replace both singletons and return to the frozen start page.
        Program.Run("restart");

        Assert.NotSame(oldGame, GameManager.Instance);
        Assert.NotSame(oldUi, UIManager.Instance);
        Assert.True(ui.startMenu.activeSelf && !ui.hud.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        Assert.InRange(GameManager.Instance.goodRunner.transform.position.x, 0f, 0.1f);
    }

    [Fact]
    public void UnknownCommandsRunNoFrame()
    {
        Program.Start();
        Program.Run("play");
        float x = GameManager.Instance.goodRunner.transform.position.x;

        // Run returns false for an unknown command and for a wait with a missing or non-numeric
        // argument; the unchanged position shows no frame ran.
        Assert.False(Program.Run("fly"));
        Assert.False(Program.Run("wait"));
        Assert.False(Program.Run("wait soon"));
        Assert.Equal(x, GameManager.Instance.goodRunner.transform.position.x);
    }
}
