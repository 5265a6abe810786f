/*
 * Destroys spawned instances of a selected prefab, either at once or after a delay, and can also
 * remove them from prefab savers. Execute works out the delay, hands prefab, instance ID, delay
 * and saver flag to the schematic's DestroyPrefab, and then either finishes at once or waits
 * through StartTime. Waiting is only possible when a delay is used.
 */
using UnityEngine;
using static VeldaRia.Makinom.Maki;
using VeldaRia.Makinom.Components;

namespace VeldaRia.Makinom.Schematics.Nodes {
  [EditorHelp("Destroy Prefab", "Destroy prefabs.", "")]
  [NodeInfo("Game Object/Prefab")]
  public class DestroyPrefabNode : BaseSchematicNode {
    #region public member

    [EditorHelp("Prefab", "Select the prefab that will be destroyed.", "")]
    [EditorInfo(isTabPopup = true, tabPopupID = 2)]
    public int id = 0;

    /// <summary>
    /// EditorLimit keeps the value at -2 or above, so -1 and -2 are the lowest selectors and every
    /// value from 0 up is a single instance index.
    /// </summary>
    [EditorHelp("Spawned Prefab ID", "The ID of the spawned prefab.\nEach prefab keeps track of it's spawned instances - the first spawned instance will have ID 0, the second ID 1, etc.\nUse -1 for all spawned instances of the selected prefab.\nUse -2 for the last spawned instance of the selected prefab.", "")]
    [EditorLimit(-2, false)]
    public int id2 = -1;

    [EditorHelp("Remove Prefab Saver", "Remove the game object from being saved by prefab savers.\nIf disabled and the game object was spawned via a saved prefab, destroying it will save the game object's data and respawn it when loading the scene again.")]
    [EditorSeparator]
    public bool removePrefabSaver = true;

    [EditorHelp("Destroy After Time", "The prefab will be destroyed after a defined amount of time.\nIf disabled, the prefab is destroyed immediately.\nYou can use this setting to destroy prefabs after the schematic has ended.", "")]
    public bool destroyAfter = false;

    [EditorHelp("Time (s)", "The time in seconds before the prefab is destroyed.", "")]
    [EditorCondition("destroyAfter", true)]
    [EditorAutoInit]
    public FloatValue<SchematicObjectSelection> timeValue;

    [EditorHelp("Wait", "Wait until the prefab is destroyed before the next node is executed.", "")]
    [EditorEndCondition]
    public bool wait = false;

    public override void Execute(Schematic schematic) {
      // Without a delay, -1 is passed. A delayed time is clamped to zero or more, so a configured
      // -3 becomes 0 and 2.5 stays 2.5.
      float time = this.destroyAfter ? Mathf.Max(0f, this.timeValue.GetValue(schematic)) : -1;
      schematic.DestroyPrefab(this.id, this.id2, time, removePrefabSaver);
      // Wait has no effect unless destroyAfter is set. Otherwise the next node is started in the
      // same call, whatever the delay.
      if (this.destroyAfter && this.wait) {
        schematic.StartTime(time, this.next);
      } else {
        schematic.NodeFinished(this.next);
      }
    }

    public override string GetNodeDetails() {
      // For id 3 and id2 -2 with no delay this gives "Prefab 3: Last". With a delay, the time
      // value's text is followed by "s", or "s (wait)" when waiting.
      return "Prefab " + this.id + ": " + (this.id2 == -1 ? "All" : this.id2 == -2 ? "Last" : this.id2.ToString()) + (this.destroyAfter ? " after " + this.timeValue + (this.wait ? "s (wait)" : "s") : "");
    }

    public override Color EditorColor {
      get {
        return Maki.EditorSettings.gameObjectNodeColor;
      }
    }

    #endregion
  }
}
