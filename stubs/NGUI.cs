// Stand-in for NGUI, the UI kit the scenes are built with: widgets, buttons, event delegates and tweens, as the
// game's scripts use them. Nothing is drawn; the host prints the widgets as text.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public int depth;
    public Color color = Color.white;
    public float alpha { get => color.a; set => color.a = value; }
}

public class UISprite : UIWidget
{
    public string spriteName;
    public UIAtlas atlas;
}

public class UILabel : UIWidget
{
    public string text;
}

public class UIAtlas : Object { }

public class UISlider : MonoBehaviour
{
    public float value;
}

/// <summary>
/// NGUI's UIButton also tints its target on hover and press, but this one only runs onClick, and
/// defaultColor is never read.
/// </summary>
public class UIButton : MonoBehaviour
{
    public List<EventDelegate> onClick = new List<EventDelegate>();
    public Color defaultColor = Color.white;

    // What a tap on the button sends; a disabled collider takes no tap.
    void OnClick()
    {
        var box = GetComponent<Collider>();
        if (box == null || box.enabled) EventDelegate.Execute(onClick);
    }
}

public class EventDelegate
{
    public delegate void Callback();
    readonly Callback callback;
    readonly MonoBehaviour target;
    readonly string methodName;

    public EventDelegate(Callback call) { callback = call; }
    public EventDelegate(MonoBehaviour target, string methodName) { this.target = target; this.methodName = methodName; }

    // Replaces whatever the list held with the one delegate.
    public static void Set(List<EventDelegate> list, EventDelegate del) { list.Clear(); list.Add(del); }

    public static void Execute(List<EventDelegate> list)
    {
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].callback != null) list[i].callback();
            else if (list[i].target) Player.Call(list[i].target, list[i].methodName);
        }
    }
}

// Tweens linearly over its duration, then runs onFinished and disables itself.
public abstract class UITweener : MonoBehaviour
{
    public List<EventDelegate> onFinished = new List<EventDelegate>();
    float duration, elapsed;

    /// <summary>
    /// With a zero duration this tween ends at its first Update, whereas NGUI's Begin samples the
    /// end value and disables the tween at once.
    /// </summary>
    protected static T Prepare<T>(GameObject go, float duration) where T : UITweener
    {
        var tween = go.GetComponent<T>() ?? go.AddComponent<T>();
        tween.duration = duration;
        tween.elapsed = 0;
        tween.enabled = true;
        return tween;
    }

    void Update()
    {
        elapsed += Player.deltaTime;
        float factor = duration > 0 ? System.Math.Min(elapsed / duration, 1) : 1;
        Sample(factor);
        if (factor < 1) return;
        enabled = false;
        EventDelegate.Execute(onFinished);
    }

    protected abstract void Sample(float factor);
}

public class TweenAlpha : UITweener
{
    float from, to;
    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        var tween = Prepare<TweenAlpha>(go, duration);
        tween.from = go.GetComponent<UIWidget>().alpha;
        tween.to = alpha;
        return tween;
    }
    protected override void Sample(float factor) => GetComponent<UIWidget>().alpha = from + (to - from) * factor;
}

public class TweenScale : UITweener
{
    Vector3 from, to;
    public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
    {
        var tween = Prepare<TweenScale>(go, duration);
        tween.from = go.transform.localScale;
        tween.to = scale;
        return tween;
    }
    protected override void Sample(float factor) => transform.localScale = Vector3.Lerp(from, to, factor);
}

public class TweenPosition : UITweener
{
    Vector3 from, to;
    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
    {
        var tween = Prepare<TweenPosition>(go, duration);
        tween.from = go.transform.localPosition;
        tween.to = pos;
        return tween;
    }
    protected override void Sample(float factor) => transform.localPosition = Vector3.Lerp(from, to, factor);
}
