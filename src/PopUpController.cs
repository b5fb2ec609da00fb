using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Opens the scene's popups one at a time, and shows alerts.
/// </summary>
public class PopUpController : MonoSingleton<PopUpController>
{
	[SerializeField] private List<GameObject> _popups = new List<GameObject>();
	[SerializeField] private GameObject _alertPopup;
	[SerializeField] private UILabel _alertLabel;

	private GameObject _openPopup;

	/// <summary>
	/// Opens the popup that holds a T (on it or under it), closing the open one; gives that T, or
	/// null when no popup holds one.
	/// </summary>
	public T showPopup<T>() where T : Component
	{
		foreach (GameObject popup in _popups)
		{
			T component = popup != null ? Find<T>(popup.transform) : null;
			if (component == null) continue;
			if (_openPopup != popup) closePopup();
			_openPopup = popup;
			popup.SetActive(true);
			return component;
		}
		Debug.LogWarning("PopUpController: no popup holds a " + typeof(T).Name);
		return null;
	}

	public void closePopup()
	{
		GameObjectUtils.setActive(_openPopup, false);
		_openPopup = null;
	}

	/// <summary>
	/// Shows the alert popup with the key's localized text, and logs it.
	/// </summary>
	public void showAlertWithMessageKey(string key)
	{
		string message = AstroLordsLocalization.getValue(key);
		Debug.Log("Alert: " + message);
		if (_alertLabel != null) _alertLabel.text = message;
		GameObjectUtils.setActive(_alertPopup, true);
	}

	private static T Find<T>(Transform root) where T : Component
	{
		T component = root.GetComponent<T>();
		foreach (Transform child in root)
		{
			if (component != null) break;
			component = Find<T>(child);
		}
		return component;
	}
}
