/*
 * Passes the schematic context held by the content of each UI input component on the chosen game
 * objects into a selected data change, or clears the selected data when the change type is Clear.
 * Components are collected through usedObject within the configured scope. An entry is only used
 * when the component, its Content and that content's SchematicContext are all non-null. Only the
 * first used context gets true as the last argument. Execute then continues with the next node
 * even if nothing qualified.
 */
using System.Collections.Generic;
using System;
using VeldaRia.Makinom.Components;
using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
  [EditorHelp("Select UI Input Context", "Use the schematic context of a UI input component attached to a game object to change selected data.\nE.g. get the schematic context added to a choice button.", "")]
	[NodeInfo(new string[] { "Value/Selected Data", "UI/UI Components" } )]
	public class SelectUIInputContextNode : BaseSchematicNode
	{
		[EditorFoldout("Selected Data Settings", "Define which selected data will be changed.", "")]
		[EditorEndFoldout]
		public SelectedDataChange<SchematicObjectSelection> dataChange = new SelectedDataChange<SchematicObjectSelection>();

		[EditorFoldout("Game Object Settings", "Define which game objects will be used.\nThe game object needs to have a UI input component attached, e.g. 'UI Button Input'.", "")]
		[EditorCondition("dataChange.changeType", ListChangeType.Clear)]
    [EditorElseCondition]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();

    [EditorHelp("Scope", "Select the scope of components that will be used:\n- Single: A single component attached to the game object.\n- In Children: A single component attached to the game object or any child object.\n- In Parent: A single component attached to the game object or any parent object.\n- From Root: A single component attached to the game object's root or any child object (from the root).\n- All: All components attached to the game object.\n- All In Children: All components attached to the game object and child objects.\n- All In Parent: All components attached to the game object and parent objects.\n- All From Root: All components attached to the game object's root and child objects (from the root).", "")]
		[EditorEndFoldout]
    [EditorEndCondition]
    public ComponentScope scope = ComponentScope.Single;

		public SelectUIInputContextNode() {}

		public override void Execute(Schematic schematic)
		{
      if (dataChange.IsClear)
      {
        // Clearing has no source value, so null is passed together with true.
        dataChange.Change(null, schematic, true);
      }
      else
      {
        List<UIInputComponent> inputs = usedObject.GetAllComponents<UIInputComponent>(schematic, scope);
        // True only for the first context actually passed, so skipped entries do not consume it.
        bool isFirst = true;
        for (int index = 0; index < inputs.Count; index++)
        {
          // Each link of the chain is checked, e.g. a button whose content has no schematic
          // context is skipped without error.
          if (inputs[index] != null && inputs[index].Content != null && inputs[index].Content.SchematicContext != null)
          {
            dataChange.Change(inputs[index].Content.SchematicContext, schematic, isFirst);
            isFirst = false;
          }
        }
      }
      // Continues the schematic on the next node in every branch.
      schematic.NodeFinished(next);
		}

    public override string GetNodeDetails()
    {
      // A clear uses no object, so the object part is left out of the node text.
      if (dataChange.IsClear)
        return dataChange.ToString();
			return dataChange.ToString() + ": " + usedObject.ToString();
    }

    public override UnityEngine.Color EditorColor { get { return Maki.EditorSettings.gameObjectNodeColor; } }
	}
}
