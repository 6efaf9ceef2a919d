/*
 * Starts music and a sound when the scene begins, and on any 2D trigger entry costs the viking one
 * health through HealthTimeManager.
 */
using UnityEngine;

public class VikingColliderHandler : MonoBehaviour
{
    public void Start()
    {
        AudioController.PlayMusic("rawHQwav");
        AudioController.Play("DirStraight");
    }

	public void OnTriggerEnter2D(Collider2D other)
    {
		GetComponent<HealthTimeManager>().LoseHealth();
	}
}
