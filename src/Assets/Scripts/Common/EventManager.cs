/*
 * A static, name-keyed event bus. Subscribe stores a name and callback pair, and SetEvent calls
 * every callback registered under that name with one argument, in subscription order. Unsubscribe
 * drops matching pairs. The subscriber list is shared by the whole program and outlives scenes.
 */
using System.Collections.Generic;

class EventObj
{
  public string name;
  public EventManager.dfnObj cbfn;

  public EventObj(string name, EventManager.dfnObj cbfn)
  {
    this.name = name;
    this.cbfn = cbfn;
  }
}

//============================================================================//

public class EventManager
{
  public delegate void dfnObj(object arg);

  private static List<EventObj> subscribers;
  
  public static void SetEvent(string name, object arg = null)
  {
    if (subscribers != null)
    {
      foreach (EventObj item in subscribers)
      {
        if ((item.name == name) && (item.cbfn != null))
        {
          item.cbfn(arg);
        }
      }
    }
  }

  /// <summary>
  /// Unsubscribing first means that subscribing the same name and delegate twice leaves only one
  /// entry.
  /// </summary>
  public static void Subscribe(string name, dfnObj cbfn)
  {
    Unsubscribe(name, cbfn);

    if (subscribers == null)
    {
      subscribers = new List<EventObj>();
    }

    subscribers.Add(new EventObj(name, cbfn));
  }

  public static void Clear()
  {
    if (subscribers == null)
    {
      subscribers = new List<EventObj>();
    }

    subscribers.Clear();
  }

  /// <summary>
  /// Builds a new list instead of removing in place, so a SetEvent loop already running over the
  /// old list is not disturbed.
  /// </summary>
  public static void Unsubscribe(string name, dfnObj cbfn)
  {
    if (subscribers != null)
    {
      List<EventObj> tmp = new List<EventObj>();

      foreach (EventObj item in subscribers)
      {
        if ((item.name == name) && (item.cbfn == cbfn))
        {
          continue;
        }

        tmp.Add(item);
      }

      subscribers = tmp;
    }
  }
}
