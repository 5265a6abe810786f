/*
 * Fires a raycast, optionally only after mouse or touch input, and routes the schematic to
 * 'Success' when something suitable was hit, otherwise 'Failed'. Without input, Execute casts
 * immediately. With input, Execute registers a Runtime with the schematic, and its Tick casts once
 * the input arrives. Both paths either cast once and use the first hit, or cast for all hits and
 * pass them through CheckHit. CheckHit skips repeated objects, applies the filter, and stops after
 * the first accepted hit unless all is on. Use applies the hit object to the selected data or the
 * selection, then writes hit values into the hit object's variables, into variable lists, or into
 * the configured variable origins.
 */
using System.Collections.Generic;
using VeldaRia.Makinom.Components;
using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
	[EditorHelp("Raycast", "Fires a raycast into the scene, optionally uses the hit object or stores hit values into variables.\n"
				  + "If something was hit, 'Success' will be executed, otherwise 'Failed'.", "")]
	[NodeInfo("Game Object/Raycast")]
	public class RaycastNode : BaseSchematicCheckNode
	{
		[EditorHelp("Raycast All", "Use all game objects hit by the raycast.\n"
				  + "If disabled, only the first game object hit by the raycast will be used.", "")]
		[EditorFoldout("Raycast Settings", "Define how the raycast will be executed.", "")]
		public bool all = false;
		[EditorHelp("Single Objects", "Game objects will only be used once, i.e. if they're found multiple times due to "
									+ "having multiple colliders, only the first appearance will be used.\n"
									+ "If disabled, game objects can be found multiple times.", "")]
		[EditorCondition("all", true)]
		[EditorEndCondition]
		public bool singleObjects = true;
		[EditorSeparator]
		public RaycastSetting<SchematicObjectSelection> raycast = new();
		[EditorSeparator]
		[EditorFoldout("Mouse/Touch Input", "Optionally wait for mouse or touch input to perform the raycast.\n"
										  + "Select input type 'None' to not wait for player input.")]
		public MouseTouchControl mouseTouch = new();
		/// <summary>
		/// Shown only while input is awaited; when off, Execute passes -1 to WaitForNode instead of
		/// a time.
		/// </summary>
		[EditorHelp("Wait", "The schematic will wait for a set amount of time for the mouse/touch input.\n"
						  + "If disabled, the schematic will wait until the mouse/touch input has been received.", "")]
		[EditorSeparator]
		[EditorCondition("mouseTouch.type", MouseTouchType.None)]
		[EditorElseCondition]
		[EditorDefaultValue(false)]
		public bool wait = false;
		[EditorHelp("Time (s)", "The time in seconds to wait for the mouse/touch input.", "")]
		[EditorEndFoldout]
		[EditorCondition("wait", true)]
		[EditorEndCondition(2)]
		public FloatValue<SchematicObjectSelection> timeValue = new(1.0f);

		[EditorHelp("Use Filter", "Filter the game objects that where found.\nYou can filter them by name, tag and attached "
								+ "components, and you can optionally exclude defined game objects.", "")]
		[EditorFoldout("Filter Game Objects", "You can optionally filter the found game objects and exclude defined game objects.", "")]
		public bool useFilter = false;
		[EditorEndFoldout(2)]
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
											 + "When using 'Raycast All', the variables will be added to variable lists.", "")]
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

		public override void SetData(DataObject data)
		{
			base.SetData(data);

			childObject.Upgrade(data, "pathToChild");
		}

		public override void Execute(Schematic schematic)
		{
			// The wait time is timeValue when wait is on and -1 otherwise, and nextFail is passed
			// along with it. When input arrives, Runtime.Tick performs the cast.
			if (mouseTouch.Active)
			{
				schematic.WaitForNode(new Runtime(this, schematic), (wait? timeValue.GetValue(schematic) : -1), nextFail);
			}
			else
			{
				bool found = false;
				// A filter needs all hits to look for the first object that passes, so RaycastAll
				// is used even when all is off. Each cast gets the schematic's camera and
				// StoreAnyCoord.
				if (all || useFilter)
					CheckHit(schematic, ref found, raycast.RaycastAll(schematic, schematic.GetCamera(), storeVariables.StoreAnyCoord));
				else
				{
					RaycastOutput hit = raycast.Raycast(schematic, schematic.GetCamera(), storeVariables.StoreAnyCoord);
					if (hit != null)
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
		}

		/// <summary>
		/// If RaycastAll returned null, found stays false, which leads to 'Failed'. The third
		/// argument of dataChange.Change inside Use is true only for the first accepted hit.
		/// </summary>
		void CheckHit(Schematic schematic, ref bool found, List<RaycastOutput> hit)
		{
			if (hit != null)
			{
				var objects = Maki.Pooling.GameObjectLists.Get();
				for (int i = 0; i < hit.Count; i++)
				{
					// With singleObjects on, a second collider of an object already used is
					// skipped; objects are tracked only within this call.
					if (!singleObjects || !objects.Contains(hit[i].transform.gameObject))
					{
						if (!useFilter || filter.Check(hit[i].transform.gameObject, schematic))
						{
							objects.Add(hit[i].transform.gameObject);
							Use(hit[i], schematic, ref found);
							found = true;
							if (!all)
								break;
						}
					}
				}
				Maki.Pooling.GameObjectLists.Add(objects);
			}
		}

		void Use(RaycastOutput hit, Schematic schematic, ref bool found)
		{
			// The root is taken before the child path, so the child is searched from the root.
			// When storeOnHitObject is on, variables are stored on this resolved object.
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
					// Searches the object and its children; if none has an
					// ObjectVariablesComponent, nothing is stored for this hit.
					var variables = foundObject.GetComponentInChildren<ObjectVariablesComponent>();
					if (variables != null)
						storeVariables.StoreInVariableHandler(hit, variables.Handler, schematic);
				}
				else if (all)
				{
					// The handler list is fetched for each hit and returned to the
					// VariableHandlerLists pool right after storing, so with several hits the
					// values are added once per hit.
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
			// For example, the raycast text plus ": Wait for Input (1s)" when input and a timed
			// wait are set.
			return raycast.ToString() + (mouseTouch.Active ? ": Wait for Input" + (wait ? " (" + timeValue.ToString() + "s)" : "") : "");
		}

		public override Color EditorColor => Maki.EditorSettings.gameObjectNodeColor;

		/// <summary>
		/// Waits for mouse or touch input and then casts the same way Execute does. Tick returns
		/// false to keep waiting and true once input has been handled.
		/// </summary>
		public class Runtime : SchematicRuntimeNode<RaycastNode>
		{
			public Runtime(RaycastNode settings, Schematic schematic) : base(settings, schematic)
			{}

			public override bool Tick(float delta, ref int nextNode)
			{
				Vector3 position = Vector3.zero;
				if (settings.mouseTouch.Interacted(ref position))
				{
					bool found = false;
					if (settings.all || settings.useFilter)
						settings.CheckHit(schematic, ref found, settings.raycast.RaycastAll(schematic, schematic.GetCamera(), settings.storeVariables.StoreAnyCoord));
					else
					{
						RaycastOutput hit = settings.raycast.Raycast(schematic, schematic.GetCamera(), settings.storeVariables.StoreAnyCoord);
						if (hit != null)
						{
							settings.Use(hit, schematic, ref found);
							found = true;
						}
					}

					// On a hit, nextNode becomes next; otherwise it keeps the value it was passed
					// with. Returning true ends the wait in either case.
					if (found)
						nextNode = settings.next;
					return true;
				}
				return false;
			}
		}
	}
}
