using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The host example: does Unity's part. It sets the project settings, registers the build's two scenes,
/// loads the menu and runs frames from typed commands (click PATH, key NAME, wait SECONDS, show [PATH]).
/// </summary>
public static class Program
{
    public static void Main()
    {
        Setup();
        string line;
        while (!Host.quit && (line = Console.ReadLine()) != null)
            Execute(line, Console.Out);
    }

    /// <summary>Project settings and build scenes, then the first scene.</summary>
    public static void Setup()
    {
        Host.Reset();
        LayerMask.SetLayer(8, "Player");
        LayerMask.SetLayer(9, "Bot");
        LayerMask.SetLayer(10, "Road");
        Physics2D.queriesHitTriggers = false;
        Host.RegisterScene(0, MenuScene.Build);
        Host.RegisterScene(1, BattleScene.Build);
        Console.WriteLine("Scene loaded: 0");
        Host.LoadScene(0);
    }

    public static void Execute(string line, TextWriter output)
    {
        var parts = line.Trim().Split(' ', 2);
        string arg = parts.Length > 1 ? parts[1].Trim() : "";
        switch (parts[0])
        {
            case "click": Click(arg, output); break;
            case "key": Input.PressKey(Enum.Parse<KeyCode>(arg, true)); Host.Frame(); break;
            case "wait": Host.Run(float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture)); break;
            case "show": Show(arg, output); Host.Frame(); break;
            case "": return;
            default: output.WriteLine("Unknown command: " + parts[0]); break;
        }
    }

    /// <summary>A Button's onClick, a Toggle's flip, an NGUI button's On Click list, else OnMouseOver with the mouse button down.</summary>
    public static void Click(string path, TextWriter output)
    {
        var go = GameObject.Find(path);
        if (go == null)
        {
            output.WriteLine("Not found: " + path);
            Host.Frame();
            return;
        }
        var button = go.GetComponent<Button>();
        var toggle = go.GetComponent<Toggle>();
        var tap = go.GetComponent<UIButton>();
        if (button)
        {
            if (button.interactable && button.enabled)
            {
                EventSystem.current.SetSelectedGameObject(go);
                button.onClick.Invoke();
            }
        }
        else if (toggle) toggle.isOn = !toggle.isOn;
        else if (tap) { if (tap.enabled) tap.onClick.Invoke(); }
        else
        {
            Input.PressMouse(0);
            go.SendMessage("OnMouseOver");
        }
        Host.Frame();
    }

    /// <summary>Prints the active objects under the path (the whole scene without one) and the GUI labels.</summary>
    public static void Show(string path, TextWriter output)
    {
        var roots = path == "" ? Host.Roots() : new[] { GameObject.Find(path) }.Where(g => g != null);
        foreach (var root in roots) Print(root.transform, 0, output);
        foreach (var label in GUI.Labels) output.WriteLine("[GUI] " + label);
    }

    static void Print(Transform t, int depth, TextWriter output)
    {
        var go = t.gameObject;
        if (!go.activeSelf) return;
        string line = new string(' ', depth * 2) + go.name;
        var text = go.GetComponent<Text>();
        if (text) line += " \"" + text.text + "\"";
        var label = go.GetComponent<UILabel>();
        if (label) line += " \"" + label.text + "\"";
        var animator = go.GetComponent<Animator>();
        if (animator && animator.playedState != null) line += " <" + animator.playedState + ">";
        var image = go.GetComponent<Image>();
        if (image && image.type == Image.Type.Filled) line += $" fill={image.fillAmount:0.##}";
        var toggle = go.GetComponent<Toggle>();
        if (toggle) line += toggle.isOn ? " [on]" : " [off]";
        var button = go.GetComponent<Button>();
        if (button && !button.interactable) line += " (not interactable)";
        output.WriteLine(line);
        foreach (Transform child in t) Print(child, depth + 1, output);
    }
}
