/*
 * Fades an obstacle out once it falls below y = -46, or whenever fade is called. Fading disables
 * its collider, raises its sorting order, and tweens its sprite alpha to 0 over 0.5 s.
 */
using UnityEngine;

public class Obstacle : MonoBehaviour 
{
	public int tweenId;
	public bool isFading = false;

	public void Update()
	{
		// isFading makes sure the fade starts only once per obstacle.
		if (transform.position.y < -46 && isFading == false)
		{
			fade();
		}
	}

    public void fade()
    {
        isFading = true;
        GetComponent<BoxCollider2D>().enabled = false;
        // render in front of viking
        renderer.sortingOrder = 20;
        Color rendererColor = GetComponent<SpriteRenderer>().color;
        SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
        Go.to(spriteRenderer, 0.5f, new GoTweenConfig().colorProp("color", new Color(rendererColor.r, rendererColor.g, rendererColor.b, 0f)));
    }
}
