/// <summary>
/// An empty component class with a Singleton base and no members.
/// </summary>
public class SendDialog : Singleton<SendDialog>
{
}
