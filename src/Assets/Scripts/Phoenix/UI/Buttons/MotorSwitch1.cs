/// <summary>
/// An empty Singleton component that marks the first motor switch.
/// </summary>
public class MotorSwitch1 : Singleton<MotorSwitch1>
{
}
