/*
 * Builds and recycles a list of spawned prefab instances, each with a HUDContentProviderComponent
 * given one content item, plus optional separators between items. CreatePrefab works per index. It
 * reuses the instance at that index when it came from the same prefab, otherwise moves a later
 * instance from that prefab into place, and only instantiates when neither exists. DisablePrefabs
 * hides every item from a given index on, together with the separators before them, and keeps them
 * for reuse.
 */
using System.Collections.Generic;
using UnityEngine;

namespace VeldaRia.Makinom.Components
{
	/// <summary>
	/// Settings of the <see cref="BaseHUDListContentComponent{T}"/> component.
	/// </summary>
	public class HUDListContentComponentSettings<T> : BaseData where T : new()
	{
		[EditorHelp("Spawn Parent", "Select the game object that prefabs will be parented to.\nIf left empty, this game object will be used.")]
		[EditorInfo(allowSceneObjects = true)]
		public RectTransform parent;
		
		[EditorHelp("Prefab", "Select the prefab used to create new list items.\nRequires a 'HUD Content Provider' component on the prefab's root.")]
		[EditorSeparator()]
		public GameObject prefab;

		[EditorHelp("Separator Prefab", 
					"Select the prefab used as separator between two listed elements.\n" +
					"This prefab will only be spawned between two elements of the list, i.e. not before the first or after the last element.\n" +
					"Leave empty to not use a separator.")]
		[EditorSeparator()]
		public GameObject separatorPrefab;
		
		[EditorHelp("Force Prefab", "Force using the defined prefab, ignoring a prefab provided by the displayed content.")]
		public bool forcePrefab = false;

		[EditorSeparator()]
		public T setting = new T();
	}
	
	/// <summary>
	/// Base list component that can be used to create lists of <see cref="UnityEngine.UI"/> arrangements.
	/// </summary>
	public abstract class BaseHUDListContentComponent<T> : HUDContentComponent<HUDListContentComponentSettings<T>> where T : new()
	{
		/// <summary>
		/// Each pair keeps the source prefab, which CreatePrefab compares to decide whether an
		/// instance can be reused.
		/// </summary>
		protected List<KeyValuePair<GameObject, HUDContentProviderComponent>> spawnedPrefabs = new List<KeyValuePair<GameObject, HUDContentProviderComponent>>();
		/// <summary>
		/// Separator i is meant to sit between item i and item i+1.
		/// </summary>
		protected List<GameObject> spawnedSeparators = new List<GameObject>();

		protected override void Start()
		{
			if(contentProvider != null)
			{
				base.Start();
			}
			else
			{
				enabled = false;
			}
		}

		protected virtual HUDContentProviderComponent CreatePrefab(int index, GameObject prefab, object content)
		{
			GameObject contentPrefab = prefab;
			// The content's own prefab wins unless it is null, or forcePrefab is set and a prefab
			// is configured.
			if(prefab == null || (settings.forcePrefab && settings.prefab != null)) contentPrefab = settings.prefab;
			
			if(contentPrefab != null)
			{
				// For an index past the end, reuse is skipped and a new instance is appended.
				if(index >= 0 && index < spawnedPrefabs.Count)
				{
					// Reuse prefab if its the same
					if(spawnedPrefabs[index].Key == contentPrefab)
					{
						spawnedPrefabs[index].Value.ForceUserUpdate(content);
						spawnedPrefabs[index].Value.gameObject.SetActive(true);

						// Separator
						CreateSeparator(index, spawnedPrefabs[index].Value.gameObject);
		
						return spawnedPrefabs[index].Value;
					}
					
					// Different -> swap with next in list
					for(int i = index+1; i < spawnedPrefabs.Count; i++)
					{
						if(spawnedPrefabs[i].Key == contentPrefab)
						{
							var prefabPair = spawnedPrefabs[i];
			
							spawnedPrefabs.RemoveAt(i);
							// RemoveAt only affects later entries, so the current occupant at
							// index is still there; the moved object takes its sibling index and
							// pushes it one place down.
							prefabPair.Value.transform.SetSiblingIndex(spawnedPrefabs[index].Value.transform.GetSiblingIndex());
			
							spawnedPrefabs.Insert(index, prefabPair);
			
							prefabPair.Value.ForceUserUpdate(content);
							prefabPair.Value.gameObject.SetActive(true);

							// Separator
							CreateSeparator(index, prefabPair.Value.gameObject);
			
							return prefabPair.Value;
						}
					}
				}

				// Create prefab object
				var spawnedGO = UnityWrapper.Instantiate(contentPrefab, settings.parent != null ? settings.parent : transform);
				var spawnedPrefab = spawnedGO.GetComponent<HUDContentProviderComponent>();
				if(spawnedPrefab != null)
				{
					spawnedPrefab.ForceUserUpdate(content);

					// Inside the list the new instance is inserted before the current occupant,
					// both in the list and among the siblings; otherwise it is appended.
					if(index < spawnedPrefabs.Count)
					{
						 spawnedGO.transform.SetSiblingIndex(spawnedPrefabs[index].Value.transform.GetSiblingIndex());
						 spawnedPrefabs.Insert(index, new KeyValuePair<GameObject, HUDContentProviderComponent>(contentPrefab, spawnedPrefab));
					}
					else
					{
						spawnedPrefabs.Add(new KeyValuePair<GameObject, HUDContentProviderComponent>(contentPrefab, spawnedPrefab));
					}

					// Separator
					CreateSeparator(index, spawnedGO);
			
					return spawnedPrefab;
				}
				else
				{
					// Instances without a provider component can't receive content, so they are
					// destroyed and null is returned.
					Object.Destroy(spawnedGO);
				}
			}
			return null;
		}
		
		protected virtual void CreateSeparator(int index, GameObject spawnedPrefab)
		{
			// The first item has no separator; item index pairs with separator index-1, so item 2
			// uses separator 1.
			if(index > 0 && settings.separatorPrefab != null)
			{
				int separatorId = index - 1;
				if(separatorId < spawnedSeparators.Count)
				{
					if(spawnedSeparators[separatorId].transform.GetSiblingIndex() != (spawnedPrefab.transform.GetSiblingIndex() - 1))
					{
						spawnedSeparators[separatorId].transform.SetSiblingIndex(spawnedPrefab.transform.GetSiblingIndex());
					}
					spawnedSeparators[separatorId].SetActive(true);
				}
				else
				{
					// Create separator object
					var spawnedSeparatorGO = UnityWrapper.Instantiate(settings.separatorPrefab, settings.parent != null ? settings.parent : transform);
					if(spawnedSeparatorGO != null)
					{
						// A fresh separator is put at the item's sibling index, which pushes the
						// item down so the separator comes right before it.
						spawnedSeparatorGO.transform.SetSiblingIndex(spawnedPrefab.transform.GetSiblingIndex());
						spawnedSeparators.Add(spawnedSeparatorGO);
					}
				}
			}
		}

		protected virtual void DisablePrefabs(int startIndex)
		{
			if(startIndex >= 0 && startIndex < spawnedPrefabs.Count)
			{
				for(int i = startIndex; i < spawnedPrefabs.Count; i++)
				{
					// The user is cleared so hidden instances drop their content while staying
					// available for reuse.
					spawnedPrefabs[i].Value.User = null;
					spawnedPrefabs[i].Value.gameObject.SetActive(false);
				}

				// Starts one separator earlier because that separator precedes the first hidden
				// item. For example, startIndex 3 hides items from 3 and separators from 2.
				for(int i = (startIndex > 0 ? (startIndex - 1) : 0); i < spawnedSeparators.Count; i++)
				{
					spawnedSeparators[i].SetActive(false);
				}
			}
		}
	}
}
