/*
 * Fades the zone's sprite in with DOTween, from invisible to alpha transparency over duration
 * seconds. In custom-level mode, Play hides the zone and Stop shows it again. In other modes, Play
 * destroys it.
 */
using UnityEngine;

using DG.Tweening;

public class RedZone : MonoBehaviour
{
    SpriteRenderer sr;
    public float transparency = 0.4f;
    public float duration = 1;

    void Awake()
    {
        sr = GetComponent<SpriteRenderer>();
        // Alpha is zeroed in Awake so the fade started in Start begins from invisible.
        sr.color = new Color(sr.color.r, sr.color.g, sr.color.b, 0);
    }

    void Start ()
    {
        EventManager.Subscribe(StartPlayButton.eOnPlayButton, OnPlay);
        EventManager.Subscribe(StartPlayButton.eOnStopButton, OnStop);
        sr.DOFade(transparency, duration).SetEase(Ease.InOutExpo);
    }

    private void OnStop(System.Object arg)
    {
        if (GameController.instance.customLevelMode)
        {
            gameObject.SetActive(true);
        }
    }

    private void OnPlay(System.Object arg)
    {
        if (GameController.instance.customLevelMode)
        {
            gameObject.SetActive(false);
        }
        else
        {            
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// SetActive(false) does not call OnDestroy, so a hidden custom-level zone stays subscribed and
    /// OnStop can bring it back.
    /// </summary>
    private void OnDestroy()
    {
        EventManager.Unsubscribe(StartPlayButton.eOnPlayButton, OnPlay);
        EventManager.Unsubscribe(StartPlayButton.eOnStopButton, OnStop);
    }

	void Update ()
    {
	
	}
}
