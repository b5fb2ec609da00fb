// Stands in for the Unity engine: textures, materials, text assets, asset bundles and the Resources folder.
using System;
using System.Buffers.Binary;
using System.IO;

namespace UnityEngine;

public enum TextureFormat
{
	Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5
}

public class Texture : Object
{
	public int width { get; protected set; }

	public int height { get; protected set; }
}

public class Texture2D : Texture
{
	private Color[] pixels;

	public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true)
	{
	}

	public Texture2D(int width, int height, TextureFormat format, bool mipmap)
	{
		this.width = width;
		this.height = height;
		this.format = format;
		pixels = new Color[width * height];
	}

	public TextureFormat format { get; private set; }

	public Color GetPixel(int x, int y)
	{
		return pixels[Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1)];
	}

	public void SetPixels(Color[] colors)
	{
		if (colors.Length != pixels.Length) throw new ArgumentException("SetPixels: the array size does not match the texture.");
		pixels = (Color[])colors.Clone();
	}

	public void Apply()
	{
	}
}

public class Material : Object
{
	public Texture mainTexture { get; set; }
}

public class TextAsset : Object
{
	public TextAsset(string text = "")
	{
		this.text = text;
		bytes = System.Text.Encoding.UTF8.GetBytes(text);
	}

	internal TextAsset(string name, byte[] data)
	{
		this.name = name;
		bytes = data;
		text = new StreamReader(new MemoryStream(data), true).ReadToEnd();
	}

	public string text { get; private set; }

	public byte[] bytes { get; private set; }
}

/// <summary>Files under the folder that UNITY_RESOURCES_PATH names, read on each load; no folder or no file: null.</summary>
public static class Resources
{
	public static Object Load(string path)
	{
		return Load(path, typeof(Object));
	}

	/// <summary>A file whose name without extension matches the path: .txt/.bytes/.json gives a TextAsset, .png/.jpg a Texture2D.</summary>
	public static Object Load(string path, Type systemTypeInstance)
	{
		string root = Environment.GetEnvironmentVariable("UNITY_RESOURCES_PATH");
		string folder = string.IsNullOrEmpty(root) ? "" : Path.Combine(root, Path.GetDirectoryName(path));
		string[] files = Directory.Exists(folder) ? Directory.GetFiles(folder) : new string[0];
		Array.Sort(files, StringComparer.Ordinal);
		foreach (string file in files)
		{
			string name = Path.GetFileNameWithoutExtension(file);
			if (name != Path.GetFileName(path)) continue;
			string extension = Path.GetExtension(file).ToLowerInvariant();
			Object asset = null;
			if (extension == ".txt" || extension == ".bytes" || extension == ".json") asset = new TextAsset(name, File.ReadAllBytes(file));
			if (extension == ".png" || extension == ".jpg") asset = Image(name, File.ReadAllBytes(file));
			if (systemTypeInstance.IsInstanceOfType(asset)) return asset;
		}
		return null;
	}

	public static void UnloadAsset(Object assetToUnload)
	{
	}

	/// <summary>A texture sized from the PNG header when the bytes are a PNG, else 0 by 0.</summary>
	internal static Texture2D Image(string name, byte[] b)
	{
		bool png = b.Length >= 24 && b[1] == 'P' && b[2] == 'N' && b[3] == 'G';
		Texture2D texture = new Texture2D(png ? BinaryPrimitives.ReadInt32BigEndian(b.AsSpan(16)) : 0, png ? BinaryPrimitives.ReadInt32BigEndian(b.AsSpan(20)) : 0);
		texture.name = name;
		return texture;
	}
}

/// <summary>A bundle whose bytes are one asset's file; it loads that asset named after the bundle.</summary>
public class AssetBundle : Object
{
	private readonly byte[] data;

	internal AssetBundle(string name, byte[] bytes)
	{
		this.name = name;
		data = bytes;
	}

	public Object Load(string name, Type type)
	{
		return type == typeof(TextAsset) ? new TextAsset(this.name, data) : Resources.Image(this.name, data);
	}

	public void Unload(bool unloadAllLoadedObjects)
	{
		destroyed = true;
	}
}
