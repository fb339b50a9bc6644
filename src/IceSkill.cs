/*
 * Each frame moves the object along local (1, -1) at 10 units per second on each axis.
 */
using UnityEngine;

public class IceSkill : MonoBehaviour
{
    private void Update()
    {
        transform.Translate(new Vector2(1f, -1f) * 10 * Time.deltaTime);
    }
}
