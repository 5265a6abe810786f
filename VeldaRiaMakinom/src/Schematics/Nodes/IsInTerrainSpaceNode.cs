/*
 * Decides a schematic's Success or Failed branch by whether a position falls inside the 0 to 1 box
 * of one or all selected terrains. Execute gets the objects and reads the position once. Check
 * walks the objects under the Needed rule. InTerrainSpace converts the position from the chosen
 * source type into one terrain's space and tests it there. The pooled object list goes back to the
 * pool before either branch finishes the node.
 */
using System.Collections.Generic;
using static VeldaRia.Makinom.Maki;
using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    [EditorHelp("Is In Terrain Space", "Checks if a position is within a terrain's space.\nThe position can be defined in world space, terrain space, alpha map and height map position.\nA position is within a terrain's space if all axes are between 0 and 1 (converted to terrain space).\nIf the check is valid, 'Success' will be executed next, otherwise 'Failed'.", "")]
    [NodeInfo("Game Object/Terrain", "Check/Game Object")]
    public class IsInTerrainSpaceNode : BaseSchematicCheckNode
    {
        [EditorTitleLabel("Terrain Object")]
        public SchematicObjectSelection usedObject = new SchematicObjectSelection();
        [EditorHelp("Needed", "Either all or only one of the game objects must be a terrain.", "")]
        public Needed needed = Needed.One;
        /// <summary>
        /// Tells InTerrainSpace how to read the position before it is converted into terrain space.
        /// </summary>
        [EditorHelp("Position Type", "Select the type the position is defined in:\n- World Space: A position in world space.\n- Terrain Space: Terrain space is between 0 and 1, a position outside of the terrain's space will be below 0 or above 1.\n- Alpha Map: A position on the alpha map of the terrain (only uses X and Z, sets Y to 0).\n- Height Map: A position on the height map of the terrain (only uses X and Z, sets Y to 0).", "")]
        [EditorSeparator]
        [EditorTitleLabel("Position")]
        public TerrainPositionType sourceType = TerrainPositionType.WorldSpace;
        /// <summary>
        /// Read once per Execute. Each terrain then converts it on its own, so the same world point
        /// can be inside one terrain and outside another.
        /// </summary>
        [EditorSeparator]
        public Vector3Value<SchematicObjectSelection> position = new Vector3Value<SchematicObjectSelection>();

        /// <summary>
        /// The position is read once and tested against each terrain.
        /// </summary>
        public override void Execute(Schematic schematic)
        {
            var list = usedObject.GetObjects(schematic);
            // The object list is gathered before the position is read, and both are passed into
            // Check together.
            if (Check(list, position.GetValue(schematic)))
            {
                // Both branches give the list back before calling NodeFinished, so neither path
                // leaves it out of the pool.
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
        /// Same One/All rule as the terrain check; an empty list fails.
        /// </summary>
        private bool Check(List<GameObject> list, Vector3 terrainPosition)
        {
            if (list.Count > 0)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    if (list[i] != null)
                    {
                        // GetComponent can return null here. InTerrainSpace then returns false,
                        // which sends the object down the not-inside path.
                        if (InTerrainSpace(list[i].GetComponent<Terrain>(), terrainPosition))
                        {
                            if (Needed.One == needed)
                            {
                                return true;
                            }
                        }
                        else
                        {
                            // A null object is skipped, but an object without a Terrain counts as
                            // outside.
                            if (needed == Needed.All)
                            {
                                return false;
                            }
                        }
                    }
                }
                // For All, getting here means no non-null object was outside, so a list holding
                // only nulls passes.
                if (needed == Needed.All)
                {
                    return true;
                }
            }

            // Reached for an empty list, and for One when no terrain held the point.
            return false;
        }

        /// <summary>
        /// Converts the position into the terrain's 0 to 1 space and checks each axis lies in that
        /// box; a world point at the terrain's centre gives about (0.5, y, 0.5).
        /// </summary>
        private bool InTerrainSpace(Terrain terrain, Vector3 terrainPosition)
        {
            if (terrain != null)
            {
                // The converted vector is compared against the box from Vector3.zero to
                // Vector3.one on all three axes, Y included.
                return VectorHelper.IsWithin(VectorHelper.TransformTerrainSpace(terrainPosition, terrain, sourceType, TerrainPositionType.TerrainSpace, false), Vector3.zero, Vector3.one);
            }
            return false;
        }

        public override string GetNodeDetails()
        {
            // Shows the terrain selection and the position, separated by a colon.
            return usedObject.ToString() + ": " + position.ToString();
        }

        public override Color EditorColor { get { return Maki.EditorSettings.gameObjectNodeColor; } }
    }
}
