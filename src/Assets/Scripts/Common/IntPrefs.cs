/*
 * Caches an int kept in PlayerPrefs under a tag; each set stores and saves the value and raises
 * event "e" plus the tag with the new value.
 */
using UnityEngine;

public class IntPrefs
{
  private int _val;
  private string tag;

  public IntPrefs(string tag, int startValue)
  {
    this.tag = tag;
    _val = PlayerPrefs.GetInt(this.tag, startValue);
  }

  public int val
  {
    get
    {
      return _val;
    }
    set
    {
      _val = value;
      PlayerPrefs.SetInt(tag, value);
      EventManager.SetEvent("e"+tag, value);
      PlayerPrefs.Save();
    }
  }
}
