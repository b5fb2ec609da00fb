/*
 * At start, gives the attached UISprite a randomly chosen sprite name and leaves exactly one
 * randomly chosen object from the list active.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class RandomSprites : MonoBehaviour
{
	[SerializeField] private List<string> _spriteNames;
	[SerializeField] private List<GameObject> _sprites;

	private void Start()
	{
		UISprite spr = GetComponent<UISprite>();
		if (spr != null)
		{
			// The integer Random.Range excludes its upper bound, so any index from 0 to Count - 1
			// can be picked.
			spr.spriteName = _spriteNames[UnityEngine.Random.Range(0, _spriteNames.Count)];
			spr.MakePixelPerfect();
		}
		
		if (_sprites != null)
		{
			int ind = UnityEngine.Random.Range(0, _sprites.Count);
			for (int i = 0; i < _sprites.Count; i++)
			{
				// Every other object is deactivated; an empty list leaves nothing to change.
				_sprites[i].SetActive(i == ind);
			}
		}
	}
}
