// Stand-in for the NGUI UI library's tweens: once played, each moves its value from `from` to `to`
// over `duration` seconds of real time in Update, then stops and calls its onFinished methods.
using System.Collections.Generic;
using UnityEngine;

/// <summary>A component's method, called by name, as a tween's On Finished list names it.</summary>
[System.Serializable]
public class EventDelegate
{
    public MonoBehaviour target;
    public string methodName;

    public static void Execute(List<EventDelegate> list)
    {
        foreach (EventDelegate d in list)
            if (d.target != null) d.target.GetType().GetMethod(d.methodName).Invoke(d.target, null);
    }
}

public abstract class UITweener : MonoBehaviour
{
    public float duration = 1f;
    public float delay;
    public bool ignoreTimeScale = true;
    float factor;
    float direction = 1f;
    float waited;

    public float tweenFactor { get { return factor; } }
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    public void Play() { Play(true); }
    public void PlayForward() { Play(true); }
    public void PlayReverse() { Play(false); }

    public void Play(bool forward)
    {
        direction = forward ? 1f : -1f;
        waited = 0f;
        enabled = true;
    }

    public void ResetToBeginning()
    {
        factor = direction < 0f ? 1f : 0f;
        waited = 0f;
        Sample(factor);
    }

    void Update()
    {
        float dt = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        if (waited < delay) { waited += dt; return; }
        // The factor moves linearly and the tween stops at the end, while NGUI's tweener also
        // offers looping, ping-pong and easing curves.
        factor = Mathf.Clamp01(factor + direction * (duration > 0f ? dt / duration : 1f));
        Sample(factor);
        if ((direction > 0f && factor >= 1f) || (direction < 0f && factor <= 0f))
        {
            enabled = false;
            EventDelegate.Execute(onFinished);
        }
    }

    protected abstract void Sample(float t);
}

public class TweenAlpha : UITweener
{
    public float from = 1f, to = 1f;
    protected override void Sample(float t)
    {
        UIRect rect = GetComponent<UIRect>();
        if (rect != null) rect.alpha = Mathf.Lerp(from, to, t);
    }
}

public class TweenColor : UITweener
{
    public Color from = Color.white, to = Color.white;
    protected override void Sample(float t)
    {
        UIWidget widget = GetComponent<UIWidget>();
        if (widget != null) widget.color = Color.Lerp(from, to, t);
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from, to;
    protected override void Sample(float t) { transform.localPosition = Vector3.Lerp(from, to, t); }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one, to = Vector3.one;
    protected override void Sample(float t) { transform.localScale = Vector3.Lerp(from, to, t); }
}

public class TweenRotation : UITweener
{
    public Vector3 from, to;
    protected override void Sample(float t) { transform.localRotation = Quaternion.Euler(Vector3.Lerp(from, to, t)); }
}
