// Stand-in for Unity's Social API (UnityEngine.Social): the local player signed in through Google Play Games.
using System;

namespace UnityEngine
{
  public static class Social
  {
    public static LocalUser localUser { get; } = new LocalUser();
  }

  public class LocalUser
  {
    public bool authenticated { get; internal set; }
    public string id { get; } = "local";

    public void Authenticate(Action<bool> callback)
    {
      authenticated = true;
      callback(authenticated);
    }
  }
}
