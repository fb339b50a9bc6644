/*
 * Plays a short attention pulse on any GameObject: Alert starts a coroutine that briefly enlarges
 * and restores the object's scale. Awake stores this instance in a static field so other scripts
 * can reach it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AlertCenter : MonoBehaviour
{
    public static AlertCenter current;

    private void Awake() {
        current = this;
    }

    public void Alert(GameObject go)
    {
        StartCoroutine(alert(go));
    }

    IEnumerator alert(GameObject go)
    {
        // Two pulses, each scaling to 1.2 in 0.1 s and back to 1 in 0.1 s, about 0.4 s in all;
        // real-time waits keep it running while timeScale is zero.
        for (int i=0; i<2; i++)
        {
            iTween.ScaleTo(go , iTween.Hash("scale", new Vector3(1.2f, 1.2f, 1f),"time", 0.1f, "ignoretimescale", true));

            yield return new WaitForSecondsRealtime(0.1f);
            iTween.ScaleTo(go , iTween.Hash("scale", new Vector3(1f, 1f, 1f),"time", 0.1f, "ignoretimescale", true));

            yield return new WaitForSecondsRealtime(0.1f);
        }
    }
}
