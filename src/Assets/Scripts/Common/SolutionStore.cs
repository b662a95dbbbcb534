/// <summary>
/// Saves the current custom level's solution under editorLevelSolutionTag followed by its levelID.
/// </summary>
public class SolutionStore
{
  public static string editorLevelSolutionTag = "EditorLevelSolutionTag:";

  public static void SaveEditorLevelSolution()
  {
    SolutionStorage.instance.SaveSolution(editorLevelSolutionTag + CustomLevelsManager.curLevel.levelID);
  }
}
