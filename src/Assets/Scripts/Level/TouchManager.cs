/*
 * Turns each input event into a selection of a level object. In build mode, a press hit-tests the
 * touch point and updates the shared selectedObject. The press then goes to that object's select
 * handler, or camera panning is switched on if nothing was chosen. Hit testing first takes the
 * first non-background collider under the exact point. If there is none, it falls back to a circle
 * cast whose radius follows the camera's orthographic size. When selection moves to another
 * object, the old one first gets OnSelect(null, null). Presses on the build panel are ignored in
 * every mode. The input subscription lives from Start to OnDestroy.
 */
using UnityEngine;

public class TouchManager : Singleton<TouchManager>
{
    /// <summary>
    /// Current selection, or null when nothing is selected; ObjectBuilder.Build also writes it
    /// directly.
    /// </summary>
    public SerializableObject selectedObject;
   
    /// <summary>
    /// Bounds of the circle-cast radius in world units, reached at the two ends of the camera's
    /// scale range.
    /// </summary>
    float maxTouchRadius = 1.0f;
    float minTouchRadius = 0.1f;

    // проверить, что это конструктивный объект, а не игровой
    private bool isTouchable(GameObject go)
    {
        // Only the parent's subtree is searched, so a root object with no parent is never
        // touchable; the first PlayObject found there decides.
        Transform parent = go.transform.parent;
        if (parent != null)
        {
            PlayObject playObject = parent.gameObject.GetComponentInChildren<PlayObject>();
            if (playObject != null && playObject.touchable)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Linear interpolation: the radius is minTouchRadius at CameraScale.maxScale and
    /// maxTouchRadius at CameraScale.minScale. For example, with maxScale 2, minScale 10 and size
    /// 6: radPortion = 0.9 / 8 = 0.1125 and radius = 0.1 + 4 * 0.1125 = 0.55. Sizes outside the
    /// range extrapolate past both bounds.
    /// </summary>
    private float GetTouchRadius()
    {
        float curScale = CameraScale.instance.GetComponent<Camera>().orthographicSize;
        float scalePortion = CameraScale.instance.minScale - CameraScale.instance.maxScale;
        float gap = maxTouchRadius - minTouchRadius;
        float radPortion = gap / scalePortion;
        return minTouchRadius + (curScale - CameraScale.instance.maxScale) * radPortion;
    }

    private SerializableObject FindObject(Vector2 position, out GameObject go)
    {
        // A zero direction makes RaycastAll return every collider overlapping the point itself.
        RaycastHit2D[] rh = Physics2D.RaycastAll(position, Vector2.zero);

        if (rh.Length > 0)
        {
            for (int i = 0; i < rh.Length; ++i)
            {
                // The first non-background hit ends the search even without a SerializableObject
                // above it. Then so is null, the old selection is deselected and cleared, go is
                // still set, and the circle cast is not tried.
                if (rh[i].collider.gameObject != BackgroundPanel.instance.gameObject)
                {
                    SerializableObject so = rh[i].collider.gameObject.GetComponentInParent<SerializableObject>();

                    go = rh[i].collider.gameObject;

                    if (selectedObject != null && selectedObject != so                        )
                    {
                        selectedObject.OnSelect(null, null);
                    }
                    selectedObject = so;
                    return so;
                }
            }
        }

       // Reached only when nothing but the background lies under the point; here hits without a
       // SerializableObject are skipped rather than ending the search.
       var circleCast = Physics2D.CircleCastAll(position, GetTouchRadius(), Vector2.zero);
        for (int i = 0; i < circleCast.Length; ++i)
        {
            GameObject newGO = circleCast[i].collider.gameObject;
            {
                SerializableObject so = newGO.GetComponentInParent<SerializableObject>();
                if (so != null)
                {
                    if (selectedObject != null && selectedObject != so)
                    {
                        selectedObject.OnSelect(null, null);
                    }
                    selectedObject = so;
                    go = newGO;
                    return so;
                }
            }
        }

        // Nothing found, so the previous selection is told to deselect and forgotten.
        if (selectedObject != null)
        {
            selectedObject.OnSelect(null, null);
            selectedObject = null;
        }

        go = null;
        return null;
    }

    // проверка на объекты, пригодные для без кодового режима
    private bool isBuildObject(SerializableObject  so)
    {
        // In custom levels only these five types may be picked up; any other type is rejected by
        // OnInput.
        return (so.type == SerializableObject.SerializebleType.bolt ||
               so.type == SerializableObject.SerializebleType.circle ||
               so.type == SerializableObject.SerializebleType.rectangle ||
               so.type == SerializableObject.SerializebleType.motor ||
               so.type == SerializableObject.SerializebleType.complex);
    }

    private bool isBuldPanel(Vector2 position)
    {
        return BuildPanel.IsMyPlace(position);
    }

    // функция обработки событий ввода
    private void OnInput(System.Object arg)
    {
        // The payload must be InputEventData, otherwise the cast throws InvalidCastException.
        InputEventData ied = (InputEventData)arg;
        if (GameManager.isBuildMode)
        {
            if (ied.type == InputEventType.onDown)
            {
                // Returning here leaves selection untouched and does not enable camera movement.
                if (isBuldPanel(ied.position))
                {
                    return;
                }

                GameObject go;
                // FindObject has already stored the result in selectedObject. So an object
                // rejected just below still stays selected, gets no OnSelect call, and the camera
                // is allowed to pan instead.
                SerializableObject so = FindObject(ied.position, out go);
                if (so != null && GameController.instance.customLevel &&
                    !isBuildObject(so))
                {
                    so = null;
                }

                if (so != null)
                {
                    so.OnSelect(ied, go);
                }
                else
                {
                    // Empty space, or a rejected object, lets the press pan the camera.
                    CameraScale.instance.MoveEnable(true);
                }
            }
        }
        else
        {
            // Outside build mode nothing is ever selected; presses only enable panning.
            if (ied.type == InputEventType.onDown)
            {
                if (isBuldPanel(ied.position))
                {
                    return;
                }

                CameraScale.instance.MoveEnable(true);
            }
        }
    }

	void Start ()
    {
        // Paired with the Unsubscribe in OnDestroy so a destroyed manager gets no further input.
        EventManager.Subscribe(InputSystem.eOnInput, OnInput);
       
	}

    private void OnDestroy()
    {
        EventManager.Unsubscribe(InputSystem.eOnInput, OnInput);
    }
}
