/*
 * Hides its own object ten seconds after start, timed in real time so pausing doesn't delay it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Notice : MonoBehaviour {

	// Use this for initialization
	void Start () {
        StartCoroutine(destroy());
    }

    IEnumerator destroy()
    {
        yield return new WaitForSecondsRealtime(10.0f);
        this.gameObject.SetActive(false);
    }
}
