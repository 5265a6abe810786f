/*
 * Tests whether the axis-aligned bounds of selected colliders overlap the bounds of a second set
 * of colliders, and branches to next or nextFail. Each enabled collider of the first set is paired
 * with each enabled collider of the second set. Both sets are gathered with GetAllComponents for
 * their own scope, as Collider2D or as Collider depending on is2D.
 */
using UnityEngine;
using VeldaRia.Makinom.Components;

namespace VeldaRia.Makinom.Schematics.Nodes
{
	[EditorHelp ("Collider Intersect Bounds", "Checks if a collider's bounds intersect another collider's bounds.\nIf the bounds intersect other bounds, 'Success' will be executed, otherwise 'Failed'.", "")]
	[NodeInfo("Game Object/Collider", "Check/Game Object")]
	public class ColliderIntersectBoundsNode : BaseSchematicCheckNode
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
		/// One needs any overlapping pair. All needs every enabled pair to overlap.
		/// </summary>
		[EditorHelp ("Needed", "Either all or only one of the colliders must intersetct the ray.", "")]
		[EditorSeparator]
		public Needed needed = Needed.One;
		[EditorSeparator]
		[EditorTitleLabel ("Bounds Object")]
		public SchematicObjectSelection boundsObject = new SchematicObjectSelection ();
		/// <summary>
		/// Scope for the colliders of the bounds object, set apart from the scope of the first
		/// collider set.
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
		public ComponentScope boundsScope = ComponentScope.Single;

		public override void Execute(Schematic schematic)
		{
			if (Check(schematic))
				schematic.NodeFinished(next);
			else
				schematic.NodeFinished(nextFail);
		}

		/// <summary>
		/// Example: collider A against bounds colliders B and C, where A overlaps B but not C. One
		/// returns true at the A–B pair, and All returns false at the A–C pair.
		/// </summary>
		private bool Check (Schematic schematic)
		{
			// Records that at least one pair overlapped, so that All fails when no enabled pair
			// exists.
			bool needAll = false;
			if (is2D) {
				var colliders = usedObject.GetAllComponents<Collider2D> (schematic, scope);
				var boundsColliders = boundsObject.GetAllComponents<Collider2D> (schematic, boundsScope);
				for (int i = 0; i < colliders.Count; i++) {
					if (colliders [i] != null && colliders [i].enabled) {
						for (int j = 0; j < boundsColliders.Count; j++) {
							if (boundsColliders [j] != null && boundsColliders [j].enabled) {
								// Only the bounding boxes are compared, so rotated or round
								// colliders can report overlap where their shapes don't touch.
								if (colliders [i].bounds.Intersects (boundsColliders [j].bounds)) {
									needAll = true;
									if (Needed.One == needed)
										return true;
								} else if (needed == Needed.All)
									return false;
							}
						}
					}
				}
				// Reached only if no pair failed for All; it still needs one overlap to count as
				// success.
				if (needAll && needed == Needed.All) return true;
			} else {
				var colliders = usedObject.GetAllComponents<Collider> (schematic, scope);
				var boundsColliders = boundsObject.GetAllComponents<Collider> (schematic, boundsScope);
				for (int i = 0; i < colliders.Count; i++) {
					if (colliders [i] != null && colliders [i].enabled) {
						for (int j = 0; j < boundsColliders.Count; j++) {
							if (boundsColliders [j] != null && boundsColliders [j].enabled) {
								if (colliders [i].bounds.Intersects (boundsColliders [j].bounds)) {
									needAll = true;
									if (Needed.One == needed)
										return true;
								} else if (needed == Needed.All)
									return false;
							}
						}
					}
				}
				if (needAll && needed == Needed.All) return true;
			}
			// Covers One with no overlap, and All with no enabled pairs.
			return false;
		}

		public override string GetNodeDetails ()
		{
			return usedObject.ToString()+ (is2D ? " (2D): " : ": ") + boundsObject.ToString ();
		}

		public override Color EditorColor {
			get {
				return Maki.EditorSettings.gameObjectNodeColor;
			}
		}
	}
}
