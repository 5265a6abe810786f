/*
 * Builds the Unity UI side of a flying text: a prefab is instantiated under a canvas, and its
 * UIFlyingTextComponent is initialised with the flying text.
 */
using VeldaRia.Makinom.Components;
using UnityEngine;
using UnityEngine.UI;

namespace VeldaRia.Makinom.UI
{
	public class UnityUIFlyingTextSettings : BaseUIFlyingTextSettings
	{
		[EditorHelp("UI Prefab", "Select the UI prefab with the 'UI Flying Text' component that will be used.")]
		public AssetSource<GameObject> prefab = new AssetSource<GameObject>();

		public override IUIFlyingText CreateUI(FlyingText flyingText)
		{
			UIFlyingTextComponent ui = null;
			GameObject prefab = this.prefab;
			if (prefab != null)
			{
				// A Canvas inside the flying text's own created object is preferred. The handler's
				// FlyingTextCanvas is used only when no such Canvas exists.
				Canvas canvas = null;
				if (flyingText.CreatedObject != null)
				{
					canvas = flyingText.CreatedObject.GetComponentInChildren<Canvas>();
				}
				if (canvas == null)
				{
					canvas = UnityUISystem.Handler.FlyingTextCanvas;
				}
				if (canvas != null)
				{
					GameObject created = UnityWrapper.Instantiate(prefab, canvas.transform);
					if (created != null)
					{
						ui = created.GetComponentInChildren<UIFlyingTextComponent>();
						if (ui != null)
						{
							ui.Init(flyingText, canvas);
						}
						else
						{
							// An instance without a UIFlyingTextComponent is destroyed again and
							// null is returned, so nothing is left under the canvas.
							UnityWrapper.Destroy(created);
						}
					}
				}
			}
			return ui;
		}
	}
}
