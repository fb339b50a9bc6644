/*
 * Forwards an attack type to the linked soldier's AttackCall method.
 */
using UnityEngine;

public class AnimationCalls : MonoBehaviour
{
    public Soldier soldier;

    public void Call(AttackType attackType)
    {
        soldier.AttackCall(attackType);
    }
}
