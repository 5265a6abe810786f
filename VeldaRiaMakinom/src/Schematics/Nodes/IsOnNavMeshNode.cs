/*
 * Routes a schematic to its Success or Failed branch depending on whether a NavMesh agent on the
 * selected objects is bound to a NavMesh. Execute fetches the object list and Check reads the
 * agent's isOnNavMesh flag. The list goes back to the pool before the schematic continues.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    [EditorHelp("Is On NavMesh", "Checks if a NavMesh agent is currently bound to a NavMesh.\nIf the agent is bound to a NavMesh, 'Success' will be executed, otherwise 'Failed'.", ""), NodeInfo("Movement/NavMesh", "Check/Movement")]
    public class IsOnNavMeshNode : BaseSchematicCheckNode
    {
        [EditorTitleLabel("Object")]
        public SchematicObjectSelection usedObject = new SchematicObjectSelection();

        public override void Execute(Schematic schematic)
        {
            var list = usedObject.GetObjects(schematic);
            // The list is returned to the pool in both branches, and only after Check has finished
            // reading it.
            if (Check(list))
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
        /// Only the first non-null object that carries a NavMeshAgent decides the result, and later
        /// objects are ignored. An empty list, or one with no agent on any object, gives false.
        /// </summary>
        public bool Check(List<GameObject> list)
        {
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i] != null)
                {
                    var navMeshAgent = list[i].GetComponent<NavMeshAgent>();
                    if (navMeshAgent != null)
                    {
                        return navMeshAgent.isOnNavMesh;
                    }
                }
            }

            return false;
        }

        public override string GetNodeDetails()
        {
            return usedObject.ToString();
        }

        public override Color EditorColor
        {
            get { return Maki.EditorSettings.movementNodeColor; }
        }
    }
}
