using UnityEngine;

/// <summary>The battle scene's panels: turrets, upgrades, exchange, speed, pause, notices.</summary>
public static class BattlePanels
{
    public static void Build(GameManager gm, BaseManager player, BaseManager bot, Transform canvas)
    {
    }
}
