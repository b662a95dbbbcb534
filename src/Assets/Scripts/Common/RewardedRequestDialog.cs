/*
 * Hides the dialog and plays a rewarded video whose result goes to GameController.OnRewarded.
 */
using UnityEngine;

[RequireComponent(typeof(Dialog))]
public class RewardedRequestDialog : Singleton<RewardedRequestDialog>
{
    public void OnWatch()
    {
        SoundManager.Button();
        GetComponent<Dialog>().Show(false);
        ADSManager.instance.ShowRewardedVideo(GameController.instance.OnRewarded);
    }
}
