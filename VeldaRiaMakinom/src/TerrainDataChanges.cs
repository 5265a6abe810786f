/*
 * Holds changed terrain heightmap and alphamap arrays and flattens them for saving. SaveGame
 * writes each non-null map as its dimension sizes plus one flat float array. LoadGame rebuilds
 * arrays of those sizes by walking the same index order, so the two sets of loops must stay in
 * step. A map that is absent from the saved data leaves the current field untouched.
 */
using System.Collections.Generic;
using VeldaRia.Makinom.Components;

namespace VeldaRia.Makinom
{
    public class TerrainDataChanges : ISaveData
    {
        /// <summary>
        /// Null means there are no height changes, and SaveGame then writes no heightMap entry.
        /// </summary>
        private float[,] heightMap = null;
        private float[,,] alphaMap = null;


        public float[,] HeightMap
        {
            get { return heightMap; }
            // The setter stores the array reference, so later changes by the caller show up here.
            set { heightMap = value; }
        }

        public float[,,] AlphaMap
        {
            get { return alphaMap; }
            set { alphaMap = value; }
        }


        #region Saving

        public DataObject SaveGame()
        {
            DataObject data = new DataObject();

            // Save heightmap
            if (heightMap != null)
            {
                DataObject mapData = new DataObject();
                // Dimension 0 is stored as "y" and dimension 1 as "x", matching the order in which
                // LoadGame passes them to the array constructor.
                mapData.Set("y", heightMap.GetLength(0));
                mapData.Set("x", heightMap.GetLength(1));
                List<float> values = new List<float>();
                // Row-major flattening: a 2 by 3 map yields values in the order [0,0], [0,1],
                // [0,2], [1,0], [1,1], [1,2], so cell [y, x] sits at index y * 3 + x.
                for (int y = 0; y < heightMap.GetLength(0); y++)
                {
                    for (int x = 0; x < heightMap.GetLength(1); x++)
                    {
                        values.Add(heightMap[y, x]);
                    }
                }
                mapData.Set("values", values.ToArray());
                data.Set("heightMap", mapData);
            }

            // Save alphamap
            if (alphaMap != null)
            {
                DataObject mapData = new DataObject();
                // Here dimension 0 is named "x"; the names differ from the heightmap's, but
                // LoadGame reads them back into the same positions.
                mapData.Set("x", alphaMap.GetLength(0));
                mapData.Set("y", alphaMap.GetLength(1));
                mapData.Set("a", alphaMap.GetLength(2));
                List<float> values = new List<float>();
                // The last index varies fastest, so cell [x, y, a] sits at (x * sizeY + y) * sizeA
                // + a; for example, with sizes 2, 2 and 4, cell [1, 0, 3] is at index 11.
                for (int x = 0; x < alphaMap.GetLength(0); x++)
                {
                    for (int y = 0; y < alphaMap.GetLength(1); y++)
                    {
                        for (int a = 0; a < alphaMap.GetLength(2); a++)
                        {
                            values.Add(alphaMap[x, y, a]);
                        }
                    }
                }
                mapData.Set("values", values.ToArray());
                data.Set("alphaMap", mapData);
            }
            return data;
        }

        public void LoadGame(DataObject data)
        {
            if (data != null)
            {
                // Load heightmap
                DataObject mapData = data.GetFile("heightMap");
                if (mapData != null)
                {
                    int maxY = 0;
                    mapData.Get("y", ref maxY);
                    int maxX = 0;
                    mapData.Get("x", ref maxX);
                    float[] values = null;
                    // values must hold at least maxY * maxX entries; a shorter array throws
                    // IndexOutOfRangeException in the loop below, after heightMap has already been
                    // replaced.
                    mapData.Get("values", out values);
                    if (values != null)
                    {
                        int i = 0;
                        // A fresh array replaces the old one only when values are present.
                        heightMap = new float[maxY, maxX];
                        for (int y = 0; y < heightMap.GetLength(0); y++)
                        {
                            for (int x = 0; x < heightMap.GetLength(1); x++, i++)
                            {
                                heightMap[y, x] = values[i];
                            }
                        }
                    }
                }

                // Load alphamap
                mapData = data.GetFile("alphaMap");
                if (mapData != null)
                {
                    int maxX = 0;
                    mapData.Get("x", ref maxX);
                    int maxY = 0;
                    mapData.Get("y", ref maxY);
                    int maxA = 0;
                    mapData.Get("a", ref maxA);
                    float[] values = null;
                    // The same rule as for the heightmap holds here: at least maxX * maxY * maxA
                    // values are needed.
                    mapData.Get("values", out values);
                    if (values != null)
                    {
                        int i = 0;
                        alphaMap = new float[maxX, maxY, maxA];
                        for (int x = 0; x < alphaMap.GetLength(0); x++)
                        {
                            for (int y = 0; y < alphaMap.GetLength(1); y++)
                            {
                                for (int a = 0; a < alphaMap.GetLength(2); a++, i++)
                                {
                                    alphaMap[x, y, a] = values[i];
                                }
                            }
                        }
                    }
                }
            }
        }

        #endregion
    }
}
