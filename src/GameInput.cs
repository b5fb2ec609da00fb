using UnityEngine;

/// <summary>
/// The game's input access, over UnityEngine.Input.
/// </summary>
public static class AstroInput
{
	public static Vector3 mousePosition
	{
		get { return Input.mousePosition; }
	}

	public static bool GetKeyDown(KeyCode key)
	{
		return Input.GetKeyDown(key);
	}

	public static bool GetKeyUp(KeyCode key)
	{
		return Input.GetKeyUp(key);
	}
}
