using UnityEngine;
/// <summary>
/// OnMouseDown and OnMouseDrag only fire for objects with a collider, so the 2D box collider is
/// required here.
/// </summary>
[RequireComponent(typeof(BoxCollider2D))]
public class DragAndDrop : MonoBehaviour
{
	private Vector3 mOffset;
	public void OnMouseDown()
	{
		Debug.Log ("Drag and drop: down on "+gameObject.name);
		//when the mouse cursor is clicked on this object ...
		//get the current position of the 3D-world coordinate point 
		//->work in the screen spcae...
		Vector3 worldPoint = Camera.main.ScreenToWorldPoint(new Vector3(
			Input.mousePosition.x, Input.mousePosition.y, 0f));

		//calculate the offset between the mouse position and the object position
		mOffset = gameObject.transform.position - worldPoint;
	}
	private void OnMouseDrag()
	{
		//update the object position when the mouse is clicked on the object and dragged 
		// -> read the current mouse position
		Vector3 mousePos = new Vector3(Input.mousePosition.x,
		                               Input.mousePosition.y, 0f);

		// The offset from mouse down is added back, so the object keeps its spot relative to the
		// cursor for the whole drag.
		Vector3 newPosition = Camera.main.ScreenToWorldPoint(mousePos) 
										+ mOffset;

		transform.position = newPosition;
	}
}
