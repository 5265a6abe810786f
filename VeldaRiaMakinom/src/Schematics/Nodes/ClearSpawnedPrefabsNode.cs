/*
 * A schematic node that asks the running schematic to forget spawned instances of one prefab,
 * picked by prefab index and instance ID, and then passes control to the next node at once with no
 * delay.
 */
using static VeldaRia.Makinom.Maki;
using VeldaRia.Makinom.Components;
using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes {
  [EditorHelp("Clear Spawned Prefabs", "Removes references to spawned instances of a prefab.\nThe game object(s) will no longer be accessible through the 'Spawned Prefab ID'.", "")]
  [NodeInfo("Game Object/Prefab")]
  public class ClearSpawnedPrefabsNode : BaseSchematicNode {
    #region public member

    [EditorHelp("Prefab", "Select the prefab that will be cleared.", "")]
    [EditorInfo(isTabPopup = true, tabPopupID = 2)]
    public int id = 0;

    /// <summary>
    /// Instance selector: 0 and up picks one instance, -1 picks all of them and -2 picks the last
    /// one; the editor limit keeps values from going below -2.
    /// </summary>
    [EditorHelp("Spawned Prefab ID", "The ID of the spawned prefab.\nEach prefab keeps track of it's spawned instances - the first spawned instance will have ID 0, the second ID 1, etc.\nUse -1 for all spawned instances of the selected prefab.\nUse -2 for the last spawned instance of the selected prefab.", "")]
    [EditorLimit(-2, false)]
    public int id2 = -1;

    /// <summary>
    /// Only the stored references are dropped; the game objects themselves stay in the scene.
    /// </summary>
    public override void Execute(Schematic schematic) {
      schematic.RemovePrefab(this.id, this.id2);
      schematic.NodeFinished(this.next);
    }

    public override string GetNodeDetails() {
      // For example, id 3 with id2 -2 shows "Prefab 3: Last", and id2 4 shows "Prefab 3: 4".
      return "Prefab " + this.id + ": " + (this.id2 == -1 ? "All" : this.id2 == -2 ? "Last" : this.id2.ToString());
    }

    public override Color EditorColor {
      get {
        return Maki.EditorSettings.gameObjectNodeColor;
      }
    }

    #endregion
  }
}
