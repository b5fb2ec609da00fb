/*
 * Shows its _tooltipText in the shared tooltip when OnTooltip is called with true, and hides the
 * tooltip when it is called with false.
 */
using UnityEngine;

public class UITooltipTarget : MonoBehaviour
{
    [SerializeField] private string _tooltipText = string.Empty;

	private void OnTooltip(bool show)
	{
		if (show)
		{
            MonoSingleton<UITooltiper>.Instance.Show(_tooltipText);
		}
		else
		{
            MonoSingleton<UITooltiper>.Instance.Hide();
		}
	}
}
