/*
 * Exercises the chase through the console host. Each test loads scene 0 with Program.Start,
 * presses play, then drives the game with the same command words a player would type. The tests
 * check positions, speeds, falls, object counts and UI panels. Until steps one frame at a time and
 * fails once its time limit passes. It returns the seconds it waited, so tests can check when
 * something happened.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class ChaseTests
{
    /// <summary>
    /// These are read through the singleton at each use, so they follow the scene that
    /// Program.Start loaded most recently.
    /// </summary>
    private static GameManager game => GameManager.Instance;
    private static Runner runner => game.goodRunner;
    private static Runner cop => game.badCop;

    /// <summary>
    /// Loading runs one frame and "play" another, so every test begins two frames in.
    /// </summary>
    private static void Play()
    {
        Program.Start();
        Program.Run("play");
    }

    // Runs frames until the condition holds, and gives the seconds that took.
    private static float Until(Func<bool> condition, float limit)
    {
        // Each pass runs exactly one frame: "wait 0" rounds to zero frames, and Run adds one more.
        // The condition is checked before any frame, so a condition that already holds returns 0.
        float waited = 0;
        for (; !condition(); waited += 0.02f)
        {
            // The limit is in seconds; at 0.02 s a frame, a limit of 1 allows 50 frames.
            Assert.True(waited < limit, "timed out");
            Program.Run("wait 0");
        }
        return waited;
    }

    private static GameObject Bin(float x)
    {
        // The bin is placed in world coordinates, because a clone has no parent. Its centre sits
        // at the ground's top, -4.4, and its z of -1 puts it in front.
        return UnityEngine.Object.Instantiate(game.trashPrefab, new Vector3(x, -4.4f, -1f), Quaternion.identity);
    }

    [Fact]
    public void RunnerAndCopJumpAndLandOnlyFromTheGround()
    {
        Play();
        // Both jump in the same frame; 0.3 s later each is well above the standing height of -3.4.
        Program.Run("jump");
        Program.Run("copjump");
        Program.Run("wait 0.3");
        Assert.True(runner.transform.position.y > -2.8f && cop.transform.position.y > -2.8f);
        Assert.Equal("jump", runner.GetComponent<Animator>().state);

        float rising = runner.GetComponent<Rigidbody2D>().velocity.y;
        // A second press in the air must not add lift, so gravity keeps lowering the vertical
        // speed.
        Program.Run("jump");
        Assert.True(runner.GetComponent<Rigidbody2D>().velocity.y < rising);

        Program.Run("wait 1.5");
        // By 1.8 s after the jump, both have landed back at -3.4.
        Assert.Equal(-3.4f, runner.transform.position.y, 0.01f);
        Assert.Equal(-3.4f, cop.transform.position.y, 0.01f);
        Assert.Equal("run", cop.GetComponent<Animator>().state);

        Program.Run("shoot");
        Until(() => runner.tombe, 1);
        // A fallen runner cannot jump: its y stays at -3.4.
        Program.Run("jump");
        Program.Run("wait 0.2");
        Assert.Equal(-3.4f, runner.transform.position.y, 0.01f);
    }

    [Fact]
    public void ThrownCanLeavesASpillThatTripsTheCopOnce()
    {
        Play();
        Program.Run("jump");
        Program.Run("wait 0.3");
        Program.Run("throw");
        // A throw made in the air makes no can.
        Assert.Equal(0, Program.Count<Throwable>());

        Program.Run("wait 1.5");
        // Two presses must give a single can, as Single checks, and add exactly two objects.
        int objects = Program.Count<Transform>();
        Program.Run("throw");
        Program.Run("throw");
        Throwable can = UnityEngine.Object.FindObjectsOfType<Throwable>().Single();
        Assert.Equal(objects + 2, Program.Count<Transform>());
        // Throwing slows the runner to 5 / 1.5, about 3.33, and it is back to 5 within 0.7 s.
        Assert.Equal(5f / 1.5f, runner.speed, 0.01f);

        Program.Run("wait 0.3");
        // The can flies backwards and up, more than a unit behind the runner, and spins as it
        // goes.
        Assert.True(can.transform.position.y > -3.4f && can.transform.position.x < runner.transform.position.x - 1);
        Assert.NotEqual(0f, can.transform.rotation.eulerAngles.z);
        Program.Run("wait 0.4");
        Assert.Equal(5f, runner.speed);

        Until(() => Program.Count<Spill>() == 1, 2);
        Program.Run("wait 0");
        Assert.Equal(0, Program.Count<Throwable>());
        // Once the spill exists, the can is gone a frame later and the total is again two objects
        // above the starting count.
        Assert.Equal(objects + 2, Program.Count<Transform>());
        // The spill trips the cop, slowing it to 5 / 2.25, about 2.22. The spill is gone a frame
        // later, so it trips only once.
        Until(() => cop.tombe, 2);
        Assert.Equal(5f / 2.25f, cop.speed, 0.01f);
        Program.Run("wait 0");
        Assert.Equal(0, Program.Count<Spill>());
    }

    [Fact]
    public void CanHittingABinVanishesWithoutASpill()
    {
        Play();
        // A bin 3 units behind the runner at x 0 lies in the can's path. The can must vanish there
        // without leaving a spill.
        Bin(-3f);
        Program.Run("throw");
        Until(() => Program.Count<Throwable>() == 0, 2);
        Program.Run("wait 0");
        Assert.Equal(0, Program.Count<Spill>());
    }

    [Fact]
    public void ShotStopsTheCopAndSlowsTheRunner()
    {
        Play();
        Program.Run("shoot");
        // A second shot is refused while a bullet is out, and shooting stops the cop.
        Program.Run("shoot");
        Bullet bullet = UnityEngine.Object.FindObjectsOfType<Bullet>().Single();
        Assert.Equal(0f, cop.speed);
        float x = bullet.transform.position.x;
        Program.Run("wait 0");
        // One frame moves the bullet 0.5 units, which is 25 units a second at 0.02 s a frame.
        Assert.Equal(x + 0.5f, bullet.transform.position.x, 0.01f);

        Until(() => runner.tombe, 1);
        // A hit runner falls to half speed, 2.5, and cannot throw while down.
        Assert.Equal(2.5f, runner.speed);
        Program.Run("throw");
        Assert.Equal(0, Program.Count<Throwable>());
        Program.Run("wait 0");
        // The bullet is gone a frame after the hit, and the cop is back at 5.
        Assert.Equal(0, Program.Count<Bullet>());
        Assert.Equal(5f, cop.speed);
        Program.Run("wait 0.8");
        // The runner recovers within 0.8 s, after which throwing and shooting work again.
        Assert.Equal(5f, runner.speed);
        Program.Run("throw");
        Assert.Equal(1, Program.Count<Throwable>());
        Program.Run("shoot");
        Assert.Equal(1, Program.Count<Bullet>());
    }

    [Fact]
    public void BulletMissingTheJumpingRunnerLeavesAtTheScreenEdge()
    {
        Play();
        Program.Run("jump");
        Program.Run("wait 0.2");
        // Jumping 0.2 s before the shot lets the bullet pass underneath. It is still there after
        // 0.5 s and gone by 1.5 s, having passed the screen edge.
        Program.Run("shoot");
        Program.Run("wait 0.5");
        Assert.Equal(1, Program.Count<Bullet>());
        Program.Run("wait 1");
        Assert.Equal(0, Program.Count<Bullet>());
        Assert.False(runner.tombe);
    }

    [Fact]
    public void ShotBinFallsAndTripsNobody()
    {
        Play();
        // A bin 6 units ahead of the cop is shot. Its collider turns off, and the cop then runs
        // past it without falling.
        GameObject bin = Bin(cop.transform.position.x + 6);
        Program.Run("shoot");
        Until(() => !bin.GetComponent<BoxCollider2D>().enabled, 1);
        Until(() => cop.transform.position.x > bin.transform.position.x + 1, 3);
        Assert.False(cop.tombe);
    }

    [Fact]
    public void BinsAppearAheadTripTheRunnerOnlyAndGoAfterTenSeconds()
    {
        Play();
        // The first bin appears between 5.5 and 6.5 s after play, 18 to 35 units ahead of the
        // runner.
        Assert.InRange(Until(() => Program.Count<Trash>() == 1, 7), 5.5f, 6.5f);
        GameObject bin = UnityEngine.Object.FindObjectsOfType<Trash>().Single().gameObject;
        Assert.InRange(bin.transform.position.x - runner.transform.position.x, 18f, 35f);

        // The runner, who never jumps here, runs into the bin. The bin then loses its collider and
        // moves to z 0, so the cop passes it unharmed.
        float tripped = Until(() => runner.tombe, 8);
        Assert.Equal(5f / 2.25f, runner.speed, 0.01f);
        Assert.False(bin.GetComponent<BoxCollider2D>().enabled);
        Assert.Equal(0f, bin.transform.position.z);
        tripped += Until(() => cop.transform.position.x > bin.transform.position.x + 1, 4);
        Assert.False(cop.tombe);

        // tripped adds up the seconds since the bin appeared. Waiting until 9.9 s leaves the bin
        // alive, and 0.1 s more removes it, ten seconds after it appeared.
        Program.Run("wait " + (9.9f - tripped).ToString(System.Globalization.CultureInfo.InvariantCulture));
        Assert.True(bin != null);
        Program.Run("wait 0.1");
        Assert.True(bin == null);
    }

    [Fact]
    public void ProtesterWinsAfterFortyFiveSeconds()
    {
        Play();
        // The protester jumps every bin, as a player would.
        Func<bool> binAhead = () => UnityEngine.Object.FindObjectsOfType<Trash>().Any(t => t.transform.position.x - runner.transform.position.x is > 2 and < 4);
        // 1125 frames at 0.02 s make 22.5 s. At that halfway point the bar's local x is near -100,
        // and after another 22.5 s the protester wins and the music stops.
        for (int frame = 0; frame < 1125; frame++)
        {
            Program.Run(binAhead() ? "jump" : "wait 0");
        }
        Assert.Equal(-100f, game.progressBar.transform.localPosition.x, 1f);
        for (int frame = 0; frame < 1125; frame++)
        {
            Program.Run(binAhead() ? "jump" : "wait 0");
        }

        Assert.True(UIManager.Instance.winRunner.activeInHierarchy && !UIManager.Instance.winCop.activeInHierarchy);
        Assert.False(game.GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void CopWinsByCatchingTheRunnerAndTheBannerGrowsForASecond()
    {
        Play();
        // Shots close the gap while they can hit; then a bin trips the runner.
        Until(() =>
        {
            // Shots are fired only while the gap is above 3 units; otherwise the loop steps single
            // frames. It ends once runner.win is set, within 40 s.
            Program.Run(runner.transform.position.x - cop.transform.position.x > 3 ? "shoot" : "wait 0");
            return runner.win;
        }, 40);
        Assert.True(cop.win);
        // The cop's win panel shows one frame later.
        Program.Run("wait 0");
        Assert.True(UIManager.Instance.winCop.activeInHierarchy && !UIManager.Instance.winRunner.activeInHierarchy);
        Assert.False(game.GetComponent<AudioSource>().isPlaying);

        float runnerX = runner.transform.position.x;
        Transform banner = UIManager.Instance.winCop.transform;
        Program.Run("wait 0.5");
        // After the win the runner stays put. The banner is about half size and turned at 0.5 s,
        // full size by 1.5 s, and then time is frozen with timeScale 0.
        Assert.Equal(runnerX, runner.transform.position.x);
        Assert.InRange(banner.localScale.x, 0.45f, 0.6f);
        Assert.NotEqual(0f, banner.rotation.eulerAngles.z);
        Program.Run("wait 1");
        Assert.InRange(banner.localScale.x, 1f, 1.1f);
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void BackgroundRowsNeverRunOut()
    {
        Play();
        // After 20 s, each row must still cover its camera's view. 17.8 is half of 1920 / 54 units
        // (540 pixels for 10 units), and 10 is half the 20-unit spacing of the tiles.
        Program.Run("wait 20");

        BackgroundManager background = UnityEngine.Object.FindObjectsOfType<BackgroundManager>().Single();
        foreach ((Camera camera, GameObject[] row) in new[] { (background.goodRunnerCamera, background.backgroundsGoodRunner), (background.goodCopCamera, background.backgroundsGoodCop) })
        {
            float[] x = row.Select(t => t.transform.position.x).ToArray();
            float cameraX = camera.transform.position.x;
            Assert.True(x.Min() - 10 <= cameraX - 17.8f && x.Max() + 10 >= cameraX + 17.8f);
        }
    }
}
