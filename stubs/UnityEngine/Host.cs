// Stands in for the Unity engine: the host's loop (frames, messages, invokes, coroutines, destroys).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

/// <summary>The engine's own part, for tests and the example program; no game code calls it.</summary>
public static class EngineHost
{
	private sealed class Invocation
	{
		public MonoBehaviour target;
		public string method;
		public double due;
	}

	internal static readonly List<GameObject> objects = new List<GameObject>();
	private static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
	internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
	internal static readonly HashSet<KeyCode> up = new HashSet<KeyCode>();
	private static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
	private static readonly HashSet<KeyCode> released = new HashSet<KeyCode>();
	private static readonly List<Invocation> invocations = new List<Invocation>();
	private static readonly List<Coroutine> coroutines = new List<Coroutine>();
	private static readonly List<KeyValuePair<Object, double>> destroys = new List<KeyValuePair<Object, double>>();
	private static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

	public static Vector3 MousePosition { get; set; }

	/// <summary>Input.GetKeyDown is true during the next frame only; a key already down is not pressed again until its release.</summary>
	public static void PressKey(KeyCode key)
	{
		if (held.Add(key)) pressed.Add(key);
	}

	/// <summary>Input.GetKeyUp is true during the next frame only.</summary>
	public static void ReleaseKey(KeyCode key)
	{
		if (held.Remove(key)) released.Add(key);
	}

	/// <summary>Runs one frame: Starts, Updates, due Invokes, coroutine steps, then due Destroys.</summary>
	public static void Frame(float deltaTime)
	{
		Time.deltaTime = deltaTime;
		Time.now += deltaTime;
		Time.frameCount++;
		down.UnionWith(pressed);
		up.UnionWith(released);
		pressed.Clear();
		released.Clear();
		List<MonoBehaviour> scripts = objects.SelectMany(go => go.components).OfType<MonoBehaviour>().Where(s => s.live).ToList();
		foreach (MonoBehaviour script in scripts.FindAll(s => !s.started))
		{
			if (!script.live) continue;
			script.started = true;
			Call(script, "Start");
		}
		// Only Start and Update run each frame; LateUpdate and FixedUpdate are never called,
		// unlike in Unity.
		foreach (MonoBehaviour script in scripts)
		{
			if (script.live && script.started) Call(script, "Update");
		}
		RunInvokes();
		StepCoroutines();
		List<KeyValuePair<Object, double>> due;
		while ((due = destroys.FindAll(d => d.Value <= Time.now)).Count > 0)
		{
			destroys.RemoveAll(d => d.Value <= Time.now);
			due.ForEach(d => Kill(d.Key));
		}
		down.Clear();
		up.Clear();
	}

	/// <summary>Destroys every object at once; forgets invokes, coroutines, keys and the loaded PlayerPrefs; time is 0 again.</summary>
	public static void Reset()
	{
		objects.FindAll(go => go.transform.parentTransform == null).ForEach(Kill);
		objects.Clear();
		invocations.Clear();
		coroutines.Clear();
		destroys.Clear();
		held.Clear();
		pressed.Clear();
		released.Clear();
		MousePosition = Vector3.zero;
		Time.now = 0;
		Time.deltaTime = 0f;
		Time.frameCount = 0;
		Application.loadedLevelName = "";
		PlayerPrefs.Forget();
	}

	internal static void Wake(Behaviour b)
	{
		if (!b.awoken)
		{
			b.awoken = true;
			Call(b, "Awake");
		}
		if (!b.destroyed && !b.live && b.enabled && b.gameObject.activeInHierarchy)
		{
			b.live = true;
			Call(b, "OnEnable");
		}
	}

	internal static void Sleep(Behaviour b, bool deactivated)
	{
		if (b.live)
		{
			b.live = false;
			Call(b, "OnDisable");
		}
		if (deactivated) StopCoroutines(b);
	}

	internal static void Activate(GameObject go, bool active)
	{
		foreach (Component c in go.components.ToArray())
		{
			if (go.destroyed || go.activeInHierarchy != active) return;
			if (c is Behaviour && active) Wake((Behaviour)c);
			else if (c is Behaviour) Sleep((Behaviour)c, true);
		}
		foreach (Transform child in go.transform.children.ToArray())
		{
			if (child.gameObject.activeSelf) Activate(child.gameObject, active);
		}
	}

	internal static void ScheduleDestroy(Object target, float delay)
	{
		destroys.Add(new KeyValuePair<Object, double>(target, Time.now + delay));
	}

	/// <summary>Destroys at once: OnDisable, then OnDestroy on behaviours that woke; a game object takes its children along.</summary>
	internal static void Kill(Object target)
	{
		GameObject go = target as GameObject;
		Component component = target as Component;
		if (target == null) return;
		if (component is Transform)
		{
			Debug.LogError("Destroying the transform component is not allowed.");
		}
		else if (component != null)
		{
			if (component is Behaviour) Sleep((Behaviour)component, true);
			Finish(component);
			component.gameObject.components.Remove(component);
		}
		else if (go != null)
		{
			Transform[] tree = go.GetComponentsInChildren<Transform>(true);
			foreach (Transform t in tree)
			{
				t.gameObject.components.FindAll(c => c is Behaviour).ForEach(c => Sleep((Behaviour)c, true));
			}
			foreach (Transform t in tree)
			{
				Array.ForEach(t.gameObject.components.ToArray(), Finish);
				t.gameObject.destroyed = true;
				objects.Remove(t.gameObject);
			}
			if (go.transform.parentTransform != null) go.transform.parentTransform.children.Remove(go.transform);
		}
		target.destroyed = true;
	}

	private static void Finish(Component c)
	{
		if (c is Behaviour && ((Behaviour)c).awoken && !c.destroyed) Call((Behaviour)c, "OnDestroy");
		c.destroyed = true;
		invocations.RemoveAll(i => ReferenceEquals(i.target, c));
	}

	internal static void LoadLevel(string name)
	{
		objects.FindAll(go => go.transform.parentTransform == null && !go.keep).ForEach(Kill);
		Application.loadedLevelName = name;
	}

	internal static void Quit()
	{
		objects.SelectMany(go => go.components).OfType<Behaviour>().ToList().ForEach(b => Call(b, "OnApplicationQuit"));
		PlayerPrefs.Save();
	}

	private static MethodInfo FindMethod(Type type, string name, int parameterCount)
	{
		MethodInfo found;
		if (methods.TryGetValue((type, name, parameterCount), out found)) return found;
		const BindingFlags flags = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		for (Type t = type; found == null && t != typeof(MonoBehaviour); t = t.BaseType)
		{
			found = Array.Find(t.GetMethods(flags), m => m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length == parameterCount);
		}
		methods[(type, name, parameterCount)] = found;
		return found;
	}

	private static void Call(Behaviour b, string name)
	{
		MethodInfo m = b is MonoBehaviour ? FindMethod(b.GetType(), name, 0) : null;
		if (m != null && !b.destroyed) Run((MonoBehaviour)b, m, null);
	}

	/// <summary>An exception is logged, as the engine does; a returned IEnumerator runs as a coroutine.</summary>
	private static void Run(MonoBehaviour script, MethodInfo m, object[] args)
	{
		try
		{
			IEnumerator routine = m.Invoke(script, args) as IEnumerator;
			if (routine != null) StartCoroutine(script, routine);
		}
		catch (TargetInvocationException e)
		{
			Debug.LogException(e.InnerException ?? e);
		}
	}

	internal static bool Send(GameObject go, string name, object value)
	{
		bool received = false;
		foreach (Component c in go.activeInHierarchy ? go.components.FindAll(c => c is MonoBehaviour) : new List<Component>())
		{
			MethodInfo m = FindMethod(c.GetType(), name, 1);
			Type parameter = m == null ? null : m.GetParameters()[0].ParameterType;
			bool fits = m != null && (value == null ? !parameter.IsValueType : parameter.IsInstanceOfType(value));
			m = fits ? m : FindMethod(c.GetType(), name, 0);
			if (m != null && !c.destroyed) Run((MonoBehaviour)c, m, fits ? new object[] { value } : null);
			received |= m != null;
		}
		return received;
	}

	internal static void AddInvoke(MonoBehaviour target, string method, float time)
	{
		if (FindMethod(target.GetType(), method, 0) == null)
		{
			Debug.LogError("Trying to Invoke method: " + target.GetType().Name + "." + method + " couldn't be called.");
			return;
		}
		invocations.Add(new Invocation { target = target, method = method, due = Time.now + time });
	}

	private static void RunInvokes()
	{
		List<Invocation> due = invocations.FindAll(i => i.due <= Time.now);
		due.Sort((a, b) => a.due.CompareTo(b.due));
		foreach (Invocation i in due)
		{
			if (invocations.Remove(i)) Run(i.target, FindMethod(i.target.GetType(), i.method, 0), null);
		}
	}

	/// <summary>Steps once a frame at most: it waits a frame on null or a WWW, or until a Coroutine ends; a yielded IEnumerator runs as a coroutine.</summary>
	internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
	{
		if (!owner.gameObject.activeInHierarchy)
		{
			Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
			return null;
		}
		Coroutine co = new Coroutine { owner = owner, routine = routine };
		coroutines.Add(co);
		Step(co);
		return co;
	}

	internal static void StopCoroutines(Behaviour owner)
	{
		coroutines.FindAll(co => ReferenceEquals(co.owner, owner)).ForEach(co => co.done = true);
	}

	private static void StepCoroutines()
	{
		foreach (Coroutine co in coroutines.ToArray())
		{
			// Any yielded value other than a Coroutine, such as a WaitForSeconds, holds the
			// coroutine for just one frame, unlike Unity, which waits out its delay.
			bool ready = !(co.wait is Coroutine) || ((Coroutine)co.wait).done;
			if (!co.done && co.owner != null && co.frame != Time.frameCount && ready) Step(co);
		}
		coroutines.RemoveAll(co => co.done || co.owner == null);
	}

	private static void Step(Coroutine co)
	{
		co.frame = Time.frameCount;
		try
		{
			co.done = !co.routine.MoveNext();
		}
		catch (Exception e)
		{
			co.done = true;
			Debug.LogException(e);
		}
		co.wait = co.done ? null : co.routine.Current;
		if (co.wait is IEnumerator) co.wait = StartCoroutine(co.owner, (IEnumerator)co.wait);
	}
}
