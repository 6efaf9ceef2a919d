// The example does the host's part: it builds the scenes' objects in code, as the Unity scene files
// would, reads one typed command a line, runs the frames and prints what the screen would show.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Example
{
    /// <summary>
    /// One frame at 60 frames a second; every command ends with a step of this length, and wait
    /// counts its frames in it.
    /// </summary>
    const float FRAME_TIME = 1f / 60f;
    /// <summary>
    /// Gap between neighbouring lane points, so the five lanes sit at x = -8, -4, 0, 4 and 8.
    /// </summary>
    const float LANE_WIDTH = 4f;
    /// <summary>
    /// Each name must match a public field named name plus "Prefab" on TrackManager, because
    /// buildSurfing finds that field by reflection to store the prefab it makes.
    /// </summary>
    static readonly string[] OBSTACLE_KINDS = { "tree1", "tree2", "tree3", "stone", "npc1", "npc2", "npc3", "npc4", "log", "axe", "banner" };

    public static void Main(string[] args)
    {
        // Scenes must be registered before Load looks the name up; the first argument picks the
        // scene, menu by default, and one step runs its Start before the first status line.
        Register();
        Engine.Load(args.Length > 0 ? args[0] : "menu");
        Engine.Step(FRAME_TIME);
        Console.WriteLine(status());
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            try
            {
                Console.WriteLine(Run(line));
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
            {
                // An empty line (no words[0]), a missing argument, a number that does not parse
                // and an unknown command all end here; any other exception ends the program.
                Console.WriteLine("usage: start, left, right, a, d, return, wait SECONDS, down X Y, move X Y, up X Y, quit");
            }
        }
    }

    public static void Register()
    {
        Engine.Register("menu", () => new GameObject("start button").AddComponent<startGame>());
        Engine.Register("surfing", buildSurfing);
        Engine.Register("stage", buildStage);
    }

    /// <summary>
    /// Carries out one typed command and returns the status line.
    /// </summary>
    public static string Run(string command)
    {
        // Dropping empty entries lets words be split by several spaces; a blank line gives an
        // empty array.
        string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words[0])
        {
            case "start":
                // Outside the menu no start button exists and the null check skips the call, so
                // start then only steps the frames below.
                GameObject.Find("start button")?.GetComponent<startGame>().startTheGame();
                break;
            case "left":
            case "right":
            case "a":
            case "d":
            case "return":
                // A pressed key lasts one frame: the step after the switch lets scripts read it,
                // then Input.endFrame clears it.
                Input.PressKey(words[0]);
                break;
            case "wait":
                // The loop runs one frame fewer than the rounded count because the step after the
                // switch makes up the last: wait 1 gives 60 frames, 59 here and one below;
                // anything under 1.5 frames gives just that one.
                for (int frames = (int)Math.Round(number(words[1]) / FRAME_TIME); frames > 1; frames--)
                {
                    Engine.Step(FRAME_TIME);
                }
                break;
            case "down":
            case "move":
            case "up":
                // Move also reports the button as pressed, so a move with the button up starts a
                // press there just as down does; a down while already held gives no new press
                // edge.
                Input.mousePosition = new Vector3(number(words[1]), number(words[2]), 0);
                Input.SetMouseButton(words[0] != "up");
                break;
            default:
                throw new FormatException();
        }
        Engine.Step(FRAME_TIME);
        if (words[0] == "start" || words[0] == "return")
        {
            // The scene that the frame loaded gets its first frame, so its Start has run.
            Engine.Step(FRAME_TIME);
        }
        return status();
    }

    /// <summary>
    /// Invariant culture, so a decimal point parses the same under every system locale.
    /// </summary>
    static float number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

    /// <summary>
    /// At most two decimals, trailing zeros dropped: (9.7, 2.8), (-4, 3).
    /// </summary>
    static string format(Vector3 position) => string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##})", position.x, position.y);

    /// <summary>
    /// The line depends on which manager object the scene has: surfing shows lane, health, timer
    /// text, obstacle count and countdown or death banner, stage shows each item's position, and
    /// anything else is the menu.
    /// </summary>
    static string status()
    {
        GameObject trackObject = GameObject.Find("TrackManager");
        GameObject levelObject = GameObject.Find("LevelManager");
        if (trackObject != null)
        {
            TrackManager track = trackObject.GetComponent<TrackManager>();
            HealthTimeManager health = track.viking.GetComponent<HealthTimeManager>();
            return "lane " + track.vikingPosition + " | health " + health.playerHealth + " | time " + health.timertext.text
                + " | obstacles " + GameObject.Find("obstacles").transform.Cast<Transform>().Count()
                + (track.countdownGo.activeSelf ? " | countdown " + track.countdownNumberRenderer.sprite?.name : "")
                + (track.youDiedSprite.activeSelf ? " | YOU DIED" : "");
        }
        if (levelObject != null)
        {
            LevelManager level = levelObject.GetComponent<LevelManager>();
            // Fixed order fish, bottle, cake, barrel; the barrel is found by name since it is not
            // among LevelManager's fields.
            return string.Join(" | ", new[] { level.fish, level.bottle, level.cake, GameObject.Find("barrel") }
                .Select(o => o.name + " " + format(o.transform.position)));
        }
        return "menu: type start";
    }

    static void buildSurfing()
    {
        // Runs inside Engine.Load while building is set, so no component gets Awake until every
        // field below is filled.
        GameObject trackObject = new GameObject("TrackManager");
        trackObject.AddComponent<ObstacleSpawner>();
        TrackManager track = trackObject.AddComponent<TrackManager>();
        // Three rows of five points: lane starts at y 20, viking lanes at -30, lane ends at -50.
        track.laneStartPoints = lanePoints("lane start", 20);
        track.laneEndPoints = lanePoints("lane end", -50);
        track.vikingLanePoints = lanePoints("viking lane", -30);
        foreach (string kind in OBSTACLE_KINDS)
        {
            // Made as a prefab, so it stays out of the scene list and never updates or collides;
            // Instantiate adds clones of it.
            GameObject prefab = new GameObject(kind, true);
            prefab.AddComponent<SpriteRenderer>();
            prefab.AddComponent<BoxCollider2D>();
            prefab.AddComponent<Obstacle>();
            typeof(TrackManager).GetField(kind + "Prefab").SetValue(track, prefab);
        }

        track.countdownGo = new GameObject("countdown");
        track.countdownNumberRenderer = track.countdownGo.AddComponent<SpriteRenderer>();
        track.countdown3 = new Sprite { name = "3" };
        track.countdown2 = new Sprite { name = "2" };
        track.countdown1 = new Sprite { name = "1" };
        track.youDiedSprite = new GameObject("you died");
        track.youDiedSprite.SetActive(false);
        track.shaker = new GameObject("shaker");
        // The obstacles object hangs under the shaker; status counts its children.
        new GameObject("obstacles").transform.parent = track.shaker.transform;

        track.viking = new GameObject("viking");
        track.viking.transform.position = track.vikingLanePoints[track.vikingPosition].position;
        track.viking.AddComponent<Animator>();
        track.viking.AddComponent<BoxCollider2D>();
        track.viking.AddComponent<VikingColliderHandler>();
        HealthTimeManager health = track.viking.AddComponent<HealthTimeManager>();
        new GameObject("Screen").AddComponent<Animator>().transform.parent = track.viking.transform;
        health.healthbarEmptyFill = new GameObject("healthbar empty fill").transform;
        health.timertext = new GameObject("timer").AddComponent<Text>();
        health.timertext.text = "0";
    }

    /// <summary>
    /// Five points, lane 0 leftmost, one lane width apart, so an obstacle only meets the viking in
    /// the viking's own lane.
    /// </summary>
    static Transform[] lanePoints(string name, float y) => Enumerable.Range(0, 5).Select(lane =>
    {
        Transform point = new GameObject(name + " " + lane).transform;
        // lane - 2 centres the lanes on x = 0: lane 0 at -8, lane 4 at 8.
        point.position = new Vector3(LANE_WIDTH * (lane - 2), y, 0);
        return point;
    }).ToArray();

    static void buildStage()
    {
        new GameObject("main camera") { tag = "MainCamera" }.AddComponent<Camera>();
        new GameObject("mouse handler").AddComponent<MouseHandler>();
        // A 10 by 10 box at the origin, so the stage spans -5 to 5 on both axes.
        new GameObject("stage") { tag = "Stage" }.AddComponent<BoxCollider2D>().size = new Vector2(10, 10);
        LevelManager level = new GameObject("LevelManager").AddComponent<LevelManager>();
        // The three items line up at x -8, four apart, outside the stage box.
        level.fish = moveableObject("fish", -8, 4);
        level.bottle = moveableObject("bottle", -8, 0);
        level.cake = moveableObject("cake", -8, -4);
        GameObject barrel = new GameObject("barrel");
        barrel.transform.position = new Vector3(8, 0, 0);
        barrel.AddComponent<SpriteRenderer>();
        barrel.AddComponent<BoxCollider2D>();
        barrel.AddComponent<DragAndDrop>();
    }

    static GameObject moveableObject(string name, float x, float y)
    {
        GameObject item = new GameObject(name) { tag = "MoveableObject" };
        item.transform.position = new Vector3(x, y, 0);
        item.AddComponent<SpriteRenderer>();
        item.AddComponent<BoxCollider2D>();
        // startPosition is set while building, before the DragObject's Awake runs.
        item.AddComponent<DragObject>().startPosition = item.transform.position;
        return item;
    }
}
