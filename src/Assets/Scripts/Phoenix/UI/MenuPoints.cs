/*
 * Colors step indicator images so only the given index is active; a step out of range leaves them
 * all passive.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuPoints : MonoBehaviour
{
	public Image[] points;
	public Color activeColor = Color.white;
	public Color passiveColor = Color.grey;

	public void UpdateView(int step)
	{
		for (int i = 0; i < points.Length; i++)
		{
			points[i].color = (i == step) ? activeColor : passiveColor;
		}
	}
}
