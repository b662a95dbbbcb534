/// <summary>
/// An empty Singleton component added to the motor slider's pin.
/// </summary>
public class MotorControlPin : Singleton<MotorControlPin>
{
}
