using System;
using UnityEngine;

/// <summary>
/// Runs actions on the next frame, through GameController.
/// </summary>
public static class MonoBehaviourInstance
{
	/// <summary>
	/// Runs the action in the first Update of a frame after the current one.
	/// </summary>
	public static void ExecuteAtNextFrame(Action action)
	{
		int frame = Time.frameCount;
		GameController.ExecuteAfterConditionSatisfied(() => Time.frameCount > frame, action);
	}
}
