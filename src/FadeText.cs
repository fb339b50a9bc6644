using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class FadeText : MonoBehaviour
{
    Text textRef;
    public float alpha;
    // Use this for initialization
    void Start()
    {
        textRef = GetComponent<Text>();
    }

    // Update is called once per frame
    void Update()
    {
        // Fades by 0.01 per frame, so it depends on frame rate. From alpha 1 that is 100 frames,
        // about 1.7 s at 60 fps.
        alpha = textRef.color.a;
        if (alpha > 0)
        {
            alpha -= 0.01f;
            // The colour is reset to white. Only alpha carries over.
            textRef.color = new Color(1, 1, 1, alpha);
        }
    }
}
