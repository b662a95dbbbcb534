/*
 * At start, sets the Rigidbody2D mass to local scale x times y times density; for example, scale 2
 * by 3 with density 1 gives mass 6.
 */
using UnityEngine;

public class RectAutoMass : MonoBehaviour
{
    public float density = 1;


	void Start ()
    {
        Vector2 size = transform.localScale;
        float mass = size.x * size.y * density;
        Rigidbody2D rb = GetComponent<Rigidbody2D>();
        if (rb != null)
        {
            rb.mass = mass;
        }
    }
}
