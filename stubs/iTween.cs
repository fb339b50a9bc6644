// Stand-in for iTween, the outside tweening library the game uses (own code written from its callers
// in src/). Each tween is an iTween component that carries a value linearly from start to end over
// "time" seconds (scaled, or real with "ignoretimescale"), ends on the end value and removes itself.
// A new tween of the same kind on an object replaces the old one.
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear, easeOutQuad, easeOutBack, easeOutExpo, easeInBack, easeOutCirc, spring, easeOutBounce, easeOutElastic }

    enum Kind { Move, Scale, Value, Fade }

    Kind kind;
    Vector3 from, to;
    float time, elapsed;
    bool realTime, done;
    string onUpdate;
    GameObject onUpdateTarget;

    public static Hashtable Hash(params object[] args)
    {
        var h = new Hashtable(StringComparer.OrdinalIgnoreCase);
        for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
        return h;
    }

    public static void ValueTo(GameObject target, Hashtable args)
    {
        var t = Launch(target, args, Kind.Value, Vector3.one * Num(args["from"]), Vector3.one * Num(args["to"]));
        t.onUpdate = (string)args["onupdate"];
        t.onUpdateTarget = (GameObject)args["onupdatetarget"] ?? target;
    }

    public static void MoveTo(GameObject target, Hashtable args) =>
        Launch(target, args, Kind.Move, target.transform.position, (Vector3)args["position"]);

    public static void MoveFrom(GameObject target, Hashtable args)
    {
        Vector3 home = target.transform.position;
        target.transform.position = (Vector3)args["position"];
        Launch(target, args, Kind.Move, target.transform.position, home);
    }

    public static void ScaleTo(GameObject target, Vector3 scale, float time) =>
        ScaleTo(target, Hash("scale", scale, "time", time));

    public static void ScaleTo(GameObject target, Hashtable args) =>
        Launch(target, args, Kind.Scale, target.transform.localScale, (Vector3)args["scale"]);

    public static void ScaleFrom(GameObject target, Hashtable args)
    {
        Vector3 home = target.transform.localScale;
        target.transform.localScale = (Vector3)args["scale"];
        Launch(target, args, Kind.Scale, target.transform.localScale, home);
    }

    public static void FadeFrom(GameObject target, float alpha, float time)
    {
        var t = Launch(target, Hash("time", time), Kind.Fade, Vector3.one * alpha, Vector3.one * GetAlpha(target));
        t.Apply(t.from);
    }

    public static void MoveUpdate(GameObject target, Vector3 position, float time)
    {
        Vector3 p = target.transform.position;
        target.transform.position = p + (position - p) * Math.Min(1f, Time.deltaTime / time);
    }

    static float Num(object o) => Convert.ToSingle(o);

    static iTween Launch(GameObject go, Hashtable args, Kind kind, Vector3 from, Vector3 to)
    {
        foreach (var old in go.GetComponents<iTween>())
            if (old.kind == kind && !old.done) { old.done = true; Destroy(old); }
        var t = go.AddComponent<iTween>();
        t.kind = kind;
        t.from = from;
        t.to = to;
        // A missing time reads as 0 here, so the tween ends on its first Update; iTween falls back
        // to its default of one second. Keys such as delay or oncomplete, which iTween honours,
        // are never read.
        t.time = Num(args["time"]);
        t.realTime = args["ignoretimescale"] is true;
        return t;
    }

    void Update()
    {
        if (done) return;
        elapsed += realTime ? Time.unscaledDeltaTime : Time.deltaTime;
        if (elapsed >= time - 1e-4f)
        {
            done = true;
            Apply(to);
            Destroy(this);
        }
        else Apply(from + (to - from) * (elapsed / time));
    }

    void Apply(Vector3 v)
    {
        switch (kind)
        {
            case Kind.Move: transform.position = v; break;
            case Kind.Scale: transform.localScale = v; break;
            case Kind.Fade: SetAlpha(gameObject, v.x); break;
            case Kind.Value:
                if (onUpdateTarget) onUpdateTarget.SendMessage(onUpdate, v.x);
                break;
        }
    }

    static float GetAlpha(GameObject go)
    {
        var img = go.GetComponent<Image>();
        if (img) return img.color.a;
        var txt = go.GetComponent<Text>();
        if (txt) return txt.color.a;
        var sr = go.GetComponent<SpriteRenderer>();
        return sr ? sr.color.a : 1f;
    }

    static void SetAlpha(GameObject go, float a)
    {
        var img = go.GetComponent<Image>();
        if (img) { var c = img.color; c.a = a; img.color = c; }
        var txt = go.GetComponent<Text>();
        if (txt) { var c = txt.color; c.a = a; txt.color = c; }
        var sr = go.GetComponent<SpriteRenderer>();
        if (sr) { var c = sr.color; c.a = a; sr.color = c; }
    }
}
