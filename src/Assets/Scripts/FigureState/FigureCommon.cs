/// <summary>
/// Shared event name plus a check that group mode is active.
/// </summary>
public class FigureCommon
{
	public static string eResetSelection = "eResetSelection";

	public static bool GroupMode()
	{
		return GroupButton.instance != null && GroupButton.instance.isGroup;
	}
}
