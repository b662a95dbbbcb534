/*
 * Runs the play and stop toggle for a level. Before play, Highlight objects with an error state
 * and the OneChain connectivity rule are checked, and a failure shows a message and keeps the
 * button in play state. Play snapshots every PlayObject's position and rotation, activates them,
 * raises eOnPlayButton and, outside sandbox mode, fits the camera to their combined extent. Stop
 * restores the snapshot, raises eOnStopButton and, outside sandbox mode, clears and reloads the
 * level. isPlay flips only after a successful play or any stop.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

[RequireComponent(typeof(Button))]
[RequireComponent(typeof(Image))]
public class StartPlayButton : Singleton<StartPlayButton>
{
    public GameObject playView;
    public GameObject stopView;
    public Image image;

    public static string eOnPlayButton = "eOnPlayButton";
    public static string eOnStopButton = "eOnStopButton";

    public bool onClick;

    /// <summary>
    /// The snapshot from the last play, used by stop to put objects back.
    /// </summary>
    private PlayObjectState[] playObjects;

    public bool isPlay = true;

    private void OnClickPlay()
    {
        ErrorMessage.instance.Hide();
        onClick = true;
        // The box starts out as x from 0 to 0 and y from -8 to 0, so the framed area always
        // includes that band. For example, points with x in -3..5 and y in -2..4 give leftUp (-3,
        // 4) and rightDown (5, -8).
        Vector2 leftUp = new Vector2(0, 0);
        Vector2 rightDown = new Vector2(0, -8);
        PlayObject[] allPlayObjects = GameObject.FindObjectsOfType<PlayObject>();

        playObjects = new PlayObjectState[allPlayObjects.Length];
        int k = 0;

        foreach (PlayObject playObject in allPlayObjects)
        {
            playObjects[k] = new PlayObjectState();
            playObjects[k].go = playObject.gameObject;
            playObjects[k].po = playObject;
            playObjects[k].position = playObject.gameObject.transform.position;
            playObjects[k].rotation = playObject.gameObject.transform.rotation;

            // leftUp holds the minimum x and maximum y, and rightDown holds the maximum x and
            // minimum y, of all size points.
            Vector2[] rect = playObject.GetSize();
            foreach (Vector2 point in rect)
            {
                if (point.x < leftUp.x) leftUp.x = point.x;
                if (point.x > rightDown.x) rightDown.x = point.x;

                if (point.y > leftUp.y) leftUp.y = point.y;
                if (point.y < rightDown.y) rightDown.y = point.y;
            }

            playObject.Activate(true);
            k++;
        }

        EventManager.SetEvent(eOnPlayButton);
        if (GameController.instance.sandBoxMode == false)
        {
            // The camera state is held before freezing, so stop can restore it with RestoreCamera.
            CameraScale.instance.HoldCamera();
            CameraScale.instance.FreezeOnSize(leftUp, rightDown, 0.5f, false);
        }
    }

    private void OnClickStop()
    {
        foreach (PlayObjectState po in playObjects)
        {
            // Objects destroyed during play are skipped.
            if (po.go != null)
            {
                po.po.Activate(false);
                po.go.transform.position = po.position;
                po.go.transform.rotation = po.rotation;
            }
        }
        EventManager.SetEvent(eOnStopButton);
        if (GameController.instance.sandBoxMode == false)
        {
            // Outside sandbox mode, the scene is rebuilt from level data instead of relying only
            // on the restored transforms.
            LevelLoader.ClearLevel();
            CameraScale.instance.RestoreCamera();
            if (GameController.instance.customLevel)
            {
                MotorDisable.instance.ResetHelpMotors();
                LevelLoader.LoadCustomLevel();
            }
            else
            {
                LevelLoader.LoadLevel(GameManager.curLevel);
            }
            CameraScale.instance.freezeScreen = false;
        }
    }

    private bool isBuildObject(GameObject go)
    {
        // Background objects, green figures, end zones and red zones are not parts the player
        // builds, so they are excluded from the chain check.
        if (go.CompareTag("BackgroundObject")) return false;
        if (go.GetComponent<GreenFigure>() != null) return false;
        if (go.GetComponent<EndGameZone>() != null) return false;
        if (go.GetComponent<RedZone>() != null) return false;

        return true;
    }

    private List<GameObject> FilterByBuildObjects(PlayObject[] playObjects)
    {
        List<GameObject> buildObjects = new List<GameObject>();
        if (playObjects != null && playObjects.Length > 0)
            foreach (PlayObject playObject in playObjects)
            {
                if (isBuildObject(playObject.gameObject)) buildObjects.Add(playObject.gameObject);
            }
        return buildObjects;
    }

    private bool isChainSolution()
    {
        try
        {
            List<GameObject> gameObjects = FilterByBuildObjects(FindObjectsOfType<PlayObject>());
            if (gameObjects.Count > 0)
            {
                // The first build object seeds the connected set. Any build object outside that
                // set fails the check, and an empty list passes.
                List<GameObject> chainObjects = EnumConnected.Enum(gameObjects[0]);

                foreach (GameObject go in gameObjects)
                {
                    if (chainObjects.Contains(go) == false) return false;
                }
            }
            return true;
        }
        catch (System.NullReferenceException)
        {
            return false;
        }
    }

    private bool HaveCollisions()
    {
        Highlight[] highlights = GameObject.FindObjectsOfType<Highlight>();

        foreach (Highlight hl in highlights)
        {
            // Only the first error found is reported. The camera zooms to it and its message is
            // shown.
            if (hl.errorState)
            {
                CameraScale.instance.CameraState(10.0f, 0.3f, hl.gameObject.transform.position, null);
                ErrorMessage.instance.ShowMessage(hl.errorMessage);
                return true;
            }
        }

        // The single-chain rule applies only in the pack named "OneChain".
        if (GameManager.curLevelsPack != null && GameManager.curLevelsPack.packsName == "OneChain")
        {
            if (isChainSolution() == false)
            {
                ErrorMessage.instance.ShowMessage("Chain error!");
                return true;
            }
        }
        return false;
    }

    public void OnClick()
    {
        SoundManager.Button();
        if (isPlay)
        {
            if (!HaveCollisions()) 
                OnClickPlay();
            else
                return;
        }
        else 
            OnClickStop();
        
        isPlay = !isPlay;
        UpdateView();
    }

    private void UpdateView()
    {
        playView.SetActive(isPlay);
        stopView.SetActive(!isPlay);
    }

    void Start()
    {
        GetComponent<Button>().onClick.AddListener(() => { OnClick(); });
        // Every scene starts in play state with the screen unfrozen.
        isPlay = true;
        CameraScale.instance.freezeScreen = false;
        UpdateView();
    }
}
