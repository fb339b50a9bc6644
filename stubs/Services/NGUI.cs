// Stands in for NGUI's UI2DSprite, UIButton and UILabel: they only hold the values the game sets,
// and a button's On Click list that the scene wires (its persistent calls).
using UnityEngine;

public class UI2DSprite : MonoBehaviour
{
    public Sprite sprite2D;
}

public class UIButton : MonoBehaviour
{
    public Sprite normalSprite2D;
    public UnityEngine.Events.UnityEvent onClick = new UnityEngine.Events.UnityEvent();
}

public class UILabel : MonoBehaviour
{
    public string text;
}
