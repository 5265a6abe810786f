/*
 * Checks whether any UI box in the selected data reports IsFocused. The node goes to next on the
 * first focused box and to nextFail otherwise, including when the list is empty or holds only null
 * entries.
 */
using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom.UI;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    [EditorHelp("Is UI Box Focused", "Checks if a UI box stored in selected data is focused.\nIf the UI box is focused, 'Success' will be executed, otherwise (or if no UI box found) 'Failed'.", "")]
    [NodeInfo("UI")]
    public class IsUIBoxFocusedNode : BaseSchematicCheckNode
    {
        [EditorTitleLabel("UI (Selected Data)")]
        public SelectedData<SchematicObjectSelection> selectedData = new SelectedData<SchematicObjectSelection>("ui", SelectedDataOriginType.Local);

        public override void Execute(Schematic schematic)
        {
            List<IUIBox> list = selectedData.GetSelectedData<IUIBox>(schematic, SelectedDataHelper.Get<IUIBox>);

            bool focused = false;
            // Stops at the first focused box, so later entries are not examined. Null entries are
            // skipped.
            for(int n = 0; n < list.Count; n++)
            {
                if(list[n] != null && list[n].IsFocused == true)
                {
                    focused = true;
                    break;
                }
            }

            if(focused == true)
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
            return selectedData.ToString();
        }

        public override Color EditorColor { get { return Maki.EditorSettings.gameObjectNodeColor; } }
    }
}
