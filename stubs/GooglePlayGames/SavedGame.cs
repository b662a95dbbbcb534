// Stand-in for Google Play Games saved games (GooglePlayGames.BasicApi.SavedGame): a cloud kept in memory by file name.
using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi;
using UnityEngine;

namespace GooglePlayGames.BasicApi.SavedGame
{
  public enum SavedGameRequestStatus { Success, InternalError, AuthenticationError }

  public enum ConflictResolutionStrategy { UseLongestPlaytime }

  public interface ISavedGameMetadata { }

  public interface ISavedGameClient
  {
    void OpenWithAutomaticConflictResolution(string filename, DataSource source,
      ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);

    void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback);

    void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData,
      Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
  }

  public class SavedGameMetadataUpdate
  {
    internal string description;
    internal TimeSpan? playedTime;

    public class Builder
    {
      readonly SavedGameMetadataUpdate update = new SavedGameMetadataUpdate();

      public Builder WithUpdatedPlayedTime(TimeSpan playedTime)
      {
        update.playedTime = playedTime;
        return this;
      }

      public Builder WithUpdatedDescription(string description)
      {
        update.description = description;
        return this;
      }

      /// <summary>
      /// Build returns the one update object this builder holds, so later With calls still change
      /// an update already built; the plugin's builder is a struct whose Build returns a separate
      /// value.
      /// </summary>
      public SavedGameMetadataUpdate Build()
      {
        return update;
      }
    }
  }

  class SavedGameFile : ISavedGameMetadata
  {
    internal byte[] data = new byte[0];
    internal string description = string.Empty;
    internal TimeSpan totalTimePlayed;
  }

  class SavedGameClient : ISavedGameClient
  {
    static readonly Dictionary<string, SavedGameFile> files = new Dictionary<string, SavedGameFile>();

    static SavedGameRequestStatus Status()
    {
      if (!Social.localUser.authenticated) return SavedGameRequestStatus.AuthenticationError;
      if (!PlayGamesPlatform.configuration.savedGamesEnabled) return SavedGameRequestStatus.InternalError;
      return SavedGameRequestStatus.Success;
    }

    public void OpenWithAutomaticConflictResolution(string filename, DataSource source,
      ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
    {
      SavedGameRequestStatus status = Status();
      if (status != SavedGameRequestStatus.Success)
      {
        callback(status, null);
        return;
      }
      // Any non-null name opens or creates a file here unchecked, while the plugin throws for
      // names it finds invalid.
      if (!files.TryGetValue(filename, out SavedGameFile file))
      {
        file = new SavedGameFile();
        files[filename] = file;
      }
      callback(status, file);
    }

    public void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback)
    {
      SavedGameRequestStatus status = Status();
      completedCallback(status, status == SavedGameRequestStatus.Success ? (byte[])((SavedGameFile)metadata).data.Clone() : null);
    }

    public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData,
      Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
    {
      SavedGameRequestStatus status = Status();
      if (status == SavedGameRequestStatus.Success)
      {
        SavedGameFile file = (SavedGameFile)metadata;
        file.data = (byte[])updatedBinaryData.Clone();
        if (updateForMetadata.description != null) file.description = updateForMetadata.description;
        if (updateForMetadata.playedTime.HasValue) file.totalTimePlayed = updateForMetadata.playedTime.Value;
      }
      callback(status, metadata);
    }
  }
}
