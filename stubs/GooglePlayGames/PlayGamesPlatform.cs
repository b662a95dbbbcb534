// Stand-in for Google Play Games (GooglePlayGames.PlayGamesPlatform): the platform the game signs in to and keeps saved games with.
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;

namespace GooglePlayGames
{
  public class PlayGamesPlatform
  {
    static PlayGamesPlatform instance;
    internal static PlayGamesClientConfiguration configuration = new PlayGamesClientConfiguration.Builder().Build();

    public static bool DebugLogEnabled { get; set; }

    public static PlayGamesPlatform Instance
    {
      get { return instance ?? (instance = new PlayGamesPlatform()); }
    }

    public ISavedGameClient SavedGame { get; } = new SavedGameClient();

    public static void InitializeInstance(PlayGamesClientConfiguration config)
    {
      configuration = config;
    }

    public static PlayGamesPlatform Activate()
    {
      return Instance;
    }

    public void SignOut()
    {
      Social.localUser.authenticated = false;
    }
  }
}
