// Stands in for NGUI's UI2DSprite, UIButton and UILabel: they only hold the values the game sets.
using UnityEngine;

public class UI2DSprite : MonoBehaviour
{
    public Sprite sprite2D;
}

public class UIButton : MonoBehaviour
{
    public Sprite normalSprite2D;
}

public class UILabel : MonoBehaviour
{
    public string text;
}
