/*
 * Depth-sorts sprites. Each enabled SortedSprite registers with the manager. Every LateUpdate the
 * manager copies each pivot's position, sorts the list, and gives all of a sprite's renderers its
 * list index as sortingOrder, so later entries draw on top. Registered renderers are moved to the
 * Default sorting layer so their orders compare within one layer.
 */
using System.Collections.Generic;
using UnityEngine;

public class SortedSprite : MonoBehaviour
{
	public Transform _pivotTransform;
	public SpriteRenderer[] _spriteRenderers;
	[System.NonSerialized]
	public Vector3 _sortPos;
	[System.NonSerialized]
	public Transform _transform;

	private void Awake()
	{
		_transform = transform;

		if(_pivotTransform == null)
		{
			_pivotTransform = transform;
		}

		if(_spriteRenderers.Length == 0)
		{
			Debug.LogError("No sprite renderers set in SortedSprite.");
		}
		else
		{
			for(int i = 0; i < _spriteRenderers.Length; i++)
			{
				Check.Null(_spriteRenderers[i]);
			}
		}
	}

	private void OnEnable()
	{
		Singleton<SortedSpriteManager>.Instance.AddSprite(this);
	}

	private void OnDisable()
	{
		// The manager may already be gone when objects are disabled during teardown.
		if(Singleton<SortedSpriteManager>.Instance != null)
		{
			Singleton<SortedSpriteManager>.Instance.RemoveSprite(this);
		}
	}
}

public class SortedSpriteManager : Singleton<SortedSpriteManager>
{
	private List<SortedSprite> _sprites = new List<SortedSprite>();
		
	public void AddSprite(SortedSprite sprite)
	{
		_sprites.Add(sprite);

		for(int i = 0; i < sprite._spriteRenderers.Length; i++)
		{
			sprite._spriteRenderers[i].sortingLayerName = "Default";
		}
	}

	public void RemoveSprite(SortedSprite sprite)
	{
		_sprites.Remove(sprite);
	}

	private void LateUpdate()
	{
		// update sortPos
		foreach(SortedSprite sprite in _sprites)
		{
			sprite._sortPos = sprite._pivotTransform.position;
		}

		// sort
		_sprites.Sort((s0, s1) =>
		{
			if(s0._sortPos.z > s1._sortPos.z)
			{
				return 1;
			}
			else if(s0._sortPos.z < s1._sortPos.z)
			{
				return -1;
			}
			else
			{
				if(s0._sortPos.y < s1._sortPos.y)
				{
					return 1;
				}
				else if(s0._sortPos.y > s1._sortPos.y)
				{
					return -1;
				}
				else
				{
					return 0;
				}
			}
		});

		// update order
		for(int i = 0; i < _sprites.Count; i++)
		{
			SortedSprite sprite = _sprites[i];

			for(int j = 0; j < sprite._spriteRenderers.Length; j++)
			{
				// All renderers of one sprite share a single order value.
				sprite._spriteRenderers[j].sortingOrder = i;
			}
		}
	}
}
