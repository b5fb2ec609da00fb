using System;
using UnityEngine;

/// <summary>
/// This script can be used on any object that contains a collider.
/// </summary>

[AddComponentMenu("NGUI/Interaction/Button")]
public class UIButton : UIButtonColor
{
	/*
	 * Extra tweaking because these buttons will have three states: 
	 *		Normal, Disabled and Pressed
	 * With these modifications on-hover will not have any effect, unless the button is pressed
	 * Support for Disabled state
	 */

	public Color disabledColor = Color.grey;

	/// <summary>
	/// A disabled button skips the base enable logic and snaps straight to disabledColor with no
	/// tween.
	/// </summary>
	protected override void OnEnable()
	{
		if (isEnabled)
			base.OnEnable();
		else
			UpdateColor(false, true); //Forced update of color
	}

	/// <summary>
	/// Hover and press are ignored while the button is disabled.
	/// </summary>
	public override void OnHover (bool isOver)
	{
		if (isEnabled)
			base.OnHover(isOver);
	}
	
	public override void OnPress (bool isPressed)
	{
		if (isEnabled)
			base.OnPress(isPressed);
	}

	/// <summary>
	/// Whether the button is currently active.
	/// </summary>

	public bool isEnabled
	{
		//Based on isActive from UniformUiButton
		//From http://wiki.unity3d.com/index.php?title=UniformUiButton

		get
		{
			// The collider's enabled flag is the disabled state. Without a collider the button
			// always reports disabled, and setting isEnabled does nothing.
			Collider col = collider;
			return col && col.enabled;
		}
		set
		{
			Collider col = collider;

			if (!col) return;

			// The color changes only on an actual state change.
			if (col.enabled != value)
			{
				col.enabled = value;
				UpdateColor(value, false);
			}
		}
	}

	public void UpdateColor(bool shouldBeEnabled, bool immediate)
	{
		if (tweenTarget)
		{
			// Init runs here if Start has not run yet, so defaultColor is captured before it is
			// used.
			if (!mStarted)
			{
				mStarted = true;
				Init();
			}

			if (!shouldBeEnabled && name.Contains("WTF"))
			{
				Debug.Log("hi");
			}

			Color c = shouldBeEnabled ? defaultColor : disabledColor;		
			TweenColor tc = TweenColor.Begin(tweenTarget, 0.15f, c);
			// When immediate is set, the tween is stopped and its color is forced to the target in
			// the same frame.
			if (immediate)
			{
				tc.color = c;
				tc.enabled = false;
			}
		}
	}
}
