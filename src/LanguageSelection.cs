/*
 * Fills the attached popup list with the names of the Localization language assets, and changes
 * the current language when the player picks one.
 */
using UnityEngine;

/// <summary>
/// Language selection screen sample.
/// </summary>

[RequireComponent(typeof(UIPopupList))]
[AddComponentMenu("NGUI/Interaction/Language Selection")]
public class LanguageSelection : MonoBehaviour
{
	UIPopupList mList;

	void Start ()
	{
		mList = GetComponent<UIPopupList>();
		UpdateList();

		// The callback is wired after the list is filled.
		mList.eventReceiver = gameObject;
		mList.functionName = "OnLanguageSelection";
	}

	void UpdateList ()
	{
		// In case LanguageSelection gets added to the main menu
		if (Localization.instance != null && Localization.instance._languages != null)
		{
			// Clearing first means repeated fills don't duplicate entries.
			mList.items.Clear();

			for (int i = 0, imax = Localization.instance._languages.Length; i < imax; ++i)
			{
				TextAsset asset = Localization.instance._languages[i];
				// Null language slots are skipped.
				if (asset != null) mList.items.Add(asset.name);
			}
			mList.selection = Localization.instance.currentLanguage;
		}
	}

	void OnLanguageSelection (string language)
	{
		if (Localization.instance != null)
			Localization.instance.currentLanguage = language;
	}
}
