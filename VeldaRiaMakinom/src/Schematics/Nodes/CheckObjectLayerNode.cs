/*
 * Checks whether the selected game objects are on a given layer number and follows the success or
 * failure link. The object list is returned to the pool on either path. The layer value is read as
 * a float and truncated to an int before comparison.
 */
using VeldaRia.Makinom;
using System.Collections.Generic;
using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    [EditorHelp("Check Object Layer", "Checks an object's layer.\nIf check is valid, 'Success' will be executed, otherwise 'Failed'.", "")]
    [NodeInfo("Game Object/Game Object", "Check/Game Object")]
    public class CheckObjectLayerNode : BaseSchematicCheckNode
    {
        public SchematicObjectSelection usedObject = new SchematicObjectSelection();

        [EditorHelp("Layer", "The layer the game object must be on.", "")]
        public FloatValue<SchematicObjectSelection> layer = new FloatValue<SchematicObjectSelection>();
        [EditorHelp("Needed", "Either all or only one of the objects must be on the defined layer.", "")]
        [EditorSeparator]
        [EditorTitleLabel("Check Object")]
        public Needed needed = Needed.All;

        public override void Execute(Schematic schematic)
        {
            List<GameObject> list = usedObject.GetObjects(schematic);
            // The float is truncated, so a layer value of 8.9 is compared as layer 8.
            if (DoCheck((int)layer.GetValue(schematic), list))
            {
                Maki.Pooling.GameObjectLists.Add(list);
                schematic.NodeFinished(next);
            }
            else
            {
                Maki.Pooling.GameObjectLists.Add(list);
                schematic.NodeFinished(nextFail);
            }
        }

        /// <summary>
        /// With One, the first matching non-null object returns true. With All, the first non-null
        /// object on another layer returns false. The success flag only turns true after a match,
        /// so an empty list or a list holding only nulls fails in both modes.
        /// </summary>
        private bool DoCheck(int tmpLayer, List<GameObject> list)
        {
            bool success = false;
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i] != null)
                {
                    if (list[i].layer == tmpLayer)
                    {
                        if (Needed.One == needed)
                        {
                            return true;
                        }
                        else
                        {
                            success = true;
                        }
                    }
                    else if (needed == Needed.All)
                    {
                        return false;
                    }
                }
            }

            return success;
        }

        public override string GetNodeDetails()
        {
            return usedObject.ToString() + ": " + layer.ToString();
        }

        public override Color EditorColor
        {
            get { return Maki.EditorSettings.gameObjectNodeColor; }
        }
    }
}
