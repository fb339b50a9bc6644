/*
 * Holds the bar's fill image and caches its CanvasGroup during Awake.
 */
using UnityEngine;
using UnityEngine.UI;
public class HealthBar : MonoBehaviour
{

    public Image fillImg;
    public CanvasGroup group { get; private set; }
    private void Awake()
    {
        group = GetComponent<CanvasGroup>();
    }
}
