/*
 * Describes one configured change to a variable and applies it to a VariableHandler. The change
 * can set a value, apply an operator or remove the variable, and it targets either a single
 * variable or a variable list. Change picks the action by checking remove first, then type, then
 * isList. It resolves the key and every value through GetValue with the same call, so each value
 * is read fresh on every run. SetData loads the stored fields and then lets the three operators
 * convert older stored data. ToString and GetListChangeString turn the settings into short text
 * summaries.
 */
namespace VeldaRia.Makinom
{
    /// <summary>
    /// T is the selection type shared by every value field (key, the list index and the values), so
    /// all of them resolve against the same kind of selection when given a call.
    /// </summary>
    public class SimpleChangeVariable<
        T>
        : BaseData, IFoldoutInfo
        where T : IObjectSelection, new()
    {
        [EditorHelp("Variable Key", "Define the key of the variable.", "")]
        public StringValue<T> key = new StringValue<T>();
        [EditorHelp("Is Variable List", "Change a variable list instead of a variable.", "")]
        public bool isList = false;
        [EditorHelp("List Change", "Select how the list will be changed:\n- Add: The value will be added at the end of the list. Removing will remove the whole list.\n- Insert: The value will be inserted at a defined index. Removing will remove the index.\n- Set: The value will be set to a defined index.\n- Random: The value will be set to a random index in the list.\n- Last: The value will be set to the last index of the list.", "")]
        [EditorCondition("isList", true)]
        public VariableListChangeType listChange = VariableListChangeType.Add;
        /// <summary>
        /// Change casts the resolved float to int, which drops the fraction (2.7 becomes index 2).
        /// When this field is null, Change passes -1 instead.
        /// </summary>
        [EditorHelp("List Index", "Define the index that will be used.\nThe minimum index is 0, an index exceeding the current list will fill it with empty values (e.g. 0, false).", "")]
        [EditorCondition("listChange", VariableListChangeType.Insert)]
        [EditorCondition("listChange", VariableListChangeType.Set)]
        [EditorEndCondition(2)]
        [EditorAutoInit]
        public FloatValue<T> listIndex;

        [EditorHelp("Remove", "The variable will be removed.\nWhen removing from a list, the list change type 'Add' will remove the whole list instead of a single index.\nWhen removing from a list, the list change type 'Insert' will remove the defined index.", "")]
        [EditorSeparator]
        public bool remove = false;
        [EditorHelp("Type", "Select the type of the variable that will be removed:\n- All: All types will be removed.\n- String: A string variable will be removed.\n- Bool: A bool variable will be removed.\n- Int: An int variable will be removed.\n- Float: A float variable will be removed.\n- Vector3: A Vector3 variable will be removed.", "")]
        [EditorCondition("remove", true)]
        public VariableRemoveType removeType = VariableRemoveType.All;
        
        [EditorHelp("Type", "Select the type of the variable:\n- String: A string variable.\n- Bool: A bool variable.\n- Int: An int variable.\n- Float: A float variable.\n- Vector3: A Vector3 variable.\n- Axis Vector3: A single axis of a Vector3 variable.", "")]
        [EditorElseCondition]
        public VariableType type = VariableType.String;
        
        [EditorHelp("String Value", "Define the value the variable will be set to.", "")]
        [EditorSeparator]
        [EditorCondition("type", VariableType.String)]
        [EditorAutoInit]
        public StringValue<T> stringValue;
        /// <summary>
        /// Change passes an empty string in place of this value when the field is null. In the
        /// editor it only shows when the string operator reports a second value.
        /// </summary>
        [EditorHelp("Replace Value", "Define the text the 'String Value' text will be replaced with.", "")]
        [EditorCondition("stringOperator.Has2ndValue", true)]
        [EditorEndCondition(2)]
        [EditorAutoInit]
        public StringValue<T> stringValue2;

        [EditorSeparator]
        [EditorTitleLabel("Bool Value")]
        [EditorCondition("type", VariableType.Bool)]
        [EditorEndCondition]
        [EditorAutoInit]
        public BoolValue<T> boolValue;

        /// <summary>
        /// The Int, Float and AxisVector3 types all share this value. For Int it is cast to int,
        /// which drops the fraction toward zero: 3.9 becomes 3 and -3.9 becomes -3.
        /// </summary>
        [EditorHelp("Float Value", "The value that will be used to change the variable.", "")]
        [EditorSeparator]
        [EditorEndCondition]
        [EditorAutoInit]
        public FloatValue<T> floatValue;

        [EditorHelp("Axis", "Select the axis of the Vector3 variable that will be used.", "")]
        [EditorCondition("type", VariableType.AxisVector3)]
        [EditorEndCondition]
        public AxisType axisType = AxisType.X;

        /// <summary>
        /// Used only when type is String, and its Has2ndValue property controls whether the editor
        /// shows stringValue2.
        /// </summary>
        public StringOperator stringOperator = new StringOperator();

        /// <summary>
        /// The Int, Float and AxisVector3 types share this operator, which starts as a
        /// SetFloatOperator, so a new change assigns the value unless another operator is chosen.
        /// </summary>
        [EditorSeparator]
        [EditorCondition("type", VariableType.Int)]
        [EditorCondition("type", VariableType.Float)]
        [EditorCondition("type", VariableType.AxisVector3)]
        public FloatOperator floatOperator = new FloatOperator(new SetFloatOperator());

        [EditorSeparator]
        [EditorTitleLabel("Vector3 Value")]
        [EditorEndCondition]
        [EditorAutoInit]
        public Vector3Value<T> vector3Value;
        
        [EditorSeparator]
        [EditorCondition("type", VariableType.Vector3)]
        public Vector3Operator vector3Operator = new Vector3Operator();
        /// <summary>
        /// Passed along with vector3Operator in both the single and the list Vector3 paths.
        /// AxisVector3 does not use it.
        /// </summary>
        [EditorHelp("Normalize", "The Vector3 value will be normalized after the operation.", "")]
        public bool normalize = false;

        public override void SetData(DataObject data)
        {
            base.SetData(data);

            // Runs after base.SetData has filled the fields. The field's own name is passed so
            // each operator can find its entry in the stored data.
            floatOperator.OldDataUpgrade(data, "floatOperator");
            vector3Operator.OldDataUpgrade(data, "vector3Operator");
            stringOperator.OldDataUpgrade(data, "stringOperator");
        }

        /// <summary>
        /// Every key and value is resolved through GetValue with the given call, then forwarded to
        /// the single-variable method on the handler or to handler.Lists. The handler performs the
        /// actual write, so this method only chooses the target and gathers the arguments.
        /// </summary>
        public void Change(VariableHandler handler, IDataCall call)
        {
            // Remove is checked before type, so type and the value fields are ignored whenever
            // remove is set.
            if (remove)
            {
                if (isList)
                {
                    // When the handler has no lists, removing a list entry does nothing.
                    if (handler.HasLists)
                    {
                        // listChange is passed on to the list removal, along with removeType and
                        // the index (-1 when no index field exists).
                        handler.Lists.Remove(key.GetValue(call), listChange, listIndex != null ? (int)listIndex.GetValue(call) : -1, removeType);
                    }
                }
                else
                {
                    handler.Remove(key.GetValue(call), removeType);
                }
            }
            else if (type == VariableType.String)
            {
                if (isList)
                {
                    // Passes an empty string as the replacement text when stringValue2 is null.
                    handler.Lists.ChangeString(key.GetValue(call), listChange, listIndex != null ? (int)listIndex.GetValue(call) : -1, stringValue.GetValue(call), stringOperator, stringValue2 != null ? stringValue2.GetValue(call) : "");
                }
                else
                {
                    handler.ChangeString(key.GetValue(call), stringValue.GetValue(call), stringOperator, stringValue2 != null ? stringValue2.GetValue(call) : "");
                }
            }
            else if (type == VariableType.Bool)
            {
                if (isList)
                {
                    handler.Lists.ChangeBool(key.GetValue(call), listChange, listIndex != null ? (int)listIndex.GetValue(call) : -1, boolValue.GetValue(call));
                }
                else
                {
                    // A bool is written directly with Set. Bools have no operator, so the value
                    // always replaces the current one.
                    handler.Set(key.GetValue(call), boolValue.GetValue(call));
                }
            }
            else if (type == VariableType.Int)
            {
                if (isList)
                {
                    // The float is truncated to int before the operator is applied, so the
                    // operator only ever receives whole numbers here.
                    handler.Lists.ChangeInt(key.GetValue(call), listChange, listIndex != null ? (int)listIndex.GetValue(call) : -1, (int)floatValue.GetValue(call), floatOperator);
                }
                else
                {
                    handler.ChangeInt(key.GetValue(call), (int)floatValue.GetValue(call), floatOperator);
                }
            }
            else if (type == VariableType.Float)
            {
                if (isList)
                {
                    handler.Lists.ChangeFloat(key.GetValue(call), listChange, listIndex != null ? (int)listIndex.GetValue(call) : -1, floatValue.GetValue(call), floatOperator);
                }
                else
                {
                    handler.ChangeFloat(key.GetValue(call), floatValue.GetValue(call), floatOperator);
                }
            }
            else if (type == VariableType.Vector3)
            {
                if (isList)
                {
                    handler.Lists.ChangeVector3(key.GetValue(call), listChange, listIndex != null ? (int)listIndex.GetValue(call) : -1, vector3Value.GetValue(call), vector3Operator, normalize);
                }
                else
                {
                    handler.ChangeVector3(key.GetValue(call), vector3Value.GetValue(call), vector3Operator, normalize);
                }
            }
            else if (type == VariableType.AxisVector3)
            {
                if (isList)
                {
                    // axisType is passed first and picks which component of the stored Vector3 the
                    // operator changes.
                    handler.Lists.ChangeAxisVector3(axisType, key.GetValue(call), listChange, listIndex != null ? (int)listIndex.GetValue(call) : -1, floatValue.GetValue(call), floatOperator);
                }
                else
                {
                    handler.ChangeAxisVector3(axisType, key.GetValue(call), floatValue.GetValue(call), floatOperator);
                }
            }
        }

        /// <summary>
        /// Virtual, so a subclass can show different foldout text. By default it returns the same
        /// summary as ToString.
        /// </summary>
        public virtual string GetFoldoutInfo()
        {
            return ToString();
        }

        /// <summary>
        /// Builds a one-line summary of key, operator and value. A null value field or operator
        /// adds nothing to the text. If type matches none of the branches, the result is an empty
        /// string.
        /// </summary>
        public override string ToString()
        {
            if (remove)
            {
                // The remove summary shows only the key, leaving out removeType and any list
                // details.
                return "Remove " + key.ToString();
            }
            else if (type == VariableType.String)
            {
                return key.ToString() + " " + stringOperator?.ToString() + " " + (stringValue != null ? stringValue.ToString() : "");
            }
            else if (type == VariableType.Bool)
            {
                return key.ToString() + " = " + (boolValue != null ? boolValue.ToString() : "");
            }
            else if (type == VariableType.Int || type == VariableType.Float)
            {
                // Int and Float share this branch because both use floatOperator and floatValue.
                return key.ToString() + " " + floatOperator?.ToString() + " " + (floatValue != null ? floatValue.ToString() : "");
            }
            else if (type == VariableType.Vector3)
            {
                return key.ToString() + " " + vector3Operator?.ToString() + " " + (vector3Value != null ? vector3Value.ToString() : "");
            }
            else if (type == VariableType.AxisVector3)
            {
                // The axis is appended to the key with a dot, so a change to the X axis reads as
                // the key text followed by ".X", then the operator and value text.
                return key.ToString() + "." + axisType.ToString() + " " + floatOperator?.ToString() + " " + (floatValue != null ? floatValue.ToString() : "");
            }

            return "";
        }

        /// <summary>
        /// Returns a short tag for the list change mode. With an index of 3, Insert gives "[+3]"
        /// and Set gives "[3]". Add, Random and Last use fixed tags, and any other value gives an
        /// empty string.
        /// </summary>
        public string GetListChangeString()
        {
            if (listChange == VariableListChangeType.Add)
            {
                return "[+]";
            }
            else if (listChange == VariableListChangeType.Insert)
            {
                // The index shows through the value field's own ToString, so the tag contains
                // whatever text that field produces rather than a resolved number.
                return "[+" + listIndex.ToString() + "]";
            }
            else if (listChange == VariableListChangeType.Set)
            {
                return "[" + listIndex.ToString() + "]";
            }
            else if (listChange == VariableListChangeType.Random)
            {
                return "[?]";
            }
            else if (listChange == VariableListChangeType.Last)
            {
                return "[>]";
            }

            return "";
        }
    }
}
