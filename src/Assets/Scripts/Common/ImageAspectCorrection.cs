/*
 * Sets this RectTransform's width to its height times the main camera aspect.
 */
using UnityEngine;

public class ImageAspectCorrection : MonoBehaviour
{

  void Start()
  {
    RectTransform rt = GetComponent<RectTransform>();
    rt.sizeDelta = new Vector2(rt.sizeDelta.y * Camera.main.aspect, rt.sizeDelta.y);
  }
}
