/*
 * Samples the NavMesh for the nearest point within a maximum distance of a source position,
 * filtered by an area mask. The point is stored into a Vector3 variable on every handler of the
 * variable set. No agent is involved, because the query uses the static NavMesh.SamplePosition,
 * and Success or Failed follows its return value.
 */
using UnityEngine;
using UnityEngine.AI;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    [EditorHelp("Store Sample Position", "Stores the closest position on a NavMesh within a defined range of a source position into a Vector3 variable.\nIf a point was found, 'Success' will be executed, otherwise 'Failed'.", ""), NodeInfo("Movement/NavMesh")]
    public class NavMeshStoreSamplePositionNode : BaseSchematicCheckNode
    {
        [EditorTitleLabel("Variable Settings")]
        public VariableSet<SchematicObjectSelection> variable = new VariableSet<SchematicObjectSelection>();
        [EditorSeparator]
        public Vector3Operator vector3Operator = new Vector3Operator();
        [EditorHelp("Normalize", "The Vector3 value will be normalized after the operation.")]
        public bool vector3Normalize = false;
        [EditorSeparator]
        [EditorTitleLabel("Source Position")]
        public Vector3Value<SchematicObjectSelection> sourcePosition = new Vector3Value<SchematicObjectSelection>();
        [EditorHelp("Maximum Distance", "The maximum distance from the source position."), EditorSeparator]
        [EditorTitleLabel("Maximum Distance")]
        public FloatValue<SchematicObjectSelection> maxDistance = new FloatValue<SchematicObjectSelection>(typeof(FloatValue_InfinityType<SchematicObjectSelection>));
        /// <summary>
        /// Cast to int in Execute and passed as the area mask. The default of -1 has all bits set,
        /// so every area is allowed.
        /// </summary>
        [EditorHelp("Value", "The value that will be used."), EditorSeparator]
        [EditorTitleLabel("Area Mask")]
        public FloatValue<SchematicObjectSelection> areaMask = new FloatValue<SchematicObjectSelection>(-1);

        public override void SetData(DataObject data)
        {
            // The operator upgrades its saved data only after the base data has been applied.
            base.SetData(data);
            vector3Operator.OldDataUpgrade(data, "vector3Operator");
        }

        public override void Execute(Schematic schematic)
        {
            bool result = false;

            // The source, distance and mask are each evaluated for this single call. If no point
            // lies within range, nothing is stored and the Failed branch runs.
            if (NavMesh.SamplePosition(sourcePosition.GetValue(schematic), out var hit, maxDistance.GetValue(schematic), (int)areaMask.GetValue(schematic)))
            {
                result = true;

                // The key and handlers are fetched only after a hit, and the handler list goes
                // back to the pool once every handler has been written.
                string variableKey = variable.key.GetValue(schematic);
                var handlers = variable.GetHandlers(schematic);
                for (int i = 0; i < handlers.Count; i++)
                {
                    variable.ChangeVector3(schematic, handlers[i], variableKey, hit.position, vector3Operator, vector3Normalize);
                }
                Maki.Pooling.VariableHandlerLists.Add(handlers);
            }

            if (result)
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
            return variable.ToString() + " " + vector3Operator?.ToString() + " from " + sourcePosition.ToString();
        }

        public override Color EditorColor
        {
            get { return Maki.EditorSettings.movementNodeColor; }
        }
    }
}
