using UnityEngine;

public static class GameObjectUtils
{
	/// <summary>
	/// Shows or hides the object; does nothing for a missing one.
	/// </summary>
	public static void setActive(GameObject go, bool active)
	{
		if (go != null) go.SetActive(active);
	}
}
