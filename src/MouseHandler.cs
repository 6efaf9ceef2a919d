/*
 * Drags objects tagged "MoveableObject" with the left mouse button, polling the mouse every frame
 * and snapping the picked object to the cursor's world point. On release over a collider tagged
 * "Stage", the drop point is stored in DragObject.lastPosition. Anywhere else, the object jumps
 * back to that stored point. Objects without DragObject are dragged but keep no positions.
 */
using UnityEngine;
using System.Linq;

public class MouseHandler : MonoBehaviour 
{
	public GameObject currentDragObject;
	
	public void Update()
	{
		Vector3 mousePos = new Vector3(Input.mousePosition.x,
		                               Input.mousePosition.y, 0f);

		Vector3 worldPoint = Camera.main.ScreenToWorldPoint(mousePos);	
		// Setting z to 0 keeps both the 2D raycast and the dragged object on the z = 0 plane,
		// whatever the camera's depth.
		worldPoint.z = 0f;
		
		if(Input.GetMouseButtonDown(0))
		{
			// A zero direction turns the ray into a point query that returns every 2D collider
			// under the cursor.
			RaycastHit2D[] hits = Physics2D.RaycastAll( worldPoint, 
   			    			 					 Vector2.zero);
			
				if(hits.Length > 0)
				{
					int index = firstMoveableObjectId(hits);
					// With no moveable object under the cursor, the rest of Update is skipped for
					// this frame.
					if(index == -1)
						return;
					
					currentDragObject = hits[index].collider.gameObject;
					
					if(currentDragObject.GetComponent<DragObject>() != null)
					{
						// The press point becomes the fallback, so a drop outside the stage
						// returns the object to where it was grabbed.
						currentDragObject.GetComponent<DragObject>().lastPosition = worldPoint;
					}
				}
		}
		
		if(Input.GetMouseButton(0))
			if(currentDragObject != null)
		{
			currentDragObject.transform.position = worldPoint;
			
			if(currentDragObject.GetComponent<DragObject>() != null)
			{
				currentDragObject.GetComponent<DragObject>().currentPosition = worldPoint;
			}
		
		}
			
		if(Input.GetMouseButtonUp(0))
		{

			if(currentDragObject != null)
				if(currentDragObject.GetComponent<DragObject>() != null)
			{
				
				if(mouseUpHappenedInStageArea(worldPoint))
				{
					currentDragObject.GetComponent<DragObject>().lastPosition = worldPoint;
				}
				else
				{
					currentDragObject.transform.position = 
						currentDragObject.GetComponent<DragObject>().lastPosition;
				}
			}
			
			// The object is released on every mouse-up, whether or not it had a DragObject.
			currentDragObject = null;
		}
	}

	public bool mouseUpHappenedInStageArea(Vector3 mousePosition)
	{
		RaycastHit2D[] hits = Physics2D.RaycastAll(mousePosition, 
	    			 					 Vector2.zero);
		// Any hit counts, including the dragged object's own collider, but only if it is tagged
		// "Stage".
		return hits.Any (raycastHit2D => raycastHit2D.collider.tag == "Stage");
	}

	public int firstMoveableObjectId(RaycastHit2D[] hits)
	{
		for(int x = 0; x < hits.Length; x++)
		{
			// draggable ?
			if(hits[x].collider.tag == "MoveableObject")
				return x;
		}
		return -1;
	}
}
