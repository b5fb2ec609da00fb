/*
 * Opens the App Store page for a stored app id through a plain lazily built singleton, choosing
 * the link format by the iOS major version.
 */
using UnityEngine;

public class RateGameController {
	
	
	#region Singelton
	private static RateGameController _instance = null;
	public static RateGameController Instance {
		get {
			if(_instance == null) {
				_instance = new RateGameController();
			}
			return _instance;
		}
	}
	#endregion

	#region Definition constants
	private const string iOS7AppStoreURLFormat = "itms-apps://itunes.apple.com/app/id{0}";
	// Use for iOS 6 and below.
	private const string iOSAppStoreURLFormat = "itms-apps://itunes.apple.com/WebObjects/MZStore.woa/wa/viewContentsUserReviews?type=Purple+Software&id={0}";
	#endregion
	
	/// <summary>
	/// Id from the latest GoToAppStore call, formatted into the link.
	/// </summary>
	private long _savedId;

	private RateGameController() {
	}

	/// <summary>
	/// Reads the major number, so "10.3" gives 10, and -1 is never returned: a failed parse
	/// leaves 0.
	/// </summary>
	private static float iOSVersion {
		get {
			float ver = -1f;
			// When the prefix is absent and the parse fails, the resulting 0 selects the older
			// link format.
			string versionStr = SystemInfo.operatingSystem.Replace("iPhone OS ", string.Empty);
			float.TryParse(versionStr.Split('.')[0], out ver);
			
			return ver;
		}
	}
	
	public void GoToAppStore(long savedId) {
		_savedId = savedId;
		OnOpenMarket();
	}

	private void OnOpenMarket() {
		// Example: iPhone OS 8.1 gives 8 and the newer format; 6.1.3 gives 6 and the review-page
		// format.
		string urlFormat = iOSVersion >= 7 ? iOS7AppStoreURLFormat : iOSAppStoreURLFormat;
		Application.OpenURL(string.Format(urlFormat, _savedId));
	}
}
