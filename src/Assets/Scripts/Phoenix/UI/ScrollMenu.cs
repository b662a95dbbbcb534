/*
 * Snapping horizontal pager over a ScrollRect whose content children are the pages. Page n sits at
 * normalized position n × menuStep. The arrow buttons, the end of a drag and SetPosition glide to
 * a page in a coroutine, and the arrows and point indicator follow the target page. On Start it
 * jumps without animation to the page holding the current pack's last opened level, at 12 levels
 * per page.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(ScrollRect))]
public class ScrollMenu : Singleton<ScrollMenu>
{
	ScrollRect scroll;
	public Button buttonLeft;
	public Button buttonRight;

	public GameObject menuContainer;

	public float menuStep;
	public int curMenu;
	public float pos;

	public MenuPoints mpoints;

	public int countMenu = 5;

	private int levlesPerSheet = 12;

	void Start()
	{
		scroll = GetComponent<ScrollRect>();
		countMenu = menuContainer.transform.childCount;
		// For example, 5 pages give menuStep 0.25, so pages sit at 0, 0.25, 0.5, 0.75 and 1.
		menuStep = 1f/(countMenu-1);

		scroll.horizontalNormalizedPosition = 0.0f;

		UpdateButtons(0);
	
		ShowLastOpenedLevel();
	}

	private int GetLastLevel() 
	{
		// Returns the first level from index 1 upward whose access is open, or 1 if none is; index
		// 0 is skipped.
		for(var l = 1; l < PlayerData.levelsData.Length; l++)
		{
			if (PlayerData.levelsData[l].access == LevelAccessType.open)
			{
				return l;
			}
		}

		return 1;
	}

	/// <summary>
	/// Return sheet number for sctollmenu(may be also packNumber)
	/// </summary>
	/// <param name="level"></param>
	/// <returns></returns>
	private int GetSheetByLastLevel(int level)
	{
		// Packs 1–3 use the level's position within the pack, and packs 4 and 5 use the level
		// number itself. For example, position 13 gives (13 − 1) / 12 = page 1. Any other case
		// falls back to page 0.
		if (GameManager.curPack < 4 && GameManager.levelsPacks[GameManager.curPack - 1].isLevelInPack(level))
		{
			return (GameManager.LevelToPackLevel(level) - 1) / levlesPerSheet;
		} 
		else if (GameManager.curPack == 4 || GameManager.curPack == 5)
		{
			return (level - 1) / levlesPerSheet;
		} 

		return 0;
	}

	private void ShowLastOpenedLevel()
	{
		int lastLevel = 1;

		// Packs below 4 prefer the saved last opened level and fall back to the first open level
		// when it is 0.
		if (GameManager.curPack < 4)
		{
			if (PlayerData.lastOpenedLevel.val != 0)
			{
				lastLevel = PlayerData.lastOpenedLevel.val;
			}
            else
			{
				lastLevel = GetLastLevel();
			}
		}

		if (GameManager.curPack == 4)
		{
			lastLevel = PlayerData.OneChainPack.GetLastLevel();
		}

		if (GameManager.curPack == 5)
		{
			lastLevel = PlayerData.chapter5Pack.GetLastLevel();
		}

		int sheet = GetSheetByLastLevel(lastLevel);

		StartCoroutine(GotoFixPosition(sheet, false));
    }

	private int GetStepByPos()
	{
		// Truncation picks the page at or left of the position, and the checks below round to the
		// nearest page. With menuStep 0.25, position 0.6 gives page 2, while 0.65 exceeds 0.625
		// and becomes page 3.
		int fixPosition = (int)(scroll.horizontalNormalizedPosition / menuStep);
		float lessPosition = fixPosition * menuStep;

		if (scroll.horizontalNormalizedPosition > lessPosition + menuStep / 2f)
		{
			// Rounding never moves past the last page.
			if (fixPosition < countMenu - 1) 
			{
				fixPosition++;
			}
        }
		else if (scroll.horizontalNormalizedPosition < lessPosition - menuStep / 2f)
		{
			if (fixPosition > 0) 
			{
				fixPosition--;
			}
        }

		return fixPosition;
	}

	private void UpdateButtons(int step)
	{
		if (step == 0) 
		{
			buttonLeft.interactable = false;
			buttonRight.interactable = true;
		} 
		else if (step == countMenu - 1)
		{
			buttonLeft.interactable = true;
			buttonRight.interactable = false;
		}
		else 
		{
			buttonLeft.interactable = true;
			buttonRight.interactable = true;
		}

		if (mpoints != null) 
		{
			mpoints.UpdateView(step);
		}
	}

	private IEnumerator GotoFixPosition(int step, bool isMove = true)
	{
		Debug.Log("GotoFixPosition");
		float fixPosition = step * menuStep;

		UpdateButtons(step);

		if (isMove) 
		{
			// The lerp starts from the current position with elapsed time as its factor, so the
			// glide speeds toward the target over about one second. The assignment after the loop
			// lands it exactly.
			float elapsed = 0f;
			while (elapsed < 1f) 
			{
				scroll.horizontalNormalizedPosition = Mathf.Lerp(scroll.horizontalNormalizedPosition, fixPosition, elapsed);
				elapsed += Time.deltaTime;
				yield return 0;
			}
		}

		scroll.horizontalNormalizedPosition = fixPosition;
	}

	public void SetPosition(int step)
	{
		// StopAllCoroutines cancels any running glide on this component first, so two glides never
		// fight over the position.
		StopAllCoroutines();
		StartCoroutine(GotoFixPosition(step));
	}

	public void OnDrag(bool isDrag)
	{
		if (isDrag) 
		{
			// Dragging cancels an active glide, and releasing glides to the nearest page.
			StopAllCoroutines();
		} 
		else 
		{
			StartCoroutine(GotoFixPosition(GetStepByPos()));
		}
	}

	public void OnButtonLeft()
	{
		// The step comes from the live position, so a press during a glide moves relative to where
		// the view is now.
		int step = GetStepByPos();
		if (step > 0) 
		{
			step--;
			StopAllCoroutines();
			StartCoroutine(GotoFixPosition(step));
			SoundManager.PlaySound(SoundManager.buttonClick);
		}
	}

	public void OnButtonRight()
	{
		int step = GetStepByPos();
		if (step < countMenu - 1) 
		{
			step++;
			StopAllCoroutines();
			StartCoroutine(GotoFixPosition(step));
			SoundManager.PlaySound(SoundManager.buttonClick);
		}
	}

	void Update()
	{
	}
}
