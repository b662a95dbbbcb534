/*
 * Polls the mouse and touches each frame and broadcasts down, after-down, move and up events with
 * world positions through EventManager under eOnInput, except where PlayPanel claims the point. It
 * also latches isDown and isUp for polling code. A mouse press counts only when no touches exist,
 * and while one is held the touch logic is skipped; touches follow a single finger by its id.
 */
using UnityEngine;

public class InputEventData
{
  public InputEventType type;
  public Vector2 position;

  public InputEventData(InputEventType _type, Vector2 _position)
  {
    type = _type;
    position = _position;
  }
}

// PC-Platform
// + mouse up
// + mouse down
// + mouse move

// Mobile-Platform
// + touchUp
// + toucnDown
// + touchMove

//-----------------------------------------------------------------------------
//
public class InputSystem : Singleton<InputSystem>
{
  private bool _isUp = false;
  public static string eOnInput = "OnInput";

  /// <summary>
  /// Read-and-clear: the getter returns the latched value and resets it, so only the first reader
  /// after a change sees true.
  /// </summary>
  public bool isUp
  {
    get
    {
      bool res = _isUp;
      _isUp = false;
      return res;
    }
    private set
    {
      _isUp = value;
    }
  }

  private bool _isDown = false;

  public bool isDown
  {
    get
    {
      bool res = _isDown;
      _isDown = false;
      return res;
    }
    private set
    {
      _isDown = value;
    }
  }

  /// <summary>
  /// Stored in screen pixels and converted to world space when an event is sent.
  /// </summary>
  public Vector2 touchPosition { get; private set; }
  public Vector2 curPosition
  {
    get
    {
      return ToScreenPosition(Input.mousePosition);
    }
  }

  public bool lockInput = false;

  private bool inputLast = false;
  private bool inputCur = false;
  private bool touchMode = false;
  private int touchID;
  public bool isTouch = false;

  public void reset()
  {
    _isDown = false;
    _isUp = false;
    isTouch = false;
  }

  /// <summary>
  /// Points over the PlayPanel are not play area, so no input event is sent for them.
  /// </summary>
  bool isPlayArea(Vector2 pos)
  {
    if (PlayPanel.IsMyPlace(pos))
    {
      return false;
    }
    return true;
  }

  void OnAfterDown(Vector2 pos)
  {
    if (isPlayArea(pos))
    {
      EventManager.SetEvent(eOnInput, new InputEventData(InputEventType.onAfterDown, pos));
    }
  }

  void OnDown(Vector2 pos)
  {
    if (isPlayArea(pos))
    {
      EventManager.SetEvent(eOnInput, new InputEventData(InputEventType.onDown, pos));
    }
  }

  void OnUp(Vector2 pos)
  {
    if (isPlayArea(pos))
    {
      EventManager.SetEvent(eOnInput, new InputEventData(InputEventType.onUp, pos));
    }
  }

  void OnMove(Vector2 pos)
  {
    if (isPlayArea(pos))
    {
      EventManager.SetEvent(eOnInput, new InputEventData(InputEventType.onMove, pos));
    }
  }

  /// <summary>
  /// Maps screen pixels to world x and y through the main camera.
  /// </summary>
  public static Vector2 ToScreenPosition(Vector2 position)
  {
    return Camera.main.ScreenToWorldPoint(position) - new Vector3(0, 0, Camera.main.transform.position.z);
  }

  void Update()
  {
    if (lockInput)
      return;

    // Requiring a touchCount of 0 leaves touches to the finger logic below. onDown and onAfterDown
    // are sent back to back at the same point.
    if (Input.GetMouseButtonDown(0) && Input.touchCount==0)
    {
      _isDown = true;
      _isUp = false;
      isTouch = true;
	    touchPosition = Input.mousePosition;
      OnDown(ToScreenPosition(touchPosition));
      OnAfterDown(ToScreenPosition(touchPosition));
    }

    if (isTouch)
    {
      // On release, onUp uses the last stored position, and the same frame still sends one onMove
      // at the current mouse position.
      if (Input.GetMouseButtonUp(0))
      {
        _isUp = true;
        _isDown = false;
        isTouch = false;
        OnUp(ToScreenPosition(touchPosition));
      }

      touchPosition = Input.mousePosition;
      OnMove(ToScreenPosition(touchPosition));
    }


    // touchs logik
    if (isTouch)
      return;

    if (!touchMode)
    {
      if ((Input.touchCount > 0) || isTouch)
      {
        touchID = Input.touches[0].fingerId;
        touchPosition = Input.touches[0].position;
        touchMode = true;
        _isDown = true;
        _isUp = false;
        OnDown(ToScreenPosition(touchPosition));
        OnAfterDown(ToScreenPosition(touchPosition));
      }
    }
    else
    {
      if (Input.touchCount > 0)
      {
        if (touchID != -1)
        {
          foreach (Touch t in Input.touches)
          {
            if (t.fingerId == touchID)
            {
              touchPosition = t.position;
              OnMove(ToScreenPosition(touchPosition));
              return;
            }
          }
          // The tracked finger lifted while others remain, so onUp is sent once. touchMode stays
          // on, so no new press starts until every finger is up.
          touchID = -1;
          _isDown = false;
          _isUp = true;
          OnUp(ToScreenPosition(touchPosition));
        }
      }
      else 
      { 
        touchMode = false;
        // A touchID of -1 means onUp was already sent for this press.
        if (touchID != -1)
        {
          _isUp = true;
          _isDown = false;
          OnUp(ToScreenPosition(touchPosition));

        }
      }
    }
  }
}
