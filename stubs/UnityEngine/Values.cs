// Stands in for the Unity engine: value types, maths, randomness and the small enums.
using System;

namespace UnityEngine;

public struct Vector3
{
	public float x;
	public float y;
	public float z;

	public Vector3(float x, float y, float z = 0f)
	{
		this.x = x;
		this.y = y;
		this.z = z;
	}

	public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }

	public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }

	public static Vector3 operator +(Vector3 a, Vector3 b)
	{
		return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
	}

	public static Vector3 operator -(Vector3 a, Vector3 b)
	{
		return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
	}

	public static Vector3 operator *(Vector3 a, float d)
	{
		return new Vector3(a.x * d, a.y * d, a.z * d);
	}

	public static bool operator ==(Vector3 a, Vector3 b)
	{
		Vector3 d = a - b;
		return d.x * d.x + d.y * d.y + d.z * d.z < 1E-10f;
	}

	public static bool operator !=(Vector3 a, Vector3 b)
	{
		return !(a == b);
	}

	public override bool Equals(object other)
	{
		return other is Vector3 && this == (Vector3)other;
	}

	public override int GetHashCode()
	{
		return HashCode.Combine(x, y, z);
	}
}

public struct Color
{
	public float r;
	public float g;
	public float b;
	public float a;

	public Color(float r, float g, float b, float a = 1f)
	{
		this.r = r;
		this.g = g;
		this.b = b;
		this.a = a;
	}

	public static Color white { get { return new Color(1f, 1f, 1f); } }

	public static Color black { get { return new Color(0f, 0f, 0f); } }

	public static Color grey { get { return new Color(0.5f, 0.5f, 0.5f); } }

	public static bool operator ==(Color x, Color y)
	{
		// Compares exactly, unlike Unity, whose Color equality tolerates a tiny difference as
		// Vector4 does.
		return x.r == y.r && x.g == y.g && x.b == y.b && x.a == y.a;
	}

	public static bool operator !=(Color x, Color y)
	{
		return !(x == y);
	}

	public override bool Equals(object other)
	{
		return other is Color && this == (Color)other;
	}

	public override int GetHashCode()
	{
		return HashCode.Combine(r, g, b, a);
	}
}

public static class Mathf
{
	public static float Clamp(float value, float min, float max)
	{
		return value < min ? min : value > max ? max : value;
	}

	public static int Clamp(int value, int min, int max)
	{
		return value < min ? min : value > max ? max : value;
	}

	public static int FloorToInt(float f)
	{
		return (int)Math.Floor(f);
	}

	public static int RoundToInt(float f)
	{
		return (int)Math.Round(f);
	}
}

public static class Random
{
	private static System.Random generator = new System.Random();

	public static int seed { set { generator = new System.Random(value); } }

	/// <summary>The upper bound is excluded.</summary>
	public static int Range(int min, int max)
	{
		return max <= min ? min : generator.Next(min, max);
	}

	public static float Range(float min, float max)
	{
		// Never reaches max, because NextDouble stays below 1, unlike Unity's float Range, which
		// includes max.
		return min + (float)generator.NextDouble() * (max - min);
	}
}

public enum Space
{
	World, Self
}

public enum SendMessageOptions
{
	RequireReceiver, DontRequireReceiver
}

public enum KeyCode
{
	None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
	Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
	A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, Delete = 127,
	UpArrow = 273, DownArrow, RightArrow, LeftArrow, F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
	RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt, Mouse0 = 323, Mouse1, Mouse2
}
