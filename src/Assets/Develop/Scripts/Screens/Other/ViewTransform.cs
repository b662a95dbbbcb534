/*
 * Copies the object's world position into a public field every frame.
 */
using UnityEngine;
public class ViewTransform : MonoBehaviour {
    public Vector3 position;

    void Update() {
        position = transform.position;
    }
}
