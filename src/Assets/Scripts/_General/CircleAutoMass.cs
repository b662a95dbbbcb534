/*
 * Sets a Rigidbody2D's mass once at Start to scale x times scale y times density; for example,
 * scale (2,3) and density 0.25 give mass 1.5.
 */
using UnityEngine;

public class CircleAutoMass : MonoBehaviour
{
    public float density = 0.25f;

    public CircleAutoMass()
    {
    }

    void Start()
    {
        var rigidbody = GetComponent<Rigidbody2D>();
        if (rigidbody)
        {
            rigidbody.mass = transform.localScale.x * transform.localScale.y * density;
        }
    }
}
