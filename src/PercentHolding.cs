/*
 * Pairs a SoldierClass fixed at construction with a percent that SetPercent can change later.
 */
using UnityEngine;

public class PercentHolding {

    private SoldierClass soldierClass;
    public int percent { get; private set; }
    public PercentHolding(SoldierClass sc)
    {
        this.soldierClass = sc;
    }

    public SoldierClass sc()
    {
        return soldierClass;
    }

    public void SetPercent(int pc)
    {
        percent = pc;
    }

}
