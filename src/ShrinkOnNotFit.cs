/*
 * Each frame, turns on the label's shrink-to-fit when its text is longer than MaxChars characters;
 * otherwise turns it off and puts back the scale recorded in Awake.
 */
using UnityEngine;

public class ShrinkOnNotFit : MonoBehaviour
{
	private Vector3 _originScale;
	public int MaxChars;
	[SerializeField] private UILabel _label;

	private void Awake()
	{
		if (_label == null)
		{
			_label = GetComponent<UILabel>();
		}
		
		if(_label != null)
		{
			_originScale = _label.transform.localScale;
		}
	}
	
	private void Update()
	{
		if (_label.text.Length > MaxChars)
		{
			_label.shrinkToFit = true;
		}
		else
		{
			_label.shrinkToFit = false;
			// Restoring the scale undoes any shrinking applied while the text was long.
			_label.transform.localScale = _originScale;
		}
	}
}
