/*
 * Holds event names for build and trash clicks, plus a panel hit test that is false without
 * SBPMain.
 */
using UnityEngine;

public static class BuildPanel
{
    public static string eOnNewBuildClick = "eOnNewBuildClick";
    public static string eOnTrashClick = "eOnTrashClick";

    public static bool IsMyPlace(Vector2 position)
    {
        return SBPMain.instance != null && SBPMain.instance.IsPanelPlace(position);
    }
}
