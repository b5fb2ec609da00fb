/*
 * Enlarges a sprite by _scale when the resource quality index is 0, and repeats this whenever the
 * sprite name changes.
 */
using UnityEngine;

public class ScaleOnLowQuality : MonoBehaviour
{
	private string _currSpriteName = string.Empty;
	[SerializeField] private float _scale = 2f;
	[SerializeField] private UISprite _sprite;
	
	private Transform _cachedTransform;
	private int _quality;

	private void Start()
	{
		if (_sprite == null)
		{
			_sprite = GetComponent<UISprite>();

			if (_sprite == null)
			{
				return;
			}
		}

		// At any other quality _cachedTransform stays null, so every later OnSpriteChanged returns
		// early.
		_quality = QualityResourcesController.GetCurrResourceQualityInd();

		if (_quality != 0)
		{
			return;
		}

		_cachedTransform = _sprite.transform;
		OnSpriteChanged();
	}

	private void OnEnable()
	{
		// OnEnable runs before Start, so on the first enable the transform is not cached yet and
		// this call does nothing.
		OnSpriteChanged();
	}

	private void Update()
	{
		if (_sprite != null && _sprite.spriteName != _currSpriteName)
		{
			OnSpriteChanged();
		}
	}

	private void OnSpriteChanged()
	{
		if (_quality != 0 || _cachedTransform == null)
		{
			return;
		}

		// The scale is applied on top of the pixel-perfect size, and the name is stored so Update
		// reacts only to the next change.
		_sprite.MakePixelPerfect();
		_currSpriteName = _sprite.spriteName;
		_cachedTransform.localScale *= _scale;
	}
}
