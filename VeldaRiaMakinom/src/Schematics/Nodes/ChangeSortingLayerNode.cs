/*
 * Changes the sorting layer (by name or by ID) and/or the sorting order of renderers found on the
 * objects a schematic selects, one object at a time. Execute collects the objects and hands them
 * to a Runtime. The Runtime walks an index over that list and applies the settings to the
 * renderers that the scope finds on each object. Between objects it either continues at once or
 * asks the schematic to continue after the configured delay. Once the last object is done, the
 * object list goes back to the pool, and the next node runs either then or right after the first
 * object, depending on waitBetween.
 */
using System.Collections.Generic;
using VeldaRia.Makinom.Components;
using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
	[EditorHelp("Change Sorting Layer", "Changes a renderer's sorting layer ID, name or order.", "")]
	[NodeInfo("Game Object/Renderer")]
	public class ChangeSortingLayerNode : BaseSchematicNode
	{
		[EditorHelp("Change Sorting Layer", "Change the renderer's sorting layer.", "")]
		[EditorTitleLabel("Sorting Layer")]
		public bool changeLayer = false;
		[EditorHelp("Change Layer Name", "Change the renderer's sorting layer name.\n"
									   + "If disabled, the renderer's sorting layer ID will be changed.", "")]
		[EditorCondition("changeLayer", true)]
		public bool changeName = false;
		[EditorHelp("Layer Name", "The name that will be used.", "")]
		[EditorCondition("changeName", true)]
		[EditorAutoInit]
		public StringValue<SchematicObjectSelection> layerName;
		[EditorHelp("Layer ID", "The layer ID that will be used.", "")]
		[EditorElseCondition]
		[EditorEndCondition(2)]
		[EditorAutoInit]
		public FloatValue<SchematicObjectSelection> layerID = new();
		[EditorHelp("Change Sorting Order", "Change the renderer's order within a sorting layer.", "")]
		[EditorSeparator]
		[EditorTitleLabel("Sorting Order")]
		public bool changeOrder = false;
		[EditorHelp("Sorting Order", "The sorting order that will be used.", "")]
		[EditorCondition("changeOrder", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public FloatValue<SchematicObjectSelection> order;

		[EditorSeparator]
		[EditorTitleLabel("Object")]
		public SchematicObjectSelection usedObject = new();
		[EditorHelp("Scope", "Select the scope of renderers that will be used:\n"
						   + "- Single: A single renderer attached to the game object.\n"
						   + "- In Children: A single renderer attached to the game object or any child object.\n"
						   + "- In Parent: A single renderer attached to the game object or any parent object.\n"
						   + "- From Root: A single renderer attached to the game object's root or any child object (from the root).\n"
						   + "- All: All renderers attached to the game object.\n"
						   + "- All In Children: All renderers attached to the game object and child objects.\n"
						   + "- All In Parent: All renderers attached to the game object and parent objects.\n"
						   + "- All From Root: All renderers attached to the game object's root and child objects (from the root).", "")]
		public ComponentScope scope = ComponentScope.Single;
		[EditorHelp("Time Between (s)", "The time in seconds between changing two game objects.\n"
									  + "Only used if greater than 0 and more than one game object will be changed.", "")]
		public FloatValue<SchematicObjectSelection> timeBetweenValue = new();
		[EditorHelp("Wait Between", "Wait for all game objects to change before executing the next node.\n"
								  + "If disabled, the next node will execute immediately while this node continues.", "")]
		public bool waitBetween = true;

		/// <summary>
		/// The first object is handled synchronously inside Continue; with no delay set, the whole
		/// list is processed before Continue returns.
		/// </summary>
		public override void Execute(Schematic schematic)
		{
			var gameObjects = usedObject.GetObjects(schematic);
			// An empty selection changes nothing, so the list goes straight back to the pool and
			// the node finishes.
			if (gameObjects.Count > 0)
			{
				new Runtime(this, schematic, gameObjects).Continue();
				// Without waiting, the next node starts right after the first object is handled
				// while the Runtime keeps going. With waiting, the Runtime calls NodeFinished
				// itself after the last object, so both calls would finish the node twice.
				if (!waitBetween)
					schematic.NodeFinished(next);
			}
			else
			{
				Maki.Pooling.GameObjectLists.Add(gameObjects);
				schematic.NodeFinished(next);
			}
		}

		public override string GetNodeDetails()
		{
			// For example, the object text followed by ": Layer Front: Order 3" when the layer is
			// changed by name and the order is changed; disabled parts are left out.
			return usedObject.ToString() + (changeLayer? ": Layer " + (changeName? layerName.ToString() : layerID.ToString()) : "")
										 + (changeOrder? ": Order " + order.ToString() : "");
		}

		public override Color EditorColor => Maki.EditorSettings.gameObjectNodeColor;

		/// <summary>
		/// Holds the progress of one node run: the object list it owns until the end, the position
		/// in it and the delay. A new Runtime is created per Execute, so runs of the same node
		/// settings share none of this state.
		/// </summary>
		public class Runtime : SchematicRuntimeNode<ChangeSortingLayerNode>
		{
			private List<GameObject> list;
			private int index = 0;
			private float timeBetween = 0.0f;

			public Runtime(ChangeSortingLayerNode settings, Schematic schematic, List<GameObject> list) : base(settings, schematic)
			{
				this.list = list;
				// The delay is evaluated once here, so every gap in this run uses the same value.
				timeBetween = this.settings.timeBetweenValue.GetValue(schematic);
			}

			public override void Continue()
			{
				// Unity's null check on the entry skips objects destroyed since they were
				// selected, but the index still advances past them.
				if (list[index])
				{
					// Single scopes yield at most one renderer; the All scopes return an array
					// that may be null, which is skipped.
					if (ComponentHelper.IsSingleScope(settings.scope))
						ChangeRenderer(ComponentHelper.GetSingle<Renderer>(list[index], settings.scope));
					else
					{
						var renderers = ComponentHelper.GetAll<Renderer>(list[index], settings.scope);
						if (renderers != null)
						{
							for (int i = 0; i < renderers.Length; i++)
								ChangeRenderer(renderers[i]);
						}
					}
				}
				index++;
				
				// Example: three objects with a delay of 0.5 s. The first is changed during
				// Execute, then two StartContinue calls cover the other two. With a delay of 0 or
				// below, Continue recurses through the rest immediately.
				if (index < list.Count)
				{
					if (timeBetween > 0.0f)
						schematic.StartContinue(timeBetween, this);
					else
						Continue();
				}
				else
				{
					// The field is cleared after the list goes back to the pool, so this Runtime
					// holds no reference to a list the pool may hand out again.
					Maki.Pooling.GameObjectLists.Add(list);
					list = null;
					if (settings.waitBetween)
						schematic.NodeFinished(settings.next);
				}
			}

			/// <summary>
			/// Layer and order values are fetched from the schematic again for each renderer. The
			/// float results are cast to int, which truncates toward zero (2.9 becomes 2, -1.5
			/// becomes -1). The name is used instead of the ID when changeName is on, and the layer
			/// is set before the order.
			/// </summary>
			private void ChangeRenderer(Renderer renderer)
			{
				if (renderer != null)
				{
					if (settings.changeLayer)
					{
						if (settings.changeName)
							renderer.sortingLayerName = settings.layerName.GetValue(schematic);
						else
							renderer.sortingLayerID = (int)settings.layerID.GetValue(schematic);
					}

					if (settings.changeOrder)
						renderer.sortingOrder = (int)settings.order.GetValue(schematic);
				}
			}
		}
	}
}
