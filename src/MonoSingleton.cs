using UnityEngine;

/// <summary>
/// One instance of T: the one that woke last, else one found in the scene, else a new object.
/// </summary>
public abstract class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
{
	private static T _instance;

	public static T Instance
	{
		get
		{
			if ((Object)_instance == null) _instance = FindObjectOfType<T>();
			if ((Object)_instance == null) _instance = new GameObject(typeof(T).Name).AddComponent<T>();
			return _instance;
		}
	}

	protected virtual void Awake()
	{
		_instance = (T)this;
	}
}
