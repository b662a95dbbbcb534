/*
 * For level 1 or 2 of pack 1, outside custom and sandbox modes, turns on that level's hint object
 * and hides it when the play button event fires.
 */
using UnityEngine;
using DG.Tweening;

public class StartHelps : MonoBehaviour
{
	public GameObject level1;
	public GameObject level2;

	bool isHelpActive = false;

	void OnPlay(object arg)
	{
		// isHelpActive keeps OnPlay from touching the hint objects when no hint was shown.
		if (isHelpActive)
        {
            if(GameManager.curLevel == 1)
				level1.SetActive(false);
			if(GameManager.curLevel == 2)
				level2.SetActive(false);
		}
	}

	void OnStop(object arg)
    {
	}



	// Use this for initialization
	void Start()
    {
        
        // These subscriptions are removed in OnDisable, so the handlers stop receiving events once
        // the object is disabled.
        EventManager.Subscribe(StartPlayButton.eOnPlayButton, OnPlay);
        EventManager.Subscribe(StartPlayButton.eOnStopButton, OnStop);


		if (GameManager.curPack == 1 && !GameController.instance.customLevelMode && !GameController.instance.sandBoxMode)
       {
			if(GameManager.curLevel == 1) 
			{
				level1.SetActive(true);
				isHelpActive = true;
			}

			if(GameManager.curLevel == 2) 
			{
				level2.SetActive(true);
				isHelpActive = true;
			}
		}	
	}

	void OnDisable()
	{
        EventManager.Unsubscribe(StartPlayButton.eOnPlayButton, OnPlay);
        EventManager.Unsubscribe(StartPlayButton.eOnStopButton, OnStop);
            
    }
}
