using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Hidden helper object that runs actions once their condition holds.
/// </summary>
public class GameController : MonoSingleton<GameController>
{
	private static readonly List<KeyValuePair<Func<bool>, Action>> _pending = new List<KeyValuePair<Func<bool>, Action>>();

	/// <summary>
	/// Runs the action once, in the first Update in which the condition holds.
	/// </summary>
	public static void ExecuteAfterConditionSatisfied(Func<bool> condition, Action action)
	{
		if (condition == null || action == null) return;
		_pending.Add(new KeyValuePair<Func<bool>, Action>(condition, action));
		// Made on first use; its Update runs the pending actions.
		_ = Instance;
	}

	protected override void Awake()
	{
		base.Awake();
		DontDestroyOnLoad(gameObject);
	}

	private void Update()
	{
		// A copy, so that an action may add another; that one is checked from the next frame on.
		foreach (KeyValuePair<Func<bool>, Action> pending in _pending.ToArray())
		{
			if (pending.Key())
			{
				_pending.Remove(pending);
				pending.Value();
			}
		}
	}
}
