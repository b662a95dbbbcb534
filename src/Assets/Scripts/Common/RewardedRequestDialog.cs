using UnityEngine;

[RequireComponent(typeof(Dialog))]
public class RewardedRequestDialog : Singleton<RewardedRequestDialog>
{
}
