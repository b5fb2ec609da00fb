// Stands in for the NGUI interface library: tweeners (UITweener, TweenPosition, TweenColor).
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Method
    {
        Linear,
        EaseOut,
    }

    public delegate void OnFinished(UITweener tween);

    public Method method = Method.Linear;
    public float duration = 1f;
    public OnFinished onFinished;

    private float mFactor;
    private bool mForward = true;

    // Back to the start of the current direction; the target is left where it is until the next step.
    public void Reset()
    {
        mFactor = mForward ? 0f : 1f;
    }

    public void Play(bool forward)
    {
        mForward = forward;
        enabled = true;
    }

    // Moves on by the frame's time; at the end it sets the final value, stops and reports.
    protected void Update()
    {
        float step = duration > 0f ? Time.deltaTime / duration : 1f;
        mFactor += mForward ? step : -step;
        bool finished = mForward ? mFactor >= 1f : mFactor <= 0f;
        mFactor = mFactor < 0f ? 0f : (mFactor > 1f ? 1f : mFactor);
        Sample(mFactor);
        if (finished)
        {
            enabled = false;
            if (onFinished != null)
            {
                onFinished(this);
            }
        }
    }

    protected void Restart(float duration)
    {
        this.duration = duration;
        mForward = true;
        mFactor = 0f;
        enabled = true;
        if (duration <= 0f)
        {
            Update();
        }
    }

    private void Sample(float factor)
    {
        OnUpdate(method == Method.EaseOut ? 1f - (1f - factor) * (1f - factor) : factor);
    }

    protected abstract void OnUpdate(float factor);
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float f)
    {
        transform.localPosition = new Vector3(from.x + (to.x - from.x) * f, from.y + (to.y - from.y) * f, from.z + (to.z - from.z) * f);
    }
}

public class TweenColor : UITweener
{
    public Color from = Color.white;
    public Color to = Color.white;

    // The colour of the widget on the same object.
    public Color color
    {
        get
        {
            UIWidget widget = GetComponent<UIWidget>();
            return widget != null ? widget.color : to;
        }
        set
        {
            UIWidget widget = GetComponent<UIWidget>();
            if (widget != null)
            {
                widget.color = value;
            }
        }
    }

    // Tweens the object's widget from its current colour to the given one, adding the tweener if needed.
    public static TweenColor Begin(GameObject go, float duration, Color color)
    {
        TweenColor tween = go.GetComponent<TweenColor>();
        if (tween == null)
        {
            tween = go.AddComponent<TweenColor>();
        }
        tween.from = tween.color;
        tween.to = color;
        tween.Restart(duration);
        return tween;
    }

    protected override void OnUpdate(float f)
    {
        color = new Color(from.r + (to.r - from.r) * f, from.g + (to.g - from.g) * f, from.b + (to.b - from.b) * f, from.a + (to.a - from.a) * f);
    }
}
