/*
 * Finds game objects in the scene around an evaluated origin and writes them into selected data.
 * When the change type is a clear, it clears that selected data instead. The search results go
 * into a pooled list that is borrowed and returned within Execute.
 */
using VeldaRia.Makinom;
using System.Collections.Generic;
using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    [EditorHelp("Search Objects", "Searches for game objects in the scene and uses them to change selected data.\nSelected data can be used to store different data, e.g. a game object or a list of game objects.", "")]
    [NodeInfo("Game Object/Game Object", "Base")]
    public class SearchObjectsNode : BaseSchematicNode
    {
        [EditorFoldout("Selected Data Settings", "Define which selected data will be changed.", "")]
        [EditorEndFoldout]
        public SelectedDataChange<SchematicObjectSelection> dataChange = new SelectedDataChange<SchematicObjectSelection>();
        [EditorFoldout("Find Objects", "", "")]
        [EditorAutoInit, EditorCondition("objectChange.changeType", ListChangeType.Clear), EditorElseCondition]
        public SchematicFindObjectSetting findObject = new SchematicFindObjectSetting();
        [EditorEndFoldout]

        [EditorSeparator]
        [EditorTitleLabel("Search Origin"), EditorCondition("findObject.rangeCheck", RangeCheckType.None), EditorElseCondition, EditorEndCondition]
        public Vector3Value<SchematicObjectSelection> position = new Vector3Value<SchematicObjectSelection>();

        public override void Execute(Schematic schematic)
        {
            // Clearing needs no search, so the find step and its list are skipped entirely.
            if (dataChange.IsClear)
            {
                dataChange.Change(null, schematic, true);
            }
            else
            {
                List<GameObject> list = Maki.Pooling.GameObjectLists.Get();
                // The position is evaluated on every search, even when the find settings do not
                // use a range check.
                findObject.Find(position.GetValue(schematic), schematic, list);
                dataChange.Change(list, schematic, true);
                // Returned after Change has used it, so the list is not touched past this point.
                Maki.Pooling.GameObjectLists.Add(list);
            }

            schematic.NodeFinished(next);
        }

        public override string GetNodeDetails()
        {
            // The find settings are left out of the summary when the node only clears data.
            return dataChange.ToString() + (dataChange.IsClear ? "" : " " + findObject.ToString());
        }

        public override Color EditorColor
        {
            get { return Maki.EditorSettings.gameObjectNodeColor; }
        }
    }
}
