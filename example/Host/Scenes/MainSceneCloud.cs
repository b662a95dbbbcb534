/*
 * Adds the cloud-save objects to the main menu: GPS and GPSGameCloud, the GPSDialog with its load,
 * save and close buttons, its wait panel, and a GPSButton on the menu that opens the dialog. Test
 * mode is on only when GPS_TEST_MODE is exactly "1".
 */
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
  public static class MainSceneCloud
  {
    public static void Add()
    {
      new GameObject("GPS").AddComponent<GPS>();
      var cloud = new GameObject("GPSGameCloud").AddComponent<GPSGameCloud>();
      cloud.testMode = System.Environment.GetEnvironmentVariable("GPS_TEST_MODE") == "1";

      var gps = new GameObject("GPSDialog", typeof(Dialog)).AddComponent<GPSDialog>();
      // GPSDialog.Start reads the sign-in button's text, which a hidden dialog's child would not give: it stays on the menu
      gps.singInButton = MainSceneScene.MakeButton("SignInButton", gps.OnSignInButton);
      // The sign-in text is a child of the sign-in button, which stays outside the dialog.
      In(gps.singInButton.GetComponent<Button>(), new GameObject("SignInText", typeof(Text)));
      gps.loadButton = In(gps, MainSceneScene.MakeButton("CloudLoadButton", gps.OnLoadButton)).GetComponent<Button>();
      gps.saveButton = In(gps, MainSceneScene.MakeButton("CloudSaveButton", gps.OnSaveButton)).GetComponent<Button>();
      In(gps, MainSceneScene.MakeButton("GPSDialogClose", gps.OnCloseDialog));
      // The dialog is hidden only after its buttons are in place.
      gps.GetComponent<Dialog>().Show(false);

      gps.waitPanel = new GameObject("WaitPanel");
      gps.waitPanel.AddComponent<WaitPanel>().progressBar = In(gps.waitPanel.transform, new GameObject("WaitProgress")).AddComponent<Image>();
      // The wait panel starts inactive, with its progress image as a child.
      gps.waitPanel.SetActive(false);

      MainSceneScene.MakeButton("GPSButton", gps.OnGPSDialog);
    }

    static GameObject In(Component parent, GameObject child)
    {
      // SetParent keeps the child's world position here.
      child.transform.SetParent(parent.transform);
      return child;
    }
  }
}
