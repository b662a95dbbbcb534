/*
 * Asset holding a level as a list of shapes. Build snapshots every object tagged LevelShape, and
 * LevelLoader.LoadLevel spawns them again.
 */
using UnityEngine;

public class GameLevel : ScriptableObject
{
    public StaticShape[] levelShapes;

    StaticShape ToShape(GameObject go)
    {
        StaticShape shape = new StaticShape();
        // Removing "(Clone)" turns an instantiated object's name back into its prefab path, e.g.
        // "Gear(Clone)" becomes "Gear".
        shape.prefabPath = go.name.Replace("(Clone)", "");
        shape.position = go.transform.position;
        shape.rotation = go.transform.rotation;
        shape.scale = go.transform.localScale;
        return shape;
    }

	public void Build()
    {
		var sharedShapes = GameObject.FindGameObjectsWithTag("LevelShape");

		levelShapes = new StaticShape[sharedShapes.Length];
		for (int i = 0; i < sharedShapes.Length; i++)
        {
			levelShapes[i] = ToShape(sharedShapes[i]);
		}
	}
}
