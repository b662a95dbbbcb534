// Stand-in for Unity's engine: PlayerPrefs kept in memory, saved to a file in persistentDataPath on Save and when the application quits.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
  public static class PlayerPrefs
  {
    static Dictionary<string, string> prefs;

    static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.json");

    static Dictionary<string, string> Prefs
    {
      get
      {
        if (prefs == null)
        {
          prefs = File.Exists(FilePath)
            ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
            : new Dictionary<string, string>();
        }
        return prefs;
      }
    }

    static string Get(string key, char type) => Prefs.TryGetValue(key, out string v) && v[0] == type ? v.Substring(1) : null;

    public static bool HasKey(string key) => Prefs.ContainsKey(key);
    public static void DeleteKey(string key) => Prefs.Remove(key);

    public static void SetInt(string key, int value) => Prefs[key] = "i" + value.ToString(System.Globalization.CultureInfo.InvariantCulture);
    public static int GetInt(string key, int defaultValue = 0)
      => Get(key, 'i') is string s ? int.Parse(s, System.Globalization.CultureInfo.InvariantCulture) : defaultValue;
    public static void SetString(string key, string value) => Prefs[key] = "s" + value;
    public static string GetString(string key, string defaultValue = "") => Get(key, 's') ?? defaultValue;

    public static void Save() => File.WriteAllText(FilePath, JsonSerializer.Serialize(Prefs));

    internal static void Clear() => prefs = new Dictionary<string, string>();
  }
}
