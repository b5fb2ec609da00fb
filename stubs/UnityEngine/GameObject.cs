// Stands in for the Unity engine: game objects, components and the transform hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine;

public sealed class GameObject : Object
{
	internal readonly List<Component> components = new List<Component>();
	internal bool activeFlag = true;
	internal bool keep;
	private readonly Transform ownTransform = new Transform();

	public GameObject() : this("New Game Object")
	{
	}

	public GameObject(string name)
	{
		this.name = name;
		ownTransform.owner = this;
		components.Add(ownTransform);
		EngineHost.objects.Add(this);
	}

	public Transform transform { get { return ownTransform; } }

	public bool activeSelf { get { return activeFlag; } }

	public bool activeInHierarchy
	{
		get { return activeFlag && !destroyed && (ownTransform.parentTransform == null || ownTransform.parentTransform.gameObject.activeInHierarchy); }
	}

	public Renderer renderer { get { return GetComponent<Renderer>(); } }

	public Collider collider { get { return GetComponent<Collider>(); } }

	public void SetActive(bool value)
	{
		bool before = activeInHierarchy;
		activeFlag = value;
		if (before != activeInHierarchy) EngineHost.Activate(this, !before);
	}

	public T AddComponent<T>() where T : Component
	{
		return (T)AddComponent(typeof(T));
	}

	/// <summary>Adds what [RequireComponent] names first; on an active object the component wakes at once.</summary>
	public Component AddComponent(Type componentType)
	{
		if (componentType == typeof(Transform)) return ownTransform;
		foreach (RequireComponent require in componentType.GetCustomAttributes(typeof(RequireComponent), true))
		{
			foreach (Type type in require.types)
			{
				if (!type.IsAbstract && GetComponent(type) == null) AddComponent(type);
			}
		}
		Component component = (Component)Activator.CreateInstance(componentType, true);
		component.owner = this;
		components.Add(component);
		if (component is Behaviour && activeInHierarchy) EngineHost.Wake((Behaviour)component);
		return component;
	}

	public T GetComponent<T>()
	{
		Component c = GetComponent(typeof(T));
		return ReferenceEquals(c, null) ? default(T) : (T)(object)c;
	}

	public Component GetComponent(Type type)
	{
		return components.Find(c => type.IsInstanceOfType(c));
	}

	public T[] GetComponentsInChildren<T>(bool includeInactive)
	{
		List<T> found = new List<T>();
		Collect(this, includeInactive, found);
		return found.ToArray();
	}

	private static void Collect<T>(GameObject go, bool includeInactive, List<T> found)
	{
		if (!includeInactive && !go.activeInHierarchy) return;
		foreach (Component c in go.components)
		{
			if (c is T) found.Add((T)(object)c);
		}
		foreach (Transform child in go.ownTransform.children)
		{
			Collect(child.gameObject, includeInactive, found);
		}
	}

	public void SendMessage(string methodName, SendMessageOptions options)
	{
		SendMessage(methodName, null, options);
	}

	/// <summary>Calls the method on every script of this object, if active; one of no parameters is called without the value.</summary>
	public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
	{
		if (!EngineHost.Send(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
		{
			Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
	}
}

public class Component : Object
{
	internal GameObject owner;

	public GameObject gameObject { get { return owner; } }

	public Transform transform { get { return owner.transform; } }

	public override string name
	{
		get { return ReferenceEquals(owner, null) ? base.name : owner.name; }
		set { if (ReferenceEquals(owner, null)) base.name = value; else owner.name = value; }
	}

	public Renderer renderer { get { return owner.renderer; } }

	public Collider collider { get { return owner.collider; } }

	public T GetComponent<T>()
	{
		return owner.GetComponent<T>();
	}

	public Component GetComponent(Type type)
	{
		return owner.GetComponent(type);
	}

	public T[] GetComponentsInChildren<T>(bool includeInactive)
	{
		return owner.GetComponentsInChildren<T>(includeInactive);
	}

	public void SendMessage(string methodName, SendMessageOptions options)
	{
		owner.SendMessage(methodName, null, options);
	}

	public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
	{
		owner.SendMessage(methodName, value, options);
	}
}

/// <summary>Positions add up the parent chain; scale is local only and rotation is Euler angles only.</summary>
public class Transform : Component, IEnumerable
{
	[NonSerialized] internal Transform parentTransform;
	[NonSerialized] internal readonly List<Transform> children = new List<Transform>();

	internal Transform()
	{
	}

	public Vector3 localPosition { get; set; }

	public Vector3 localScale { get; set; } = Vector3.one;

	public Vector3 localEulerAngles { get; set; }

	public Vector3 position
	{
		get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
		set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
	}

	public Transform parent
	{
		get { return parentTransform; }
		set
		{
			if (ReferenceEquals(value, parentTransform)) return;
			bool wasActive = gameObject.activeInHierarchy;
			Vector3 worldPosition = position;
			if (parentTransform != null) parentTransform.children.Remove(this);
			parentTransform = value;
			if (value != null) value.children.Add(this);
			position = worldPosition;
			if (wasActive != gameObject.activeInHierarchy) EngineHost.Activate(gameObject, !wasActive);
		}
	}

	public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }

	public int childCount { get { return children.Count; } }

	public Transform GetChild(int index)
	{
		return children[index];
	}

	public IEnumerator GetEnumerator()
	{
		return children.ToArray().GetEnumerator();
	}

	/// <summary>
	/// relativeTo is ignored, so the angles are added to the local Euler angles either way, whereas
	/// Unity turns about world axes for Space.World.
	/// </summary>
	public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo = Space.Self)
	{
		Vector3 e = localEulerAngles + new Vector3(xAngle, yAngle, zAngle);
		localEulerAngles = new Vector3((e.x % 360f + 360f) % 360f, (e.y % 360f + 360f) % 360f, (e.z % 360f + 360f) % 360f);
	}
}
