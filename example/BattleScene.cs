using UnityEngine;

/// <summary>Build index 1: the battle scene, as its scene file and prefabs would hold them.</summary>
public static class BattleScene
{
    public static void Build()
    {
    }
}
