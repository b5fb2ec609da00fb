using UnityEngine;

/// <summary>
/// The waiting indicator. Show and Hide are remembered, so an indicator that wakes later takes the
/// last requested state; with no indicator they change nothing else.
/// </summary>
public class WaitingTimerPopup : MonoBehaviour
{
	private static WaitingTimerPopup _instance;
	private static bool _shown;

	public static void Show()
	{
		SetShown(true);
	}

	public static void Hide()
	{
		SetShown(false);
	}

	private static void SetShown(bool shown)
	{
		_shown = shown;
		if (_instance != null) _instance.gameObject.SetActive(shown);
	}

	private void Awake()
	{
		_instance = this;
		gameObject.SetActive(_shown);
	}
}
