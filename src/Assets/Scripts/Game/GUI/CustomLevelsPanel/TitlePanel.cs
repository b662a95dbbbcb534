/*
 * Shows an author's nick and level count in two text fields.
 */
using UnityEngine;
using UnityEngine.UI;

public class TitlePanel : MonoBehaviour
{
    public Text authorNick;
    public Text levelsCount;

    public void AuthorShortData(CLShortData data)
    {
        authorNick.text = data.authorNick;
        levelsCount.text = data.levels.Count.ToString();
    }
}
