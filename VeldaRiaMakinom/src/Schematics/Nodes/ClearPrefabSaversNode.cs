/*
 * Clears stored prefab saver data, either for all scenes or for one scene whose name is resolved
 * from the schematic. It then passes control straight to the next node, so nothing is waited for.
 */
using static VeldaRia.Makinom.Maki;
using VeldaRia.Makinom.Components;
using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes {
  [EditorHelp("Clear Prefab Savers", "Remove stored data from prefab savers.", "")]
  [NodeInfo("Game Object/Prefab", "Game/Scene")]
  public class ClearPrefabSaversNode : BaseSchematicNode {
    #region public member

    [EditorHelp("All Scenes", "Removes the data from all scenes.", "")]
    public bool all = false;

    [EditorSeparator]
    [EditorHelp("Scene Name", "Define the name of the scene that will be used.")]
    [EditorCondition("all", false)]
    [EditorEndCondition]
    public StringValue<SchematicObjectSelection> name = new StringValue<SchematicObjectSelection>();

    public override void Execute(Schematic schematic) {
      if (this.all) {
        // When all is set, the configured name is not read and an empty name is passed instead;
        // the other two arguments are the same in both branches.
        Maki.Game.Scene.ClearScene("", false, true);
      } else {
        Maki.Game.Scene.ClearScene(this.name.GetValue(schematic), false, true);
      }
      schematic.NodeFinished(this.next);
    }

    public override string GetNodeDetails() {
      // The editor shows "All scenes" or the name value's text.
      return all ? "All scenes" : this.name.ToString();
    }

    public override Color EditorColor {
      get {
        return Maki.EditorSettings.gameNodeColor;
      }
    }

    #endregion
  }
}
