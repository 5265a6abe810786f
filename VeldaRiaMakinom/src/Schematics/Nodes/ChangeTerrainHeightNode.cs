/*
 * Raises, lowers or sets the height of every selected terrain around a point. The position is
 * converted to height-map cells, and a rectangle of cells centered on it is read with GetHeights.
 * floatOperator is applied to each cell in a box or circle, and the result is written back with
 * SetHeights. Heights are handled in Unity's normalized form, so the world-unit change is divided
 * by the terrain's height first. StoreTerrainChanges is notified before the change, and a
 * component of that type on the object, if present, receives the changed data. The node continues
 * to next in every case.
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
    [EditorHelp("Change Terrain Height", "Change the height of a terrain at a defined position.", "")]
    [NodeInfo("Game Object/Terrain")]
    #endregion
    public class ChangeTerrainHeightNode : BaseSchematicNode
    {
        #region node variables
        #region terrain object
        // used object
        [EditorTitleLabel("Terrain Object")]
        public SchematicObjectSelection usedObject = new SchematicObjectSelection();
        #endregion

        // height
        #region 
        // height
        [EditorHelp("Height Change", "Define the height change in world units.", "")]
        [EditorSeparator]
        [EditorTitleLabel("Height Change")]
        public FloatValue<SchematicObjectSelection> height = new FloatValue<SchematicObjectSelection>();

        // float operator
        public FloatOperator floatOperator = new FloatOperator(new SetFloatOperator());

        // circle
        [EditorHelp("Circle Change", "Change the height using a circle shape.\n" +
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
        [EditorHelp("X Size", "Define the height change size on the X-axis.", "")]
        [EditorSeparator]
        [EditorTitleLabel("X Size")]
        public FloatValue<SchematicObjectSelection> xSize = new FloatValue<SchematicObjectSelection>(1);

        // z size
        [EditorHelp("Z Size", "Define the height change size on the Z-axis.", "")]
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
            // The operator is handed the same data and its field key 'floatOperator' only after
            // the base fields are loaded.
            base.SetData(data);
            floatOperator.OldDataUpgrade(data, "floatOperator");
        }
        #endregion

        // execute node
        #region
        // execute node
        public override void Execute(Schematic schematic)
        {
            // get position
            Vector3 pos = position.GetValue(schematic);
            // get height
            float heightValue = height.GetValue(schematic);

            // get sizes
            float x = xSize.GetValue(schematic);
            // Sizes are in world units, and each terrain converts them to its own cell counts
            // below.
            float z = zSize.GetValue(schematic);
            // Circle radius in world units, half the mean of the two sizes: sizes 8 and 4 give (8
            // + 4) / 4 = 3.
            float circleSize = (x + z) / 4;

            // get objects
            List<GameObject> objectList = usedObject.GetObjects(schematic);
            // go through objects
            for (int i = 0; i < objectList.Count; i++)
            {
                // Null entries in the selection are skipped.
                if (objectList[i] != null)
                {
                    // check if object has terrain component
                    Terrain terrain = objectList[i].GetComponent<Terrain>();
                    // Objects without a Terrain component are ignored.
                    if (terrain != null)
                    {
                        // get new position
                        Vector3 newPos = VectorHelper.TransformTerrainSpace(pos, terrain, sourceType, TerrainPositionType.HeightMap, forceIntoBounds);
                        // convert to int values
                        int xPos = (int)newPos.x;
                        // The casts truncate, so 40.7 becomes 40. The height map is square, so
                        // both axes are checked against heightmapResolution. Positions outside it
                        // leave this terrain untouched unless forceIntoBounds locked them to an
                        // edge.
                        int zPos = (int)newPos.z;

                        // check if position is valid
                        if (xPos >= 0 && xPos < terrain.terrainData.heightmapResolution &&
                            zPos >= 0 && zPos < terrain.terrainData.heightmapResolution)
                        {
                            // store changes
                            StoreTerrainChanges.TerrainHeightMapChange(terrain.terrainData);

                            // get real height
                            float h = heightValue / terrain.terrainData.size.y;

                            // get real position and size
                            int mapX = (int)(terrain.terrainData.heightmapResolution / terrain.terrainData.size.x * x);
                            // The patch width is cells per world unit times xSize: a resolution of
                            // 513, a size.x of 1000 and an xSize of 20 give 10.26, cut to 10.
                            // Patches of two or more cells are shifted back by half so that the
                            // point is centered. The change value h was divided by size.y
                            // beforehand because heights are stored as fractions of the terrain
                            // height, so 5 units on a terrain 600 units high is about 0.0083.
                            if (mapX >= 2)
                            {
                                xPos -= mapX / 2;
                                if (xPos < 0)
                                {
                                    // The patch overhangs the left edge, so it is shrunk by the
                                    // overhang and starts at 0. For example, point 3 with width 10
                                    // gives a start of -2, which becomes width 8 from cell 0.
                                    mapX += xPos;
                                    xPos = 0;
                                }
                            }
                            // The far edge is clipped: a start of 508 with width 10 on a 513-cell
                            // map is cut to width 5.
                            if (xPos + mapX > terrain.terrainData.heightmapResolution)
                            {
                                mapX = terrain.terrainData.heightmapResolution - xPos;
                            }
                            // At least one cell is always changed, whatever the size.
                            if (mapX < 1)
                            {
                                mapX = 1;
                            }
                            // The Z axis repeats the same centering and clipping, using size.z.
                            int mapZ = (int)(terrain.terrainData.heightmapResolution / terrain.terrainData.size.z * z);
                            if (mapZ >= 2)
                            {
                                zPos -= mapZ / 2;
                                if (zPos < 0)
                                {
                                    mapZ += zPos;
                                    zPos = 0;
                                }
                            }
                            if (zPos + mapZ > terrain.terrainData.heightmapResolution)
                            {
                                mapZ = terrain.terrainData.heightmapResolution - zPos;
                            }
                            if (mapZ < 1)
                            {
                                mapZ = 1;
                            }
                            // get heights
                            float[,] heights = terrain.terrainData.GetHeights(xPos, zPos, mapX, mapZ);

                            // change heights
                            for (int x2 = 0; x2 < heights.GetLength(0); x2++)
                            {
                                // GetHeights returns a [z, x] array. The outer index x2 runs over
                                // the mapZ rows and z2 runs over the mapX columns, which is why
                                // the circle below pairs z2 with mapX and x2 with mapZ.
                                for (int z2 = 0; z2 < heights.GetLength(1); z2++)
                                {
                                    // change positions to loop through x axis - x and z are inverted when using heights, x is second coordinate
                                    if (useCircle)
                                    {
                                        // circle shape
                                        float xC = (z2 - mapX / 2) / (terrain.terrainData.heightmapResolution / terrain.terrainData.size.x);
                                        // Offsets from the patch center in cells, divided by cells
                                        // per world unit, give world distances that can be
                                        // compared with circleSize.
                                        float zC = (x2 - mapZ / 2) / (terrain.terrainData.heightmapResolution / terrain.terrainData.size.z);
                                        float changeValue = Mathf.Abs(Mathf.Sqrt(xC * xC + zC * zC));
                                        // Only cells inside the radius change. With smoothCircle,
                                        // h is scaled linearly from full strength at the center to
                                        // zero at the edge, so a radius of 3 and a distance of 1.5
                                        // apply h / 2.
                                        if (changeValue < circleSize)
                                        {
                                            // change height
                                            floatOperator.Use(ref heights[x2, z2], smoothCircle ? h * ((circleSize - changeValue) / circleSize) : h);
                                        }
                                    }
                                    else
                                    {
                                        // box shape
                                        // change height
                                        floatOperator.Use(ref heights[x2, z2], h);
                                    }
                                }
                            }
                            // apply result to terrain
                            terrain.terrainData.SetHeights(xPos, zPos, heights);

                            // store new terrain changes
                            StoreTerrainChanges terrainChange = objectList[i].GetComponent<StoreTerrainChanges>();
                            // This is read after SetHeights, so the component receives the changed
                            // terrain data.
                            if (terrainChange != null)
                            {
                                terrainChange.StoreTerrainHeightMap(terrain.terrainData);
                            }
                        }
                    }
                }
            }
            // free list
            Maki.Pooling.GameObjectLists.Add(objectList);
            // finished
            schematic.NodeFinished(next);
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
    }
}
