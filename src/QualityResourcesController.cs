using UnityEngine;

/// <summary>
/// The resource quality chosen by the player, kept in PlayerPrefs.
/// </summary>
public static class QualityResourcesController
{
	private const string QualityPrefsKey = "ResourceQuality";
	private const int DefaultQualityInd = 2;

	/// <summary>
	/// Folders under Resources, by quality index.
	/// </summary>
	private static readonly string[] QualityFolders = { "Low", "Medium", "High" };

	/// <summary>
	/// 0 is low, 1 medium, 2 high quality.
	/// </summary>
	public static int GetCurrResourceQualityInd()
	{
		int ind = PlayerPrefs.GetInt(QualityPrefsKey, DefaultQualityInd);
		return Mathf.Clamp(ind, 0, QualityFolders.Length - 1);
	}

	public static string GetCurrResourceQuality()
	{
		return QualityFolders[GetCurrResourceQualityInd()];
	}
}
