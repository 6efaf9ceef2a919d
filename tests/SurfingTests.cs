/*
 * Drives the surfing scene through the example's text commands and checks the returned status
 * line, the printed log and the scene objects left behind. Each test instance loads its scene in
 * the base constructor, with console output captured and time scale and mouse reset first.
 * Commands go through run, and wait advances the scene by the given seconds. Scene objects are
 * looked up again on every access, so after a reload the helpers reach the new objects.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Loads a scene through the example, as a user starts it, and keeps what is printed.
/// </summary>
public abstract class SceneTest
{
    /// <summary>
    /// Receives everything written to the console from the constructor on, so tests can search it
    /// for printed events such as sounds played or a new section.
    /// </summary>
    protected readonly StringWriter log = new StringWriter();

    /// <summary>
    /// Redirection comes before the load so output written while the scene starts is kept; time
    /// scale and mouse are reset because the shared world keeps what an earlier test left, such as
    /// a scale of 0 after a death.
    /// </summary>
    protected SceneTest(string scene)
    {
        Console.SetOut(log);
        Time.timeScale = 1f;
        Input.SetMouseButton(false);
        Example.Register();
        Engine.Load(scene);
    }

    /// <summary>
    /// Returns the status line, e.g. lane 2 | health 5 | time 0 | obstacles 0 | countdown 3, with a
    /// countdown or YOU DIED part only while that applies.
    /// </summary>
    protected static string run(string command) => Example.Run(command);
}

public class SurfingTests : SceneTest
{
    public SurfingTests() : base("surfing")
    {
    }

    /// <summary>
    /// Found by name on each call rather than cached, so after return reloads the scene this gives
    /// the new TrackManager, which the death test checks with NotSame.
    /// </summary>
    static TrackManager track => GameObject.Find("TrackManager").GetComponent<TrackManager>();
    static HealthTimeManager health => track.viking.GetComponent<HealthTimeManager>();
    static Transform[] obstacles => GameObject.Find("obstacles").transform.Cast<Transform>().ToArray();

    /// <summary>
    /// An obstacle in the viking's lane; it reaches the viking about 1.4 s later.
    /// </summary>
    static void sendObstacleAtViking() => track.spawnNewItemOnLane(track.vikingPosition, track.stonePrefab, 2f);

    [Fact]
    public void StartButtonLoadsTheSurfingScene()
    {
        // Starts from the menu instead of the surfing scene the constructor loaded, so
        // TrackManager must be absent until start is run.
        Engine.Load("menu");
        Assert.Null(GameObject.Find("TrackManager"));
        run("start");
        Assert.Contains("startgame", log.ToString());
        Assert.NotNull(GameObject.Find("TrackManager"));
    }

    [Fact]
    public void CountdownThenTheRunStarts()
    {
        // Read at half a second: whole seconds show 0, and the countdown starts at 3 and drops by
        // one each second.
        Assert.Equal("lane 2 | health 5 | time 0 | obstacles 0 | countdown 3", run("wait 0.5"));
        Assert.EndsWith("countdown 2", run("wait 1"));
        Assert.EndsWith("countdown 1", run("wait 1"));
        Assert.Equal(0f, track.levelSpeed);
        // At 3 s the countdown part is gone, speed jumps from 0 to 1 and the first line of two
        // obstacles is out; one second later speed has eased to 0.96.
        Assert.Equal("lane 2 | health 5 | time 3 | obstacles 2", run("wait 1"));
        Assert.Equal(1f, track.levelSpeed);
        Assert.NotEqual(0f, track.shaker.transform.position.y);
        run("wait 1");
        Assert.Equal(0.96f, track.levelSpeed, 4);
        // The next fall is due within 0.55 s, before the fast lines can end a section.
        track.setLevelSpeed(0.03f);
        run("wait 0.55");
        Assert.Equal(0.03f, track.levelSpeed);
    }

    [Fact]
    public void SectionALinesTravelTheirLanesThenANewSectionSpeedsUp()
    {
        // At 3.1 s the first line holds two trees on the outer lanes, x -8 and 8, still between y
        // -50 and 20.
        run("wait 3.1");
        Transform[] firstLine = obstacles;
        Assert.Equal(new[] { "tree1(Clone)", "tree2(Clone)" }, firstLine.Select(o => o.gameObject.name));
        Assert.Equal(new[] { -8f, 8f }, firstLine.Select(o => o.position.x));
        Assert.All(firstLine, o => Assert.InRange(o.position.y, -50f, 20f));
        // About 1.85 s later they have grown to scale 1.4; 0.2 s after that they are gone and the
        // next line of five, with a stone at x -4, has replaced them.
        run("wait 1.85");
        Assert.All(firstLine, o => Assert.Equal(1.4f, o.localScale.x, 1));
        run("wait 0.2");
        Assert.Empty(firstLine.Intersect(obstacles));
        Assert.Equal(new[] { "tree1(Clone)", "stone(Clone)", "tree1(Clone)", "tree1(Clone)", "tree1(Clone)" }, obstacles.Select(o => o.gameObject.name));
        Assert.Equal(-4f, obstacles[1].position.x);

        // The new section is printed only between 3 and 3.6 s later, and it sets speed to 0.85.
        run("wait 3");
        Assert.DoesNotContain("new section!", log.ToString());
        run("wait 0.6");
        Assert.Contains("new section!", log.ToString());
        Assert.Equal(0.85f, track.levelSpeed, 3);
    }

    [Fact]
    public void LaneChangeMovesTheVikingOneLane()
    {
        // Lanes run 0 to 4, 4 units apart with lane 2 at x 0, so one move left goes to lane 1 at x
        // -4; the viking's animator and its Screen child's both get the lane number and direction
        // trigger.
        run("left");
        Assert.Equal(1, track.vikingPosition);
        Assert.True(Math.Abs(track.shaker.transform.position.y) > 0.3f);
        Assert.Contains("AudioController.Play ChDirSOlo", log.ToString());
        foreach (Animator animator in new[] { track.viking.GetComponent<Animator>(), track.viking.transform.FindChild("Screen").GetComponent<Animator>() })
        {
            Assert.Equal(1, animator.integers["LaneNumber"]);
            Assert.Equal(new[] { "DirectionGoLeft" }, animator.triggers);
        }
        run("wait 0.1");
        Assert.Equal(-4f, track.viking.transform.position.x, 3);
        // d moves right like right, bringing the viking back to lane 2 at x 0.
        run("d");
        run("wait 0.1");
        Assert.Equal(0f, track.viking.transform.position.x, 3);
        Assert.Equal("DirectionGoRight", track.viking.GetComponent<Animator>().triggers.Last());
    }

    [Fact]
    public void LaneStopsAtTheEdges()
    {
        // Moves past an edge are ignored: three moves left from lane 2 stop at lane 0, and six
        // moves right from there stop at lane 4, x 8.
        Assert.StartsWith("lane 0", new[] { "a", "left", "a" }.Select(run).ToList().Last());
        Assert.StartsWith("lane 4", new[] { "right", "d", "right", "d", "right", "d" }.Select(run).ToList().Last());
        run("wait 0.2");
        Assert.Equal(8f, track.viking.transform.position.x, 3);
    }

    [Fact]
    public void HitCostsHealthFadesTheTrackAndBlocksMoves()
    {
        // The stone is sent after the countdown; 1.45 s later it has hit, taking one of five
        // health, slowing time to 0.2 and speed to 0.8, and every obstacle then present loses its
        // collider and moves to sorting order 20.
        run("wait 3.5");
        sendObstacleAtViking();
        run("wait 1.45");
        Assert.Equal(4, health.playerHealth);
        Assert.Equal(0.2f, Time.timeScale);
        Assert.Equal(0.8f, track.levelSpeed);
        Assert.Contains("tumbling", track.viking.GetComponent<Animator>().triggers);
        Assert.Contains("tumbling", track.viking.transform.FindChild("Screen").GetComponent<Animator>().triggers);
        Transform[] faded = obstacles;
        Assert.All(faded, o => Assert.False(o.GetComponent<BoxCollider2D>().enabled));
        Assert.All(faded, o => Assert.Equal(20, o.GetComponent<SpriteRenderer>().sortingOrder));

        // Time scale is back to 1 after about a second, yet a move is still refused; half a second
        // on, remaining obstacles from the hit are fully transparent and moves work again.
        run("wait 1.05");
        Assert.Equal(1f, Time.timeScale);
        Assert.StartsWith("lane 2", run("left"));
        run("wait 0.5");
        Transform[] left = faded.Intersect(obstacles).ToArray();
        Assert.NotEmpty(left);
        Assert.All(left, o => Assert.Equal(0f, o.GetComponent<SpriteRenderer>().color.a));
        Assert.StartsWith("lane 1", run("left"));
    }

    [Fact]
    public void DeathShowsTheMessageStopsTheClockAndReturnRestarts()
    {
        // A run set up with one health point, so the first hit is the last.
        health.playerStartingHealth = 1;
        // With its single health point gone the viking is dead, both animators get dying and the
        // empty part of the health bar reaches 1.
        run("wait 3.5");
        sendObstacleAtViking();
        run("wait 1.45");
        Assert.True(health.isDead);
        Assert.Equal(0.2f, Time.timeScale);
        Assert.Contains("dying", track.viking.GetComponent<Animator>().triggers);
        Assert.Contains("dying", track.viking.transform.FindChild("Screen").GetComponent<Animator>().triggers);
        Assert.Equal(1f, health.healthbarEmptyFill.localScale.x);
        string timer = health.timertext.text;

        // The message appears between 3.8 and 4.1 s later; then time stops at scale 0, lane moves
        // are ignored and the timer text stays as it was at death.
        Assert.DoesNotContain("YOU DIED", run("wait 3.8"));
        Assert.EndsWith("| YOU DIED", run("wait 0.3"));
        Assert.Equal(0f, Time.timeScale);
        Assert.True(track.playerIsDead);
        Assert.StartsWith("lane 2", run("left"));
        Assert.Equal(timer, health.timertext.text);

        // Return after death reloads the scene: a new TrackManager, a reset status line and time
        // scale 1.
        TrackManager deadRun = track;
        Assert.Equal("lane 2 | health 5 | time 0 | obstacles 0 | countdown 3", run("return"));
        Assert.NotSame(deadRun, track);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void ReturnBeforeDeathDoesNothing()
    {
        // Before death, return changes nothing and the same TrackManager stays.
        TrackManager alive = track;
        run("wait 1.5");
        Assert.EndsWith("countdown 2", run("return"));
        Assert.Same(alive, track);
    }

    [Fact]
    public void HudShowsTheSecondsAndTheHealthBar()
    {
        // Time shows whole seconds, 2 at 2.5 s; the empty fill starts at 0 and is 0.2 after one
        // hit out of five health.
        Assert.Contains("time 2 ", run("wait 2.5"));
        Assert.Equal(0f, health.healthbarEmptyFill.localScale.x);
        run("wait 1");
        sendObstacleAtViking();
        run("wait 1.45");
        Assert.Equal(0.2f, health.healthbarEmptyFill.localScale.x, 4);
        // Health is set directly, and the fill is read 0.1 s later, expected at 0.97.
        health.playerHealth = 1;
        run("wait 0.1");
        Assert.Equal(0.97f, health.healthbarEmptyFill.localScale.x);
    }

    [Fact]
    public void ObstacleBelowTheTrackFades()
    {
        // Sent on lane 0 during the countdown, away from the viking in lane 2: it starts fading
        // between 1.85 and 1.95 s without touching health, with its collider off and sorting order
        // 20 like obstacles faded by a hit.
        track.spawnNewItemOnLane(0, track.tree1Prefab, 2f);
        Obstacle obstacle = obstacles[0].GetComponent<Obstacle>();
        run("wait 1.85");
        Assert.False(obstacle.isFading);
        run("wait 0.1");
        Assert.True(obstacle.isFading);
        Assert.False(obstacle.GetComponent<BoxCollider2D>().enabled);
        Assert.Equal(20, obstacle.renderer.sortingOrder);
        Assert.Equal(5, health.playerHealth);
    }

    [Fact]
    public void MusicAndSoundPlayAtStart()
    {
        // Both the music and the DirStraight sound are expected in the log within the first 0.1 s.
        run("wait 0.1");
        Assert.Contains("AudioController.PlayMusic rawHQwav", log.ToString());
        Assert.Contains("AudioController.Play DirStraight", log.ToString());
    }
}
