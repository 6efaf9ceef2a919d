using UnityEngine;

public class DragObject : MonoBehaviour 
{
	//current position == last position == on beat position
	public Vector3 startPosition;
	/// <summary>
	/// The position a failed drop falls back to; MouseHandler sets it on pick-up and on a drop over
	/// the stage.
	/// </summary>
	public Vector3 lastPosition;
	public Vector3 currentPosition; 
	
	// Use this for initialization
	public void Awake () 
	{
		lastPosition = currentPosition =  startPosition;
	}
	public void setStartPosition()
	{
		// Snaps all three positions to where the object now stands.
		lastPosition = currentPosition = startPosition = transform.position;
	}
}
