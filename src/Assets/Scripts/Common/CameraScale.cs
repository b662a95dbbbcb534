/*
 * Moves and zooms the orthographic camera. Each frame, unless freezeScreen is set, two touches
 * pinch-zoom and a drag turned on by MoveEnable pans so the grabbed world point stays under the
 * pointer. Scripted moves all run through one coroutine started by CameraState. HoldCamera and
 * Awake record the views that RestoreCamera and CameraStartState return to.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class CameraScale : Singleton<CameraScale>
{
    /// <summary>
    /// The clamp order makes maxScale (5) the lower bound and minScale (20) the upper bound on
    /// orthographic size.
    /// </summary>
    public float minScale = 20f;
    public float maxScale = 5f;
    public bool freezeScreen = false;
    public bool imageCustomLevel = false;

    private const float border = 1f;

    private Camera cam;
    private bool moveEnable;
    private Vector2 lastOffset;
    private float lastPinch;
    private Vector3 startPosition;
    private float startSize;
    private Vector3 holdPosition;
    private float holdSize;

    private Vector2 FingerOffset()
    {
        return cam.ScreenToWorldPoint(Input.mousePosition) - transform.position;
    }

    public void MoveEnable(bool isEnable)
    {
        moveEnable = isEnable;
        // Resetting lastOffset stops the first drag frame from jumping by a stale offset.
        lastOffset = FingerOffset();
    }

    public void HoldCamera()
    {
        holdPosition = transform.position;
        holdSize = cam.orthographicSize;
    }

    public void RestoreCamera()
    {
        CameraState(holdSize, 0.5f, holdPosition, null);
    }

    public void FreezeOnSize(Vector2 leftUp, Vector2 rightDown, float time, bool freeze, System.Action onDone = null)
    {
        freezeScreen = freeze;
        // Takes the larger of the box height and its width divided by aspect, so the whole box
        // fits. For example, box (-4,3) to (4,-3) at aspect 2 gives max(6, 4) = 6, so size is 3 +
        // 1 = 4.
        float height = Mathf.Max(leftUp.y - rightDown.y, (rightDown.x - leftUp.x) / cam.aspect);
        CameraState(height / 2 + border, time, (leftUp + rightDown) / 2, onDone);
    }

    public void CameraState(float size, float time, Vector2 position, System.Action onDone)
    {
        // Cancels any running transition, whose onDone is then never called.
        StopAllCoroutines();
        StartCoroutine(coCameraState(size, time, new Vector3(position.x, position.y, transform.position.z), onDone));
    }

    public void CameraStartState()
    {
        freezeScreen = imageCustomLevel;
        CameraState(startSize, 0, startPosition, null);
    }

    IEnumerator coCameraState(float size, float time, Vector3 position, System.Action onDone)
    {
        Vector3 fromPosition = transform.position;
        float fromSize = cam.orthographicSize;
        for (float t = 0; t < time; t += Time.deltaTime)
        {
            transform.position = Vector3.Lerp(fromPosition, position, t / time);
            cam.orthographicSize = Mathf.Lerp(fromSize, size, t / time);
            yield return null;
        }
        // With time 0 the loop is skipped, and otherwise t stops short of time, so the exact
        // target is set here.
        transform.position = position;
        cam.orthographicSize = size;
        if (onDone != null)
        {
            onDone();
        }
    }

    void Awake()
    {
        cam = GetComponent<Camera>();
        startPosition = transform.position;
        startSize = cam.orthographicSize;
    }

    void Update()
    {
        if (freezeScreen)
        {
            moveEnable = false;
            return;
        }

        if (Input.touchCount == 2)
        {
            float pinch = Vector2.Distance(Input.touches[0].position, Input.touches[1].position);
            if (lastPinch > 0)
            {
                // Size scales by old over new finger distance: spreading from 100 to 200 pixels
                // halves size 10 to 5, which zooms in.
                cam.orthographicSize = Mathf.Clamp(cam.orthographicSize * lastPinch / pinch, maxScale, minScale);
            }
            lastPinch = pinch;
            moveEnable = false;
            return;
        }
        // Zero marks that there was no previous pinch, so a new pinch starts without a jump.
        lastPinch = 0;

        if (moveEnable)
        {
            Vector2 offset = FingerOffset();
            transform.position -= (Vector3)(offset - lastOffset);
            lastOffset = offset;
            moveEnable = Input.GetMouseButton(0);
        }
    }
}
