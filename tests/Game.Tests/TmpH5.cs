using UnityEngine;
using Xunit;

[Collection("Engine")]
public class TmpH5
{
  [Fact]
  public void CustomLevelSolutionDoesNotRepeatTheLevel()
  {
    Engine.Reset();
    EventManager.Clear();
    Host.SceneRegistry.RegisterAll();
    Engine.RegisterScene("CustomLevelScene", () => { Host.PlaySceneScene.Build(); GameController.instance.customLevel = true; });
    Engine.LoadSceneNow("SandboxScene");
    Object.Instantiate(ObjectBuilder.instance.greenSquare).transform.position = new Vector3(0, 4, 0);
    Object.Instantiate(ObjectBuilder.instance.yellowZone).transform.position = new Vector3(0, -6, 0);
    Engine.Frame();
    string data = SolutionStorage.instance.Solution2String();
    CustomLevelsManager.curLevel = new CustomLevelData { levelID = "x", levelData = data };
    Engine.LoadSceneNow("CustomLevelScene");
    Engine.Run(0.5f);
    Assert.Equal(2, Object.FindObjectsOfType<SerializableObject>().Length);
    Object.Instantiate(ObjectBuilder.instance.rectangleObject).transform.position = new Vector3(5, 0, 0);
    Engine.Frame();
    CustomLevelPlayed.SaveSolution("x");
    System.Console.WriteLine("SOL " + PlayerPrefs.GetString(CustomLevelPlayed.CustomSolutionTag + "x"));
    Engine.LoadSceneNow("CustomLevelScene");
    Engine.Run(0.5f);
    Assert.Equal(3, Object.FindObjectsOfType<SerializableObject>().Length);
    SolutionStorage.instance.ClearSolution();
    Assert.Equal(2, Object.FindObjectsOfType<SerializableObject>().Length);
    CustomLevelsManager.curLevel = null;
  }
}
