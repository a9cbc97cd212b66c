// Stand-in for iTween, the tweening library: MoveTo, ScaleTo, ScaleFrom and RotateTo, linear, over "time"
// after "delay", in local or world space by "islocal", then the "oncomplete" message to the target.
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

public class iTween : MonoBehaviour
{
    string kind;
    Hashtable args;
    float elapsed;
    bool running, back;
    Vector3 from, to;

    public static Hashtable Hash(params object[] args)
    {
        var hash = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) hash[args[i]] = args[i + 1];
        return hash;
    }

    public static void MoveTo(GameObject target, Hashtable args) => Launch(target, "move", args);
    public static void ScaleTo(GameObject target, Hashtable args) => Launch(target, "scale", args);
    public static void RotateTo(GameObject target, Hashtable args) => Launch(target, "rotate", args);

    // Jumps to the given scale and tweens back to the present one.
    public static void ScaleFrom(GameObject target, Hashtable args)
    {
        var tween = Launch(target, "scale", args);
        tween.back = true;
        tween.to = target.transform.localScale;
        target.transform.localScale = tween.Aim(tween.to);
    }

    static iTween Launch(GameObject target, string kind, Hashtable args)
    {
        var tween = target.AddComponent<iTween>();
        tween.kind = kind;
        tween.args = args;
        return tween;
    }

    float Number(string key, float otherwise) => args.ContainsKey(key) ? Convert.ToSingle(args[key]) : otherwise;
    Vector3 Aim(Vector3 now) => new Vector3(Number("x", now.x), Number("y", now.y), Number("z", now.z));
    bool local => args.ContainsKey("islocal") && (bool)args["islocal"];

    Vector3 Value
    {
        get => kind == "scale" ? transform.localScale : kind == "rotate" ? transform.localEulerAngles : local ? transform.localPosition : transform.position;
        set
        {
            if (kind == "scale") transform.localScale = value;
            else if (kind == "rotate") transform.localEulerAngles = value;
            else if (local) transform.localPosition = value;
            else transform.position = value;
        }
    }

    void Update()
    {
        elapsed += Player.deltaTime;
        float delay = Number("delay", 0), time = Number("time", 1);
        if (elapsed < delay) return;
        if (!running)
        {
            // A tween of the same kind that is already running on the object gives way to this one.
            foreach (var other in gameObject.components.OfType<iTween>().Where(t => t != this && t.running && t.kind == kind).ToList())
            {
                other.enabled = false;
                Destroy(other);
            }
            running = true;
            from = Value;
            if (!back) to = Aim(from);
        }
        float factor = time > 0 ? Math.Min((elapsed - delay) / time, 1) : 1;
        Value = Vector3.Lerp(from, to, factor);
        if (factor < 1) return;
        enabled = false;
        Destroy(this);
        if (args["oncomplete"] is string message) gameObject.SendMessage(message);
    }
}
