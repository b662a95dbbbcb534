/*
 * Wraps Google Play Games: it signs the user in and out and reads or writes one named saved game
 * at a time. LoadFile and SaveFile set isWrite (and, for a save, cloudData), then open the file.
 * Once it opens, the callback either commits cloudData as UTF-8 bytes or reads the bytes back into
 * cloudData. Results are reported only through loadState and saveState, which callers set to wait
 * beforehand and then poll. Requests must go one at a time, because the pending callback is
 * steered by the shared isWrite and cloudData fields.
 */
using System;
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;

public class GPS : Singleton<GPS>
{
	/// <summary>
	/// Event name sent through EventManager with a bool payload: true after a successful sign-in,
	/// false on sign-out.
	/// </summary>
	static public string eAuthenticated = "eAuthenticated";

	/// <summary>
	/// Callers set wait before a request; the callbacks move it to success or error.
	/// </summary>
	public enum rwStatus
	{
		wait,
		success,
		error
	};

	public rwStatus loadState;
	public rwStatus saveState;

	System.Action<bool> mAuthCallback;                  // Callback for auth status change
	public string cloudData;

	static Action<bool> ahd;

	/// <summary>
	/// Read by OnSavedGameOpened to choose between committing cloudData (true) and reading the file
	/// (false).
	/// </summary>
	private bool isWrite = true;

	// Use this for initialization
	void Start () {}

	public void EnablePlayGamesPlatform()
	{
		// Saved games must be enabled here, or the SavedGame client used by the load and save
		// calls is not available.
		PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().
			EnableSavedGames().
				RequestIdToken().Build();

		PlayGamesPlatform.InitializeInstance(config);
		// recommended for debugging:
		PlayGamesPlatform.DebugLogEnabled = true;
		// Activate the Google Play Games platform

		PlayGamesPlatform.Activate();
	}

	public void SignIn()
	{
		EnablePlayGamesPlatform();
		Social.localUser.Authenticate((bool success) => {

			// A failed authentication is ignored: disableGPS stays as it was and no event is
			// raised.
			if(success)
			{
				PlayerData.disableGPS.val = false;
				EventManager.SetEvent(eAuthenticated, true);
			}
		});
	}

	public void SignOut()
	{
		PlayGamesPlatform.Instance.SignOut();
		PlayerData.disableGPS.val = true;
		EventManager.SetEvent(eAuthenticated, false);
	}

	private void OpenSavedGame(string filename)
	{
		try
		{
			ISavedGameClient savedGameClient = PlayGamesPlatform.Instance.SavedGame;
			// When the local and server copies conflict, the copy with the longest played time is
			// kept, which is why SaveGame stamps the play time on every commit.
			savedGameClient.OpenWithAutomaticConflictResolution(filename, 
				DataSource.ReadCacheOrNetwork,
				ConflictResolutionStrategy.UseLongestPlaytime, 
				OnSavedGameOpened);
		}
		catch(IndexOutOfRangeException)
		{
			// Both states are set because the caller is polling only one of them; the other is
			// reset to wait before its next use.
			saveState = rwStatus.error;
			loadState = rwStatus.error;
		}

		catch(Exception)
		{
			saveState = rwStatus.error;
			loadState = rwStatus.error;
		}
	}

	public void OnSavedGameOpened(SavedGameRequestStatus status, ISavedGameMetadata game)
	{
		if (status == SavedGameRequestStatus.Success) 
		{
			if(isWrite)
			{
				// handle reading or writing of saved game.
				TimeSpan totalPlaytime = new TimeSpan((long)PlayerData.totalPlayTime.val);
				SaveGame(game, ToBytes(cloudData), totalPlaytime);
			}
			else
			{
				LoadGameData(game);
			}

		} 
		else 
		{
			saveState = rwStatus.error;
			loadState = rwStatus.error;
		}
	}

	private void SaveGame (ISavedGameMetadata game, byte[] savedData, TimeSpan totalPlaytime) 
	{	
		ISavedGameClient savedGameClient = PlayGamesPlatform.Instance.SavedGame;	
		SavedGameMetadataUpdate.Builder builder;
		builder = new SavedGameMetadataUpdate.Builder();
		builder = builder
			.WithUpdatedPlayedTime(totalPlaytime)
				.WithUpdatedDescription("Saved game at " + System.DateTime.UtcNow);
		SavedGameMetadataUpdate updatedMetadata = builder.Build();
		savedGameClient.CommitUpdate(game, updatedMetadata, savedData, OnSavedGameWritten);
	}	
	
	public void OnSavedGameWritten (SavedGameRequestStatus status, ISavedGameMetadata game) 
	{
		if (status == SavedGameRequestStatus.Success) 
		{
			saveState = rwStatus.success;
		}
		else 
		{
			saveState = rwStatus.error;
		}
	}

	private void LoadGameData (ISavedGameMetadata game) 
	{	
		ISavedGameClient savedGameClient = PlayGamesPlatform.Instance.SavedGame;
		try
		{
			// The result arrives in OnSavedGameDataRead, not here; only a synchronous throw is
			// caught.
			savedGameClient.ReadBinaryData(game, OnSavedGameDataRead);
		}
		catch(IndexOutOfRangeException exc)
		{
			Debug.Log("LoadGameData : IndexOutOfRangeException");

			saveState = rwStatus.error;
			loadState = rwStatus.error;
		}
		
		catch(Exception exc)
		{
			Debug.Log("LoadGameData : Exception");			

			saveState = rwStatus.error;
			loadState = rwStatus.error;
		}

	}	
	
	public void OnSavedGameDataRead (SavedGameRequestStatus status, byte[] data)
	{
		// A null payload counts as a failure, even when the status is Success.
		if (status == SavedGameRequestStatus.Success && data != null) 
		{
			try
			{
				string savedGame = FromBytes(data);
				cloudData = savedGame;
			}
			catch(IndexOutOfRangeException exc)
			{
				loadState = rwStatus.error;
			}
			catch(Exception exc)
			{
				loadState = rwStatus.error;
			}

			loadState = rwStatus.success;

		} 
		else 
		{
			loadState = rwStatus.error;
		}
	}

	private byte[] ToBytes(string saveString)
	{
		byte[] byteToReturn = System.Text.Encoding.UTF8.GetBytes(saveString);
		
		return byteToReturn;
	}
	
	private string FromBytes (byte[] bytes)
	{
		string stringToReturn = System.Text.Encoding.UTF8.GetString(bytes);
		
		return stringToReturn;
	}

	public void LoadFile(string fileName)
	{
		// This must be set before OpenSavedGame, because the open callback reads it.
		isWrite = false;

		OpenSavedGame(fileName);
	}

	public void SaveFile(string fileName, string data)
	{
		isWrite = true;
		// The text to upload is kept in the shared field, because OnSavedGameOpened reads it only
		// after the file opens.
		cloudData = data;
		OpenSavedGame(fileName);
	}
}
