using System;
using UnityEngine;

/// <summary>
/// Plus and minus buttons: a click calls with 1; a button held past a delay calls repeatedly with
/// a step that grows by one per repeat (1, 2, 3, ...).
/// </summary>
public class PlusMinusBehaviourWithAcceleration : MonoBehaviour
{
	[SerializeField] private UIEventListener _plus;
	[SerializeField] private UIEventListener _minus;
	[SerializeField] private float _holdDelay = 0.5f;
	[SerializeField] private float _repeatInterval = 0.1f;

	private Action<int> _onPlus;
	private Action<int> _onMinus;
	private Action _onReleased;

	// +1 while plus is held, -1 while minus is held, else 0.
	private int _held;
	private float _heldTime;
	private float _nextRepeatTime;
	private int _step;
	// Set by a release that ends a hold which repeated, so the click after it adds nothing.
	private bool _skipClick;

	public void Subscribe(Action<int> onPlus, Action<int> onMinus, Action onReleased)
	{
		_onPlus = onPlus;
		_onMinus = onMinus;
		_onReleased = onReleased;
	}

	private void Awake()
	{
		if (_plus != null)
		{
			_plus.onClick += go => OnClick(1);
			_plus.onPress += (go, pressed) => OnPress(1, pressed);
		}
		if (_minus != null)
		{
			_minus.onClick += go => OnClick(-1);
			_minus.onPress += (go, pressed) => OnPress(-1, pressed);
		}
	}

	private void OnDisable()
	{
		_held = 0;
	}

	private void Update()
	{
		if (_held == 0) return;
		_heldTime += Time.deltaTime;
		if (_heldTime < _nextRepeatTime) return;
		_nextRepeatTime = _heldTime + _repeatInterval;
		Call(_held, ++_step);
	}

	private void OnClick(int direction)
	{
		if (_skipClick)
		{
			_skipClick = false;
			return;
		}
		Call(direction, 1);
	}

	private void OnPress(int direction, bool pressed)
	{
		if (pressed)
		{
			_held = direction;
			_heldTime = 0f;
			_nextRepeatTime = _holdDelay;
			_step = 0;
			_skipClick = false;
		}
		else if (_held == direction)
		{
			_held = 0;
			_skipClick = _step > 0;
			if (_onReleased != null) _onReleased();
		}
	}

	private void Call(int direction, int step)
	{
		Action<int> action = direction > 0 ? _onPlus : _onMinus;
		if (action != null) action(step);
	}
}
