/*
 * Branches on which terrain layer dominates at a point. For each selected terrain, the position is
 * converted to an alpha-map cell and the layer with the highest splat weight there is found. That
 * layer's diffuse, normal and mask textures are then tested in turn against the textureCheck
 * entries, and the first matching entry's next becomes the target. Output 0 is the 'Failed'
 * connection stored in next, which is used when no terrain yields a match. Outputs 1 and up map to
 * the textureCheck entries, so GetNextName, GetNextCount, GetNext and SetNext all shift indices by
 * one.
 */
using VeldaRia.Makinom.Components;
using System;
using UnityEngine;
using UnityEngine.Serialization;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    // node info
    #region 
    [EditorHelp("Terrain Texture Fork", "Checks the main texture at a position on a terrain.\n" +
                                        "You must select a 'Texture2D' asset.\n" +
                                        "If a texture matches, it's next node will be executed.\n" +
                                        "If no texture matches, 'Failed' will be executed.", "")]
    [NodeInfo("Game Object/Terrain")]
    #endregion
    public class TerrainTextureForkNode : BaseSchematicNode
    {
        // node variables
        #region 
        #region terrain object
        // used object
        [EditorTitleLabel("Terrain Object")]
        public SchematicObjectSelection usedObject = new SchematicObjectSelection();
        #endregion

        #region position
        // position type
        [EditorHelp("Position Type", "Select the type the position will be is defined in:\n" +
                                     "- World Space: A position in world space.\n" +
                                     "- Terrain Space: Terrain space is between 0 and 1, a position outside of the terrain's space will be below 0 or above 1.\n" +
                                     "- Alpha Map: A position on the alpha map of the terrain (only uses X and Z, sets Y to 0).\n" +
                                     "- Height Map: A position on the height map of the terrain (only uses X and Z, sets Y to 0).", "")]
        [EditorTitleLabel("Position")]
        [EditorLabel("Uses the 'X' and 'Z' axes of the position.\n" +
                     "The values will be converted to integer values (without rounding).")]
        [EditorSeparator]
        public TerrainPositionType sourceType = TerrainPositionType.WorldSpace;

        // force into bounds
        [EditorHelp("Force Into Bounds", "Force the position to be within the terrain's space.\n" +
                                         "If a position is outside of terrain space, it will be locked onto the nearest edge.\n" +
                                         "If disabled and the position is outside of the terrain's space, the height won't be changed.", "")]
        public bool forceIntoBounds = false;

        // position
        [EditorSeparator]
        public Vector3Value<SchematicObjectSelection> position = new Vector3Value<SchematicObjectSelection>();
        #endregion

        #region various
        // texture check
        [EditorArray("Add Texture", "Adds a texture that will be checked.", "",
                     "Remove", "Removes this texture.", "",
                     isMove = true, isCopy = true, noRemoveCount = 1,
                     foldout = true, foldoutText = new string[] {
                         "Texture",
                         "Define the texture that must be matched.",
                         "",
                     })]
        public SchematicTextureCheck[] textureCheck = new SchematicTextureCheck[] { new SchematicTextureCheck() };
        #endregion
        #endregion

        // execute node
        #region
        // execute node
        public override void Execute(Schematic schematic)
        {
            // standard forth
            int forth = next;

            // get position
            Vector3 pos = position.GetValue(schematic);

            // get objects
            var objectList = usedObject.GetObjects(schematic);
            // go through objects
            for (int i = 0; i < objectList.Count; i++)
            {
                // Null entries and objects without a Terrain are skipped. The first terrain that
                // produces a match breaks out of this loop, so later terrains are never sampled.
                if (objectList[i] != null)
                {
                    // check if object has terrain component
                    Terrain terrain = objectList[i].GetComponent<Terrain>();
                    // check if component exists
                    if (terrain != null)
                    {
                        // transform to alpha map position
                        Vector3 newPos = VectorHelper.TransformTerrainSpace(pos, terrain, sourceType, TerrainPositionType.AlphaMap, forceIntoBounds);
                        // convert to int values
                        int xPos = (int)newPos.x;
                        // Truncated coordinates such as 12.9, which becomes 12, must lie inside
                        // the alpha map. Positions outside it skip this terrain unless
                        // forceIntoBounds locked them to an edge.
                        int zPos = (int)newPos.z;

                        // check if position is valid
                        if (xPos >= 0 && xPos < terrain.terrainData.alphamapWidth &&
                            zPos >= 0 && zPos < terrain.terrainData.alphamapHeight)
                        {
                            // get alpha value at position
                            float[,,] alphas = terrain.terrainData.GetAlphamaps(xPos, zPos, 1, 1);
                            // get alpha layers at that position
                            float[] alphaValues = new float[alphas.GetUpperBound(2) + 1];
                            // GetAlphamaps over a 1x1 area returns a [1, 1, layers] array. The
                            // upper bound of dimension 2 plus one is the layer count, and each
                            // layer's weight at that single cell is copied into a flat array.
                            for (int i2 = 0; i2 < alphaValues.Length; i2++)
                            {
                                alphaValues[i2] = alphas[0, 0, i2];
                            }

                            // get main texture
                            float biggestValue = 0;
                            // The search starts at index 0 with weight 0, so layer 0 is still
                            // chosen when every weight is 0.
                            int biggestIndex = 0;
                            for (int i2 = 0; i2 < alphaValues.Length; i2++)
                            {
                                // The strict comparison keeps the first of several equal weights:
                                // weights 0.4, 0.4 and 0.2 pick layer 0.
                                if (alphaValues[i2] > biggestValue)
                                {
                                    biggestIndex = i2;
                                    biggestValue = alphaValues[i2];
                                }
                            }

                            // check texture index
                            if (biggestIndex >= 0 &&
                                biggestIndex < terrain.terrainData.terrainLayers.Length)
                            {
                                // get used texture
                                Texture2D usedTexture = terrain.terrainData.terrainLayers[biggestIndex].diffuseTexture;
                                // check textures
                                if (CheckTexture(ref forth, usedTexture, schematic) ||
                                    CheckTexture(ref forth, terrain.terrainData.terrainLayers[biggestIndex].normalMapTexture, schematic) ||
                                    CheckTexture(ref forth, terrain.terrainData.terrainLayers[biggestIndex].maskMapTexture, schematic))
                                {
                                    // some texture matched, stop checking
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            // free list
            Maki.Pooling.GameObjectLists.Add(objectList);
            // finished
            schematic.NodeFinished(forth);
        }

        // check texture
        bool CheckTexture(ref int forth, Texture2D texture, Schematic schematic)
        {
            // Entries are tried in array order, and the first one whose Check passes sets forth to
            // its next; later entries are not evaluated. In Execute, the || chain stops at the
            // first texture kind that matches, so the diffuse texture takes priority over the
            // normal and mask maps.
            for (int i = 0; i < textureCheck.Length; i++)
            {
                if (textureCheck[i].Check(texture, schematic))
                {
                    forth = textureCheck[i].next;
                    // Returning true lets the caller's || chain and the object loop stop.
                    return true;
                }
            }
            // No entry matched, and forth is left as it was.
            return false;
        }
        #endregion

        // details and color
        #region
        // get node details
        public override string GetNodeDetails()
        {
            // Details show only the selection and the position.
            return usedObject.ToString() + ": " + position.ToString();
        }

        // editor color
        public override Color EditorColor
        {
            get
            {
                return Maki.EditorSettings.gameObjectNodeColor;
            }
        }
        #endregion

        // next stuff
        #region
        // get next name
        public override string GetNextName(int index)
        {
            // Connection 0 is named 'Failed', and connection n above 0 names textureCheck[n - 1].
            // For example, index 2 gives '1: ' plus entry 1's text. Negative indices yield an
            // empty name.
            if (index == 0)
            {
                // failed
                return "Failed";
            }
            else if (index > 0)
            {
                // textures
                return (index - 1).ToString() + ": " + textureCheck[index - 1].ToString();
            }
            // error
            return "";
        }

        // get next count
        public override int GetNextCount()
        {
            // There is one slot per texture entry plus the Failed slot, so three entries give four
            // connections.
            return textureCheck.Length + 1;
        }

        // get next
        public override int GetNext(int index)
        {
            // Index 0 reads the node's own next, which is the Failed target. Index n reads
            // textureCheck[n - 1].next, and negative indices return -1.
            if (index == 0)
            {
                // base next
                return next;
            }
            else if (index > 0)
            {
                // textures
                return textureCheck[index - 1].next;
            }
            // error
            return -1;
        }

        // set next
        public override void SetNext(int index, int next)
        {
            // This mirrors GetNext: index 0 writes this.next and index n writes entry n - 1.
            // Negative indices change nothing.
            if (index == 0)
            {
                // base next
                this.next = next;
            }
            else if (index > 0)
            {
                // textures
                textureCheck[index - 1].next = next;
            }
        }
        #endregion
    }
}
