/*
 * Feeds the user of each HUD content provider component found on the chosen game objects into a
 * selected data change, or clears that selected data when the change type is Clear. On Execute, a
 * clear change is applied directly with no object lookup. Otherwise, components are gathered
 * through usedObject within the configured scope, and only those with a non-null User are passed
 * on. Only the first passed value gets true as the last argument. Execute then hands control to
 * the next node whether or not anything matched.
 */
using System.Collections.Generic;
using System;
using VeldaRia.Makinom.Components;
using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
  [EditorHelp("Select HUD Content Provider", "Use the content/user of a HUD content provider component attached to a game object to change selected data.", "")]
	[NodeInfo(new string[] { "Value/Selected Data", "UI/UI Components" } )]
	public class SelectHUDContentProviderNode : BaseSchematicNode
	{
		[EditorFoldout("Selected Data Settings", "Define which selected data will be changed.", "")]
		[EditorEndFoldout]
		public SelectedDataChange<SchematicObjectSelection> dataChange = new SelectedDataChange<SchematicObjectSelection>();

		[EditorFoldout("Game Object Settings", "Define which game objects will be used.\nThe game object needs to have a HUD content provider component attached, e.g. 'HUD' or 'HUD Content Provider'.", "")]
		[EditorCondition("dataChange.changeType", ListChangeType.Clear)]
    [EditorElseCondition]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();

    [EditorHelp("Scope", "Select the scope of components that will be used:\n- Single: A single component attached to the game object.\n- In Children: A single component attached to the game object or any child object.\n- In Parent: A single component attached to the game object or any parent object.\n- From Root: A single component attached to the game object's root or any child object (from the root).\n- All: All components attached to the game object.\n- All In Children: All components attached to the game object and child objects.\n- All In Parent: All components attached to the game object and parent objects.\n- All From Root: All components attached to the game object's root and child objects (from the root).", "")]
		[EditorEndFoldout]
    [EditorEndCondition]
    public ComponentScope scope = ComponentScope.Single;

		public SelectHUDContentProviderNode() {}

		public override void Execute(Schematic schematic)
		{
      if (dataChange.IsClear)
      {
        // Clearing has no source value, so null is passed.
        dataChange.Change(null, schematic, true);
      }
      else
      {
        List<HUDContentProviderComponent> contentProviders = usedObject.GetAllComponents<HUDContentProviderComponent>(schematic, scope);
        // True only for the first value actually passed, e.g. providers [null, A with no user, B,
        // C] give B true and C false.
        bool isFirst = true;
        for (int index = 0; index < contentProviders.Count; index++)
        {
          if (contentProviders[index] != null && contentProviders[index].User != null)
          {
            dataChange.Change(contentProviders[index].User, schematic, isFirst);
            isFirst = false;
          }
        }
      }
      // Continues the schematic on the next node; without this call the flow would stop here.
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
