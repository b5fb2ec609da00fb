/*
 * Panel that slides between a shown and a hidden position with a TweenPosition and toggles when
 * the slide button is clicked. _state is Shown or Hidden at rest and Moving during a slide. Show
 * and Hide act only when the panel is at rest in the opposite state, so clicks during a slide are
 * ignored. Each call installs its own completion handler on the tweener, which sets the final
 * state, applies the button scale for that state and raises onShown or onHidden.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(TweenPosition))]
public class UISlidingPanel : MonoBehaviour
{
    public enum State
    {
        Shown,
        Hidden,
        Moving,
    };

    public event Action onShown;
    public event Action onHidden;

    [SerializeField] private UIEventListener _buttonSlide;
    
    [SerializeField] Vector3 _shownPosition = Vector3.zero;
    [SerializeField] Vector3 _hiddenPosition = Vector3.zero;
    [SerializeField] Vector3 _shownButtonScale = Vector3.one;
    [SerializeField] Vector3 _hiddenButtonScale = Vector3.one;

    private TweenPosition _slideTweener;
    /// <summary>
    /// Serialized so the starting state can be set in the inspector; only Shown or Hidden is
    /// accepted in Awake.
    /// </summary>
    [SerializeField] private State _state = State.Shown;

    public State state
    {
        get { return _state; }
    }

    void Awake()
    {
        _slideTweener = GetComponent<TweenPosition>();
		// Every slide eases out over 0.2 seconds, overriding the values set on the component.
		_slideTweener.method = UITweener.Method.EaseOut;
        _slideTweener.duration = 0.2f;
        // Snaps the panel and the button to the starting state without animating.
        switch(_state)
        {
            case State.Hidden:
                transform.localPosition = _hiddenPosition;
				_buttonSlide.transform.localScale = _hiddenButtonScale;
                break;

            case State.Shown:
                transform.localPosition = _shownPosition;
				_buttonSlide.transform.localScale = _shownButtonScale;
                break;

            default:
                // Moving as a starting state has no position to snap to, so Awake throws.
                throw new InvalidOperationException("state");
        }
        _slideTweener.Reset();

        // The one button toggles, choosing the direction from the current state.
        _buttonSlide.onClick += delegate (GameObject go)
            {
                switch(_state)
                {
                    case State.Shown:
                        {
                            Hide();
                        }
                        break;

                    case State.Hidden:
                        {
                            Show();
                        }
                        break;

                    default:
                        Debug.LogWarning("Invalid current panel state");
                        break;
                }
            };
    }

    private void StartSliding(Vector3 from, Vector3 to)
    {
        // Moving is set before the tween starts, so the guards in Show and Hide block a second
        // slide until the completion handler runs.
        _state = State.Moving;
        _slideTweener.from = from;
        _slideTweener.to = to;
        // Reset rewinds the tween so it plays from the new start position.
        _slideTweener.Reset();
        _slideTweener.Play(true);
    }

    public void Show()
    {
        if (_state == State.Shown || _state == State.Moving)
        {
            return;
        }
        
        // Replaces any earlier handler, so only the callback for the latest direction runs.
        _slideTweener.onFinished = delegate(UITweener tween)
        {
            _buttonSlide.transform.localScale = _shownButtonScale;
            _state = State.Shown;
            if (onShown != null)
            {
                onShown();
            }
        };

        StartSliding(_hiddenPosition, _shownPosition);
    }

    public void Hide()
    {
        if (_state == State.Hidden || _state == State.Moving)
        {
            return;
        }

        _slideTweener.onFinished = delegate(UITweener tween)
        {
            _buttonSlide.transform.localScale = _hiddenButtonScale;
            _state = State.Hidden;
            if (onHidden != null)
            {
                onHidden();
            }
        };
        
        StartSliding(_shownPosition, _hiddenPosition);
    }
}
