using UnityEngine;
using UnityEngine.UI;
public class ShopButton : MonoBehaviour {
    private Button button;

	// Use this for initialization
	void Start () {
        button = GetComponent<Button>();
	}
	
	// Update is called once per frame
	void Update () {
        // Polled every frame because billing may finish initializing after Start.
        button.interactable = InAppBilling.Instance.IsInitialized();
	}
}
