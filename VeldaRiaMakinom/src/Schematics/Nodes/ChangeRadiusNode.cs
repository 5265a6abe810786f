/*
 * Sets or resets the radius of a Radius component on each object picked by the node's object
 * selection, then continues with the next node. When setting, objects without the component get
 * one added and flagged as schematic-added. When resetting, objects without the component are left
 * alone. The object list comes from the selection and is handed back to the shared list pool once
 * the loop is done.
 */
using VeldaRia.Makinom;
using VeldaRia.Makinom.Components;
using System.Collections.Generic;
using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    [EditorHelp("Change Radius", "Changes the radius of a game object.\nAdds a 'Radius' component if none is added yet.\nThe radius is e.g. used when using 'Move To Interaction' to determine the movement destination.", "")]
    [NodeInfo("Game Object/Game Object", "Base")]
    public class ChangeRadiusNode : BaseSchematicNode
    {
        [EditorHelp("Reset", "Resets the game object's radius to it's original value.\nIf the 'Radius' component was attached and set up previously, it resets to that value.\nIf the 'Radius' component was attached through a schematic, it'll remove the component.", "")]
        public bool reset = false;
        [EditorHelp("Radius", "Define the radius of the game object.", "")]
        [EditorCondition("reset", false), EditorEndCondition]
        public FloatValue<SchematicObjectSelection> radius = new FloatValue<SchematicObjectSelection>();

        [EditorSeparator]
        [EditorTitleLabel("Game Object")]
        public SchematicObjectSelection usedObject = new SchematicObjectSelection();

        public override void Execute(Schematic schematic)
        {
            // Evaluated once before the loop, so every object gets the same value, even though
            // reset mode never uses it.
            float tmpRadius = radius.GetValue(schematic);
            List<GameObject> list = usedObject.GetObjects(schematic);
            for (int i = 0; i < list.Count; i++)
            {
                // Null entries in the selection are skipped without affecting the others.
                if (list[i] != null)
                {
                    RadiusComponent comp = list[i].GetComponent<RadiusComponent>();
                    if (reset)
                    {
                        if (comp != null)
                        {
                            comp.ResetRadius();
                        }
                    }
                    else
                    {
                        if (comp == null)
                        {
                            comp = list[i].AddComponent<RadiusComponent>();
                            // Set only on components created here, which separates them from
                            // components already set up on the object.
                            comp.SchematicAdded = true;
                        }
                        comp.Radius = tmpRadius;
                    }
                }
            }
            // Returns the selection's list to the pool, so it is not read after this point.
            Maki.Pooling.GameObjectLists.Add(list);

            schematic.NodeFinished(next);
        }

        public override string GetNodeDetails()
        {
            return usedObject.ToString() + (reset ? ": Reset" : ": " + radius.ToString());
        }

        public override Color EditorColor
        {
            get { return Maki.EditorSettings.gameObjectNodeColor; }
        }
    }
}
