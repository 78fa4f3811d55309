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

public class TweenScale : UITweener
{
    public Vector3 from, to;

    protected override void Sample(float factor)
    {
        transform.localScale = from * (1f - factor) + to * factor;
    }

    public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
    {
        TweenScale tween = Begin<TweenScale>(go, duration);
        tween.from = go.transform.localScale;
        tween.to = scale;
        return tween;
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from, to;

    protected override void Sample(float factor)
    {
        transform.localPosition = from * (1f - factor) + to * factor;
    }

    public static TweenPosition Begin(GameObject go, float duration, Vector3 position)
    {
        TweenPosition tween = Begin<TweenPosition>(go, duration);
        tween.from = go.transform.localPosition;
        tween.to = position;
        return tween;
    }
}
