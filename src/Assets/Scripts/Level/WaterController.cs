/*
 * Polls the sprite size every frame and, on any change, sets the buoyancy surface to half the
 * sprite height.
 */
using UnityEngine;

public class WaterController : MonoBehaviour
{
    BuoyancyEffector2D buoyancyEffector;
    SpriteRenderer spriteRenderer;
    Vector2 lastSize = new Vector2(0, 0);

    void Start ()
    {
        buoyancyEffector = GetComponent<BuoyancyEffector2D>();
        spriteRenderer = GetComponent<SpriteRenderer>();
    }
	
	void Update ()
    {
        // lastSize starts at zero, so the first frame with a real size always applies it; a height
        // of 4 gives surfaceLevel 2.
        if (spriteRenderer.size.x != lastSize.x ||
           spriteRenderer.size.y != lastSize.y)
        {
            lastSize = spriteRenderer.size;
            buoyancyEffector.surfaceLevel = lastSize.y / 2;
        }
	}
}
