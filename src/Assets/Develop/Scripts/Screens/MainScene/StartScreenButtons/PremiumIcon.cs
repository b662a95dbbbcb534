/*
 * Shows this object only while the player is premium, and rechecks on every billing data update
 * until destroyed.
 */
using UnityEngine;
public class PremiumIcon : MonoBehaviour {

    private void OnBillingUpdate(object arg) {
        gameObject.SetActive(PlayerData.isPremium());
    }

	// Use this for initialization
	void Start () {
        gameObject.SetActive(PlayerData.isPremium());
        EventManager.Subscribe(InAppBilling.eBillingDataUpdate, OnBillingUpdate);
	}

    void OnDestroy() {
        EventManager.Unsubscribe(InAppBilling.eBillingDataUpdate, OnBillingUpdate);
    }
}
