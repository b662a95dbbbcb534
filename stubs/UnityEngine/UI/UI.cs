// Stand-in for Unity's engine: UnityEngine.UI (Button, Toggle, Image, Text, ScrollRect, Canvas) and UnityEvent.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
  public delegate void UnityAction();
  public delegate void UnityAction<T0>(T0 arg0);

  [Serializable]
  public class UnityEvent
  {
    [NonSerialized] readonly List<UnityAction> listeners = new List<UnityAction>();
    public void AddListener(UnityAction call) => listeners.Add(call);
    public void Invoke() { foreach (UnityAction a in listeners.ToArray()) a(); }
  }

  [Serializable]
  public class UnityEvent<T0>
  {
    [NonSerialized] readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
    public void AddListener(UnityAction<T0> call) => listeners.Add(call);
    public void Invoke(T0 arg) { foreach (UnityAction<T0> a in listeners.ToArray()) a(arg); }
  }
}

namespace UnityEngine.EventSystems
{
  public abstract class UIBehaviour : MonoBehaviour { }
}

namespace UnityEngine.UI
{
  [RequireComponent(typeof(RectTransform))]
  public class Graphic : EventSystems.UIBehaviour
  {
    public Color color = Color.white;
  }

  public class Image : Graphic
  {
    public Sprite sprite;
    public float fillAmount = 1f;
  }

  public class Text : Graphic
  {
    public string text = "";
  }

  public class Selectable : EventSystems.UIBehaviour
  {
    public bool interactable = true;
  }

  public class Button : Selectable
  {
    [Serializable] public class ButtonClickedEvent : UnityEvent { }
    /// <summary>
    /// Button never invokes onClick in this stub, unlike Unity, where a click on an interactable
    /// button does.
    /// </summary>
    public ButtonClickedEvent onClick = new ButtonClickedEvent();
  }

  public class Toggle : Selectable
  {
    [Serializable] public class ToggleEvent : UnityEvent<bool> { }
    public ToggleEvent onValueChanged = new ToggleEvent();
    [SerializeField] bool m_IsOn = true;
    public bool isOn
    {
      get => m_IsOn;
      set
      {
        if (m_IsOn == value) return;
        m_IsOn = value;
        onValueChanged.Invoke(value);
      }
    }
  }

  [RequireComponent(typeof(RectTransform))]
  public class ScrollRect : EventSystems.UIBehaviour
  {
    float position;
    /// <summary>
    /// Only stores the clamped value in this stub; no content moves, unlike Unity.
    /// </summary>
    public float horizontalNormalizedPosition { get => position; set => position = Mathf.Clamp01(value); }
  }

}

namespace UnityEngine
{
  [RequireComponent(typeof(RectTransform))]
  public sealed class Canvas : Behaviour
  {
    public float scaleFactor = 1f;
  }
}
