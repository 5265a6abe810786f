/*
 * Sends a schematic down its Success or Failed branch depending on whether a NavMesh agent on the
 * selected objects is currently on an OffMeshLink. Execute gets the object list and Check reads
 * isOnOffMeshLink. The list is returned to the pool in either branch before continuing.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    [EditorHelp("Is On OffMeshLink", "Checks if a NavMesh agent is currently positioned on an OffMeshLink.\nIf the agent is on an OffMeshLink, 'Success' will be executed, otherwise 'Failed'.", ""), NodeInfo("Movement/NavMesh", "Check/Movement")]
    public class NavMeshIsOffMeshLinkNode : BaseSchematicCheckNode
    {
        [EditorTitleLabel("Object")]
        public SchematicObjectSelection usedObject = new SchematicObjectSelection();

        public override void Execute(Schematic schematic)
        {
            var list = usedObject.GetObjects(schematic);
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
        /// Walks the objects in order and stops at the first non-null one that carries a
        /// NavMeshAgent, returning that agent's flag. No scope applies, so only an agent on the
        /// object itself counts. An empty list, or one without agents, gives false.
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
                        return navMeshAgent.isOnOffMeshLink;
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
