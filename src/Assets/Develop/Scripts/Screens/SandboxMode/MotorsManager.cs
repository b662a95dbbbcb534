/*
 * Builds motors and links each one to a free play panel switch by copying the switch id into the
 * motor, then frees that switch again when the motor is deleted.
 */
using UnityEngine;

public class MotorsManager : Singleton<MotorsManager>
{
    public void OnNewMotor()
    {
        GameObject motor = ObjectBuilder.instance.Build(ObjectBuilder.instance.motorObject, Layers.DefaultLayer);

        MotorSwitch ms = PlayPanel.instance.GetEmptyMotorSwitch();
        // When no switch is free, the motor is still built but gets no switch, and its motorID is
        // not set here.
        if (ms != null)
        {
            PlayPanel.instance.EnableMotorSwitch(ms);
            motor.GetComponent<BoltController>().motorID = ms.id;
        }
    }

    public void OnDeleteMotor(GameObject motor)
    {
        // Skipped when there is no PlayPanel instance.
        if (PlayPanel.instance != null)
        {
            PlayPanel.instance.DisableMotorSwitch(motor.GetComponent<BoltController>().motorID);
        }
    }
}
