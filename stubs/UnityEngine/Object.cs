// Stands in for the Unity engine: the base object, its null rules, destruction, copying and search.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine;

public class Object
{
	internal bool destroyed;
	private string objectName = "";

	public virtual string name { get { return objectName; } set { objectName = value; } }

	public static bool operator ==(Object x, Object y)
	{
		bool xNull = ReferenceEquals(x, null) || x.destroyed;
		bool yNull = ReferenceEquals(y, null) || y.destroyed;
		return xNull || yNull ? xNull && yNull : ReferenceEquals(x, y);
	}

	public static bool operator !=(Object x, Object y)
	{
		return !(x == y);
	}

	public static implicit operator bool(Object o)
	{
		return o != null;
	}

	public override bool Equals(object other)
	{
		return (other == null || other is Object) && this == (other as Object);
	}

	public override int GetHashCode()
	{
		return base.GetHashCode();
	}

	/// <summary>At the end of the frame; with a delay, of the first frame that reaches it.</summary>
	public static void Destroy(Object obj, float t = 0f)
	{
		if (obj != null) EngineHost.ScheduleDestroy(obj, t);
	}

	public static void DestroyObject(Object obj, float t = 0f)
	{
		Destroy(obj, t);
	}

	/// <summary>
	/// allowDestroyingAssets is ignored and the object is always killed, unlike Unity, which
	/// refuses to destroy an asset unless the flag is true.
	/// </summary>
	public static void DestroyImmediate(Object obj, bool allowDestroyingAssets = false)
	{
		EngineHost.Kill(obj);
	}

	public static void DontDestroyOnLoad(Object target)
	{
		GameObject go = target is Component ? ((Component)target).gameObject : target as GameObject;
		// The whole root is kept even when a child is passed, unlike Unity, which applies
		// DontDestroyOnLoad only to root objects and warns otherwise.
		if (go != null) go.transform.root.gameObject.keep = true;
	}

	public static T FindObjectOfType<T>() where T : Object
	{
		return (T)FindObjectOfType(typeof(T));
	}

	public static Object FindObjectOfType(Type type)
	{
		GameObject go = EngineHost.objects.Find(o => o.activeInHierarchy && o.GetComponent(type) != null);
		return go == null ? null : go.GetComponent(type);
	}

	public static T Instantiate<T>(T original) where T : Object
	{
		return (T)Instantiate((Object)original);
	}

	/// <summary>
	/// Copies a game object (or a component's, giving the copied component) with its children and components:
	/// fields are copied, and a reference into the copied hierarchy, also in a list or an array, points into
	/// the copy; delegates and [NonSerialized] fields stay as constructed. The copy then wakes as if added.
	/// </summary>
	public static Object Instantiate(Object original)
	{
		GameObject source = original is Component ? ((Component)original).gameObject : original as GameObject;
		// Only game objects and components can be copied here, while Unity also instantiates other
		// objects such as assets.
		if (source == null) throw new ArgumentException("Only a live game object or component can be instantiated.");
		Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
		GameObject root = CloneTree(source, null, map);
		foreach (KeyValuePair<Object, Object> pair in map)
		{
			if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map);
		}
		root.name = source.name + "(Clone)";
		root.transform.localPosition = source.transform.position;
		if (root.activeInHierarchy) EngineHost.Activate(root, true);
		return map[original];
	}

	private static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
	{
		GameObject go = new GameObject(source.name);
		go.activeFlag = source.activeFlag;
		map[source] = go;
		map[source.transform] = go.transform;
		go.transform.parentTransform = parent;
		if (parent != null) parent.children.Add(go.transform);
		foreach (Component c in source.components)
		{
			if (c is Transform) continue;
			Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
			copy.owner = go;
			go.components.Add(copy);
			map[c] = copy;
		}
		foreach (Transform child in source.transform.children)
		{
			CloneTree(child.gameObject, go.transform, map);
		}
		return go;
	}

	private static void CopyFields(Object source, Object target, Dictionary<Object, Object> map)
	{
		const BindingFlags flags = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		for (Type t = source.GetType(); t != typeof(Component); t = t.BaseType)
		{
			foreach (FieldInfo f in t.GetFields(flags))
			{
				// Private fields without SerializeField are copied as well, unlike Unity, whose
				// copy carries only serialized fields.
				if (!f.IsDefined(typeof(NonSerializedAttribute), false) && !typeof(Delegate).IsAssignableFrom(f.FieldType))
				{
					f.SetValue(target, Remap(f.GetValue(source), map));
				}
			}
		}
	}

	private static object Remap(object value, Dictionary<Object, Object> map)
	{
		Object copy;
		if (value is Object) return map.TryGetValue((Object)value, out copy) ? copy : value;
		Array array = value as Array;
		if (array != null)
		{
			Array result = (Array)array.Clone();
			for (int i = 0; array.Rank == 1 && !array.GetType().GetElementType().IsValueType && i < array.Length; i++)
			{
				result.SetValue(Remap(array.GetValue(i), map), i);
			}
			return result;
		}
		if (value == null || !value.GetType().IsGenericType || value.GetType().GetGenericTypeDefinition() != typeof(List<>)) return value;
		IList list = (IList)Activator.CreateInstance(value.GetType());
		foreach (object item in (IList)value)
		{
			list.Add(Remap(item, map));
		}
		return list;
	}
}

[AttributeUsage(AttributeTargets.Field)]
public sealed class SerializeField : Attribute
{
}

[AttributeUsage(AttributeTargets.Class)]
public sealed class AddComponentMenu : Attribute
{
	public AddComponentMenu(string menuName)
	{
	}
}

[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
public sealed class RequireComponent : Attribute
{
	internal readonly Type[] types;

	public RequireComponent(params Type[] requiredComponents)
	{
		types = requiredComponents;
	}
}
