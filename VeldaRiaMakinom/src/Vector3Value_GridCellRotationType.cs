/*
 * Looks up a grid and its first matching cell through `gridIndex` and returns the cell's rotation
 * combined with the grid object's rotation.
 */
using UnityEngine;

namespace VeldaRia.Makinom
{
    [EditorSettingInfo("Grid Cell Rotation", "The rotation of a grid cell in world space.", listName="Game Object/Grid Cell Rotation")]
    public class Vector3Value_GridCellRotationType<T> : Vector3Value_BaseType<T> where T : IObjectSelection, new() 
    {
        public GridIndex<T> gridIndex = new GridIndex<T>();

        public override Vector3 GetValue(IDataCall call) 
        {
            GameObjectGrid grid = gridIndex.GetGrid(call);
            if(grid != null) 
            {
                GridCell cell = gridIndex.GetFirstCell(grid, call);
                // The Euler angles are added per axis. For example, a grid turned to (0, 90, 0)
                // with a cell rotation of (0, 45, 0) gives (0, 135, 0). A missing grid or cell
                // gives Vector3.zero.
                if(cell != null) { return (grid.GameObject.transform.eulerAngles + cell.Rotation); }
            }
            return Vector3.zero;
        }
        public override string ToString() { return "Grid Cell Rotation("+gridIndex.ToString()+")"; }
    }
}
