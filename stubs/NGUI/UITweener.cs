// Stands in for NGUI's tweens: UITweener moves along its curve over its duration and sets the
// value; TweenScale and TweenPosition tween localScale and localPosition.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Style { Once, Loop, PingPong }

    public Style style = Style.Once;
    public AnimationCurve animationCurve = new AnimationCurve(new Keyframe(0, 0, 0, 1), new Keyframe(1, 1, 1, 0));
    public float duration = 1f;
    float elapsed;

    public void ResetToBeginning()
    {
        elapsed = 0f;
        Sample(0f);
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        float t = duration > 0f ? elapsed / duration : 1f;
        if (style == Style.Once && t >= 1f)
        {
            t = 1f;
            enabled = false;
        }
        else if (style == Style.Loop)
        {
            t %= 1f;
        }
        else if (style == Style.PingPong)
        {
            t %= 2f;
            if (t > 1f) t = 2f - t;
        }
        Sample(animationCurve.Evaluate(t));
    }

    protected abstract void Sample(float factor);

    protected static T Begin<T>(GameObject go, float duration) where T : UITweener, new()
    {
        T tween = go.GetComponent<T>();
        if (tween == null) tween = go.AddComponent<T>();
        tween.duration = duration;
        tween.elapsed = 0f;
        tween.enabled = true;
        return tween;
    }
}

/// <summary>A tween between two vectors, written to the value each frame.</summary>
public abstract class TweenVector3 : UITweener
{
    public Vector3 from, to;

    protected abstract Vector3 value { get; set; }

    protected override void Sample(float factor)
    {
        value = from * (1f - factor) + to * factor;
    }

    protected static T Begin<T>(GameObject go, float duration, Vector3 target) where T : TweenVector3, new()
    {
        T tween = Begin<T>(go, duration);
        tween.from = tween.value;
        tween.to = target;
        return tween;
    }
}

public class TweenScale : TweenVector3
{
    protected override Vector3 value { get { return transform.localScale; } set { transform.localScale = value; } }

    public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
    {
        return Begin<TweenScale>(go, duration, scale);
    }
}

public class TweenPosition : TweenVector3
{
    protected override Vector3 value { get { return transform.localPosition; } set { transform.localPosition = value; } }

    public static TweenPosition Begin(GameObject go, float duration, Vector3 position)
    {
        return Begin<TweenPosition>(go, duration, position);
    }
}
