using UnityEngine;
using UnityEngine.UI;

using static Host.Prefabs;

namespace Host
{
  // The play panel's motor parts, for the sandbox and the levels: a switch a motor (hidden until a motor
  // takes it; the first is MotorSwitch1) on a panel that slides in at play, and the slider whose pin
  // (MotorRotate, MotorControlPin) runs them. Laid out in world units, px canvas units each.
  public static class MotorControls
  {
    public static void Add(PlayPanel play, int motors, float px)
    {
      GameObject switches = UI("MotorsPanel", play.transform, 5 * px, 4 * px, 4 * px, 4 * px, typeof(ImageMove));
      play.motorsPanel = switches.GetComponent<ImageMove>();
      play.motorsPanel.positionOne = new Vector2(0, 4) * px;
      play.motorsPanel.positionTwo = new Vector2(5, 4) * px;
      play.motorsSwitch = new MotorSwitch[motors];
      for (int i = 0; i < motors; i++)
      {
        GameObject button = UI("MotorSwitch" + i, switches.transform, 0, (1.6f - i * 0.8f) * px, 3 * px, 1.4f * px, typeof(Image), typeof(Button));
        button.SetActive(false);
        MotorSwitch ms = button.AddComponent<MotorSwitch>();
        ms.id = i;
        ms.onView = UI("On", button.transform, 0, 0, px, px, typeof(Image));
        ms.onView.SetActive(false);
        if (i == 0)
          button.AddComponent<MotorSwitch1>();
        play.motorsSwitch[i] = ms;
      }

      GameObject slider = UI("MotorSlider", play.transform, 0, -8 * px, 4 * px, px);
      play.motorRotate = slider;
      GameObject pin = UI("MotorRotate", slider.transform, 0, 0, px, px, typeof(Image), typeof(MotorRotate), typeof(MotorControlPin), typeof(PointerTrigger));
      pin.layer = Layers.nonColliderLayer;
      pin.AddComponent<BoxCollider2D>().size = Vector2.one * px;
      MotorRotate rotate = pin.GetComponent<MotorRotate>();
      rotate.touchView = pin.GetComponent<Image>();
      rotate.maxShift = 1.5f * px;
      pin.GetComponent<PointerTrigger>().down.AddListener(rotate.OnDown);
      pin.GetComponent<PointerTrigger>().up.AddListener(rotate.OnUp);
      slider.SetActive(false);
    }
  }
}
