/*
 * Looks up a grid and its first matching cell through `gridIndex` and returns that cell's position
 * in world space.
 */
using UnityEngine;

namespace VeldaRia.Makinom
{
    [EditorSettingInfo("Grid Cell Position", "The position of a grid cell in world space.", listName="Game Object/Grid Cell Position")]
    public class Vector3Value_GridCellPositionType<T> : Vector3Value_BaseType<T> where T : IObjectSelection, new() 
    {
        public GridIndex<T> gridIndex = new GridIndex<T>();

        public override Vector3 GetValue(IDataCall call) 
        {
            GameObjectGrid grid = gridIndex.GetGrid(call);
            if(grid != null) 
            {
                GridCell cell = gridIndex.GetFirstCell(grid, call);
                // TransformPoint applies the grid object's position, rotation and scale to the
                // cell's local position. A missing grid or cell falls through to Vector3.zero.
                if(cell != null) { return grid.GameObject.transform.TransformPoint(cell.Position); }
            }
            return Vector3.zero;
        }
        public override string ToString() { return "Grid Cell Position("+gridIndex.ToString()+")"; }
    }
}
