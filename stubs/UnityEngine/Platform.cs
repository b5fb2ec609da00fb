// Stands in for the Unity engine: time, log, application, device, screen and input.
using System;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine;

public static class Time
{
	internal static double now;

	public static float deltaTime { get; internal set; }

	public static float time { get { return (float)now; } }

	public static int frameCount { get; internal set; }
}

public static class Debug
{
	/// <summary>
	/// Always true here, unlike Unity, where it is false in release players.
	/// </summary>
	public static bool isDebugBuild { get { return true; } }

	public static void Log(object message, Object context = null)
	{
		Console.WriteLine(message ?? "Null");
	}

	public static void LogWarning(object message, Object context = null)
	{
		Console.WriteLine("Warning: " + (message ?? "Null"));
	}

	public static void LogError(object message, Object context = null)
	{
		Console.WriteLine("Error: " + (message ?? "Null"));
	}

	public static void LogException(Exception exception, Object context = null)
	{
		Console.WriteLine("Exception: " + exception);
	}
}

public enum RuntimePlatform
{
	OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13
}

public enum SystemLanguage
{
	Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese,
	Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian,
	Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish,
	Ukrainian, Vietnamese, Unknown
}

public static class Application
{
	public static string loadedLevelName { get; internal set; } = "";

	/// <summary>UNITY_PLATFORM, a RuntimePlatform name (LinuxPlayer when unset), read on each use.</summary>
	public static RuntimePlatform platform
	{
		get
		{
			RuntimePlatform value;
			return Enum.TryParse(Environment.GetEnvironmentVariable("UNITY_PLATFORM"), true, out value) ? value : RuntimePlatform.LinuxPlayer;
		}
	}

	/// <summary>UNITY_PERSISTENT_DATA_PATH; when unset, "unity-data" in the user's local application data. Created when missing.</summary>
	public static string persistentDataPath
	{
		get
		{
			string path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
			if (string.IsNullOrEmpty(path)) path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "unity-data");
			return Directory.CreateDirectory(path).FullName;
		}
	}

	public static SystemLanguage systemLanguage
	{
		get
		{
			SystemLanguage value;
			return Enum.TryParse(CultureInfo.CurrentUICulture.EnglishName.Split(' ')[0], out value) ? value : SystemLanguage.English;
		}
	}

	public static void OpenURL(string url)
	{
		// Only prints the address, while Unity opens it in the system's browser or handler.
		Console.WriteLine("Application.OpenURL: " + url);
	}

	/// <summary>Sends OnApplicationQuit to every live object and saves PlayerPrefs; the process goes on.</summary>
	public static void Quit()
	{
		EngineHost.Quit();
	}

	/// <summary>Destroys every root object not kept by DontDestroyOnLoad; the level itself is empty.</summary>
	public static void LoadLevel(string name)
	{
		EngineHost.LoadLevel(name);
	}
}

/// <summary>The machine's values where the runtime has them, else those of a plain device without graphics.</summary>
public static class SystemInfo
{
	public static string operatingSystem { get { return Environment.GetEnvironmentVariable("UNITY_OPERATING_SYSTEM") ?? RuntimeInformation.OSDescription; } }

	public static string processorType { get { return RuntimeInformation.ProcessArchitecture.ToString(); } }

	public static int processorCount { get { return Environment.ProcessorCount; } }

	public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes >> 20); } }

	public static string deviceUniqueIdentifier { get { return Convert.ToHexStringLower(SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName))); } }

	public static string deviceType { get { return Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer ? "Handheld" : "Desktop"; } }

	public const string deviceModel = "PC";
	public const string graphicsDeviceName = "Null Device";
	public const string graphicsDeviceVendor = "None";
	public const string graphicsDeviceVersion = "NULL 1.0";
	public const string npotSupport = "Full";
	public const int graphicsMemorySize = 0;
	public const int graphicsDeviceID = 0;
	public const int graphicsDeviceVendorID = 0;
	public const int graphicsShaderLevel = 0;
	public const int maxTextureSize = 4096;
	public const int supportedRenderTargetCount = 1;
	public const bool supports3DTextures = false;
	public const bool supportsComputeShaders = false;
	public const bool supportsInstancing = false;
	public const bool supportsShadows = false;
	public const bool supportsRenderTextures = false;
	public const bool supportsImageEffects = false;
	public const bool supportsAccelerometer = false;
	public const bool supportsGyroscope = false;
	public const bool supportsLocationService = false;
	public const bool supportsVibration = false;
}

public struct Resolution
{
	public int width { get; set; }

	public int height { get; set; }
}

public static class Screen
{
	/// <summary>
	/// Fixed at 1024 by 768, unlike Unity, which reports the actual screen or window size.
	/// </summary>
	public static int width { get { return 1024; } }

	public static int height { get { return 768; } }

	public static Resolution currentResolution { get { return new Resolution { width = width, height = height }; } }
}

public static class Input
{
	public static Vector3 mousePosition { get { return EngineHost.MousePosition; } }

	public static bool GetKeyDown(KeyCode key)
	{
		return EngineHost.down.Contains(key);
	}

	public static bool GetKeyUp(KeyCode key)
	{
		return EngineHost.up.Contains(key);
	}
}
