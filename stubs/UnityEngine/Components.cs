// Stands in for the Unity engine: behaviours, scripts, coroutines and the plain built-in components.
using System;
using System.Collections;

namespace UnityEngine;

public class Behaviour : Component
{
	[SerializeField] private bool enabledFlag = true;
	[NonSerialized] internal bool awoken;
	[NonSerialized] internal bool live;
	[NonSerialized] internal bool started;

	/// <summary>A change on an awake component of an active object sends OnEnable or OnDisable.</summary>
	public bool enabled
	{
		get { return enabledFlag; }
		set
		{
			if (enabledFlag == value || destroyed) return;
			enabledFlag = value;
			if (awoken && value) EngineHost.Wake(this);
			else if (awoken) EngineHost.Sleep(this, false);
		}
	}
}

public class MonoBehaviour : Behaviour
{
	public Coroutine StartCoroutine(IEnumerator routine)
	{
		return EngineHost.StartCoroutine(this, routine);
	}

	public void Invoke(string methodName, float time)
	{
		EngineHost.AddInvoke(this, methodName, time);
	}
}

public class YieldInstruction
{
}

public sealed class Coroutine : YieldInstruction
{
	internal MonoBehaviour owner;
	internal IEnumerator routine;
	internal object wait;
	internal int frame;
	internal bool done;

	internal Coroutine()
	{
	}
}

public class Collider : Behaviour
{
}

public class Renderer : Behaviour
{
	public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
}

/// <summary>No projection: a screen point maps to the world scaled by pixelToWorld, z kept.</summary>
public class Camera : Behaviour
{
	public float pixelToWorld = 1f;

	public Vector3 ScreenToWorldPoint(Vector3 position)
	{
		return new Vector3(position.x * pixelToWorld, position.y * pixelToWorld, position.z);
	}
}
