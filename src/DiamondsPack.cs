/*
 * Holds a diamond amount as plain data, with no behaviour.
 */
using UnityEngine;

public class DiamondsPack : MonoBehaviour {
	public int amout;
}
