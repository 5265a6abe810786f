/*
 * Returns the highest cell index on each axis of a grid found by a string key. The key comes from
 * a StringValue, and NeedsCall follows that key's source.
 */
using UnityEngine;

namespace VeldaRia.Makinom
{
    [EditorSettingInfo("Grid Max Index", "The maximum (highest) index of a grid.", listName="Game Object/Grid Max Index")]
    public class Vector3Value_GridMaxIndexType<T> : Vector3Value_BaseType<T> where T : IObjectSelection, new() 
    {
        [EditorHelp("Grid Key", "The key used to store the grid.\nYou can store multiple grids by using different keys.", "")]
        public StringValue<T> gridKey = new StringValue<T>();

        public override bool NeedsCall { get { return gridKey.NeedsCall; } }
        public override Vector3 GetValue(IDataCall call) 
        {
            GameObjectGrid grid = Maki.Game.GetGrid(gridKey.GetValue(call));
            // Each length is reduced by one. For example, a 10×1×5 grid gives (9, 0, 4), and an
            // axis of length 0 gives -1. A missing grid also gives Vector3.zero, which matches a
            // 1×1×1 grid.
            if(grid != null) { return new Vector3(grid.LengthX-1, grid.LengthY-1, grid.LengthZ-1); }
            else { return Vector3.zero; }
        }
        public override string ToString() { return "Grid Max Index("+gridKey.ToString()+")"; }
    }
}
