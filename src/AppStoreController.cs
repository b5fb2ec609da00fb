/*
 * Keeps a single shared instance carrying an iTunes app id; a copy woken later destroys its own
 * game object.
 */
using UnityEngine;

public class AppStoreController : MonoBehaviour 
{
	public  static AppStoreController Instance { get; private set; }
	public string iTunesAppId = "YOUR_ITUNES_APP_ID";
	
	#region Unity
	
	private void Awake() {
		if(Instance != null) {
			Destroy(this.gameObject);
			return;
		}
		
		Instance = this;
	}
	
	#endregion
}
