/*
 * Watches for any GreenFigure arriving near this object. It then fires EndGameZone.eInEndZone
 * once, stops the music, reports the task done and shows the effect. The green transforms are
 * captured once in Start, so figures created later are not watched. Scanning runs only while
 * lockScan is false; ObjectBuilder clears it for zones built as custom levels.
 */
using UnityEngine;

public class YellowController : MonoBehaviour
{
    public float myPositionBound = 1.0f;
    public GameObject effect;
    public bool lockScan = true;

    Transform myTransform;
    bool isSend;
 
    Transform[] greenObjects;

    void Awake()
    {
        myTransform = transform;
    }

    /// <summary>
    /// Write-only switch. True snapshots every GreenFigure transform and rearms isSend. When none
    /// exist, the old snapshot and isSend stay as they were. False drops the snapshot.
    /// </summary>
    bool checkForGreen
    {
        set
        {
            if (value)
            {
                GreenFigure[] gobjects = FindObjectsOfType<GreenFigure>();

                if (gobjects != null && gobjects.Length > 0)
                {
                    greenObjects = new Transform[gobjects.Length];
                    int i = 0;
                    foreach (GreenFigure obj in gobjects)
                    {
                        greenObjects[i++] = obj.gameObject.transform;
                    }

                    isSend = false;
                }
            }
            else
            {
                greenObjects = null;
            }
        }
    }

    void Start()
    {
        checkForGreen = true;
    }

    bool InMyPosition(Vector3 position)
    {
        Vector3 diff = myTransform.position - position;
        // A strict square test on x and y only: with bound 1, a difference of (0.9, -0.5) counts
        // as inside and (1.0, 0) does not.
        return Mathf.Abs(diff.x) < myPositionBound && Mathf.Abs(diff.y) < myPositionBound; 
    }

  


    void Update ()
    {
        // isSend limits success to one trigger per snapshot; z distance is ignored.
        if (greenObjects != null && !isSend && !lockScan)
        {
            foreach (Transform greenTransform in greenObjects)
            {
                if (InMyPosition(greenTransform.position))
                {
                    EventManager.SetEvent(EndGameZone.eInEndZone, null);
                    SoundManager.mucikAction = SoundManager.MusikActionType.stop;
                    SoundManager.TaskDone();
                    effect.SetActive(true);
                    isSend = true;
                    break;
                }
            }
        }
           
    }
}
