/*
 * Turns a wheel joint's motor on in play mode and off in build mode. Both the play and stop
 * buttons call OnChangeMode, which reads the current mode rather than the event argument. The
 * subscriptions made in Start are removed in OnDisable.
 */
using UnityEngine;

public class LevelCar : MonoBehaviour
{
    public WheelJoint2D wheel;

    public LevelCar()
    {
    }

    private void OnChangeMode(object arg)
    {
        wheel.useMotor = !GameManager.isBuildMode;
    }

    private void OnDisable()
    {
        EventManager.Unsubscribe(StartPlayButton.eOnPlayButton, OnChangeMode);
        EventManager.Unsubscribe(StartPlayButton.eOnStopButton, OnChangeMode);
    }

    private void Start()
    {
        EventManager.Subscribe(StartPlayButton.eOnPlayButton, OnChangeMode);
        EventManager.Subscribe(StartPlayButton.eOnStopButton, OnChangeMode);
    }
}
