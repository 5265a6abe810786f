/*
 * Sets or tests the trigger flag on colliders taken from the schematic's selected game objects, in
 * 2D or 3D. Both nodes fetch a pooled object list with GetObjects. When the scope is a single one,
 * they take at most one collider per object with GetSingle; otherwise they take every collider in
 * scope with GetAll. Only enabled colliders are changed or counted. The list is handed back to
 * Maki.Pooling.GameObjectLists on every exit path, and only then does the schematic move on to the
 * next node.
 */
using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
	[EditorHelp ("Collider Change Trigger", "Changes if a collider's is a trigger or not.", "")]
	[NodeInfo ("Game Object/Collider")]
	public class ColliderChangeTriggerNode : BaseSchematicNode
	{
		/// <summary>
		/// Chooses between the Collider2D and the Collider branch in Execute; the two branches do
		/// the same work on the two physics types.
		/// </summary>
		[EditorHelp ("Use 2D", "The collider is a 2D collider.\nIf disabled, a 3D collider will be checked.", "")]
		[EditorTitleLabel ("Collider Object")]
		public bool is2D = false;
		/// <summary>
		/// Resolved with GetObjects on each Execute; the returned list comes from a pool and is
		/// given back at the end of Execute.
		/// </summary>
		public SchematicObjectSelection usedObject = new SchematicObjectSelection ();
		/// <summary>
		/// ComponentHelper.IsSingleScope splits these values into the single kinds, which look up
		/// one collider per object, and the All kinds, which look up an array.
		/// </summary>
		[EditorHelp ("Scope", "Select the scope of colliders that will be used:" +
			"\n- Single: A single collider attached to the game object." +
			"\n- In Children: A single collider attached to the game object or any child object." +
			"\n- In Parent: A single collider attached to the game object or any parent object." +
			"\n- From Root: A single collider attached to the game object's root or any child object (from the root)." +
			"\n- All: All colliders attached to the game object." +
			"\n- All In Children: All colliders attached to the game object and child objects." +
			"\n- All In Parent: All colliders attached to the game object and parent objects." +
			"\n- All From Root: All colliders attached to the game object's root and child objects (from the root).", "")]
		public ComponentScope scope = ComponentScope.Single;
		/// <summary>
		/// The bool that every affected collider's isTrigger is set to.
		/// </summary>
		[EditorSeparator]
		[EditorTitleLabel ("Is Trigger")]
		public BoolValue<SchematicObjectSelection> isTrigger = new BoolValue<SchematicObjectSelection> ();

		public override void Execute(Schematic schematic)
		{
			// Read once before the loops, so all colliders in one run get the same value even if
			// the source changes meanwhile.
			bool value = isTrigger.GetValue (schematic);
			var list = usedObject.GetObjects (schematic);
			if (is2D) {
				// GetSingle can return null for an object with no matching collider, and such
				// objects are skipped.
				if (ComponentHelper.IsSingleScope (scope)) {
					for (int j = 0; j < list.Count; j++) {
						var collider = ComponentHelper.GetSingle<Collider2D> (list [j], scope);
						// A disabled collider keeps its old isTrigger. For example, with one
						// enabled and one disabled collider and value true, only the enabled one
						// becomes a trigger.
						if (collider != null && collider.enabled)
							collider.isTrigger = value;
					}
				} else {
					for (int i = 0; i < list.Count; i++) {
						// GetAll may give null when nothing is found, so the array is checked
						// before it is walked.
						var colliders = ComponentHelper.GetAll<Collider2D> (list [i], scope);
						if (colliders != null) {
							for (int j = 0; j < colliders.Length; j++) {
								if (colliders [j].enabled) {
									colliders [j].isTrigger = value;
								}
							}
						}
					}
				}
			} else {
				if (ComponentHelper.IsSingleScope (scope)) {
					for (int j = 0; j < list.Count; j++) {
						var collider = ComponentHelper.GetSingle<Collider> (list [j], scope);
						if (collider != null && collider.enabled)
							collider.isTrigger = value;
					}
				} else {
					for (int i = 0; i < list.Count; i++) {
						var colliders = ComponentHelper.GetAll<Collider> (list [i], scope);
						if (colliders != null) {
							for (int j = 0; j < colliders.Length; j++) {
								if (colliders [j].enabled) {
									colliders [j].isTrigger = value;
								}
							}
						}
					}
				}
			}
			// Returns the pooled list before control moves on, so nothing may read the list after
			// this line.
			Maki.Pooling.GameObjectLists.Add (list);
			schematic.NodeFinished(next);
		}

		public override string GetNodeDetails ()
		{
			// Editor summary: the object selection, a "(2D)" marker and the trigger value, e.g.
			// "Player (2D): true".
			return usedObject.ToString()+ (is2D ? " (2D): " : ": ") + isTrigger.ToString ();
		}

		public override Color EditorColor {
			get {
				return Maki.EditorSettings.gameObjectNodeColor;
			}
		}
	}

	/// <summary>
	/// Branches to next or nextFail depending on whether enabled colliders in scope are triggers,
	/// checked with the same lookup as the change node.
	/// </summary>
	[EditorHelp ("Collider Check Trigger", "Checks if a collider is a trigger.\nIf the collider is a trigger, 'Success' will be executed, otherwise 'Failed'.", "")]
	[NodeInfo("Game Object/Collider", "Check/Game Object")]
	public class ColliderCheckTriggerNode : BaseSchematicCheckNode
	{
		[EditorHelp ("Use 2D", "The collider is a 2D collider.\nIf disabled, a 3D collider will be checked.", "")]
		[EditorTitleLabel ("Collider Object")]
		public bool is2D = false;
		public SchematicObjectSelection usedObject = new SchematicObjectSelection ();
		[EditorHelp ("Scope", "Select the scope of colliders that will be used:" +
			"\n- Single: A single collider attached to the game object." +
			"\n- In Children: A single collider attached to the game object or any child object." +
			"\n- In Parent: A single collider attached to the game object or any parent object." +
			"\n- From Root: A single collider attached to the game object's root or any child object (from the root)." +
			"\n- All: All colliders attached to the game object." +
			"\n- All In Children: All colliders attached to the game object and child objects." +
			"\n- All In Parent: All colliders attached to the game object and parent objects." +
			"\n- All From Root: All colliders attached to the game object's root and child objects (from the root).", "")]
		public ComponentScope scope = ComponentScope.Single;
		/// <summary>
		/// One succeeds on the first enabled trigger. All fails on the first enabled non-trigger
		/// and needs at least one enabled collider to succeed.
		/// </summary>
		[EditorHelp ("Needed", "Either all or only one of the colliders must be a trigger.", "")]
		[EditorSeparator]
		public Needed needed = Needed.One;

		public override void Execute(Schematic schematic)
		{
			if (Check(schematic))
				schematic.NodeFinished(next);
			else
				schematic.NodeFinished(nextFail);
		}

		/// <summary>
		/// Walks the colliders in list order and stops early once the result is settled. Example
		/// with enabled colliders trigger, non-trigger, trigger: One returns true at the first
		/// collider, and All returns false at the second.
		/// </summary>
		private bool Check (Schematic schematic)
		{
			// Set once any enabled trigger is seen. It separates a real All success from the case
			// where no enabled collider was found at all.
			bool needAll = false;
			var list = usedObject.GetObjects (schematic);
			if (is2D) {
				if (ComponentHelper.IsSingleScope (scope)) {
					for (int j = 0; j < list.Count; j++) {
						var collider = ComponentHelper.GetSingle<Collider2D> (list [j], scope);
						if (collider != null && collider.enabled) {
							if (collider.isTrigger) {
								needAll = true;
								if (Needed.One == needed) {
									// Each early return hands the pooled list back first, so no
									// path leaks it.
									Maki.Pooling.GameObjectLists.Add (list);
									return true;
								}
							} else if (needed == Needed.All) {
								Maki.Pooling.GameObjectLists.Add (list);
								return false;
							}
						}
					}
				} else {
					for (int i = 0; i < list.Count; i++) {
						var colliders = ComponentHelper.GetAll<Collider2D> (list [i], scope);
						if (colliders != null) {
							for (int j = 0; j < colliders.Length; j++) {
								if (colliders [j].enabled) {
									if (colliders [j].isTrigger) {
										needAll = true;
										if (Needed.One == needed) {
											Maki.Pooling.GameObjectLists.Add (list);
											return true;
										}
									} else if (needed == Needed.All) {
										Maki.Pooling.GameObjectLists.Add (list);
										return false;
									}
								}
							}
						}
					}
				}
			} else {
				if (ComponentHelper.IsSingleScope (scope)) {
					for (int j = 0; j < list.Count; j++) {
						var collider = ComponentHelper.GetSingle<Collider> (list [j], scope);
						if (collider != null && collider.enabled) {
							if (collider.isTrigger) {
								needAll = true;
								if (Needed.One == needed) {
									Maki.Pooling.GameObjectLists.Add (list);
									return true;
								}
							} else if (needed == Needed.All) {
								Maki.Pooling.GameObjectLists.Add (list);
								return false;
							}
						}
					}
				} else {
					for (int i = 0; i < list.Count; i++) {
						var colliders = ComponentHelper.GetAll<Collider> (list [i], scope);
						if (colliders != null) {
							for (int j = 0; j < colliders.Length; j++) {
								if (colliders [j].enabled) {
									if (colliders [j].isTrigger) {
										needAll = true;
										if (Needed.One == needed) {
											Maki.Pooling.GameObjectLists.Add (list);
											return true;
										}
									} else if (needed == Needed.All) {
										Maki.Pooling.GameObjectLists.Add (list);
										return false;
									}
								}
							}
						}
					}
				}
			}
			// Reached when no early return fired: for One no trigger was found; for All no
			// non-trigger was found.
			Maki.Pooling.GameObjectLists.Add (list);
			// For All, an empty or fully disabled set gives false, because needAll stays false
			// without a trigger.
			if (needAll && needed == Needed.All)
				return true;
			return false;
		}

		public override string GetNodeDetails ()
		{
			// Unlike the change node, the summary has no value part, because this node only reads
			// the flag.
			return usedObject.ToString () + (is2D ? " (2D)" : "");
		}

		public override Color EditorColor {
			get {
				return Maki.EditorSettings.gameObjectNodeColor;
			}
		}
	}
}
