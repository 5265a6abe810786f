/*
 * A schematic node that stops game objects from being stored by prefab savers, chosen by type:
 * everything, the objects of one prefab saver asset, or the objects from a schematic selection.
 * Execute branches on the type, calls the matching PrefabSaverComponent removal and then finishes
 * the node in the same step, so it never delays the next node.
 */
using System.Collections.Generic;
using static VeldaRia.Makinom.Maki;
using VeldaRia.Makinom.Components;
using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes {
  [EditorHelp("Remove From Prefab Saver", "Remove a game object from being saved by prefab savers.\nIf the game object was spawned and added to a prefab saver, this'll prevent the game object's data from being saved when changing scenes or saving the game.", "")]
  [NodeInfo("Game Object/Prefab", "Game/Scene")]
  public class RemoveFromPrefabSaverNode : BaseSchematicNode {
    #region public member

    public enum RemoveType {
      All,
      PrefabSaver,
      GameObject,
    }
    [EditorHelp("Remove", "Select which game objects will be removed:\n- All: All game objects in the current scene.\n- Prefab Saver: All game objects in the current scene of a defined prefab saver.\n- Game Object: A defined game object.")]
    public RemoveType type = RemoveType.All;

    [EditorHelp("Prefab Saver", "Select the prefab saver which's game objects will be removed (current scene only).")]
    [EditorCondition("type", (int)RemoveType.PrefabSaver)]
    [EditorEndCondition]
    [EditorAutoInit]
    public AssetSelection<PrefabSaverAsset> prefabSaver;

    [EditorSeparator]
    [EditorTitleLabel("Game Object")]
    [EditorCondition("type", (int)RemoveType.GameObject)]
    [EditorEndCondition]
    [EditorAutoInit]
    public SchematicObjectSelection usedObject;

    /// <summary>
    /// All and Prefab Saver work on the current scene only; Game Object removes each selected
    /// object one at a time.
    /// </summary>
    public override void Execute(Schematic schematic) {
      if (this.type == RemoveType.All) {
        // The All type uses the parameterless RemoveAll, while the Prefab Saver branch passes one
        // asset's Settings instead.
        PrefabSaverComponent.RemoveAll();
      } else if (RemoveType.PrefabSaver == this.type) {
        // An unassigned prefab saver asset does nothing, and the node still finishes.
        if (this.prefabSaver.StoredAsset != null) {
          PrefabSaverComponent.RemoveAll(this.prefabSaver.StoredAsset.Settings);
        }
      } else if (RemoveType.GameObject == this.type) {
        var objectsList = this.usedObject.GetObjects(schematic);
        for (int i = 0; i < objectsList.Count; i++) {
          // Each selected object is removed on its own with the flag set to true. An empty
          // selection skips the loop, but the list is still returned to the pool and the node
          // still finishes.
          PrefabSaverComponent.Remove(objectsList[i], true);
        }
        // The object list is returned to GameObjectLists after use and must not be read
        // afterwards.
        Maki.Pooling.GameObjectLists.Add(objectsList);
      }
      schematic.NodeFinished(this.next);
    }

    public override string GetNodeDetails() {
      if (this.type == RemoveType.All) {
        return "All";
      } else if (RemoveType.PrefabSaver == this.type) {
        // The null checks only guard the editor summary; a null field yields an empty string
        // instead of throwing.
        return this.prefabSaver != null ? this.prefabSaver.ToString() : "";
      } else if (RemoveType.GameObject == this.type) {
        return this.usedObject != null ? this.usedObject.ToString() : "";
      } else {
        // Reached only when the type holds a value outside the three named members, for example an
        // integer cast to RemoveType.
        return "";
      }
    }

    public override Color EditorColor {
      get {
        return Maki.EditorSettings.gameObjectNodeColor;
      }
    }

    #endregion
  }
}
