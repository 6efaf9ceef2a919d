/*
 * Tracks the viking's health, a survival timer and a flag that gates lane changes. Update runs the
 * timer only while not paused and alive, and turns health into the x scale of the health bar fill
 * every frame. LoseHealth is the entry point on each hit. With health left, it blocks movement for
 * a short while, slows time briefly, sets TrackManager.levelSpeed to 0.8 and fades every obstacle.
 * On the last hit, it plays the dying animations and runs die, which shows the died message and
 * freezes time. TrackManager checks isMovementAllowed before every lane switch.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class HealthTimeManager : MonoBehaviour
{
    public float elapsedTime;
    public bool isGamePaused;
    public int dodgedObjects;
    public bool isDead;
    public int playerStartingHealth = 5;
    public int playerHealth;
    public Transform healthbarEmptyFill;
    public Text timertext;
    private bool movementIsAllowedDueToNotTumbling = true;
   



    private void Start()
    {
        playerHealth = playerStartingHealth;
        healthbarEmptyFill.localScale = new Vector3(0, 1, 1);

        if (playerHealth <= 0)
        {
            isDead = true;
        }

        movementIsAllowedDueToNotTumbling = true;
    }

    public bool isMovementAllowed()
    {
	    return movementIsAllowedDueToNotTumbling;
    }

    private void Update()
    {
        if (!isGamePaused & !isDead)
        {
            elapsedTime += Time.deltaTime;
        }

        // Fill scale is the lost share of health. With playerStartingHealth 5 and playerHealth 3,
        // the float cast gives 1 - 3/5 = 0.4, where integer division would give 0 or 1. Health 1
        // uses 0.97 instead of 0.8, and health 0 or less uses 1.
        if (playerHealth <= 0)
        {
            isDead = true;
            healthbarEmptyFill.localScale = new Vector3(1, 1, 1);
        }
        else if (playerHealth == 1)
			healthbarEmptyFill.localScale = new Vector3(0.97f, 1, 1);
		else
        healthbarEmptyFill.localScale = new Vector3(1 - (float)playerHealth / playerStartingHealth, 1, 1);
        timertext.GetComponent<Text>().text = Mathf.Floor(elapsedTime).ToString();
    }


    IEnumerator die()
    {
        Time.timeScale = 0.2f;
        // WaitForSeconds counts scaled time, so at timeScale 0.2 this 0.8 s wait lasts about 4
        // real seconds before the message shows and time stops.
        yield return new WaitForSeconds(0.8f);
        GameObject.Find("TrackManager").GetComponent<TrackManager>().handleYouDiedMessage(true);
        Time.timeScale = 0;
        // TrackManager.Update allows a restart with the return key only once this flag is set, so
        // it has to come after the freeze.
        GameObject.Find("TrackManager").GetComponent<TrackManager>().playerIsDead = true;
    }

    IEnumerator fakeTumbleBlock()
    {
        blockMovement();
        // This runs alongside tumble, whose 0.2 scaled seconds at timeScale 0.2 take about 1 real
        // second. The whole block therefore lasts about 1.3 real seconds.
        yield return new WaitForSeconds(0.5f);
        allowMovement();
    }

    public void LoseHealth()
    {
        playerHealth--;
        if (playerHealth <= 0)
        {
            blockMovement();
            isDead = true;
            healthbarEmptyFill.localScale = new Vector3(1, 1, 1);
            GetComponent<Animator>().SetTrigger("dying");
            transform.FindChild("Screen").GetComponent<Animator>().SetTrigger("dying");
            StartCoroutine(die());
        }
        else
        {
            blockMovement();
            GetComponent<Animator>().SetTrigger("tumbling");
            transform.FindChild("Screen").GetComponent<Animator>().SetTrigger("tumbling");
            // This starts the coroutine by its string name, so renaming tumble stops it from
            // running, with no compile error.
            StartCoroutine("tumble");
            // TrackManager waits levelSpeed seconds between spawned rows, so a hit resets the
            // spawn gap to 0.8 s.
            GameObject.Find("TrackManager").GetComponent<TrackManager>().levelSpeed = 0.8f;
            StartCoroutine(fakeTumbleBlock());

            // fade out all current obstacles

            Transform obstacleParent = GameObject.Find("obstacles").transform;
            // fade disables each collider, so obstacles already on the track cannot trigger
            // another hit. Every child must carry an Obstacle component.
            foreach (Transform child in obstacleParent)
            {
                child.gameObject.GetComponent<Obstacle>().fade();
            }

            
        }
    }

    public IEnumerator tumble()
    {
        Time.timeScale = 0.2f;
        yield return new WaitForSeconds(0.2f);
        Time.timeScale = 1f;
    }

    public void blockMovement()
    {
        movementIsAllowedDueToNotTumbling = false;
    }

    public void allowMovement()
    {
        movementIsAllowedDueToNotTumbling = true;
    }
}
