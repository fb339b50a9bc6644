/*
 * Serializable so the inspector can edit one turret list per age.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class TurretsOfAge{
    public List<Turret> turrets = new List<Turret>();
}
