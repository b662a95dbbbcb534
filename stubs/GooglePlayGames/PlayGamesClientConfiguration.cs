// Stand-in for Google Play Games (GooglePlayGames.BasicApi): the client configuration and its builder, and DataSource.
namespace GooglePlayGames.BasicApi
{
  public enum DataSource { ReadCacheOrNetwork }

  public class PlayGamesClientConfiguration
  {
    internal bool savedGamesEnabled;

    public class Builder
    {
      readonly PlayGamesClientConfiguration configuration = new PlayGamesClientConfiguration();

      public Builder EnableSavedGames()
      {
        configuration.savedGamesEnabled = true;
        return this;
      }

      public Builder RequestIdToken()
      {
        return this;
      }

      public PlayGamesClientConfiguration Build()
      {
        return configuration;
      }
    }
  }
}
