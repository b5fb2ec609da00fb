using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Hidden helper object that runs actions on the next frame.
/// </summary>
public class MonoBehaviourInstance : MonoSingleton<MonoBehaviourInstance>
{
	private static readonly List<KeyValuePair<int, Action>> _queued = new List<KeyValuePair<int, Action>>();

	/// <summary>
	/// Runs the action in the first Update of a frame after the current one.
	/// </summary>
	public static void ExecuteAtNextFrame(Action action)
	{
		if (action == null) return;
		_queued.Add(new KeyValuePair<int, Action>(Time.frameCount, action));
		MonoBehaviourInstance host = Instance;
	}

	protected override void Awake()
	{
		base.Awake();
		DontDestroyOnLoad(gameObject);
	}

	private void Update()
	{
		List<KeyValuePair<int, Action>> due = _queued.FindAll(q => q.Key < Time.frameCount);
		_queued.RemoveAll(q => q.Key < Time.frameCount);
		foreach (KeyValuePair<int, Action> queued in due)
		{
			queued.Value();
		}
	}
}
