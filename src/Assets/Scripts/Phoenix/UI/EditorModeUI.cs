/*
 * Mode menu. The sandbox is always reachable, while the level editor opens only for premium
 * players; others get a buy dialog whose buy button calls OnClickBuy(3).
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class EditorModeUI : MonoBehaviour 
{
	public GameObject levelEditorFaider;
	public Text levelEditorText;


	public Dialog buyDialog;

	public void OnSandbox()
	{
		SceneManager.LoadScene("SandboxScene");
	}

	public void OnLevelEditor()
	{
		if (!PlayerData.isPremium())
		{
			buyDialog.Show(true);
		}
		else
		{
			SceneManager.LoadScene("LevelEditorScene");
		}
	}

	public void OnBuyExit()
	{
		buyDialog.Show(false);
	}

	public void OnBuyBuy()
	{
		InAppBilling.Instance.OnClickBuy(3);
		buyDialog.Show(false);
	}

	private void UpdateView()
	{
		// Re-run on every billing update, so the look follows premium status: when not premium,
		// the faider covers the entry and the label drops to 30% alpha.
		levelEditorFaider.SetActive(!PlayerData.isPremium());

		Color color = levelEditorText.color;
		color.a = PlayerData.isPremium() ? 1f : 0.3f;
		levelEditorText.color = color;
	}

	private void OnBillingUpdate(object arg)
	{
		UpdateView();
	}

	private void Start()
	{
		UpdateView();

		EventManager.Subscribe(InAppBilling.eBillingDataUpdate, OnBillingUpdate);
	}

	private void OnDisable()
	{
		EventManager.Unsubscribe(InAppBilling.eBillingDataUpdate, OnBillingUpdate);
	}
}
