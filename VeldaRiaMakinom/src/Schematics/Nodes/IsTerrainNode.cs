/*
 * Routes a schematic down one of two connections depending on whether the selected game objects
 * carry a Terrain component. Execute fetches the object list, lets Check decide, hands the list
 * back to the shared pool and then finishes towards next or nextFail. The needed setting chooses
 * whether one terrain is enough or every object must be one.
 */
using System.Collections.Generic;
using static VeldaRia.Makinom.Maki;
using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    [EditorHelp("Is Terrain", "Checks if a game object is a terrain.\nIf the check is valid, 'Terrain' will be executed next, otherwise 'No Terrain'.", "")]
    [NodeInfo("Game Object/Terrain", "Check/Game Object")]
    public class IsTerrainNode : BaseSchematicCheckNode
    {
        [EditorTitleLabel("Terrain Object")]
        public SchematicObjectSelection usedObject = new SchematicObjectSelection();
        [EditorHelp("Needed", "Either all or only one of the game objects must be a terrain.", "")]
        public Needed needed = Needed.One;

        public override void Execute(Schematic schematic)
        {
            var list = usedObject.GetObjects(schematic);
            // Both branches return the list to Maki.Pooling.GameObjectLists before finishing, so
            // the list must not be used after that point.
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
        /// Null entries are skipped in both modes, and an empty list is always false. Example:
        /// [terrain, cube] gives true at index 0 with One and false at index 1 with All. A list
        /// holding only nulls gives false with One but true with All, since no entry failed.
        /// </summary>
        private bool Check(List<GameObject> list)
        {
            if (list.Count > 0)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    if (list[i] != null)
                    {
                        if (list[i].GetComponent<Terrain>() != null)
                        {
                            if (Needed.One == needed)
                            {
                                return true;
                            }
                        }
                        else
                        {
                            if (needed == Needed.All)
                            {
                                return false;
                            }
                        }
                    }
                }
                if (needed == Needed.All)
                {
                    return true;
                }
            }

            return false;
        }

        public override string GetNodeDetails()
        {
            return usedObject.ToString();
        }

        /// <summary>
        /// Index 0 and 1 name the two outgoing connections; any other index gets an empty name.
        /// </summary>
        public override string GetNextName(int index)
        {
            if (index == 0) return "Terrain";
            if (index == 1) return "No Terrain";
            return "";
        }

        public override Color EditorColor { get { return Maki.EditorSettings.gameObjectNodeColor; } }
    }
}
