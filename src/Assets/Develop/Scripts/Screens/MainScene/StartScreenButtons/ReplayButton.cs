/*
 * Button handler that opens the Everyplay view.
 */
using UnityEngine;
public class ReplayButton : MonoBehaviour {
    public void OnButton() {
        Everyplay.Show();
    }
}
