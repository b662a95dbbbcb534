/// <summary>
/// Returns each key unchanged as its text, with no lookup.
/// </summary>
public static class LocalizationText
{
	public static string GetText(string key)
	{
		return key;
	}
}
