/*
 * Holds three GameObject references set in the inspector and has no behaviour of its own.
 */
using UnityEngine;

public class LevelManager : MonoBehaviour {
	public GameObject fish;
	public GameObject bottle;
	public GameObject cake;
}
