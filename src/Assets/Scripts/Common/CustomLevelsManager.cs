/// <summary>
/// Static holders for an editor flag, a level and a string.
/// </summary>
public class CustomLevelsManager
{
  public static bool fromEditor;
  public static CustomLevelData curLevel;
  public static string tempLevelBuilder;
}
