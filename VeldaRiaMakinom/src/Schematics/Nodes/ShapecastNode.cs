/*
 * Casts a shape into the scene and routes the schematic to 'Success' when a suitable object was
 * hit, otherwise 'Failed'; it can optionally use the hit object and store hit values into
 * variables. Execute either makes a single cast and uses its hit, or casts for all hits when all
 * objects or a filter are needed and passes the array through CheckHit. CheckHit skips repeated
 * objects, applies the filter, and stops after the first accepted hit unless all is on. Use
 * resolves the root and child object, applies it to the selected data or the selection, and writes
 * hit values into variables.
 */
using VeldaRia.Makinom.Components;
using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
	[EditorHelp("Shapecast", "Casts a shape into the scene, optionally uses the hit object or stores hit values into variables.\n"
				  + "If something was hit, 'Success' will be executed, otherwise 'Failed'.\n"
				  + "Capsule and sphere shapes will use 'Collider' components. Box and circle shapes will use 'Collider2D'.", "")]
	[NodeInfo("Game Object/Raycast")]
	public class ShapecastNode : BaseSchematicCheckNode
	{
		[EditorHelp("Cast All", "Use all game objects hit by the raycast.\n"
				  + "If disabled, only the first game object hit by the raycast will be used.", "")]
		[EditorFoldout("Cast Settings", "Define how the shapecast will be executed.", "")]
		public bool all = false;
		[EditorHelp("Single Objects", "Game objects will only be used once, i.e. if they're found multiple times due to "
									+ "having multiple colliders, only the first appearance will be used.\n"
									+ "If disabled, game objects can be found multiple times.", "")]
		[EditorCondition("all", true)]
		[EditorEndCondition]
		public bool singleObjects = true;
		[EditorSeparator]
		[EditorEndFoldout]
		public ShapecastSetting<SchematicObjectSelection> shapecast = new();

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

		[EditorHelp("Store On Hit Object", "Store the variables into object variables of the game object that was hit by the raycast.", "")]
		[EditorFoldout("Store Into Variables", "Store the hit point (Vector3), distance to the hit point (float) or the normal of the hit surface (Vector3) into variables.\n"
											 + "When using 'Cast All', the variables will be added to variable lists.", "")]
		public bool storeOnHitObject = false;
		/// <summary>
		/// Used when the values of a single hit go to variables; with all on, allVariableOrigin and
		/// its variable lists are used instead.
		/// </summary>
		[EditorCondition(new string[] { "all", "storeOnHitObject" }, new object[] { false, false })]
		[EditorEndCondition]
		[EditorAutoInit]
		public VariableOriginSet<SchematicObjectSelection> variableOrigin = new();
		[EditorLabel("Variables will be added to variable lists when using 'Raycast All'.")]
		[EditorCondition(new string[] { "all", "storeOnHitObject" }, new object[] { true, false })]
		[EditorEndCondition]
		[EditorAutoInit]
		public VariableOrigin<SchematicObjectSelection> allVariableOrigin;
		[EditorEndFoldout]
		public RaycastOutputVariables<SchematicObjectSelection> storeVariables = new();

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
			// With a filter, all hits are needed to find the first object that passes, so CastAll
			// is used even when all is off.
			if (all || useFilter)
				CheckHit(schematic, ref found, shapecast.CastAll(schematic, storeVariables.StoreAnyCoord));
			else
			{
				// CastSingle's return value tells whether hit was filled. Use then sees found as
				// false, which flags this as the first data change.
				if (shapecast.CastSingle(out RaycastOutput hit, schematic, storeVariables.StoreAnyCoord))
				{
					Use(hit, schematic, ref found);
					found = true;
				}
			}

			if (found)
				schematic.NodeFinished(next);
			else
				schematic.NodeFinished(nextFail);
		}

		/// <summary>
		/// A null array leaves found false, leading to 'Failed'. Objects already seen are tracked
		/// in a pooled list that is returned at the end.
		/// </summary>
		void CheckHit(Schematic schematic, ref bool found, RaycastOutput[] hit)
		{
			if (hit != null)
			{
				var objects = Maki.Pooling.GameObjectLists.Get();
				for (int i = 0; i < hit.Length; i++)
				{
					// Example with all and singleObjects on: hits on colliders A1 and A2 (both on
					// object A) and on B. A is used with true as the first-change flag, A2 is
					// skipped, then B is used with false.
					if (!singleObjects || !objects.Contains(hit[i].transform.gameObject))
					{
						if (!useFilter || filter.Check(hit[i].transform.gameObject, schematic))
						{
							objects.Add(hit[i].transform.gameObject);
							Use(hit[i], schematic, ref found);
							found = true;
							// Without all, this is reached only with a filter: the first hit whose
							// object passes the filter decides the result.
							if (!all)
								break;
						}
					}
				}
				Maki.Pooling.GameObjectLists.Add(objects);
			}
		}

		/// <summary>
		/// For SelectedObject, the selection becomes the object's SelectableObject component, or
		/// null when it has none. Variables are still stored when useObjectChange is None.
		/// </summary>
		void Use(RaycastOutput hit, Schematic schematic, ref bool found)
		{
			var foundObject = useRoot? hit.transform.root.gameObject : hit.transform.gameObject;
			foundObject = childObject.GetChild(foundObject);

			if (UsedObjectChange.SelectedData == useObjectChange)
				dataChange.Change(foundObject, schematic, !found);
			else if (UsedObjectChange.SelectedObject == useObjectChange)
				Maki.Game.Interactions.Selected = foundObject.GetComponent<SelectableObject>();

			if (storeVariables.StoreAny)
			{
				if (storeOnHitObject)
				{
					// Looks on the object and its children; without an ObjectVariablesComponent
					// the hit is not stored.
					var variables = foundObject.GetComponentInChildren<ObjectVariablesComponent>();
					if (variables != null)
						storeVariables.StoreInVariableHandler(hit, variables.Handler, schematic);
				}
				else if (all)
				{
					// Handlers are fetched for each hit and returned to the pool right after
					// storing, so with several hits each one is added to the lists in turn.
					var handlers = allVariableOrigin.GetHandlers(schematic);
					storeVariables.StoreInVariableLists(hit, handlers, schematic);
					Maki.Pooling.VariableHandlerLists.Add(handlers);
				}
				else
					storeVariables.StoreInVariableHandlers(variableOrigin, hit, schematic);
			}
		}

		public override string GetNodeDetails()
		{
			return shapecast.ToString();
		}

		public override Color EditorColor => Maki.EditorSettings.gameObjectNodeColor;
	}
}
