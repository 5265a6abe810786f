/*
 * Tests whether any colliders overlap a configured shape, routes the schematic to 'Success' or
 * 'Failed', and can optionally use the overlapped objects. Execute picks one of three paths. It
 * runs an all-overlaps query when all objects or a filter are needed, a plain yes/no check when
 * the hit object isn't used, and otherwise a single overlap whose object goes to Use. The 2D and
 * 3D collider arrays pass through matching loops that skip repeated objects, apply the filter, and
 * stop after the first accepted object unless all is on. Use resolves the root and child object,
 * then changes the selected data or the selected object.
 */
using VeldaRia.Makinom.Components;
using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
	[EditorHelp("Check Shape", "Checks if any colliders overlap a shape.\nThe overlapped game objects can also be used as the selected object, or change selected data (except when using a capsule shape).\nIf a collider overlaps the shape, 'Success' will be executed, otherwise 'Failed'.\n"
							 + "Capsule and sphere shapes use 'Collider' components. Area, circle and point shapes use 'Collider2D'.", "")]
	[NodeInfo("Game Object/Raycast", "Check/Game Object")]
	public class CheckShapeNode : BaseSchematicCheckNode
	{
		[EditorHelp("Check All", "Use all game objects overlapping the shape.\n"
							   + "If disabled, only the first game object overlapping the shape will be used.", "")]
		[EditorFoldout("Shape Settings", "Define shape that will be used.", "")]
		public bool all = false;
		[EditorHelp("Single Objects", "Game objects will only be used once, i.e. if they're found multiple times due to "
									+ "having multiple colliders, only the first appearance will be used.\n"
									+ "If disabled, game objects can be found multiple times.", "")]
		[EditorCondition("all", true)]
		[EditorEndCondition]
		public bool singleObjects = true;
		[EditorSeparator]
		[EditorEndFoldout]
		public ShapecheckSetting<SchematicObjectSelection> shapecheck = new();

		[EditorHelp("Use Filter", "Filter the game objects that where found.\nYou can filter them by name, tag and attached "
								+ "components, and you can optionally exclude defined game objects.", "")]
		[EditorFoldout("Filter Game Objects", "You can optionally filter the found game objects and exclude defined game objects.", "")]
		public bool useFilter = false;
		[EditorEndFoldout]
		[EditorCondition("useFilter", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public GameObjectFilter filter;

		[EditorHelp("Use Hit Object", "Select what the hit game object will be used for:\n"
									+ "- None: Nothing.\n"
									+ "- Selected Data: The hit game object will be used to change selected data.\n"
									+ "- Selected Object: The hit game object will be the new selected object.", "")]
		[EditorFoldout("Hit Game Object", "Define if the hit game object is used to change the object selection or local/global data.", "")]
		[EditorDefaultValue(UsedObjectChange.None)]
		public UsedObjectChange useObjectChange = UsedObjectChange.None;
		[EditorCondition("useObjectChange", UsedObjectChange.SelectedData)]
		[EditorEndCondition]
		[EditorAutoInit]
		public SelectedDataChange<SchematicObjectSelection> dataChange;
		[EditorHelp("Use Root", "The hit game object's root will be used.\n"
							  + "If 'Path to Child' is used, the child will be searched from the root.", "")]
		[EditorCondition("useObjectChange", UsedObjectChange.None)]
		[EditorElseCondition]
		public bool useRoot = false;
		[EditorHelp("Child Object", "A child object of the hit game object is used.", "")]
		[EditorEndFoldout]
		[EditorEndCondition]
		public ChildObjectSettings childObject = new();

		/// <summary>
		/// After the base class applies the loaded data, childObject receives the same data with
		/// the 'pathToChild' key through its Upgrade call.
		/// </summary>
		public override void SetData(DataObject data)
		{
			base.SetData(data);

			childObject.Upgrade(data, "pathToChild");
		}

		public override void Execute(Schematic schematic)
		{
			bool found = false;
			// A filter needs every overlap to search for the first matching object, so the
			// all-overlaps query is used even when all is off.
			if (all || useFilter)
			{
				if (shapecheck.Is2D)
					CheckCollider2D(schematic, ref found, shapecheck.OverlapAll2D(schematic));
				else
					CheckCollider(schematic, ref found, shapecheck.OverlapAll(schematic));
			}
			else if (useObjectChange == UsedObjectChange.None)
			{
				// When the hit object isn't used, only whether something overlaps matters, so no
				// collider is fetched.
				if (shapecheck.Check(schematic))
					found = true;
			}
			else
			{
				if (shapecheck.Is2D)
				{
					// Use receives found as false here, so the data change is flagged as the first
					// object.
					var hit = shapecheck.Overlap2D(schematic);
					if (hit != null)
					{
						Use(hit.gameObject, schematic, ref found);
						found = true;
					}
				}
				else
				{
					var hit = shapecheck.Overlap(schematic);
					if (hit != null)
					{
						Use(hit.gameObject, schematic, ref found);
						found = true;
					}
				}
			}

			if (found)
				schematic.NodeFinished(next);
			else
				schematic.NodeFinished(nextFail);
		}

		/// <summary>
		/// The third argument of dataChange.Change inside Use is true only for the first accepted
		/// collider, because found becomes true after each Use. Example with all and singleObjects
		/// on: colliders A1 and A2 (both on object A) and B give Use(A) with true, then A2 is
		/// skipped, then Use(B) with false.
		/// </summary>
		void CheckCollider(Schematic schematic, ref bool found, Collider[] collider)
		{
			var objects = Maki.Pooling.GameObjectLists.Get();
			for (int i = 0; i < collider.Length; i++)
			{
				// With singleObjects off, the Contains check is bypassed, and an object with
				// several overlapping colliders is used once per collider.
				if (!singleObjects || !objects.Contains(collider[i].gameObject))
				{
					if (!useFilter || filter.Check(collider[i].gameObject, schematic))
					{
						objects.Add(collider[i].gameObject);
						Use(collider[i].gameObject, schematic, ref found);
						found = true;
						// Without all, this is reached only when a filter is in use: the first
						// object that passes the filter decides the result.
						if (!all)
							break;
					}
				}
			}
			// The tracking list is borrowed from the pool at the start and returned here.
			Maki.Pooling.GameObjectLists.Add(objects);
		}
		void CheckCollider2D(Schematic schematic, ref bool found, Collider2D[] collider)
		{
			var objects = Maki.Pooling.GameObjectLists.Get();
			for (int i = 0; i < collider.Length; i++)
			{
				if (!singleObjects || !objects.Contains(collider[i].gameObject))
				{
					if (!useFilter || filter.Check(collider[i].gameObject, schematic))
					{
						objects.Add(collider[i].gameObject);
						Use(collider[i].gameObject, schematic, ref found);
						found = true;
						if (!all)
							break;
					}
				}
			}
			Maki.Pooling.GameObjectLists.Add(objects);
		}

		/// <summary>
		/// The root is taken before the child path is applied, so the child is searched from the
		/// root. With useObjectChange None nothing further happens. For SelectedObject, the
		/// selection becomes the object's SelectableObject component, or null if it has none.
		/// </summary>
		void Use(GameObject gameObject, Schematic schematic, ref bool found)
		{
			if (useRoot)
				gameObject = gameObject.transform.root.gameObject;
			gameObject = childObject.GetChild(gameObject);

			if (UsedObjectChange.SelectedData == useObjectChange)
				dataChange.Change(gameObject, schematic, !found);
			else if (UsedObjectChange.SelectedObject == useObjectChange)
				Maki.Game.Interactions.Selected = gameObject.GetComponent<SelectableObject>();
		}

		public override string GetNodeDetails()
		{
			return shapecheck.ToString();
		}

		public override Color EditorColor => Maki.EditorSettings.gameObjectNodeColor;
	}
}
