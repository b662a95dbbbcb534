/*
 * Runs a full cloud load or save as a coroutine over a fixed, ordered list of blocks, each stored
 * in its own file named cloudBlock plus its index. For every block it sets the shared GPS state to
 * wait and starts the GPS request; in testMode it uses PlayerPrefs after a one-second delay
 * instead. It then polls once per frame until the state leaves wait, and applies or uploads that
 * block. An error stops the loop, and a bar on the wait panel shows the fraction of blocks done.
 */
using System.Collections;
using UnityEngine;

public class GPSGameCloud : Singleton<GPSGameCloud>
{
	/// <summary>
	/// These properties alias the GPS singleton's fields, so the coroutines and the GPS callbacks
	/// read and write the same values.
	/// </summary>
	private GPS.rwStatus loadState
	{
		get{return GPS.instance.loadState;}
		set{GPS.instance.loadState = value;}
	}

	private GPS.rwStatus saveState
	{
		get{return GPS.instance.saveState;}
		set{GPS.instance.saveState = value;}
	}

	private string cloudData
	{
		get{return GPS.instance.cloudData;}
		set{GPS.instance.cloudData = value;}
	}

	/// <summary>
	/// An entry's index is its file number, so reordering or inserting entries would make existing
	/// cloud files load into different blocks.
	/// </summary>
	private ICloudGameBlock[] cloudBlocks = new ICloudGameBlock[]{
		new CloudLevelsBlock1(),
		new CloudLevelsBlock2(),
		new CloudLevelsBlock3(),
		new CloudLevelsState(),
		new CloudSandboxSlots(),
		new CloudSandboxSlotsImagees(),
		new CloudLevelsEditorSlots(),
		new CloudLevelEditorSlotsImagees(),
		new CloudLevelsBlock4(),
		new CloudLevelsPart4State(),
        new CloudLevelsBlock5(),
        new CloudLevelsPart5State()
	};

	public bool testMode = false;

	private string LevelSolutionFileName(int level)
	{
		return PlayerData.levelSolutionTag + level.ToString();
	}

	private string CloudBlockFileName(int block)
	{
		return "cloudBlock" + block.ToString();
	}

	IEnumerator coLoadFullGame()
	{
		GPSDialog.instance.waitPanel.SetActive(true);

		for(int block=0; block<cloudBlocks.Length; block++)
		{			
			loadState = GPS.rwStatus.wait;

			if(testMode)
			{
				yield return new WaitForSeconds(1.0f);
				loadState = GPS.rwStatus.success;
				cloudData = PlayerPrefs.GetString(CloudBlockFileName(block));
			}
			else
			{
				GPS.instance.LoadFile(CloudBlockFileName(block));
			}

			// Yields one frame at a time until a GPS callback, or the testMode branch, sets
			// success or error.
			while(loadState == GPS.rwStatus.wait){yield return 0;}
			
			if(loadState == GPS.rwStatus.success)
			{
				Debug.Log("Load Block - " + block + " " + loadState + ": " + cloudData);

				// An empty download is not applied, so the local data for that block stays as it
				// is.
				if(cloudData != string.Empty)
				{
					// A block's Save takes the cloud text and writes it into local player data;
					// Load does the reverse.
					cloudBlocks[block].Save(cloudData);
				}
			}
			else if(loadState == GPS.rwStatus.error)
			{
				Debug.Log("Load Level - " + block + " " + loadState);
				break;
			}

			// E.g. after index 2 of 12 blocks, the bar fills to 3/12 = 0.25.
			GPSDialog.instance.waitPanel.GetComponent<WaitPanel>().FillAmount((float)(block + 1) / cloudBlocks.Length);
		}

		yield return new WaitForSeconds(0.3f);

		GPSDialog.instance.waitPanel.SetActive(false);
	}

	IEnumerator coSaveFullGame()
	{
		GPSDialog.instance.waitPanel.SetActive(true);

		for(int block=0; block<cloudBlocks.Length; block++)
		{			
			saveState = GPS.rwStatus.wait;

			cloudData = cloudBlocks[block].Load();

			// A block that produces an empty string is not uploaded, and its state stays at wait;
			// the loop just moves on.
			if(cloudData != string.Empty)
			{
				if(testMode)
				{
					yield return new WaitForSeconds(1.0f);
					saveState = GPS.rwStatus.success;
					PlayerPrefs.SetString(CloudBlockFileName(block), cloudData);
				}
				else
				{
					GPS.instance.SaveFile(CloudBlockFileName(block), cloudData);
				}

				while(saveState == GPS.rwStatus.wait){yield return 0;}
				
				// After an error, no later block is uploaded.
				if(saveState == GPS.rwStatus.error)
				{
					break;
				}
				
				Debug.Log("Save Block - " + block + " " + saveState);
			}

			GPSDialog.instance.waitPanel.GetComponent<WaitPanel>().FillAmount((float)(block + 1) / cloudBlocks.Length);
		}

		yield return new WaitForSeconds(0.3f);

		GPSDialog.instance.waitPanel.SetActive(false);
	}

	public void SaveGame()
	{
		StartCoroutine(coSaveFullGame());
	}

	public void LoadGame()
	{
		StartCoroutine(coLoadFullGame());
	}
}
