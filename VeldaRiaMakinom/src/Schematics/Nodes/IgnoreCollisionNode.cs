/*
 * Turns collision between two sets of colliders off or on, using Physics.IgnoreCollision or
 * Physics2D.IgnoreCollision. Each enabled collider of the first selection is paired with each
 * enabled collider of the second, and the same flag is applied to every pair. The node then moves
 * straight on to next.
 */
using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
	[EditorHelp ("Ignore Collision", "Enables or disables ignoring collision between two colliders.\nIf collisions are ignored, collision and trigger events won't be received between the used colliders.\nPlease note that the ignore collision state isn't persistant and can be lost, e.g. when deactivating the game object or collider, or adding a rigidbody component.", "")]
	[NodeInfo ("Game Object/Collider")]
	public class IgnoreCollisionNode : BaseSchematicNode
	{
		[EditorHelp ("Use 2D", "Use 2D colliders.\nIf disabled, 3D colliders will be used.", "")]
		public bool is2D = false;
		[EditorSeparator]
		[EditorTitleLabel ("Collider Object")]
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
		[EditorSeparator]
		[EditorTitleLabel ("Collider Object 2")]
		public SchematicObjectSelection usedObject2 = new SchematicObjectSelection ();
		[EditorHelp ("Scope", "Select the scope of colliders that will be used:" +
			"\n- Single: A single collider attached to the game object." +
			"\n- In Children: A single collider attached to the game object or any child object." +
			"\n- In Parent: A single collider attached to the game object or any parent object." +
			"\n- From Root: A single collider attached to the game object's root or any child object (from the root)." +
			"\n- All: All colliders attached to the game object." +
			"\n- All In Children: All colliders attached to the game object and child objects." +
			"\n- All In Parent: All colliders attached to the game object and parent objects." +
			"\n- All From Root: All colliders attached to the game object's root and child objects (from the root).", "")]
		public ComponentScope scope2 = ComponentScope.Single;
		/// <summary>
		/// One bool for all pairs. true stops collision and trigger events between them, and false
		/// brings them back.
		/// </summary>
		[EditorSeparator]
		[EditorTitleLabel ("Ignore")]
		[EditorLabel ("If 'true', collisions will be ignored.\nIf 'false', collisions will be received")]
		public BoolValue<SchematicObjectSelection> ignore = new BoolValue<SchematicObjectSelection> ();

		public override void Execute(Schematic schematic)
		{
			// Read once, so all pairs get the same setting in this run.
			bool value = ignore.GetValue (schematic);
			if (is2D) {
				var colliders = usedObject.GetAllComponents<Collider2D> (schematic, scope);
				var colliders2 = usedObject2.GetAllComponents<Collider2D> (schematic, scope2);
				for (int i = 0; i < colliders.Count; i++) {
					// Null or disabled colliders on either side are skipped, so their pairs keep
					// their previous state.
					if (colliders [i] != null && colliders [i].enabled) {
						for (int j = 0; j < colliders2.Count; j++) {
							if (colliders2 [j] != null && colliders2 [j].enabled) {
								// Called once per pair. For example, 2 colliders against 3 gives 6
								// calls; a collider in both selections is paired with itself too.
								Physics2D.IgnoreCollision (colliders [i], colliders2 [j], value);
							}
						}
					}
				}
			} else {
				var colliders = usedObject.GetAllComponents<Collider> (schematic, scope);
				var colliders2 = usedObject2.GetAllComponents<Collider> (schematic, scope2);
				for (int i = 0; i < colliders.Count; i++) {
					if (colliders [i] != null && colliders [i].enabled) {
						for (int j = 0; j < colliders2.Count; j++) {
							if (colliders2 [j] != null && colliders2 [j].enabled) {
								Physics.IgnoreCollision (colliders [i], colliders2 [j], value);
							}
						}
					}
				}
			}
			// Nothing here waits, so the next node follows in the same call.
			schematic.NodeFinished(next);
		}

		public override string GetNodeDetails ()
		{
			return usedObject.ToString () + " - " + usedObject2.ToString () + (is2D ? " (2D): " : ": ") + ignore.ToString ();
		}

		public override Color EditorColor {
			get {
				return Maki.EditorSettings.gameObjectNodeColor;
			}
		}
	}
}
