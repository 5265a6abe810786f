/*
 * Supplies the Canvas for a UI layer, either instantiated from a prefab or made by UnityUIHelper,
 * and decides its sorting order. CreateCanvas builds the canvas and caches it in a field, which
 * the Canvas property returns. SetSortingOrder applies the same ordering rule to any canvas passed
 * to it.
 */
using VeldaRia.Makinom.Components;
using UnityEngine;

namespace VeldaRia.Makinom.UI
{
	public class UnityUILayerSettings : BaseUILayerSettings
	{
		/// <summary>
		/// Set by the first CreateCanvas call that finds or makes a canvas. Later calls return it
		/// and ignore their name, parent and index.
		/// </summary>
		protected Canvas canvas;

		[EditorHelp("Canvas Prefab", "Select the UI prefab with a 'Canvas' component that will be used.\nMakinom will create a canvas based on the UI system settings if no prefab is selected.")]
		[EditorFoldout("Unity UI", "UI layer settings for Unity UI system.")]
		public AssetSource<GameObject> prefab = new AssetSource<GameObject>();

		[EditorHelp("Set Sorting Order", "Set the sorting order of the canvas.\nIf disabled, uses the sorting order of the provided canvas (prefab).\nIf no prefab is selected, the canvas created by Makinom will use the UI layer's index as sorting order.")]
		[EditorSeparator]
		public bool setSortingOrder = false;

		[EditorHelp("Sorting Order", "Define the sorting order of the canvas.")]
		[EditorIndent]
		[EditorEndFoldout]
		[EditorCondition("setSortingOrder", true)]
		[EditorEndCondition]
		public int sortingOrder = 0;

		/// <summary>
		/// With a prefab, the canvas keeps its own order unless setSortingOrder is on. Without a
		/// prefab, it gets sortingOrder when that is on, else index; e.g. index 3 with the option
		/// off gives 3.
		/// </summary>
		public virtual void SetSortingOrder(Canvas canvas, int index)
		{
			if (canvas != null)
			{
				if (prefab.StoredAsset != null)
				{
					if (setSortingOrder)
					{
						canvas.sortingOrder = sortingOrder;
					}
				}
				else
				{
					canvas.sortingOrder = setSortingOrder ? sortingOrder : index;
				}
			}
		}

		public virtual Canvas CreateCanvas(string name, Transform parent, int index)
		{
			if (canvas == null)
			{
				GameObject prefab = this.prefab;
				if (prefab != null)
				{
					GameObject go = UnityWrapper.Instantiate(prefab);
					go.name = name;
					// Passing false keeps the prefab's local position, rotation and scale under
					// the new parent.
					go.transform.SetParent(parent, false);
					canvas = go.GetComponentInChildren<Canvas>();
					if (canvas != null && this.setSortingOrder)
					{
						canvas.sortingOrder = sortingOrder;
					}
				}
				else
				{
					canvas = UnityUIHelper.CreateCanvas(name, parent, setSortingOrder ? sortingOrder : index);
				}
			}
			return canvas;
		}

		public Canvas Canvas
		{
			get
			{
				return canvas;
			}
		}
	}
}
