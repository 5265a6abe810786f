/*
 * Reads a rigidbody velocity and writes it into a Vector3 variable through the configured
 * operator, optionally normalizing the result. Execute picks one of two paths. When the variable
 * lives on the same objects that are selected, each object stores its own velocity into its own
 * variables. Otherwise the velocity of one object goes to every handler the variable setting
 * yields.
 */
using static VeldaRia.Makinom.Maki;
using UnityEngine;
using VeldaRia.Makinom.Components;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    [EditorHelp("Rigidbody Store Velocity", "Stores the velocity of a 'Rigidbody' (or 'Rigidbody2D') into a Vector3 variable.\nIf no rigidbody is found, stores a zero Vector (0, 0, 0) into the variable.", "")]
    [NodeInfo("Game Object/Rigidbody")]
    public class RigidbodyStoreVelocityNode : BaseSchematicNode
    {
        [EditorTitleLabel("Variable Settings")]
        public VariableSet<SchematicObjectSelection> variable = new VariableSet<SchematicObjectSelection>();
        [EditorSeparator]
        public Vector3Operator vector3Operator = new Vector3Operator();
        [EditorHelp("Normalize", "The Vector3 value will be normalized after the operation.", "")]
        public bool normalize = false;

        [EditorSeparator]
        [EditorTitleLabel("Rigidbody Object")]
        public SchematicObjectSelection usedObject = new SchematicObjectSelection();

        public override void SetData(DataObject data)
        {
            base.SetData(data);
            vector3Operator.OldDataUpgrade(data, "vector3Operator");
        }

        public override void Execute(Schematic schematic)
        {
            // The variable key is evaluated once and reused for every object or handler.
            string var = variable.key.GetValue(schematic);
            if (variable.IsSameObject(usedObject))
            {
                var list = usedObject.GetObjects(schematic);
                for (int i = 0; i < list.Count; i++)
                {
                    if (list[i] != null)
                    {
                        // The handler is searched on the object and its children. Objects without
                        // one, and null entries, store nothing.
                        var handler = list[i].GetComponentInChildren<ObjectVariablesComponent>();
                        if (handler != null)
                        {
                            variable.ChangeVector3(schematic, handler.Handler, var, ComponentHelper.GetRigidbodyVelocity(list[i]), vector3Operator, normalize);
                        }
                    }
                }
                Maki.Pooling.GameObjectLists.Add(list);
            }
            else
            {
                // Only one object is taken here. If it is null, no variable is changed, but the
                // node still finishes.
                var go = usedObject.GetObject(schematic);
                if (go != null)
                {
                    var vec = ComponentHelper.GetRigidbodyVelocity(go);
                    var list = variable.GetHandlers(schematic);
                    for (int i = 0; i < list.Count; i++)
                    {
                        variable.ChangeVector3(schematic, list[i], var, vec, vector3Operator, normalize);
                    }
                    // The handler list goes to its own pool, separate from the game object lists
                    // used above.
                    Maki.Pooling.VariableHandlerLists.Add(list);
                }
            }

            schematic.NodeFinished(next);
        }

        public override string GetNodeDetails()
        {
            return variable.ToString() + " " + vector3Operator.ToString() + " " + usedObject.ToString();
        }

        public override Color EditorColor { get { return Maki.EditorSettings.gameObjectNodeColor; } }
    }
}
