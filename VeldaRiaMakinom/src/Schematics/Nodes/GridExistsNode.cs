/*
 * Branches on whether a grid is registered under the evaluated key: success if it exists, failure
 * otherwise. The grid itself is neither checked further nor changed.
 */
using VeldaRia.Makinom;
using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    [EditorHelp("Grid Exists", "Checks if a game object grid exists for a defined key.\nIf the grid exists, 'Success' will be executed, otherwise 'Failed'.", "")]
    [NodeInfo("Game Object/Grid", "Check/Grid")]
    public class GridExistsNode : BaseSchematicCheckNode
    {
        [EditorHelp("Grid Key", "The key used to store the grid.\nYou can store multiple grids by using different keys.", "")]
        public StringValue<SchematicObjectSelection> gridKey = new StringValue<SchematicObjectSelection>();

        public override void Execute(Schematic schematic)
        {
            // The key is evaluated on each run, so the same node can test different grids
            // depending on the schematic's values.
            if (Maki.Game.HasGrid(gridKey.GetValue(schematic)))
            {
                schematic.NodeFinished(next);
            }
            else
            {
                schematic.NodeFinished(nextFail);
            }
        }

        public override string GetNodeDetails()
        {
            return gridKey.ToString();
        }

        public override Color EditorColor
        {
            get { return Maki.EditorSettings.gameObjectNodeColor; }
        }
    }
}
