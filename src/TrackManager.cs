/*
 * Runs the five-lane obstacle track. Start takes the patterns from ObstacleSpawner, then
 * startSequence shows a 3-2-1 countdown, starts the partSpawner loop, and lowers levelSpeed once
 * per second. Each tick spawns one row. Each prefab is created at its lane start, parented under
 * the shaker's "obstacles" child, and tweened to the lane end while growing to scale 1.4.
 * onComplete destroys it, matched by tween id. Update moves the viking between lanes unless
 * HealthTimeManager blocks movement, and reloads the scene on return after death.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TrackManager : MonoBehaviour
{

    /// <summary>
    /// Used both for the viking's lane-change tween and for the short screen shake that goes with
    /// it.
    /// </summary>
    private const float LANE_SWITCH_TRANSITION_TIME = 0.1f;

    public Transform[] laneStartPoints;
    public Transform[] laneEndPoints;
    public Transform[] vikingLanePoints;

    public GameObject tree1Prefab;
    public GameObject tree2Prefab;
    public GameObject tree3Prefab;
    public GameObject stonePrefab;
    public GameObject npc1Prefab;
    public GameObject npc2Prefab;
    public GameObject npc3Prefab;
    public GameObject npc4Prefab;
    public GameObject logPrefab;
    public GameObject axePrefab;
    public GameObject bannerPrefab;


    /// <summary>
    /// The viking starts in the middle of lanes 0 to 4.
    /// </summary>
    public int vikingPosition = 2;
    public GameObject shaker;
    private GoTween mYTween;

    public GameObject viking;
    private int mTweenIdCounter = 0;

    private readonly List<GameObject> mCurrentObstacles = new List<GameObject>();

    private List<List<Spawner>> mObstacleSpawner;
    /// <summary>
    /// Index of the next row to spawn within the current section.
    /// </summary>
    public int obstacleSpawnerPointer = 0;


    /// <summary>
    /// Despite the name, this is the delay in seconds between rows, because partSpawner waits 1 ×
    /// levelSpeed. A smaller value spawns rows faster.
    /// </summary>
    public float levelSpeed;

    public Sprite countdown3;
    public Sprite countdown2;
    public Sprite countdown1;
    public SpriteRenderer countdownNumberRenderer;

    public GameObject countdownGo;

    private int mSectionPointer;
    /// <summary>
    /// Counts partSpawner ticks. A new section is picked when this reaches 6.
    /// </summary>
    private int mSectionPointerCounter;

    public bool playerIsDead;
    public GameObject youDiedSprite;

    public void handleYouDiedMessage(bool state)
    {
        youDiedSprite.SetActive(state);
    }

    public void Start()
    {
        mObstacleSpawner = GetComponent<ObstacleSpawner>().sections;
        StartCoroutine(startSequence());
    }

    IEnumerator startSequence()
    {
        // A very long vertical shake on the shaker, which also parents the obstacles.
        shaker.transform.shake(10000f, new Vector3(0, 0.3f, 0));
        countdownNumberRenderer.sprite = countdown3;
        yield return new WaitForSeconds(1f);
        countdownNumberRenderer.sprite = countdown2;
        yield return new WaitForSeconds(1f);
        countdownNumberRenderer.sprite = countdown1;
        yield return new WaitForSeconds(1f);
        countdownGo.SetActive(false);
        StartCoroutine(partSpawner());
        levelSpeed = 1;
        // The method is found by its string name. It is first called after 1 s and then every
        // second.
        InvokeRepeating("continuouslyIncreaseLevelspeed", 1f, 1f);
    }

    IEnumerator partSpawner()
    {
        // For example, levelSpeed starts at 1. After ten one-second steps of -0.04 it is 0.6, so
        // the wait becomes 0.6 s.
        yield return new WaitForSeconds(1f * levelSpeed);
        // five lines in one level , sectionpointer counter is for sectionpointer 5 times, then get new randomly section.
        if (mSectionPointerCounter == 6)
        {
            // Ticks 1 to 5 spawn rows 0 to 4, and tick 6 only resets the row pointer. Tick 7 then
            // picks a random section, which may be the same one again, and adds 0.05 to the delay.
            mSectionPointer = Random.Range(0, mObstacleSpawner.Count);
            mSectionPointerCounter = 0;
            levelSpeed += 0.05f;
            Debug.Log(levelSpeed);
            Debug.Log("new section!");
        }
        mSectionPointerCounter++;
        spawnNextLine();

        // Each tick starts the next one, so the loop keeps running until this object is destroyed.
        // With timeScale at 0, the scaled wait never ends.
        StartCoroutine(partSpawner());
    }

    public void continuouslyIncreaseLevelspeed()
    {
        // The step is skipped when it would take the delay below 0. For example, 0.03 stays at
        // 0.03.
        if (levelSpeed - 0.04f >= 0)
        {
            levelSpeed -= 0.04f;
        }
    }

    public void setLevelSpeed(float speed)
    {
        levelSpeed = speed;
    }

    public void spawnNextLine()
    {
        // Once the pointer equals the row count, this tick resets it to 0 and spawns nothing.
        if (obstacleSpawnerPointer < mObstacleSpawner[mSectionPointer].Count)
        {
            analyseLine();
            obstacleSpawnerPointer++;
        }
        else
        {
            obstacleSpawnerPointer = 0;
        }
    }


    private void setPrefabOnLane(Spawner spawner)
    {
        // The lane index x picks both the start point and the end point. NPCs get a 4 s tween
        // against 2 s for everything else, so they cross the same distance at half the speed.
        for (int x = 0; x < spawner.spawnObject.Length; x++) // five lanes
        {
            switch (spawner.spawnObject[x])
            {
                case Spawner.ObjectToSpawn.TREE1:
                    spawnNewItemOnLane(x, tree1Prefab, 2f);
                    break;
                case Spawner.ObjectToSpawn.TREE2:
                    spawnNewItemOnLane(x, tree2Prefab, 2f);
                    break;
                case Spawner.ObjectToSpawn.TREE3:
                    spawnNewItemOnLane(x, tree3Prefab, 2f);
                    break;
                case Spawner.ObjectToSpawn.STONE:
                    spawnNewItemOnLane(x, stonePrefab, 2f);
                    break;
                case Spawner.ObjectToSpawn.NPC1:
                    spawnNewItemOnLane(x, npc1Prefab, 4f);
                    break;
                case Spawner.ObjectToSpawn.NPC2:
                    spawnNewItemOnLane(x, npc2Prefab, 4f);
                    break;
                case Spawner.ObjectToSpawn.NPC3:
                    spawnNewItemOnLane(x, npc3Prefab, 4f);
                    break;
                case Spawner.ObjectToSpawn.NPC4:
                    spawnNewItemOnLane(x, npc4Prefab, 4f);
                    break;
                case Spawner.ObjectToSpawn.LOG:
                    spawnNewItemOnLane(x, logPrefab, 2f);
                    break;
                case Spawner.ObjectToSpawn.AXE:
                    spawnNewItemOnLane(x, axePrefab, 2f);
                    break;
                case Spawner.ObjectToSpawn.BANNER:
                    spawnNewItemOnLane(x, bannerPrefab, 2f);
                    break;
                // NONE lands here, leaving the lane empty.
                default:
                    break;
            }
        }
    }

    void analyseLine() // 5 times
    {
        // This reads the row before spawnNextLine advances the pointer.
        setPrefabOnLane(mObstacleSpawner[mSectionPointer][obstacleSpawnerPointer]);
    }

    public void spawnNewItemOnLane(int lane, GameObject laneObject, float tweenTime)
    {
        // The rotation (0, 0, 0, 1) is the identity quaternion.
        GameObject itemSpawned = Instantiate(laneObject, laneStartPoints[lane].transform.position, new Quaternion(0, 0, 0, 1)) as GameObject;
        // Obstacles are kept under this child so that HealthTimeManager.LoseHealth can find and
        // fade them through GameObject.Find("obstacles").
        itemSpawned.transform.parent = shaker.transform.FindChild("obstacles").transform;

        PositionTweenProperty positionTweenProperty = new PositionTweenProperty(laneEndPoints[lane].transform.position);
        ScaleTweenProperty scaleTweenProperty = new ScaleTweenProperty(new Vector3(1.4f, 1.4f, 1.4f));

        GoTweenConfig config = new GoTweenConfig();
        config.addTweenProperty(positionTweenProperty);
        config.addTweenProperty(scaleTweenProperty);

        if (itemSpawned == null)
        {
            return;
        }

        GoTween tweenItem = new GoTween(itemSpawned.transform, tweenTime, config);
        // The chained assignment gives the tween and the Obstacle the same id, which onComplete
        // uses to find the object. The counter rises on every spawn.
        itemSpawned.GetComponent<Obstacle>().tweenId = tweenItem.id = mTweenIdCounter;
        mTweenIdCounter++;


        mCurrentObstacles.Add(itemSpawned);
        // The handler is set before the tween is added, so it fires when the item reaches the lane
        // end.
        tweenItem.setOnCompleteHandler(onComplete);
        Go.addTween(tweenItem);
    }

    public void onComplete(AbstractGoTween abstractGoTween)
    {
        GameObject removableItem = null;
        // Finds the tracked obstacle whose Obstacle.tweenId equals the finished tween's id.
        foreach (GameObject gameObject in mCurrentObstacles)
        {
            if (gameObject.GetComponent<Obstacle>().tweenId == abstractGoTween.id)
            {
                removableItem = gameObject;
            }
        }
        if(mCurrentObstacles == null)
        {
            return;
        }
        mCurrentObstacles.Remove(removableItem);
        Destroy(removableItem);
    }

    public void Update()
    {
        // Both arrow keys and A/D move the viking, but only while HealthTimeManager allows
        // movement.
        if (Input.GetKeyDown("left") || Input.GetKeyDown("a"))
        {
            if (viking.GetComponent<HealthTimeManager>().isMovementAllowed())
            {
                moveVikingLeft();
            }
        }

        if (Input.GetKeyDown("right") || Input.GetKeyDown("d"))
        {
            if (viking.GetComponent<HealthTimeManager>().isMovementAllowed())
            {
                moveVikingRight();
            }
        }
        // playerIsDead is set only by HealthTimeManager's die coroutine. Time.timeScale keeps its
        // value across scene loads, so it is reset to 1 here after the freeze.
        if (Input.GetKeyDown("return") && playerIsDead)
        {
            playerIsDead = false;
            handleYouDiedMessage(false);
            Application.LoadLevel("surfing");
            Time.timeScale = 1f;
        }
    }

    private void moveVikingLeft()
    {
        // This keeps the position at 0 or above.
        if (vikingPosition - 1 >= 0)
        {
            vikingPosition--;
            moveVikingToPosition(vikingPosition);
            // The viking's Animator and its "Screen" child's Animator get the same lane number and
            // trigger, so both stay in step.
            viking.GetComponent<Animator>().SetInteger("LaneNumber", vikingPosition);
            viking.GetComponent<Animator>().SetTrigger("DirectionGoLeft");
            viking.transform.FindChild("Screen").GetComponent<Animator>().SetInteger("LaneNumber", vikingPosition);
            viking.transform.FindChild("Screen").GetComponent<Animator>().SetTrigger("DirectionGoLeft");
            shaker.transform.shake(LANE_SWITCH_TRANSITION_TIME, new Vector3(0, 4f, 0));
        }
    }

    private void moveVikingToPosition(int lane)
    {
        // Tweens the viking to the stored point for this lane over LANE_SWITCH_TRANSITION_TIME.
        viking.transform.positionTo(LANE_SWITCH_TRANSITION_TIME, vikingLanePoints[lane].transform.position, false);
        AudioController.Play("ChDirSOlo", 0.5f, 0, 0);
    }

    private void moveVikingRight()
    {
        // The upper bound of five lanes is hard-coded here, so vikingLanePoints needs indices 0 to
        // 4.
        if (vikingPosition + 1 < 5)
        {
            vikingPosition++;
            moveVikingToPosition(vikingPosition);
            viking.GetComponent<Animator>().SetInteger("LaneNumber", vikingPosition);
            viking.GetComponent<Animator>().SetTrigger("DirectionGoRight");
            viking.transform.FindChild("Screen").GetComponent<Animator>().SetInteger("LaneNumber", vikingPosition);
            viking.transform.FindChild("Screen").GetComponent<Animator>().SetTrigger("DirectionGoRight");
            shaker.transform.shake(LANE_SWITCH_TRANSITION_TIME, new Vector3(0, 4f, 0));
        }
    }
}
