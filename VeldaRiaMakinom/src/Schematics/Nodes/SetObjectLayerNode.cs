/*
 * Sets a layer number on the selected game objects, and optionally on their whole child hierarchy,
 * then continues to the next node. Layer values outside Unity's 0 to 31 range make the node change
 * nothing before it continues.
 */
using VeldaRia.Makinom;
using System.Collections.Generic;
using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    [EditorHelp("Set Object Layer", "Sets an object's layer.", "")]
    [NodeInfo("Game Object/Game Object")]
    public class SetObjectLayerNode : BaseSchematicNode
    {
        [EditorSeparator]
        [EditorTitleLabel("Object")]
        public SchematicObjectSelection usedObject = new SchematicObjectSelection();

        [EditorHelp("Layer", "The layer the game object will be set to.", "")]
        public FloatValue<SchematicObjectSelection> layer = new FloatValue<SchematicObjectSelection>();
        [EditorHelp("Set Child Objects", "Sets the layer of child objects of the selected game object.\nIf disabled, only the selected object will be set.", "")]
        public bool setChilObjects = true;

        public override void Execute(Schematic schematic)
        {
            // Truncated from float, so 8.9 sets layer 8 and -0.5 becomes 0.
            int tmpLayer = (int)layer.GetValue(schematic);
            // The object list is fetched and returned to the pool only inside this range check.
            if (tmpLayer >= 0 && tmpLayer < 32)
            {
                List<GameObject> list = usedObject.GetObjects(schematic);
                for (int i = 0; i < list.Count; i++)
                {
                    if (list[i] != null)
                    {
                        if (setChilObjects)
                        {
                            // The array includes the object's own transform as well as inactive
                            // descendants, so the object itself is also set in this branch.
                            Transform[] tmpChildren = list[i].GetComponentsInChildren<Transform>(true);
                            for (int n = 0; n < tmpChildren.Length; n++)
                            {
                                if (tmpChildren[n] != null)
                                {
                                    tmpChildren[n].gameObject.layer = tmpLayer;
                                }
                            }
                        }
                        else
                        {
                            // Only the object itself changes here, and its children keep their
                            // layers.
                            list[i].layer = tmpLayer;
                        }
                    }
                }
                Maki.Pooling.GameObjectLists.Add(list);
            }

            schematic.NodeFinished(next);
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
