/*
 * Two schematic nodes work on a HUD fetched through Maki.UI.GetHUD. One sets the HUD's called
 * state and can change its user objects. The other tests whether selected game objects are among
 * the HUD's users and branches on the result. Both read objects through a SchematicObjectSelection
 * and hand the GameObject list to Maki.Pooling.GameObjectLists once nothing reads it any more.
 * Each path through either Execute ends in exactly one NodeFinished call, so the schematic moves
 * on even when the HUD is missing.
 */
using UnityEngine;
using VeldaRia.Makinom.UI;
using System.Collections.Generic;

namespace VeldaRia.Makinom.Schematics.Nodes
{
	/// <summary>
	/// Call HUD node.
	/// </summary>
	[EditorHelp("Call HUD", "Calls (shows) or closes a HUD.\nA HUD can only be opened once at a time.\nIf an already shown HUD is called, it's users will be updated according to this node's settings (if the HUD supports users).", "")]
	[NodeInfo("UI/HUD")]
	public class CallHUDNode : BaseSchematicNode
	{
		[EditorHelp("HUD", "Select the HUD that will be used.", "")]
		public AssetSelection<HUDAsset> hud = new AssetSelection<HUDAsset>();

		[EditorHelp("Close", "Close the HUD.\nIf disabled, the HUD will be opened.", "")]
		public bool close = false;

		[EditorHelp("Change Users", "Change the HUD user objects.", "")]
		[EditorTitleLabel("HUD User Object")]
		[EditorSeparator]
		[EditorCondition("close", false)]
		public bool changeUsers = true;
		/// <summary>
		/// Clear is the default; with Clear no objects are gathered and ChangeUsers receives an
		/// empty list.
		/// </summary>
		[EditorHelp("Change Type", "Select how the HUD's user objects will be changed:\n- Add: Objects will be added to the HUD's users.\n- Remove: Objects will be removed from the HUD's users.\n- Set: All HUD users will be removed before adding new objects.\n- Clear: All HUD users will be removed, restoring the user settings of the HUD.", "")]
		[EditorCondition("changeUsers", true)]
		public ListChangeType changeType = ListChangeType.Clear;
		/// <summary>
		/// Execute reads this selection only when changeType is not Clear.
		/// </summary>
		[EditorCondition("changeType", ListChangeType.Clear)]
		[EditorElseCondition]
		[EditorEndCondition(3)]
		[EditorAutoInit]
		public SchematicObjectSelection usedObject;


		/// <summary>
		/// Execute the node.
		/// </summary>
		/// <param name="schematic">Schematic.</param>
		public override void Execute(Schematic schematic)
		{
			// When there is no HUD instance, the HUD and its users are left unchanged, and the
			// node still continues with next.
			HUDInstance hudInstance = Maki.UI.GetHUD((HUDAsset)hud);
			if (hudInstance != null) {
				if (close) {
					hudInstance.IsCalled = false;
				} else {
					hudInstance.IsCalled = true;
					if (changeUsers) {
						List<object> list = new List<object>();
						// For Clear the list stays empty, so no objects are fetched at all.
						if (ListChangeType.Clear != changeType) {
							List<GameObject> objectList = usedObject.GetObjects(schematic);
							// The objects are copied into list before objectList goes to the pool,
							// so the pooled list is not read again.
							list.AddRange(objectList);
							Maki.Pooling.GameObjectLists.Add(objectList);
						}
						hudInstance.ChangeUsers(list, changeType);
					}
				}
			}
			schematic.NodeFinished(next);
		}

		/// <summary>
		/// Gets the node detail.
		/// </summary>
		/// <returns>The node detail.</returns>
		public override string GetNodeDetails()
		{
			// For example, an open with Add gives "Open <hud>, Add <objects>", while an open with
			// Clear gives "Open <hud>, Clear Users".
			return close ? "Close " + hud.ToString() : "Open " + hud.ToString() + (changeUsers ? (ListChangeType.Clear == changeType ? ", Clear Users" : ", " + changeType.ToString() + " " + usedObject.ToString()) : "");
		}

		/// <summary>
		/// Gets the editor color.
		/// </summary>
		/// <value>The editor color.</value>
		public override Color EditorColor { get { return Maki.EditorSettings.uiNodeColor; } }
	}

	/// <summary>
	/// Is HUD user node.
	/// </summary>
	[EditorHelp("Is HUD User", "Checks if a game object is used as a HUD's user.\nIf the check is valid, 'Success'is executed, otherwise 'Failed'.", "")]
	[NodeInfo("UI/HUD", "Check/UI")]
	public class IsHUDUserNode : BaseSchematicCheckNode
	{
		[EditorHelp("HUD", "Select the HUD that will be checked.", "")]
		public AssetSelection<HUDAsset> hud = new AssetSelection<HUDAsset>();

		/// <summary>
		/// Passed on to Check, where it decides between an all-of and an any-of test.
		/// </summary>
		[EditorHelp("Needed", "Either all or only one of the objects must be the HUD's user.", "")]
		[EditorTitleLabel("HUD User Object")]
		[EditorSeparator]
		public Needed needed = Needed.All;
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();


		/// <summary>
		/// Execute the node.
		/// </summary>
		/// <param name="schematic">Schematic.</param>
		public override void Execute(Schematic schematic)
		{
			HUDAsset hudAsset = (HUDAsset)hud;
			// Without an asset or a live instance, no objects are fetched and the node takes the
			// failed output.
			if (hudAsset != null && hudAsset.Settings.HasInstance) {
				List<GameObject> list = usedObject.GetObjects(schematic);
				// The list goes to the pool in both branches, only after Check has finished
				// reading it.
				if (Check(list, hudAsset)) {
					Maki.Pooling.GameObjectLists.Add(list);
					schematic.NodeFinished(next);
				} else {
					Maki.Pooling.GameObjectLists.Add(list);
					schematic.NodeFinished(nextFail);
				}
			} else {
				schematic.NodeFinished(nextFail);
			}
		}

		/// <summary>
		/// With All, the first null or non-user entry returns false and an empty list returns true;
		/// with One, the first user returns true and no user gives false. For example, [user,
		/// non-user] gives false for All but true for One. A null instance gives false for both.
		/// </summary>
		bool Check(List<GameObject> list, HUDAsset asset)
		{
			HUDInstance hudInstance = Maki.UI.GetHUD(asset);
			if (hudInstance != null) {
				for (int i = 0; i < list.Count; i ++) {
					if (list[i] != null && hudInstance.IsUser(list[i])) {
						if (Needed.One == needed) {
							return true;
						}
					} else if (needed == Needed.All) {
						return false;
					}
				}
				if (needed == Needed.All) {
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Gets the node detail.
		/// </summary>
		/// <returns>The node detail.</returns>
		public override string GetNodeDetails()
		{
			return hud.ToString() + ": " + usedObject.ToString();
		}

		/// <summary>
		/// Gets the editor color.
		/// </summary>
		/// <value>The editor color.</value>
		public override Color EditorColor { get { return Maki.EditorSettings.uiNodeColor; } }
	}
}
