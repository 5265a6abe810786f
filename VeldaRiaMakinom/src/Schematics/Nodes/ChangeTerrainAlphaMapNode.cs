/*
 * Paints one splat layer of every selected terrain. The node reads a texture index, a value, box
 * or circle sizes and a position, converts the position to alpha-map cells for each terrain, and
 * applies floatOperator to that layer inside a rectangle of cells centered on the point. The
 * rectangle is read with GetAlphamaps, changed in place and written back with SetAlphamaps.
 * StoreTerrainChanges is notified before the change, and a StoreTerrainChanges component on the
 * same object, if present, receives the new map afterwards. The node continues to next in every
 * case.
 */
using VeldaRia.Makinom.Components;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    // node info
    #region 
    [EditorHelp("Change Terrain Alpha Map", "Change the alpha value of a defined texture index of a terrain at a defined position.", "")]
    [NodeInfo("Game Object/Terrain")]
    #endregion
    public class ChangeTerrainAlphaMapNode : BaseSchematicNode
    {
        #region node variables
        #region terrain object
        // used object
        [EditorTitleLabel("Terrain Object")]
        public SchematicObjectSelection usedObject = new SchematicObjectSelection();
        #endregion

        #region index
        // index
        [EditorHelp("Texture Index", "Define the index of the texture that will be changed.", "")]
        [EditorSeparator]
        [EditorTitleLabel("Texture Index")]
        public FloatValue<SchematicObjectSelection> textureIndex = new FloatValue<SchematicObjectSelection>();
        #endregion

        // alpha
        #region 
        // alpha
        [EditorHelp("Alpha Change", "Define the alpha value change of the texture (between 0 and 1).", "")]
        [EditorSeparator]
        [EditorTitleLabel("Alpha Change")]
        public FloatValue<SchematicObjectSelection> alpha = new FloatValue<SchematicObjectSelection>();

        // float operator
        public FloatOperator floatOperator = new FloatOperator(new SetFloatOperator());

        // circle
        [EditorHelp("Circle Change", "Change the texture using a circle shape.\n" +
                                     "If disabled, a box shape is used.", "")]
        public bool useCircle = false;

        // smooth circle
        [EditorHelp("Smooth Circle", "Smooth the change in the circle, gradually increasing toward the center.", "")]
        [EditorCondition("useCircle", true)]
        [EditorEndCondition]
        public bool smoothCircle = false;
        #endregion

        #region sizes
        // x size
        [EditorHelp("X Size", "Define the texture change size on the X-axis.", "")]
        [EditorSeparator]
        [EditorTitleLabel("X Size")]
        public FloatValue<SchematicObjectSelection> xSize = new FloatValue<SchematicObjectSelection>(1);

        // z size
        [EditorHelp("Z Size", "Define the texture change size on the Z-axis.", "")]
        [EditorSeparator]
        [EditorTitleLabel("Z Size")]
        public FloatValue<SchematicObjectSelection> zSize = new FloatValue<SchematicObjectSelection>(1);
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
        #endregion

        // data
        #region 
        public override void SetData(DataObject data)
        {
            // The base fields are set from data first; the operator is then given the same data
            // and its field key so it can update itself.
            base.SetData(data);
            floatOperator.OldDataUpgrade(data, "floatOperator");
        }
        #endregion

        // execute node
        #region
        // execute node
        public override void Execute(Schematic schematic)
        {
            // get index
            int index = (int)textureIndex.GetValue(schematic);
            // check if index is valid
            if (index >= 0)
            {
                // get position
                Vector3 pos = position.GetValue(schematic);

                // get alpha
                float alphaValue = alpha.GetValue(schematic);

                // get sizes
                float x = xSize.GetValue(schematic);
                // Sizes are in world units along the terrain's X and Z axes. They are converted to
                // cell counts separately for each terrain below, because each terrain can have its
                // own size and alpha-map resolution.
                float z = zSize.GetValue(schematic);
                // Circle radius in world units, half the mean of the two sizes: xSize 20 and zSize
                // 10 give (20 + 10) / 4 = 7.5.
                float circleSize = (x + z) / 4;

                // get objects
                List<GameObject> objectList = usedObject.GetObjects(schematic);
                // go through objects
                for (int i = 0; i < objectList.Count; i++)
                {
                    // Null entries in the selection are skipped, and so are objects without a
                    // Terrain component.
                    if (objectList[i] != null)
                    {
                        // check if object has terrain component
                        Terrain terrain = objectList[i].GetComponent<Terrain>();
                        if (terrain != null)
                        {
                            // The texture index must name an existing splat layer of this terrain.
                            // Negative indices were already rejected before any object was
                            // fetched.
                            if (index < terrain.terrainData.alphamapLayers)
                            {
                                // get new position
                                Vector3 newPos = VectorHelper.TransformTerrainSpace(pos, terrain, sourceType, TerrainPositionType.AlphaMap, forceIntoBounds);
                                // convert to int values
                                int xPos = (int)newPos.x;
                                // The casts truncate, so a converted position of 12.8 selects cell
                                // 12. Positions outside the map fail the check below and leave
                                // this terrain unchanged, unless forceIntoBounds had the
                                // conversion lock them to the nearest edge.
                                int zPos = (int)newPos.z;

                                // check if position is valid
                                if (xPos >= 0 && xPos < terrain.terrainData.alphamapWidth &&
                                    zPos >= 0 && zPos < terrain.terrainData.alphamapHeight)
                                {
                                    // store changes
                                    StoreTerrainChanges.TerrainAlphaMapChange(terrain.terrainData);

                                    // get real position and size
                                    int mapX = (int)(terrain.terrainData.alphamapWidth / terrain.terrainData.size.x * x);
                                    // The patch width in cells is cells per world unit times
                                    // xSize: an alphamapWidth of 512, a size.x of 1000 and an
                                    // xSize of 20 give 512 / 1000 * 20 = 10.24, cut to 10. A patch
                                    // of two or more cells is shifted left by half its width so
                                    // that the point sits in its middle.
                                    if (mapX >= 2)
                                    {
                                        xPos -= mapX / 2;
                                        if (xPos < 0)
                                        {
                                            // The patch started left of the map, so it is shrunk
                                            // by the overhang and starts at cell 0. For example,
                                            // point 3 with width 10 gives 3 - 5 = -2, so the width
                                            // becomes 8 and covers cells 0 to 7.
                                            mapX += xPos;
                                            xPos = 0;
                                        }
                                    }
                                    // The right edge is clipped to the map: point 508 with width
                                    // 10 starts at 503, and because 503 + 10 > 512 the width is
                                    // cut to 9.
                                    if (xPos + mapX > terrain.terrainData.alphamapWidth)
                                    {
                                        mapX = terrain.terrainData.alphamapWidth - xPos;
                                    }
                                    // At least one cell is always changed, even for tiny or zero
                                    // sizes.
                                    if (mapX < 1)
                                    {
                                        mapX = 1;
                                    }
                                    // The Z axis repeats the same centering and clipping, using
                                    // alphamapHeight and size.z.
                                    int mapZ = (int)(terrain.terrainData.alphamapHeight / terrain.terrainData.size.z * z);
                                    if (mapZ >= 2)
                                    {
                                        zPos -= mapZ / 2;
                                        if (zPos < 0)
                                        {
                                            mapZ += zPos;
                                            zPos = 0;
                                        }
                                    }
                                    if (zPos + mapZ > terrain.terrainData.alphamapHeight)
                                    {
                                        mapZ = terrain.terrainData.alphamapHeight - zPos;
                                    }
                                    if (mapZ < 1)
                                    {
                                        mapZ = 1;
                                    }
                                    // get alphas
                                    float[,,] alphas = terrain.terrainData.GetAlphamaps(xPos, zPos, mapX, mapZ);

                                    // change alphas
                                    for (int z2 = 0; z2 < alphas.GetLength(0); z2++)
                                    {
                                        // GetAlphamaps returns a [z, x, layer] array, so the outer
                                        // loop walks rows along Z and this loop walks columns
                                        // along X. Only the chosen layer index is changed in each
                                        // cell.
                                        for (int x2 = 0; x2 < alphas.GetLength(1); x2++)
                                        {
                                            // Box mode changes every cell of the patch; circle
                                            // mode changes only the cells closer to the patch
                                            // center than circleSize.
                                            if (useCircle)
                                            {
                                                // circle shape
                                                float xC = (x2 - mapX / 2) / (terrain.terrainData.alphamapWidth / terrain.terrainData.size.x);
                                                // Cell offsets from the patch center (mapX / 2 and
                                                // mapZ / 2, using integer division) are divided by
                                                // cells per world unit. This turns them back into
                                                // world distances, so they can be compared with
                                                // circleSize.
                                                float zC = (z2 - mapZ / 2) / (terrain.terrainData.alphamapHeight / terrain.terrainData.size.z);
                                                float changeValue = Mathf.Abs(Mathf.Sqrt(xC * xC + zC * zC));
                                                // With smoothCircle, the value fades linearly from
                                                // full strength at the center to zero at the radius.
                                                // For example, a radius of 7.5 and a distance of
                                                // 3.75 apply half of alphaValue.
                                                if (changeValue < circleSize)
                                                {
                                                    // change alpha
                                                    floatOperator.Use(ref alphas[z2, x2, index], smoothCircle ? alphaValue * ((circleSize - changeValue) / circleSize) : alphaValue);
                                                }
                                            }
                                            else
                                            {
                                                // box shape
                                                // change alpha
                                                floatOperator.Use(ref alphas[z2, x2, index], alphaValue);
                                            }
                                        }
                                    }
                                    // apply result to terrain
                                    terrain.terrainData.SetAlphamaps(xPos, zPos, alphas);

                                    // store new terrain changes
                                    StoreTerrainChanges terrainChange = objectList[i].GetComponent<StoreTerrainChanges>();
                                    // This runs after SetAlphamaps, so the component receives the
                                    // terrain data that has already been changed.
                                    if (terrainChange != null)
                                    {
                                        terrainChange.StoreTerrainAlphaMap(terrain.terrainData);
                                    }
                                }
                            }
                        }
                    }
                }
                // free list
                Maki.Pooling.GameObjectLists.Add(objectList);
            }
            // finished
            schematic.NodeFinished(next);
        }
        #endregion

        // details and color
        #region
        // get node details
        public override string GetNodeDetails()
        {
            // Details list the selection and the position, not the texture index or the value.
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
    }
}
