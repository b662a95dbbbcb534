/*
 * Finds this type's scene object on first use and caches it, searching again whenever the cache
 * reads null.
 */
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
  private static T _instance;

  public static T instance //getInstance
  {
    get
    {
      if (_instance == null)
      {
        _instance = (T)FindObjectOfType(typeof(T));
      }

      return _instance;
    }
  }
}
