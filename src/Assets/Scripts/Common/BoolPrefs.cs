/*
 * Caches a bool stored under tag as 1 or 0, reading true when the key is absent. Each set writes
 * the value, raises event "e"+tag and saves PlayerPrefs.
 */
using UnityEngine;

public class BoolPrefs
{
  private bool _val;
  private string tag;

  public BoolPrefs(string tag)
  {
    this.tag = tag;
    _val = PlayerPrefs.GetInt(this.tag, 1) == 1;
  }

  public bool val
  {
    get
    {
      return _val;
    }
    set
    {
      _val = value;
      PlayerPrefs.SetInt(tag, value ? 1 : 0);
      EventManager.SetEvent("e"+tag, value);
      PlayerPrefs.Save();
    }
  }
}
