/*
 * A background panel singleton with no members of its own; everything it offers comes from
 * Singleton<BackgroundPanel>.
 */
using UnityEngine;

public class BackgroundPanel : Singleton<BackgroundPanel>
{
    public BackgroundPanel()
    {
    }
}
