/*
 * Flings its text object upward once on Start, then destroys it 0.5 seconds later.
 */
using UnityEngine;
using UnityEngine.UI;

public class DamagedText : MonoBehaviour
{
    public Text text;
    void Start()
    {
        GetComponent<Rigidbody2D>().AddForce(Vector2.up * 8f, ForceMode2D.Impulse);
        Destroy(gameObject, 0.5f);
    }

}
