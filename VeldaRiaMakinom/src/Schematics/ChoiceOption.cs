/*
 * Describes one choice a UI box can show: its button content, an optional availability condition,
 * drag behaviour, and selected data handed to the button as schematic context. Available decides
 * whether the choice can be taken for a given schematic. GetContent builds the
 * UIButtonInputContent, reading the schematic on each call so that keys and conditions are
 * evaluated at that moment.
 */
using System;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.UI;

namespace VeldaRia.Makinom.Schematics
{
    public class ChoiceOption : BaseData
    {
        public ChoiceOption()
        { }
        /// <summary>
        /// Starts the button content from the given name.
        /// </summary>
        public ChoiceOption(string name)
        {
            content = new ContentInputCustom(name);
        }
        [EditorLanguageExport("Choice")]
        public ContentInputCustom content = new ContentInputCustom();

        [EditorHelp("Use Condition", "Conditions are used to decide if this choice is available.", "")]
        [EditorFoldout("Conditions", "Optionally check conditions to decide if this choice is available.", "")]
        public bool useCondition = false;
        [EditorHelp("Show Inactive", "Show the inactive choice button if it isn't available due to the defined conditions.\nIf disabled, the inactive choice will not be displayed.", "")]
        [EditorCondition("useCondition", (object)true)]
        public bool showInactive = false;
        [EditorEndFoldout()]
        [EditorEndCondition()]
        [EditorAutoInit()]
        public GeneralConditionSetting<SchematicObjectSelection> conditions;

        [EditorHelp("Add Schematic Context", "Add selected data as schematic context of the input.\nIt'll be available in the UI box's schematics via the selected key 'action'.")]
        [EditorFoldout("Schematic Context", "Optionally add selected data as schematic context of the input.\nIt'll be available in the UI box's schematics via the selected key 'action'.", "")]
        public bool addSchematicContext = false;
        [EditorCondition("addSchematicContext", (object)true)]
        [EditorEndFoldout()]
        [EditorEndCondition()]
        [EditorAutoInit()]
        public SelectedData<SchematicObjectSelection> schematicContext;

        [EditorHide]
        public int next = -1;

        [EditorHelp("Enable Drag", "This button's content can be dragged.")]
        public bool enableDrag = false;
        [EditorHelp("Enable Click Drag", "This button's content can be dragged by clicking on it.")]
        public bool enableClickDrag = false;

        [EditorHelp("Click Count", "The number of clicks needed to start the click drag.")]
        [EditorIndent]
        [EditorLimit(1, false)]
        [EditorCondition("enableClickDrag", (object)true)]
        [EditorEndCondition()]
        public int clickDragCount = 1;

        /// <summary>
        /// When useCondition is set and the data holds a "condition" entry, the conditions loaded
        /// by the base are replaced. The new setting holds exactly one VariableGeneralCondition,
        /// filled from that entry.
        /// </summary>
        public override void SetData(DataObject data)
        {
            base.SetData(data);
            if (useCondition && data.Contains<DataObject>("condition"))
            {
                conditions = new GeneralConditionSetting<SchematicObjectSelection>();
                ArrayHelper.Add(ref conditions.condition, new GeneralCondition<SchematicObjectSelection>(typeof(VariableGeneralCondition<SchematicObjectSelection>)));
                ((VariableGeneralCondition<SchematicObjectSelection>)conditions.condition[0].settings).variableCondition.SetData(data.GetFile("condition"));
            }
        }

        /// <summary>
        /// Without useCondition the choice is always available; otherwise the result is whatever
        /// conditions.Check returns for this schematic.
        /// </summary>
        public bool Available(Schematic schematic)
        {
            if (useCondition)
                return conditions.Check(schematic);
            return true;
        }
        /// <summary>
        /// Builds the button content for the given index and handler, then layers the drag and
        /// context settings onto it.
        /// </summary>
        public virtual UIButtonInputContent GetContent(Schematic schematic, int index, VariableHandler handler)
        {
            UIButtonInputContent c = content.GetContent(schematic, index, handler);
            // The drag fields are only touched when some drag mode is on. Example: enableDrag
            // false, enableClickDrag true and clickDragCount 2 give IsDragable false and
            // ClickDragCount 2. With click drag off, ClickDragCount is -1.
            if (enableDrag || enableClickDrag)
            {
                c.IsDragable = enableDrag;
                c.ClickDragCount = enableClickDrag ? clickDragCount : -1;
                // The dragged content reuses the button's tooltip when it has one; otherwise it is
                // a new InputTooltipContent wrapping the button content.
                c.DragContent = c.Tooltip != null ? c.Tooltip : new InputTooltipContent(c);
            }
            if (addSchematicContext)
            {
                // The key is evaluated against the schematic on every call, so the stored context
                // follows its current value.
                string key = schematicContext.key.GetValue(schematic);
                c.SchematicContext = schematicContext.GetSelectedData(schematic, key);
            }
            return c;
        }
    }
}
