/*
 * Passes each component implementing IUIBase found on the chosen game objects into a selected data
 * change, or clears that selected data when the change type is Clear. Unlike a direct component
 * lookup, Execute first resolves the objects, then collects the interface implementations through
 * ComponentHelper within the configured scope. After that it returns the object list to the pool.
 * Every non-null result is passed on, and only the first gets true as the last argument. Execute
 * then moves on to the next node even when no component matched.
 */
using System.Collections.Generic;
using System;
using VeldaRia.Makinom.Components;
using UnityEngine;
using VeldaRia.Makinom.UI;

namespace VeldaRia.Makinom.Schematics.Nodes
{
  [EditorHelp("Select UI Base Component", "Use the 'UI Box' or 'HUD' component (or anything implementing 'IUIBase') attached to a game object to change selected data.", "")]
	[NodeInfo(new string[] { "Value/Selected Data", "UI/UI Components" } )]
	public class SelectUIBaseComponentNode : BaseSchematicNode
	{
		[EditorFoldout("Selected Data Settings", "Define which selected data will be changed.", "")]
		[EditorEndFoldout]
		public SelectedDataChange<SchematicObjectSelection> dataChange = new SelectedDataChange<SchematicObjectSelection>();

		[EditorFoldout("Game Object Settings", "Define which game objects will be used.\nThe game object needs to have a component implementing 'IUIBase' attached, e.g. 'UI Box' or 'HUD' components.", "")]
		[EditorCondition("dataChange.changeType", ListChangeType.Clear)]
    [EditorElseCondition]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();

    [EditorHelp("Scope", "Select the scope of components that will be used:\n- Single: A single component attached to the game object.\n- In Children: A single component attached to the game object or any child object.\n- In Parent: A single component attached to the game object or any parent object.\n- From Root: A single component attached to the game object's root or any child object (from the root).\n- All: All components attached to the game object.\n- All In Children: All components attached to the game object and child objects.\n- All In Parent: All components attached to the game object and parent objects.\n- All From Root: All components attached to the game object's root and child objects (from the root).", "")]
		[EditorEndFoldout]
    [EditorEndCondition]
    public ComponentScope scope = ComponentScope.Single;

		public SelectUIBaseComponentNode() {}

		public override void Execute(Schematic schematic)
		{
      if (dataChange.IsClear)
      {
        // Clearing has no source value, so null is passed together with true.
        dataChange.Change(null, schematic, true);
      }
      else
      {
        List<GameObject> objects = usedObject.GetObjects(schematic);
        // Searching by the IUIBase interface picks up any component implementing it, such as UI
        // boxes or HUDs.
        List<IUIBase> inputs = ComponentHelper.Get<IUIBase>(objects, scope);
        // The object list goes back to the pool once the components are collected, so it must not
        // be read after this line.
        Maki.Pooling.GameObjectLists.Add(objects);
        // True only for the first non-null entry, e.g. inputs [null, A, B] give A true and B
        // false.
        bool isFirst = true;
        for (int index = 0; index < inputs.Count; index++)
        {
          if (inputs[index] != null)
          {
            dataChange.Change(inputs[index], schematic, isFirst);
            isFirst = false;
          }
        }
      }
      // Continues the schematic on the next node whether or not any component matched.
      schematic.NodeFinished(next);
		}

    public override string GetNodeDetails()
    {
      // A clear reads no object, so only the change text is shown.
      if (dataChange.IsClear)
        return dataChange.ToString();
			return dataChange.ToString() + ": " + usedObject.ToString();
    }

    public override UnityEngine.Color EditorColor { get { return Maki.EditorSettings.gameObjectNodeColor; } }
	}
}
