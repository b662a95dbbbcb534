/*
 * Marks a rectangle that can be shown or hidden, and reports its four world corners, using local
 * scale as the width and height.
 */
using UnityEngine;

public class HelpSquare : MonoBehaviour 
{
    public SpriteRenderer sr;
    public void Show(bool isShow)
    {
        sr.enabled = isShow;
    }

    Vector2 ByRotate(Vector2 inputPos, float angle)
    {
        Vector2 newPos = new Vector2(0, 0);
        float cosinus = Mathf.Cos(angle);
        float sinus = Mathf.Sin(angle);
        // Rotates the point counterclockwise by angle radians, e.g. (1,0) at 90 degrees becomes
        // (0,1).
        newPos.y = inputPos.y * cosinus + inputPos.x * sinus;
        newPos.x = (-inputPos.y) * sinus + inputPos.x * cosinus;
        return newPos;
    }

    public Vector2[] GetSizes()
   {
        Vector2 size = transform.localScale;
        Vector2 center = transform.position;
        Vector2[] list = new Vector2[4];// 0 - left-up, 1 - right-up, 2 - right-down, 3 - left-down
        // Only the z rotation is used, converted to radians. Each corner is a half-size offset
        // that is rotated and then added to the centre.
        float angle = transform.rotation.eulerAngles.z * Mathf.Deg2Rad;
        list[0] = center + ByRotate(new Vector2(-size.x / 2, size.y / 2), angle);
        list[1] = center + ByRotate(new Vector2(size.x / 2, size.y / 2), angle);
        list[2] = center + ByRotate(new Vector2(size.x / 2, -size.y / 2), angle);
        list[3] = center + ByRotate(new Vector2(-size.x / 2, -size.y / 2), angle);
        return list;
   }

    
	// Use this for initialization
	void Start()
    {

    }
	
}
