using UnityEngine;

/// <summary>Build index 0: the menu scene, as its scene file would hold it.</summary>
public static class MenuScene
{
    public static void Build()
    {
    }
}
