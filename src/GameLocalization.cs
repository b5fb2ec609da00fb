/// <summary>
/// The game's text lookup, over NGUI's Localization.
/// </summary>
public static class AstroLordsLocalization
{
	/// <summary>
	/// The text for the key in the current language; the key itself when there is none.
	/// </summary>
	public static string getValue(string key)
	{
		Localization localization = Localization.instance;
		if (localization == null) return key;
		string value = localization.Get(key);
		return string.IsNullOrEmpty(value) ? key : value;
	}
}
