using UnityEngine;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// Selecting game objects with a 'Selectable Object' component by input keys, and the cursor
	/// shown on the selected object.
	/// </summary>
	public class ObjectSelectionSettings : BaseData
	{
		[EditorHelp("Only Visible", "Only objects that are visible can be selected.", "")]
		[EditorFoldout("Selection Keys", "Define the keys used to select objects.\nThe keys are only used while the player can be controlled.", "")]
		public bool onlyVisible = true;

		[EditorHelp("Nearest Key", "Select the input key used to select the nearest object.", "")]
		[EditorSeparator]
		public AssetSelection<InputKeyAsset> nearestKey = new AssetSelection<InputKeyAsset>();

		[EditorHelp("Left Key", "Select the input key used to select the next object to the left of the selected object.", "")]
		public AssetSelection<InputKeyAsset> leftKey = new AssetSelection<InputKeyAsset>();

		[EditorHelp("Right Key", "Select the input key used to select the next object to the right of the selected object.", "")]
		public AssetSelection<InputKeyAsset> rightKey = new AssetSelection<InputKeyAsset>();

		[EditorHelp("Clear Key", "Select the input key used to clear the selection.", "")]
		public AssetSelection<InputKeyAsset> clearKey = new AssetSelection<InputKeyAsset>();

		[EditorSeparator]
		[EditorTitleLabel("Selection Range")]
		[EditorEndFoldout]
		public RangeValue range = new RangeValue();

		[EditorHelp("Cursor Prefab", "Select the prefab used as cursor on the selected object.\nNo cursor is shown without a prefab.", "")]
		[EditorFoldout("Cursor Settings", "The cursor is placed on the selected object.", "")]
		public AssetSource<GameObject> cursorPrefab = new AssetSource<GameObject>();

		[EditorSeparator]
		[EditorTitleLabel("Cursor Mount")]
		[EditorEndFoldout]
		public MountSettings cursorMount = new MountSettings();

		public ObjectSelectionSettings()
		{
		}

		/// <summary>
		/// Changes the selection when one of the selection keys is pressed, with the player as the
		/// user; the first pressed key in the order nearest, left, right, clear is used.
		/// </summary>
		public void CheckKeys()
		{
			GameObject player = Maki.Game.Player.GameObject;
			int inputID = Maki.Control.InputID;
			InteractionHandler interactions = Maki.Game.Interactions;
			GameObject current = interactions.Selected != null ? interactions.Selected.gameObject : null;

			if(IsPressed(nearestKey, inputID))
			{
				interactions.Selected = interactions.GetNearestSelectable(player, range);
			}
			else if(IsPressed(leftKey, inputID))
			{
				interactions.Selected = interactions.GetLeftSelectable(player, current, range);
			}
			else if(IsPressed(rightKey, inputID))
			{
				interactions.Selected = interactions.GetRightSelectable(player, current, range);
			}
			else if(IsPressed(clearKey, inputID))
			{
				interactions.Selected = null;
			}
		}

		/// <summary>
		/// Creates an instance of the cursor prefab, or returns null without a prefab.
		/// </summary>
		public GameObject CreateCursor()
		{
			GameObject prefab = cursorPrefab;
			if(prefab != null)
			{
				return UnityWrapper.Instantiate(prefab);
			}
			return null;
		}

		private static bool IsPressed(AssetSelection<InputKeyAsset> key, int inputID)
		{
			return key != null && key.StoredAsset != null && InputKey.GetButton(key.StoredAsset, inputID);
		}
	}
}
