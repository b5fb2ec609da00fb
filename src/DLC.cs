using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.AstroLords.Config;

/// <summary>
/// Downloads asset bundles from AppGlobalVariables.DlcUrl and keeps them loaded until unloaded.
/// Its instance hosts the coroutines that wait for them.
/// </summary>
public class DLC : MonoSingleton<DLC>
{
	private static readonly Dictionary<string, AssetBundle> _bundles = new Dictionary<string, AssetBundle>();
	private static readonly Dictionary<string, WWW> _requests = new Dictionary<string, WWW>();
	private static readonly Dictionary<string, Coroutine> _preloading = new Dictionary<string, Coroutine>();

	protected override void Awake()
	{
		base.Awake();
		DontDestroyOnLoad(gameObject);
	}

	/// <summary>
	/// Starts downloading the bundle; gives the coroutine to wait on (the running one when it is
	/// already on its way), or null when the bundle is loaded.
	/// </summary>
	public static Coroutine Preload(string name, bool logProgress)
	{
		if (IsAvailable(name)) return null;
		Coroutine running;
		if (_preloading.TryGetValue(name, out running)) return running;
		_preloading[name] = null;
		Coroutine routine = Instance.StartCoroutine(Download(name, logProgress));
		// A download that ended at once has left the table already.
		if (_preloading.ContainsKey(name)) _preloading[name] = routine;
		return routine;
	}

	private static IEnumerator Download(string name, bool logProgress)
	{
		string url = AppGlobalVariables.DlcUrl + name;
		WWW request = new WWW(url);
		_requests[name] = request;
		yield return request;

		_preloading.Remove(name);
		_requests.Remove(name);
		AssetBundle bundle = string.IsNullOrEmpty(request.error) ? request.assetBundle : null;
		if (bundle == null)
		{
			Debug.LogError("DLC: no bundle at " + url + ": " + request.error);
			yield break;
		}
		_bundles[name] = bundle;
		if (logProgress) Debug.Log("DLC: loaded " + url);
	}

	public static bool IsAvailable(string name)
	{
		return _bundles.ContainsKey(name);
	}

	public static bool IsPreloading(string name)
	{
		return _preloading.ContainsKey(name);
	}

	/// <summary>
	/// 0..1; 1 once the bundle is loaded.
	/// </summary>
	public static float GetAssetPreloadingProgress(string name)
	{
		if (IsAvailable(name)) return 1f;
		WWW request;
		return _requests.TryGetValue(name, out request) ? request.progress : 0f;
	}

	public static bool IsAssetBundleCached(string name)
	{
		return IsAvailable(name);
	}

	/// <summary>
	/// From the loaded bundle `name` when DLC is used (null while it is not loaded), else from
	/// Resources at `path`.
	/// </summary>
	public static UnityEngine.Object Load(string path, string name, Type type)
	{
		if (!AppGlobalVariables.UseDLC) return Resources.Load(path, type);
		AssetBundle bundle;
		return _bundles.TryGetValue(name, out bundle) ? bundle.Load(name, type) : null;
	}

	/// <summary>
	/// Unloads the bundle with its assets and forgets it.
	/// </summary>
	public static void Unload(string name)
	{
		AssetBundle bundle;
		if (_bundles.TryGetValue(name, out bundle))
		{
			_bundles.Remove(name);
			bundle.Unload(true);
		}
	}
}
