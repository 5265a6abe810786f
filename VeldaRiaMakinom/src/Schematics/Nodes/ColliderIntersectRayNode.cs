/*
 * Tests whether a ray meets the bounding boxes of selected colliders and branches to next or
 * nextFail. The ray starts at a chosen position and follows a direction, which is either given
 * directly or derived from a second position. Colliders are found per object, one or all depending
 * on the scope, as in the trigger check. The pooled object list is returned before every result.
 */
using UnityEngine;
using VeldaRia.Makinom.Components;

namespace VeldaRia.Makinom.Schematics.Nodes
{
	[EditorHelp ("Collider Intersect Ray", "Checks if a collider's bounds intersect a ray (line).\nIf the bounds intersect the line, 'Success' will be executed, otherwise 'Failed'.", "")]
	[NodeInfo("Game Object/Collider", "Check/Game Object")]
	public class ColliderIntersectRayNode : BaseSchematicCheckNode
	{
		[EditorHelp ("Use 2D", "The collider is a 2D collider.\nIf disabled, a 3D collider will be checked.", "")]
		[EditorTitleLabel ("Collider Object")]
		public bool is2D = false;
		public SchematicObjectSelection usedObject = new SchematicObjectSelection ();
		[EditorHelp ("Scope", "Select the scope of colliders that will be used:\n- Single: A single collider attached to the game object.\n- In Children: A single collider attached to the game object or any child object.\n- In Parent: A single collider attached to the game object or any parent object.\n- From Root: A single collider attached to the game object's root or any child object (from the root).\n- All: All colliders attached to the game object.\n- All In Children: All colliders attached to the game object and child objects.\n- All In Parent: All colliders attached to the game object and parent objects.\n- All From Root: All colliders attached to the game object's root and child objects (from the root).", "")]
		public ComponentScope scope = ComponentScope.Single;
		[EditorHelp ("Needed", "Either all or only one of the colliders must intersetct the ray.", "")]
		[EditorSeparator]
		public Needed needed = Needed.One;
		[EditorSeparator]
		[EditorTitleLabel ("Ray Start Position")]
		public Vector3Value<SchematicObjectSelection> start = new Vector3Value<SchematicObjectSelection> ();
		/// <summary>
		/// When enabled, the second vector is an end point and only sets the ray's direction. The
		/// ray is still unbounded, so bounds beyond that point also count as hits.
		/// </summary>
		[EditorHelp ("Use as Position", "The Vector3 value will be used as a position in space.\nIf disabled, the value will be used as direction.", "")]
		[EditorSeparator]
		[EditorTitleLabel ("Ray Direction/End Position")]
		public bool useAsPosition = false;
		public Vector3Value<SchematicObjectSelection> direction = new Vector3Value<SchematicObjectSelection> ();

		public override void Execute(Schematic schematic)
		{
			if (Check(schematic))
				schematic.NodeFinished(next);
			else
				schematic.NodeFinished(nextFail);
		}

		/// <summary>
		/// Evaluation follows the same One/All rules as the trigger check: One returns true on the
		/// first hit, and All returns false on the first enabled miss and needs at least one hit.
		/// </summary>
		private bool Check (Schematic schematic)
		{
			bool needAll = false;
			Vector3 startValue = start.GetValue (schematic);
			// Start and direction are read once, so every collider is tested against the same ray.
			// Unity's Ray stores the direction normalized, so only the direction of the vector
			// matters, not its length.
			Ray ray = new Ray (startValue, useAsPosition ? VectorHelper.GetDirection(startValue,direction.GetValue(schematic)) : direction.GetValue (schematic));
			var list = usedObject.GetObjects (schematic);
			if (is2D) {
				// Single scopes use at most one collider per object, and null results are skipped.
				if (ComponentHelper.IsSingleScope (scope)) {
					for (int j = 0; j < list.Count; j++) {
						var collider = ComponentHelper.GetSingle<Collider2D> (list [j], scope);
						if (collider != null && collider.enabled) {
							// Collider2D.bounds is a 3D Bounds, so 2D colliders are tested against
							// the 3D ray as well.
							if (collider.bounds.IntersectRay (ray)) {
								needAll = true;
								if (Needed.One == needed) {
									// Each early return gives the pooled list back before leaving.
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
									if (colliders [j].bounds.IntersectRay (ray)) {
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
							if (collider.bounds.IntersectRay (ray)) {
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
									if (colliders [j].bounds.IntersectRay (ray)) {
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
			// Reached without an early exit: All succeeds only if at least one enabled collider
			// was hit, and One fails.
			Maki.Pooling.GameObjectLists.Add (list);
			if (needAll && needed == Needed.All)
				return true;
			return false;
		}

		public override string GetNodeDetails ()
		{
			return usedObject.ToString()+ (is2D ? " (2D): " : ": ") + start.ToString () + " - " + direction.ToString ();
		}

		public override Color EditorColor {
			get {
				return Maki.EditorSettings.gameObjectNodeColor;
			}
		}
	}
}
