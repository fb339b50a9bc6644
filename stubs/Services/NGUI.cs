// Stands in for NGUI's UI2DSprite, UIButton and UILabel: they only hold the values the game sets,
// and a button's On Click list that the scene wires.
using System.Collections.Generic;
using UnityEngine;

public class UI2DSprite : MonoBehaviour
{
    public Sprite sprite2D;
}

public class UIButton : MonoBehaviour
{
    public Sprite normalSprite2D;
    public List<EventDelegate> onClick = new List<EventDelegate>();
}

/// <summary>A scene-wired call of target's method, as an entry of a button's On Click list.</summary>
public class EventDelegate
{
    public MonoBehaviour target;
    public string methodName;

    public EventDelegate(MonoBehaviour target, string methodName)
    {
        this.target = target;
        this.methodName = methodName;
    }

    public static void Execute(List<EventDelegate> list)
    {
        foreach (var call in list.ToArray())
            if (call.target) Host.Call(call.target, call.methodName, null);
    }
}

public class UILabel : MonoBehaviour
{
    public string text;
}
