/*
 * Schematic nodes that fill, filter and test selected data, and that test, delete, read and write
 * text files. Each Execute resolves its settings against the running Schematic, does its work, and
 * then calls schematic.NodeFinished once on every path, with next or, for check nodes, nextFail.
 * The nodes that change selected data follow one pattern: a Clear change type clears the target
 * and skips the source settings. Otherwise a list of game objects, components or variable handlers
 * is gathered and passed to Change. Lists taken from GetObjects, GetHandlers or the pool are
 * handed to Maki.Pooling once the node no longer reads them.
 */
using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
	/// <summary>
	/// Copies the first, last or a random entry, or the whole list, from a source selected data key
	/// into the target selected data, and can remove what was copied from the source. As a check
	/// node it goes to next only when something was stored. A null or empty source list, a null
	/// picked entry, or a Clear change type all lead to nextFail.
	/// </summary>
	[EditorHelp("Select Selected Data", "Uses the first, last, a random or all content from another selected data as selected data." +
		"\nE.g. select a random content from a list of data." +
		"\nIf something was stored, 'Success' will be executed, otherwise (i.e. nothing left to store) 'Failed'.")]
	[NodeInfo("Value/Selected Data")]
	public class SelectSelectedDataNode : BaseSchematicCheckNode
	{
		/// <summary>
		/// The changeType of this target also decides, both in Execute and through the
		/// EditorCondition below, whether the source settings are used at all.
		/// </summary>
		[EditorFoldout("Store Selected Data", "Define which selected data will be changed.")]
		[EditorEndFoldout]
		public SelectedDataChange<SchematicObjectSelection> storeSelectedData = new SelectedDataChange<SchematicObjectSelection>();

		[EditorFoldout("Source Selected Data", "The source of the selected data.")]
		[EditorCondition("storeSelectedData.changeType", ListChangeType.Clear)]
		[EditorElseCondition]
		public SelectedData<SchematicObjectSelection> sourceSelectedData = new SelectedData<SchematicObjectSelection>();
		[EditorHelp("Select Type",
			"Define which content of the selected data will be stored:" +
			"\n- First: The first content in the selected data." +
			"\n- Last: The last content in the selected data." +
			"\n- Random: A random content from the selected data." +
			"\n- All: All content from the selected data.")]
		[EditorSeparator]
		public ListSelectionType selectionType = ListSelectionType.Random;
		/// <summary>
		/// For one entry, that entry is taken out of the source list and the list is set back. For
		/// All, the whole source key is cleared.
		/// </summary>
		[EditorHelp("Remove", "Removes the content from the selected data.")]
		[EditorEndCondition]
		[EditorEndFoldout]
		public bool remove = false;

		public override void Execute(Schematic schematic)
		{
			// Set to true only by StoreSingle or by the All branch, and it alone picks next or
			// nextFail.
			bool stored = false;
			if (ListChangeType.Clear == storeSelectedData.changeType)
			{
				// Clear passes null and ignores the source, and stored stays false, so a Clear
				// always ends on nextFail.
				storeSelectedData.Change(null, schematic, true);
			}
			else
			{
				// The key is resolved once, so reading, writing back and clearing all use the same
				// key within one run.
				string tmpKey = sourceSelectedData.key.GetValue(schematic);
				// GetSelectedData may return null, in which case no branch runs and the node
				// fails.
				var list = sourceSelectedData.GetSelectedData(schematic, tmpKey);
				if (list != null)
				{
					if (selectionType == ListSelectionType.First)
					{
						// Each single-entry branch checks Count before indexing, so an empty list
						// cannot throw and leaves stored false. For Last, a Count of 4 gives index
						// 3.
						if (list.Count > 0)
						{
							StoreSingle(schematic, list[0], ref stored, list);
						}
					}
					else if (ListSelectionType.Last == selectionType)
					{
						if (list.Count > 0)
						{
							StoreSingle(schematic, list[list.Count - 1], ref stored, list);
						}
					}
					else if (ListSelectionType.Random == selectionType)
					{
						if (list.Count > 0)
						{
							// UnityEngine.Random.Range with int arguments excludes the upper
							// bound, so a Count of 3 yields index 0, 1 or 2.
							StoreSingle(schematic, list[UnityEngine.Random.Range(0, list.Count)], ref stored, list);
						}
					}
					else if (ListSelectionType.All == selectionType)
					{
						if (list.Count > 0)
						{
							stored = true;
							// The whole list is stored even if it holds null entries, unlike
							// StoreSingle, which skips a null pick.
							storeSelectedData.Change(list, schematic, true);
							if (remove)
							{
								// The source key is cleared outright instead of writing an emptied
								// list back.
								sourceSelectedData.Clear(schematic, tmpKey);
							}
						}
					}
				}
			}
			if (stored)
			{
				schematic.NodeFinished(next);
			}
			else
			{
				schematic.NodeFinished(nextFail);
			}
		}

		/// <summary>
		/// Stores one picked entry and marks success. A null entry is skipped and leaves stored
		/// unchanged. With remove, List.Remove drops the first element equal to newData, so if an
		/// object appears twice only its first occurrence goes, even when Last or Random picked a
		/// later one. The edited list is then written back to the source with Set.
		/// </summary>
		private void StoreSingle(Schematic schematic, System.Object newData, ref bool stored, System.Collections.Generic.List<System.Object> list)
		{
			if (newData != null)
			{
				stored = true;
				storeSelectedData.Change(newData, schematic, true);
				if (remove)
				{
					list.Remove(newData);
					sourceSelectedData.Change(schematic, list, ListChangeType.Set);
				}
			}
		}

		public override string GetNodeDetails()
		{
			// With a Clear target only the target's text is shown, because the source settings
			// play no part then.
			if (storeSelectedData.IsClear)
			{
				return storeSelectedData.ToString();
			}
			return storeSelectedData.ToString() + ": " + selectionType.ToString() + " " + sourceSelectedData.ToString() + (remove ? " (remove)" : "");
		}

		/// <summary>
		/// Selected-data value nodes use the value node color, while nodes working on game objects
		/// use gameObjectNodeColor.
		/// </summary>
		public override Color EditorColor
		{
			get { return Maki.EditorSettings.valueNodeColor; }
		}
	}

	/// <summary>
	/// Sets selected data to the variable handlers returned by the variable origin, or clears it
	/// for a Clear change type. It always continues to next.
	/// </summary>
	[EditorHelp("Select Variable Handlers", "Uses variable handlers to change selected data." +
		"\nA variable handler stores all variables of an origin, e.g. the global variables or object variables of a game object.")]
	[NodeInfo("Value/Selected Data", "Value/Variable")]
	public class SelectVariableHandlersNode : BaseSchematicNode
	{
		[EditorFoldout("Selected Data Settings", "Define which selected data will be changed.")]
		[EditorEndFoldout]
		public SelectedDataChange<SchematicObjectSelection> dataChange = new SelectedDataChange<SchematicObjectSelection>();

		[EditorFoldout("Variable Handler Settings", "Define which variable handler will be used.")]
		[EditorEndFoldout]
		[EditorCondition("dataChange.changeType", ListChangeType.Clear)]
		[EditorElseCondition]
		[EditorEndCondition]
		public VariableOrigin<SchematicObjectSelection> variable = new VariableOrigin<SchematicObjectSelection>();

		public override void Execute(Schematic schematic)
		{
			if (ListChangeType.Clear == dataChange.changeType)
			{
				dataChange.Change(null, schematic, true);
			}
			else
			{
				var variables = variable.GetHandlers(schematic);
				dataChange.Change(variables, schematic, true);
				// The handler list goes to the pool only after Change has received it. Nothing in
				// this node reads it afterwards.
				Maki.Pooling.VariableHandlerLists.Add(variables);
			}
			schematic.NodeFinished(next);
		}

		public override string GetNodeDetails()
		{
			if (dataChange.IsClear)
			{
				return dataChange.ToString();
			}
			return dataChange.ToString() + ": " + variable.ToString();
		}

		public override Color EditorColor
		{
			get { return Maki.EditorSettings.valueNodeColor; }
		}
	}

	/// <summary>
	/// Gathers components from the component selection and uses them to change selected data, or
	/// clears it for a Clear change type. It always continues to next. The list here is created
	/// with new and is not given to Maki.Pooling.
	/// </summary>
	[EditorHelp("Select Components", "Uses components to change selected data.")]
	[NodeInfo("Value/Selected Data", "Game Object/Component")]
	public class SelectComponentsNode : BaseSchematicNode
	{
		[EditorFoldout("Selected Data Settings", "Define which selected data will be changed.")]
		[EditorEndFoldout]
		public SelectedDataChange<SchematicObjectSelection> dataChange = new SelectedDataChange<SchematicObjectSelection>();

		[EditorFoldout("Component Settings", "Define which components will be used.")]
		[EditorEndFoldout]
		[EditorCondition("dataChange.changeType", ListChangeType.Clear)]
		[EditorElseCondition]
		[EditorEndCondition]
		public SchematicComponentSelection component = new SchematicComponentSelection();

		public override void Execute(Schematic schematic)
		{
			if (ListChangeType.Clear == dataChange.changeType)
			{
				dataChange.Change(null, schematic, true);
			}
			else
			{
				var components = new System.Collections.Generic.List<Component>();
				// GetComponents receives the list by ref, and whatever it holds afterwards is what
				// Change gets.
				component.GetComponents(schematic, ref components);
				dataChange.Change(components, schematic, true);
			}
			schematic.NodeFinished(next);
		}

		public override string GetNodeDetails()
		{
			if (dataChange.IsClear)
			{
				return dataChange.ToString();
			}
			return dataChange.ToString() + ": " + component.ToString();
		}

		public override Color EditorColor
		{
			get { return Maki.EditorSettings.gameObjectNodeColor; }
		}
	}

	/// <summary>
	/// Changes selected data to game objects from an object selection or to their children, as
	/// childType chooses. Null or destroyed objects are dropped and the optional filter is applied
	/// before storing.
	/// </summary>
	[EditorHelp("Select Game Objects", "Uses game objects to change selected data.")]
	[NodeInfo("Value/Selected Data", "Game Object/Game Object")]
	public class SelectGameObjectsNode : BaseSchematicNode
	{
		/// <summary>
		/// SetData maps a stored useChildObjects bool onto None or DirectChildren.
		/// </summary>
		public enum ChildType
		{
			None = 0,
			DirectChildren = 1,
			AllChildren = 2,
			Defined = 3
		}

		[EditorFoldout("Selected Data Settings", "Define which selected data will be changed.")]
		[EditorEndFoldout]
		public SelectedDataChange<SchematicObjectSelection> dataChange = new SelectedDataChange<SchematicObjectSelection>();

		[EditorFoldout("Game Object Settings", "Define which game objects will be used.")]
		[EditorCondition("dataChange.changeType", ListChangeType.Clear)]
		[EditorElseCondition]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();

		[EditorHelp("Use Child Objects",
			"Select if child objects of the defined game object will be used:" +
			"\n- None: Doesn't use child objects." +
			"\n- Direct Children: Use all direct child objects (i.e. not child objects of child objects)." +
			"\n- All Children: Uses all child objects (i.e. also child objects of child objects, etc.)." +
			"\n- Defined: Uses a defined child object.")]
		[EditorSeparator]
		public ChildType childType = ChildType.None;
		/// <summary>
		/// Used only with Defined. Execute calls GetChild for one child per source object, or
		/// GetAllChildren when allDefinedChildren is set.
		/// </summary>
		[EditorHelp("Child Object",
			"Define the child object that should be used." +
			"\nUsing 'Name' or 'Tag' can optionally use all found child objects.")]
		[EditorCondition("childType", ChildType.Defined)]
		public ChildObjectSettings childObject = new ChildObjectSettings(ChildObjectType.Tag);
		/// <summary>
		/// Shown only for the Name or Tag child object types, and switches Execute from GetChild to
		/// GetAllChildren.
		/// </summary>
		[EditorHelp("All Children", "Use all child objects of the defined name/tag.")]
		[EditorEndFoldout]
		[EditorCondition("childObject.type", ChildObjectType.Name)]
		[EditorCondition("childObject.type", ChildObjectType.Tag)]
		[EditorEndCondition(2)]
		public bool allDefinedChildren = false;

		/// <summary>
		/// When children are used, the filter runs on the collected children, so it tests the
		/// objects that are actually stored rather than their parents.
		/// </summary>
		[EditorFoldout("Filter Game Objects", "You can optionally filter the used game objects and exclude defined game objects.")]
		[EditorEndFoldout]
		[EditorEndCondition]
		public GameObjectFilter filter = new GameObjectFilter();

		/// <summary>
		/// After the base loads the fields, a stored bool named useChildObjects, if present,
		/// overrides childType: true becomes DirectChildren and false becomes None.
		/// </summary>
		public override void SetData(DataObject data)
		{
			base.SetData(data);
			if (data.Contains<bool>("useChildObjects"))
			{
				bool useChild = false;
				data.Get("useChildObjects", ref useChild);
				childType = useChild ? ChildType.DirectChildren : ChildType.None;
			}
		}

		public override void Execute(Schematic schematic)
		{
			// IsClear picks the Clear path here, not a comparison of changeType as in the nodes
			// above.
			if (dataChange.IsClear)
			{
				dataChange.Change(null, schematic, true);
			}
			else
			{
				// In both child modes this list is handed to the pool at the end of the non-Clear
				// branch, after Change has run.
				var list = usedObject.GetObjects(schematic);
				if (childType == ChildType.None)
				{
					if (filter.HasFilter)
					{
						// RemoveAt(i--) steps the index back so the element that moved into slot i
						// is tested next. With [A, B, C] and A rejected, i becomes -1, then 0, and
						// B is checked at index 0.
						for (int i = 0; i < list.Count; ++i)
						{
							// !list[i] uses Unity's bool conversion for objects, so destroyed game
							// objects are removed along with plain nulls.
							if (!list[i] || !filter.Check(list[i], schematic))
							{
								list.RemoveAt(i--);
							}
						}
					}
					dataChange.Change(list, schematic, true);
				}
				else
				{
					var childList = new System.Collections.Generic.List<GameObject>();
					if (ChildType.DirectChildren == childType)
					{
						for (int i = 0; i < list.Count; ++i)
						{
							// Only the first level below each source object is taken, through
							// transform.childCount and GetChild.
							for (int j = 0; j < list[i].transform.childCount; ++j)
							{
								Transform child = list[i].transform.GetChild(j);
								if (child != null)
								{
									childList.Add(child.gameObject);
								}
							}
						}
					}
					else if (ChildType.AllChildren == childType)
					{
						for (int i = 0; i < list.Count; ++i)
						{
							// The same childList is passed for every source object, so results
							// from all of them gather in one list.
							TransformHelper.GetAllChildren(list[i], childList);
						}
					}
					else if (ChildType.Defined == childType)
					{
						if (allDefinedChildren)
						{
							for (int i = 0; i < list.Count; ++i)
							{
								childObject.GetAllChildren(list[i], childList);
							}
						}
						else
						{
							for (int i = 0; i < list.Count; ++i)
							{
								// GetChild's result is added unchecked. Null or destroyed entries
								// are removed only in the filter pass below, which runs only when
								// filter.HasFilter is true.
								childList.Add(childObject.GetChild(list[i]));
							}
						}
					}
					if (filter.HasFilter)
					{
						for (int i = 0; i < childList.Count; ++i)
						{
							if (!childList[i] || !filter.Check(childList[i], schematic))
							{
								childList.RemoveAt(i--);
							}
						}
					}
					dataChange.Change(childList, schematic, true);
					// childList goes to the pool right after Change, and the parent list follows
					// after the branch.
					Maki.Pooling.GameObjectLists.Add(childList);
				}
				Maki.Pooling.GameObjectLists.Add(list);
			}
			schematic.NodeFinished(next);
		}

		public override string GetNodeDetails()
		{
			if (dataChange.IsClear)
			{
				return dataChange.ToString();
			}
			return dataChange.ToString() + ": " + usedObject.ToString();
		}

		public override Color EditorColor
		{
			get { return Maki.EditorSettings.gameObjectNodeColor; }
		}
	}

	/// <summary>
	/// Stores only the game object nearest to a position among the selected objects. If no nearest
	/// object is returned, the selected data is left unchanged, yet the node still continues to
	/// next.
	/// </summary>
	[EditorHelp("Select Nearest Game Object", "Use the nearest game object to change selected data.")]
	[NodeInfo("Value/Selected Data", "Game Object/Game Object")]
	public class SelectNearestGameObjectNode : BaseSchematicNode
	{
		[EditorFoldout("Selected Data Settings", "Define which selected data will be changed.")]
		[EditorEndFoldout]
		public SelectedDataChange<SchematicObjectSelection> dataChange = new SelectedDataChange<SchematicObjectSelection>();
		[EditorFoldout("Game Object Settings", "Define which game objects will be used.")]
		[EditorCondition("dataChange.changeType", ListChangeType.Clear)]
		[EditorElseCondition]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();

		[EditorHelp("Ignore Distance", "The distance along the enabled axes will be ignored, e.g. enabling Y will ignore the height difference.")]
		public AxisBool ignoreDistance = new AxisBool();
		[EditorHelp("Ignore Radius", "The radius of the game objects will be ignored for the distance check.")]
		public bool ignoreRadius = false;
		[EditorEndFoldout]
		[EditorSeparator]
		[EditorTitleLabel("Position")]
		[EditorEndCondition]
		public Vector3Value<SchematicObjectSelection> position = new Vector3Value<SchematicObjectSelection>();

		public override void Execute(Schematic schematic)
		{
			if (dataChange.IsClear)
			{
				dataChange.Change(null, schematic, true);
			}
			else
			{
				var list = usedObject.GetObjects(schematic);
				// The position is resolved once per run, and ignoreDistance and ignoreRadius are
				// passed unchanged to TransformHelper.GetNearest.
				var nearest = TransformHelper.GetNearest(position.GetValue(schematic), list, ignoreDistance, ignoreRadius);
				// nearest is held in its own variable, so it can still be used after the list is
				// handed to the pool.
				Maki.Pooling.GameObjectLists.Add(list);
				if (nearest != null)
				{
					dataChange.Change(nearest, schematic, true);
				}
			}
			schematic.NodeFinished(next);
		}

		public override string GetNodeDetails()
		{
			if (dataChange.IsClear)
			{
				return dataChange.ToString();
			}
			return dataChange.ToString() + ": " + usedObject.ToString();
		}

		public override Color EditorColor
		{
			get { return Maki.EditorSettings.gameObjectNodeColor; }
		}
	}

	/// <summary>
	/// For each selected data handler, rewrites the game objects under the key so only those
	/// passing the filter remain. With onlyGameObjects, game objects reached through stored
	/// components are left out. Writing back with Set replaces the key's data with that game object
	/// list.
	/// </summary>
	[EditorHelp("Filter Selected Game Objects", "Filters game objects stored in selected data and only keeps game objects matching the defined conditions." +
		"\nOther data (e.g. components or variable handlers) will be removed.")]
	[NodeInfo("Value/Selected Data", "Game Object/Game Object")]
	public class FilterSelectedGameObjectsNode : BaseSchematicNode
	{
		public SelectedData<SchematicObjectSelection> selectedData = new SelectedData<SchematicObjectSelection>();
		[EditorHelp("Only Game Objects", "Only use actual stored game objects, e.g. game objects of stored components will not be used.")]
		public bool onlyGameObjects = false;
		[EditorSeparator]
		public GameObjectFilter filter = new GameObjectFilter();

		public override void Execute(Schematic schematic)
		{
			string tmpKey = selectedData.key.GetValue(schematic);
			// Null handlers are skipped, and the handler list goes to the pool once all handlers
			// are done.
			var handlers = selectedData.GetHandlers(schematic);
			for (int i = 0; i < handlers.Count; ++i)
			{
				if (handlers[i] != null)
				{
					Filter(tmpKey, handlers[i], schematic);
				}
			}
			Maki.Pooling.SelectedDataHandlerLists.Add(handlers);
			schematic.NodeFinished(next);
		}

		private void Filter(string tmpKey, SelectedDataHandler dataHandler, Schematic schematic)
		{
			// The returned list is edited in place and then set back. When it is empty nothing is
			// written, so a key that yields no game objects keeps its existing content.
			var list = onlyGameObjects ? dataHandler.GetOnlyGameObjects(tmpKey) : dataHandler.GetGameObjects(tmpKey);
			if (list.Count > 0)
			{
				if (filter.HasFilter)
				{
					for (int i = 0; i < list.Count; ++i)
					{
						if (!list[i] || !filter.Check(list[i], schematic))
						{
							list.RemoveAt(i--);
						}
					}
				}
				dataHandler.Change(tmpKey, list, ListChangeType.Set);
			}
		}

		public override string GetNodeDetails()
		{
			return selectedData.ToString();
		}

		public override Color EditorColor
		{
			get { return Maki.EditorSettings.gameObjectNodeColor; }
		}
	}

	/// <summary>
	/// Gathers the game objects stored under one key from every selected data handler and compares
	/// their count with the ValueCheck, going to next or nextFail.
	/// </summary>
	[EditorHelp("Selected Game Objects Count", "Checks how many game objects are stored in selected data." +
		"\nIf the check is valid, 'Success' will be executed, otherwise 'Failed'.")]
	[NodeInfo("Value/Selected Data", "Game Object/Game Object", "Check/Game Object")]
	public class SelectedGameObjectsCountNode : BaseSchematicCheckNode
	{
		public SelectedData<SchematicObjectSelection> selectedData = new SelectedData<SchematicObjectSelection>();
		[EditorHelp("Only Game Objects", "Only use actual stored game objects, e.g. game objects of stored components will not be used.")]
		public bool onlyGameObjects = false;
		[EditorHelp("Check Type", 
			"Checks if the count is equal, not equal, less or greater than the defined value." +
			"\nRange inclusive checks if the count is between two defined values, including the values." +
			"\nRange exclusive checks if the count is between two defined values, excluding the values." +
			"\nApproximately checks if the count is similar to the defined value.")]
		[EditorSeparator]
		[EditorTitleLabel("Check Settings")]
		public ValueCheck<SchematicObjectSelection> check = new ValueCheck<SchematicObjectSelection>();

		public override void Execute(Schematic schematic)
		{
			string tmpKey = selectedData.key.GetValue(schematic);
			// One pooled list collects the results of all handlers through ref, and its final
			// Count is what the check sees. If the handlers add 2 and 3 objects, 5 is checked.
			var foundList = Maki.Pooling.GameObjectLists.Get();
			var handlers = selectedData.GetHandlers(schematic);
			for (int i = 0; i < handlers.Count; ++i)
			{
				if (handlers[i] != null)
				{
					if (onlyGameObjects)
					{
						handlers[i].GetOnlyGameObjects(tmpKey, ref foundList);
					}
					else
					{
						handlers[i].GetGameObjects(tmpKey, ref foundList);
					}
				}
			}
			Maki.Pooling.SelectedDataHandlerLists.Add(handlers);
			// foundList is returned to the pool on both paths before NodeFinished is called.
			if (check.Check(foundList.Count, schematic))
			{
				Maki.Pooling.GameObjectLists.Add(foundList);
				schematic.NodeFinished(next);
			}
			else
			{
				Maki.Pooling.GameObjectLists.Add(foundList);
				schematic.NodeFinished(nextFail);
			}
		}

		public override string GetNodeDetails()
		{
			return selectedData.ToString() + " " + check.ToString();
		}

		public override Color EditorColor
		{
			get { return Maki.EditorSettings.gameObjectNodeColor; }
		}
	}

	/// <summary>
	/// Tests whether one or all objects of usedObject are among the game objects stored under a key
	/// in the selected data handlers, going to next or nextFail.
	/// </summary>
	[EditorHelp("Selected Game Objects Contain", "Checks if a game object is stored in selected data." +
		"\nIf the check is valid, 'Success' will be executed, otherwise 'Failed'.")]
	[NodeInfo("Value/Selected Data", "Game Object/Game Object", "Check/Game Object")]
	public class SelectedGameObjectsContainNode : BaseSchematicCheckNode
	{
		public SelectedData<SchematicObjectSelection> selectedData = new SelectedData<SchematicObjectSelection>();
		[EditorHelp("Only Game Objects", "Only use actual stored game objects, e.g. game objects of stored components will not be used.")]
		public bool onlyGameObjects = false;
		[EditorSeparator]
		[EditorTitleLabel("Game Object")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		[EditorHelp("Needed", "Either all or only one of the game objects must be stored in the selected data.")]
		public Needed needed = Needed.One;

		public override void Execute(Schematic schematic)
		{
			// Both the used-object list and the gathered list are handed to the pool on each path
			// once Check has finished.
			var list = usedObject.GetObjects(schematic);
			string tmpKey = selectedData.key.GetValue(schematic);
			var foundList = Maki.Pooling.GameObjectLists.Get();
			var handlers = selectedData.GetHandlers(schematic);
			for (int i = 0; i < handlers.Count; ++i)
			{
				if (handlers[i] != null)
				{
					if (onlyGameObjects)
					{
						handlers[i].GetOnlyGameObjects(tmpKey, ref foundList);
					}
					else
					{
						handlers[i].GetGameObjects(tmpKey, ref foundList);
					}
				}
			}
			Maki.Pooling.SelectedDataHandlerLists.Add(handlers);
			if (Check(foundList, list))
			{
				Maki.Pooling.GameObjectLists.Add(list);
				Maki.Pooling.GameObjectLists.Add(foundList);
				schematic.NodeFinished(next);
			}
			else
			{
				Maki.Pooling.GameObjectLists.Add(list);
				Maki.Pooling.GameObjectLists.Add(foundList);
				schematic.NodeFinished(nextFail);
			}
		}

		/// <summary>
		/// Null entries in list are skipped. With One, the first found entry returns true. With
		/// All, the first missing entry returns false, and reaching the end returns true. An empty
		/// list always fails, and a list of only nulls fails with One but passes with All. For list
		/// [A, B] and found [A], One returns true at A and All returns false at B.
		/// </summary>
		private bool Check(System.Collections.Generic.List<GameObject> foundList, System.Collections.Generic.List<GameObject> list)
		{
			if (list.Count > 0)
			{
				for (int i = 0; i < list.Count; ++i)
				{
					if (list[i] != null)
					{
						if (foundList.Contains(list[i]))
						{
							if (Needed.One == needed)
							{
								return true;
							}
						}
						else if (needed == Needed.All)
						{
							return false;
						}
					}
				}
				if (needed == Needed.All)
				{
					return true;
				}
			}
			return false;
		}

		public override string GetNodeDetails()
		{
			return selectedData.ToString() + ": " + usedObject.ToString();
		}

		public override Color EditorColor
		{
			get { return Maki.EditorSettings.gameObjectNodeColor; }
		}
	}

	/// <summary>
	/// Asks the configured file settings whether the resolved file name exists, and goes to next or
	/// nextFail accordingly.
	/// </summary>
	[EditorHelp("Text File Exists", "Checks if a text file exists." +
		"\nIf the file exists, 'Success' will be executed, otherwise 'Failed'.")]
	[NodeInfo("Value/Text File")]
	public class TextFileExistsNode : BaseSchematicCheckNode
	{
		[EditorHelp("File Name", "The file name used to save the file (or PlayerPrefs variable)." +
			"\nThis includes the file's extension, e.g. 'file.data'.")]
		public StringValue<SchematicObjectSelection> fileName = new StringValue<SchematicObjectSelection>();
		public TextFileSettings fileSettings = new TextFileSettings();

		public override void Execute(Schematic schematic)
		{
			if (fileSettings.fileSettings.FileExists(fileName.GetValue(schematic)))
			{
				schematic.NodeFinished(next);
			}
			else
			{
				schematic.NodeFinished(nextFail);
			}
		}

		public override string GetNodeDetails()
		{
			return fileName.ToString() + " (" + fileSettings.ToString() + ")";
		}

		public override Color EditorColor
		{
			get { return Maki.EditorSettings.valueNodeColor; }
		}
	}

	/// <summary>
	/// Deletes the named file through the configured file settings and always continues to next,
	/// without checking first whether the file existed.
	/// </summary>
	[EditorHelp("Delete Text File", "Deletes a defined text file.")]
	[NodeInfo("Value/Text File")]
	public class DeleteTextFileNode : BaseSchematicNode
	{
		[EditorHelp("File Name", "The file name used to save the file (or PlayerPrefs variable)." +
			"\nThis includes the file's extension, e.g. 'file.data'.")]
		public StringValue<SchematicObjectSelection> fileName = new StringValue<SchematicObjectSelection>();
		public TextFileSettings fileSettings = new TextFileSettings();

		public override void Execute(Schematic schematic)
		{
			fileSettings.fileSettings.DeleteFile(fileName.GetValue(schematic));
			schematic.NodeFinished(next);
		}

		public override string GetNodeDetails()
		{
			return fileName.ToString() + " (" + fileSettings.ToString() + ")";
		}

		public override Color EditorColor
		{
			get { return Maki.EditorSettings.valueNodeColor; }
		}
	}

	#region Text Files

	/// <summary>
	/// Reads the whole text from a file path or from a TextAsset, optionally decrypts it with
	/// Maki.SecurityHandler.LoadGame, and sets it into a string variable on every target handler.
	/// </summary>
	[EditorHelp("Read Text File", "Reads a text file and stores it into string variables.")]
	[NodeInfo("Value/Text File")]
	public class ReadTextFileNode : BaseSchematicNode
	{
		[EditorHelp("Path", "Define the path to the file that will be used.")]
		[EditorCondition("usePath", true)]
		[EditorAutoInit]
		public StringValue<SchematicObjectSelection> path;
		[EditorHelp("Text Asset", "Select the text asset that will be read.")]
		[EditorElseCondition]
		[EditorEndCondition]
		public TextAsset textAsset;

		[EditorHelp("Use Path", "Define a path to a file that should be used." +
			"\nIf disabled, a text asset will be used.")]
		public bool usePath = false;

		[EditorSeparator]
		[EditorTitleLabel("Variable Settings")]
		public VariableSet<SchematicObjectSelection> variable = new VariableSet<SchematicObjectSelection>();

		[EditorHelp("Decrypt Data",
			"The text will be decrypted (using the same encryption as save games).")]
		[EditorSeparator]
		public bool decryptData = false;

		public override void Execute(Schematic schematic)
		{
			if (usePath)
			{
				var tmpPath = path.GetValue(schematic);
				// A missing file is not an error: nothing is read and the node still goes to next.
				// The same holds when usePath is off and no TextAsset is set.
				if (System.IO.File.Exists(tmpPath))
				{
					using (var sr = new System.IO.StreamReader(tmpPath))
					{
						var text = sr.ReadToEnd();
						// The reader is closed before decrypting and changing variables, so the
						// file is not held open during that work.
						sr.Close();
						Read(decryptData ? Maki.SecurityHandler.LoadGame(text) : text, schematic);
					}
				}
			}
			else if (textAsset != null)
			{
				Read(decryptData ? Maki.SecurityHandler.LoadGame(textAsset.text) : textAsset.text, schematic);
			}
			schematic.NodeFinished(next);
		}

		private void Read(string text, Schematic schematic)
		{
			// The key and handlers are resolved once. Each handler gets the same text through
			// StringOperator.Set, replacing its value, and the handler list then goes to the pool.
			var tmpKey = variable.key.GetValue(schematic);
			var handlers = variable.GetHandlers(schematic);
			for (int i = 0; i < handlers.Count; ++i)
			{
				variable.ChangeString(schematic, handlers[i], tmpKey, text, StringOperator.Set, "");
			}
			Maki.Pooling.VariableHandlerLists.Add(handlers);
		}

		public override string GetNodeDetails()
		{
			// Shows "null" when asset mode is used and no TextAsset is assigned.
			return variable.ToString() + ": " + (usePath ? path.ToString() : (textAsset != null ? textAsset.name : "null"));
		}

		public override Color EditorColor
		{
			get { return Maki.EditorSettings.valueNodeColor; }
		}
	}

	/// <summary>
	/// Works like the whole-file reader, but splits the text into lines and adds each line to a
	/// string list variable on every target handler.
	/// </summary>
	[EditorHelp("Read Text File Lines", "Reads a text file and adds each line to a string variable list.")]
	[NodeInfo("Value/Text File")]
	public class ReadTextFileLinesNode : BaseSchematicNode
	{
		[EditorHelp("Path", "Define the path to the file that will be used.")]
		[EditorCondition("usePath", true)]
		[EditorAutoInit]
		public StringValue<SchematicObjectSelection> path;
		[EditorHelp("Text Asset", "Select the text asset that will be read.")]
		[EditorElseCondition]
		[EditorEndCondition]
		public TextAsset textAsset;

		[EditorHelp("Use Path", "Define a path to a file that should be used." +
			"\nIf disabled, a text asset will be used.")]
		public bool usePath = false;
		[EditorHelp("Remove Empty Lines", "Empty lines will not be stored.")]
		public bool removeEmptyLines = false;

		[EditorSeparator]
		[EditorTitleLabel("List Variable Settings")]
		public Variable<SchematicObjectSelection> variable = new Variable<SchematicObjectSelection>();

		[EditorHelp("Decrypt Data",
			"The text will be decrypted (using the same encryption as save games).")]
		[EditorSeparator]
		public bool decryptData = false;

		public override void Execute(Schematic schematic)
		{
			if (usePath)
			{
				var tmpPath = path.GetValue(schematic);
				if (System.IO.File.Exists(tmpPath))
				{
					using (var sr = new System.IO.StreamReader(tmpPath))
					{
						var text = sr.ReadToEnd();
						sr.Close();
						Read(decryptData ? Maki.SecurityHandler.LoadGame(text) : text, schematic);
					}
				}
			}
			else if (textAsset != null)
			{
				Read(decryptData ? Maki.SecurityHandler.LoadGame(textAsset.text) : textAsset.text, schematic);
			}
			schematic.NodeFinished(next);
		}

		private void Read(string text, Schematic schematic)
		{
			// Split scans the text from the start, so "\r\n" is consumed as one separator.
			// "a\r\nb\n\nc" gives [a, b, "", c], or [a, b, c] with removeEmptyLines. A trailing
			// line break adds one empty last entry unless it is removed.
			var lines = text.Split(new string[] { "\n", "\r\n" }, removeEmptyLines ? System.StringSplitOptions.RemoveEmptyEntries : System.StringSplitOptions.None);
			var tmpKey = variable.key.GetValue(schematic);
			var handlers = variable.GetHandlers(schematic);
			for (int i = 0; i < handlers.Count; ++i)
			{
				for (int j = 0; j < lines.Length; ++j)
				{
					// Each line is added with VariableListChangeType.Add, and nothing clears the
					// list first, so the lines add to whatever the list already holds.
					handlers[i].Lists.ChangeString(tmpKey, VariableListChangeType.Add, -1, lines[j], StringOperator.Set, "");
				}
			}
			Maki.Pooling.VariableHandlerLists.Add(handlers);
		}

		public override string GetNodeDetails()
		{
			return variable.ToString() + ": " + (usePath ? path.ToString() : (textAsset != null ? textAsset.name : "null"));
		}

		public override Color EditorColor
		{
			get { return Maki.EditorSettings.valueNodeColor; }
		}
	}

	/// <summary>
	/// Writes a resolved string to a path, optionally encrypted with Maki.SecurityHandler.SaveGame,
	/// and then continues to next.
	/// </summary>
	[EditorHelp("Write Text File", "Writes into a text file.")]
	[NodeInfo("Value/Text File")]
	public class WriteTextFileNode : BaseSchematicNode
	{
		[EditorHelp("Path", "Define the path to the file that will be used." +
			"\nThe file will be created if it doesn't exist.")]
		public StringValue<SchematicObjectSelection> path = new StringValue<SchematicObjectSelection>();

		[EditorHelp("Value", "The value that will be written into the text file.")]
		[EditorSeparator]
		public StringValue<SchematicObjectSelection> value = new StringValue<SchematicObjectSelection>();

		[EditorHelp("Encrypt Data",
			"The text will be encrypted (using the same encryption as save games).")]
		[EditorSeparator]
		public bool encryptData = false;

		public override void Execute(Schematic schematic)
		{
			var tmpValue = value.GetValue(schematic);
			// The StreamWriter(string) constructor creates the file or replaces its content.
			// Exceptions from it are not caught here, so such a failure leaves Execute before
			// NodeFinished is reached.
			using (var sw = new System.IO.StreamWriter(path.GetValue(schematic)))
			{
				// Encryption applies to the resolved value only, and the path is resolved
				// separately above.
				sw.Write(encryptData ? Maki.SecurityHandler.SaveGame(tmpValue) : tmpValue);
				sw.Flush();
				sw.Close();
			}
			schematic.NodeFinished(next);
		}

		public override string GetNodeDetails()
		{
			return path.ToString() + ": " + value.ToString();
		}

		public override Color EditorColor
		{
			get { return Maki.EditorSettings.valueNodeColor; }
		}
	}

	#endregion Text Files
}
