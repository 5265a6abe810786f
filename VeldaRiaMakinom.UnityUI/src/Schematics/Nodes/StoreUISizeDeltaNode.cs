/*
 * Copies the sizeDelta of a RectTransform into a vector variable, with two paths. When the
 * variable targets the same object selection as usedObject, each chosen object stores its own
 * RectTransform's value in the ObjectVariablesComponent found on it or its children. Objects
 * lacking either component are skipped. Otherwise, the first RectTransform found on the chosen
 * objects or their children is written to every handler the variable setting yields. Both paths
 * return their pooled lists and then continue with the next node.
 */
using System.Collections.Generic;
using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
  [EditorHelp("Store UI Size Delta", "Stores the size delta of a 'Rect Transform' component into a Vector3 variable.", "")]
	[NodeInfo("UI/UI Components")]
	public class StoreUISizeDeltaNode : BaseSchematicNode
	{
		[EditorTitleLabel("Variable Settings")]
		public VariableSet<SchematicObjectSelection> variable = new VariableSet<SchematicObjectSelection>();
    [EditorSeparator]
		[EditorTitleLabel("Object")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();

		public StoreUISizeDeltaNode() {}

		public override void Execute(Schematic schematic)
		{
      // The key is resolved once, so every object and handler receives the same variable name.
      string variable = this.variable.key.GetValue(schematic);
      // Pairing each object with its own variables is only possible when source and target are the
      // same selection.
      if (this.variable.IsSameObject(usedObject))
      {
        List<GameObject> usedObjects = usedObject.GetObjects(schematic);
        for (int index = 0; index < usedObjects.Count; index++)
        {
          if (usedObjects[index] != null)
          {
            // The RectTransform must sit on the object itself, while the variables component below
            // may also be on a child.
            RectTransform rectTransform = usedObjects[index].GetComponent<RectTransform>();
            if (rectTransform != null)
            {
              VeldaRia.Makinom.Components.ObjectVariablesComponent objectVariablesComponent = usedObjects[index].GetComponentInChildren<VeldaRia.Makinom.Components.ObjectVariablesComponent>();
              if (objectVariablesComponent != null)
              {
                // With non-stretched anchors, sizeDelta equals the rect size, e.g. a 200 by 50
                // rect gives (200, 50).
                this.variable.ChangeVector3(schematic, objectVariablesComponent.Handler, variable, rectTransform.sizeDelta, Vector3Operator.Set, false);
              }
            }
          }
        }
        Maki.Pooling.GameObjectLists.Add(usedObjects);
      }
      else
      {
        // Only the first RectTransform found is used, so a single value is written to all
        // handlers.
        RectTransform rectTransform = usedObject.GetFirstComponent<RectTransform>(schematic, ComponentScopeSingle.InChildren);
        if (rectTransform != null)
        {
          List<VariableHandler> handlers = this.variable.GetHandlers(schematic);
          for (int index = 0; index < handlers.Count; index++)
          {
            this.variable.ChangeVector3(schematic, handlers[index], variable, rectTransform.sizeDelta, Vector3Operator.Set, false);
          }
          // Returned to the pool after use, so the list must not be kept.
          Maki.Pooling.VariableHandlerLists.Add(handlers);
        }
      }
      schematic.NodeFinished(next);
		}

    public override string GetNodeDetails()
    {
			return variable.ToString() + " = " + usedObject.ToString();
    }

    public override UnityEngine.Color EditorColor { get { return Maki.EditorSettings.uiNodeColor; } }
	}
}
