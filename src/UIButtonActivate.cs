using UnityEngine;

/// <summary>
/// Activate or hide the specified game object with a button.
/// </summary>

[AddComponentMenu("NGUI/Interaction/Button Activate")]
public class UIButtonActivate : MonoBehaviour
{
	public GameObject target;
	public bool state = true;
	 
	/// <summary>
	/// A true state shows the target and a false state hides it. A click with no target does
	/// nothing.
	/// </summary>
	void OnClick ()
	{
		if (target != null)
			NGUITools.SetActive(target, state);
	}
}
