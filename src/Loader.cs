using UnityEngine;

public static class Loader
{
	/// <summary>
	/// Loads the level directly, with no loading screen.
	/// </summary>
	public static void SetLoadLevelNoLoader(string level)
	{
		Application.LoadLevel(level);
	}
}
