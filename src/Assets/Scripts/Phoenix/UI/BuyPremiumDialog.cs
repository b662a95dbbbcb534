/*
 * Dialog offering a purchase; buying passes 3 to the billing instance's buy call and then closes.
 */
using UnityEngine;

public class BuyPremiumDialog : Singleton<BuyPremiumDialog>
{
	public void OnShow()
	{
		GetComponent<Dialog>().Show(true);
	}

	public void OnBuy()
	{
		InAppBilling.Instance.OnClickBuy(3);
		GetComponent<Dialog>().Show(false);
	}

	public void OnExit()
	{
		GetComponent<Dialog>().Show(false);
	}
}
