using UnityEngine;

/// <summary>
/// Attaching this script to a button makes it respond to specified key bindings.
/// </summary>

[AddComponentMenu("Game/UI/Button Key Binding")]
public class UIButtonKeyBinding : MonoBehaviour
{
	public KeyCode keyCode = KeyCode.None;
	
	void Update ()
	{
		// Keys are ignored while a text input has focus.
		if (!UICamera.inputHasFocus)
		{
			if (keyCode == KeyCode.None) return;
		
			if (AstroInput.GetKeyDown(keyCode)) SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
			// A key release sends OnPress(false) and then OnClick, in the same order as a mouse
			// click. Receivers are optional.
			if (AstroInput.GetKeyUp(keyCode))
			{
				SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
				SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
