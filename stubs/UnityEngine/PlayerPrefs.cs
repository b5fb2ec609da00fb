// Stands in for the Unity engine: PlayerPrefs, kept in one JSON file under the persistent data folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine;

/// <summary>"playerprefs.json" under Application.persistentDataPath: read on first use, written by Save and on quit.</summary>
public static class PlayerPrefs
{
	private sealed class Store
	{
		public Dictionary<string, int> Ints { get; set; } = new Dictionary<string, int>();

		public Dictionary<string, float> Floats { get; set; } = new Dictionary<string, float>();

		public Dictionary<string, string> Strings { get; set; } = new Dictionary<string, string>();
	}

	private static Store store;

	private static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); } }

	public static int GetInt(string key, int defaultValue = 0)
	{
		return Prefs().Ints.GetValueOrDefault(key, defaultValue);
	}

	public static float GetFloat(string key, float defaultValue = 0f)
	{
		return Prefs().Floats.GetValueOrDefault(key, defaultValue);
	}

	public static string GetString(string key, string defaultValue = "")
	{
		return Prefs().Strings.GetValueOrDefault(key, defaultValue);
	}

	public static void SetInt(string key, int value)
	{
		DeleteKey(key);
		store.Ints[key] = value;
	}

	public static void SetFloat(string key, float value)
	{
		DeleteKey(key);
		store.Floats[key] = value;
	}

	public static void SetString(string key, string value)
	{
		DeleteKey(key);
		store.Strings[key] = value;
	}

	public static bool HasKey(string key)
	{
		return Prefs().Ints.ContainsKey(key) || store.Floats.ContainsKey(key) || store.Strings.ContainsKey(key);
	}

	public static void DeleteKey(string key)
	{
		Prefs().Ints.Remove(key);
		store.Floats.Remove(key);
		store.Strings.Remove(key);
	}

	/// <summary>Writes the file when the prefs were read since the start or the last EngineHost.Reset.</summary>
	public static void Save()
	{
		if (store != null) File.WriteAllText(FilePath, JsonSerializer.Serialize(store));
	}

	internal static void Forget()
	{
		store = null;
	}

	private static Store Prefs()
	{
		if (store == null && File.Exists(FilePath))
		{
			try
			{
				store = JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath));
			}
			catch (Exception e)
			{
				Debug.LogWarning("PlayerPrefs: " + FilePath + " is not read: " + e.Message);
			}
		}
		return store ?? (store = new Store());
	}
}
