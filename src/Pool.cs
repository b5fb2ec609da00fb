using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reuses copies of prefabs: pushed items wait inactive under the pool until popped again.
/// </summary>
public class Pool : MonoSingleton<Pool>
{
	private readonly Dictionary<Component, List<Component>> _free = new Dictionary<Component, List<Component>>();
	private readonly Dictionary<Component, Component> _prefabOf = new Dictionary<Component, Component>();

	/// <summary>
	/// An active copy of the prefab: a pooled one when there is one, else a new one.
	/// </summary>
	public Component Pop(Component prefab)
	{
		if (prefab == null) return null;
		Component item = null;
		List<Component> free;
		// Items destroyed while pooled (with a former parent, say) are dropped.
		while (item == null && _free.TryGetValue(prefab, out free) && free.Count > 0)
		{
			item = free[free.Count - 1];
			free.RemoveAt(free.Count - 1);
		}
		if (item == null)
		{
			GameObject copy = (GameObject)Instantiate(prefab.gameObject);
			item = copy.GetComponent(prefab.GetType());
			_prefabOf[item] = prefab;
		}
		item.gameObject.SetActive(true);
		return item;
	}

	/// <summary>
	/// Puts the item back, inactive; one that the pool did not make is only deactivated.
	/// </summary>
	public void Push(Component item)
	{
		if (item == null) return;
		item.gameObject.SetActive(false);
		Component prefab;
		if (!_prefabOf.TryGetValue(item, out prefab)) return;
		List<Component> free;
		if (!_free.TryGetValue(prefab, out free))
		{
			_free[prefab] = free = new List<Component>();
		}
		if (!free.Contains(item))
		{
			item.transform.parent = transform;
			free.Add(item);
		}
	}
}
