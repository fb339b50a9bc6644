/*
 * Read-only result of a scan, holding whether it faced, the distance and the soldier, all set once
 * by the constructor.
 */
using UnityEngine;

public class ScanData{
    private bool faced;
    private float distance;
    private Soldier es;

    public ScanData(bool faced, float dist, Soldier es)
    {
        this.es = es;
        this.faced = faced;
        this.distance = dist;
    }

    public bool Faced { get { return faced; } }
    public float Distance { get { return distance; }}

    public Soldier Es { get { return es; }}
}
