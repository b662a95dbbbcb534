/// <summary>
/// Lists four input event kinds: onDown, onUp, onMove and onAfterDown.
/// </summary>
public enum InputEventType
{
  onDown,
  onUp,
  onMove,
  onAfterDown
}
