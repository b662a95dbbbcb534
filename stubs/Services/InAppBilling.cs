// Stand-in for the in-app billing service: always initialized; every purchase answers unpaid.
public class InAppBilling
{
  public static string eBillingDataUpdate = "eBillingDataUpdate";

  public static InAppBilling Instance { get; } = new InAppBilling();

  public bool IsInitialized()
  {
    return true;
  }

  public void OnClickBuy(int product)
  {
    UnityEngine.Debug.Log("InAppBilling: product " + product + " not paid");
  }
}
