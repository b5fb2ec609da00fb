// Stands in for the NGUI interface library: the button that tints its target on hover and press.
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
    public GameObject tweenTarget;
    public Color hover = new Color(0.6f, 1f, 0.2f, 1f);
    public Color pressed = Color.grey;
    public float duration = 0.2f;

    protected bool mStarted;
    protected Color mColor = Color.white;

    // The target's colour at start, restored when the button is released or no longer hovered.
    public Color defaultColor
    {
        get { return mColor; }
        set { mColor = value; }
    }

    protected void Start()
    {
        if (!mStarted)
        {
            mStarted = true;
            Init();
        }
    }

    // Captures the default colour from the target's widget; the target defaults to this object.
    protected void Init()
    {
        if (tweenTarget == null)
        {
            tweenTarget = gameObject;
        }
        UIWidget widget = tweenTarget.GetComponent<UIWidget>();
        if (widget != null)
        {
            mColor = widget.color;
        }
    }

    protected virtual void OnEnable()
    {
        if (mStarted)
        {
            TweenTo(mColor);
        }
    }

    public virtual void OnHover(bool isOver)
    {
        TweenTo(isOver ? hover : mColor);
    }

    public virtual void OnPress(bool isPressed)
    {
        TweenTo(isPressed ? pressed : mColor);
    }

    private void TweenTo(Color color)
    {
        if (!enabled)
        {
            return;
        }
        if (!mStarted)
        {
            mStarted = true;
            Init();
        }
        if (tweenTarget != null)
        {
            TweenColor.Begin(tweenTarget, duration, color);
        }
    }
}
