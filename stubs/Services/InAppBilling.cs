// Stand-in for the in-app billing service: always initialized; every purchase answers unpaid.
using System;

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
    // EventManager is the game's (assembly Game, which references this one), so it is reached by name.
    Type.GetType("EventManager, Game").GetMethod("SetEvent").Invoke(null, new object[] { eBillingDataUpdate, null });
  }
}
