/*
 * Creates a UI background by instantiating the prefab under the Canvas that the handler gives for
 * the settings' layer, then attaching a UIBackgroundComponent to run it.
 */
using VeldaRia.Makinom.Components;
using UnityEngine;

namespace VeldaRia.Makinom.UI
{
	public class UnityUIBackgroundSettings : BaseUIBackgroundSettings
	{
		[EditorHelp("Prefab", "Select the prefab that will be used.\nIf a 'UI Background' component is attached to the prefab, it'll use the open/close behaviours when showing and removing the prefab.\nOtherwise, removing the prefab will destroy it immediately.")]
		public AssetSource<GameObject> prefab = new AssetSource<GameObject>();

		/// <summary>
		/// Returns null if no prefab is set, the layer has no canvas, or instantiation fails. A
		/// UIBackgroundComponent anywhere in the instance's children is reused; otherwise one is
		/// added to the instance root. SetRoot is given the whole instance even when the component
		/// sits on a child.
		/// </summary>
		public override IUIBackground Create(UIBackgroundSettings settings)
		{
			GameObject prefab = this.prefab;
			if (prefab != null)
			{
				Canvas canvas = UnityUISystem.Handler.GetCanvas(settings.layer.StoredAsset);
				if (canvas != null)
				{
					GameObject created = UnityWrapper.Instantiate(prefab, canvas.transform);
					if (created != null)
					{
						UIBackgroundComponent bg = created.GetComponentInChildren<UIBackgroundComponent>();
						if (bg == null)
						{
							bg = created.AddComponent<UIBackgroundComponent>();
						}
						if (bg != null)
						{
							bg.Init(settings);
							bg.SetRoot(created);
						}
						return bg;
					}
				}
			}
			return null;
		}
	}
}
