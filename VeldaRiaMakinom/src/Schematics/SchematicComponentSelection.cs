/*
 * Gathers Unity components for a schematic in one of two ways: through the selected data handlers
 * under a key, or by component name from the game objects that usedObject yields. The returning
 * overload of GetComponents creates a list and fills it through the ref overload, which appends to
 * the caller's list. On the name path, the objects are fetched, filtered in place, searched with
 * ComponentHelper according to scope, and the object list is then passed to Maki.Pooling.
 */
using System.Collections.Generic;
using UnityEngine;

namespace VeldaRia.Makinom.Schematics
{
	/// <summary>
	/// Defines a component selection with custom data selection.
	/// </summary>
	public class SchematicComponentSelection : BaseData
	{
		/// <summary>
		/// If selected data should be used.
		/// </summary>
		[EditorHelp("Use Selected Data", "Use components stored in selected data.", "")]
		[EditorSeparator]
		public bool useSelectedData = false;

		/// <summary>
		/// The static selected data.
		/// </summary>
		[EditorCondition("useSelectedData", true)]
		[EditorAutoInit]
		public SelectedData<SchematicObjectSelection> selectedData;

		/// <summary>
		/// The component's name.
		/// </summary>
		[EditorHelp("Component Name", "The name of the component that will be used.", "")]
		[EditorWidth(true)]
		[EditorReflectionField(EditorReflectionFieldType.Class, typeof(Component))]
		[EditorElseCondition]
		public string componentName = "";

		/// <summary>
		/// Scope of component search.
		/// </summary>
		[EditorHelp("Scope", "Select the scope of components that will be used:\n- Single: A single component attached to the game object.\n- In Children: A single component attached to the game object or any child object.\n- In Parent: A single component attached to the game object or any parent object.\n- From Root: A single component attached to the game object's root or any child object (from the root).\n- All: All components attached to the game object.\n- All In Children: All components attached to the game object and child objects.\n- All In Parent: All components attached to the game object and parent objects.\n- All From Root: All components attached to the game object's root and child objects (from the root).", "")]
		public ComponentScope scope = ComponentScope.Single;

		/// <summary>
		/// The used game object.
		/// </summary>
		[EditorSeparator]
		[EditorTitleLabel("Game Object")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();

		/// <summary>
		/// Filter game objects containing the component.
		/// </summary>
		[EditorFoldout("Filter Game Objects", "You can optionally filter the used game objects and exclude defined game objects.", "", initialState = false)]
		[EditorEndFoldout]
		[EditorEndCondition]
		public GameObjectFilter filter = new GameObjectFilter();

		/// <summary>
		/// Gets the component.
		/// </summary>
		/// <param name="schematic">The schematic.</param>
		/// <returns>The component.</returns>
		public List<Component> GetComponents(Schematic schematic)
		{
			// The list starts empty, so a call that finds nothing returns an empty list rather
			// than null.
			List<Component> result = new List<Component>();
			GetComponents(schematic, ref result);
			return result;
		}

		/// <summary>
		/// Gets the component.
		/// </summary>
		/// <param name="schematic">The schematic.</param>
		/// <param name="list">The list to add components to.</param>
		public void GetComponents(Schematic schematic, ref List<Component> list)
		{
			// Selected data wins when enabled; componentName, usedObject, scope and filter are
			// ignored on this path.
			if (useSelectedData)
			{
				List<SelectedDataHandler> handlers = selectedData.GetHandlers(schematic);
				if (handlers.Count > 0)
				{
					// The key is read once per call and used for every handler. It is only read
					// when there is at least one handler.
					string key = selectedData.key.GetValue(schematic);
					for (int i = 0; i < handlers.Count; i++)
					{
						// Found components are appended by the handler itself, with no duplicate
						// check here.
						if (handlers[i] != null) { handlers[i].GetOnlyComponents(key, ref list); }
					}
				}
				// The handler list goes to Maki.Pooling.SelectedDataHandlerLists even when it is
				// empty, and it is not used after this line.
				Maki.Pooling.SelectedDataHandlerLists.Add(handlers);
			}
			else if (componentName != "")
			{
				// An empty componentName skips this branch entirely and leaves the caller's list
				// unchanged.
				List<GameObject> objects = usedObject.GetObjects(schematic);
				if (filter.HasFilter)
				{
					for (int o = 0; o < objects.Count; o++)
					{
						// Null or rejected objects are removed in place. The o-- keeps the index
						// on the element that moved down. For example, with [A,B,C], if B fails at
						// o=1, C shifts to 1, o becomes 0 and is then incremented back to 1, so C
						// is still checked.
						if ((objects[o] == null) || !filter.Check(objects[o], schematic)) { objects.RemoveAt(o--); }
					}
				}
				if (objects.Count > 0)
				{
					for (int o = 0; o < objects.Count; o++)
					{
						// Without a filter, null entries are not removed above, so they are
						// skipped here.
						if (objects[o] != null)
						{
							if (ComponentHelper.IsSingleScope(scope))
							{
								Component component = ComponentHelper.GetSingle(objects[o], scope, componentName);
								// The Contains check means a component found again through another
								// object (for example, in parent or root scopes) or already in the
								// passed list is added only once.
								if ((component != null) && !list.Contains(component)) { list.Add(component); }
							}
							else
							{
								Component[] components = ComponentHelper.GetAll(objects[o], scope, componentName);
								if (components != null)
								{
									for (int c = 0; c < components.Length; c++) { if ((components[c] != null) && !list.Contains(components[c])) { list.Add(components[c]); } }
								}
							}
						}
					}
				}
				// The object list is handed to Maki.Pooling.GameObjectLists once searching is
				// done, on every run of this branch.
				Maki.Pooling.GameObjectLists.Add(objects);
			}
		}

		/// <summary>
		/// Gets the selection's string.
		/// </summary>
		/// <returns>The selection's string.</returns>
		public override string ToString()
		{
			// For example, componentName "Rigidbody" gives "Rigidbody(" plus the usedObject text
			// plus ")".
			return useSelectedData ? selectedData.ToString() : componentName + "(" + usedObject.ToString() + ")";
		}
	}
}
