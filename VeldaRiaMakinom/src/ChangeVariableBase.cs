/*
 * Holds an editor-configured change to a variable and applies it to one or more variable handlers.
 * The public Change gets the handlers from the variable selection. The private Change then does
 * exactly one thing per handler: it removes the variable when remove is set, or else runs the
 * string, bool, numeric, Vector3 or single-axis operation chosen by type. Keys and values are read
 * again from the IDataCall for every handler. SetData loads the saved data and then passes it to
 * the three operators, and ToString builds a short text of the change using the same branch order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace VeldaRia.Makinom
{
    /// <summary>
    /// T is the object selection used by the variable set and by all four value fields, and they
    /// all get their values through the same IDataCall.
    /// </summary>
    [Serializable]
    public class ChangeVariableBase<T> : BaseData where T : IObjectSelection, new()
    {
        //Variable to Change
        public VariableSet<T> variable = new VariableSet<T>();

        //Remove
        [EditorSeparator]
        [EditorHelp("Remove", "The variable will be removed.\n" +
            "When removing from a list, the list change type 'Add' will remove the whole list" +
            " instead of a single index.\n" +
            "When removing from a list, the list change type 'Insert' will remove the defined index.", "")]
        public bool remove = false;
        //Remove Type
        [EditorHelp("Type", "Select the type of the variable that will be removed:\n" +
            "- All: All types will be removed.\n" +
            "- String: A string variable will be removed.\n" +
            "- Bool: A bool variable will be removed.\n" +
            "- Int: An int variable will be removed.\n" +
            "- Float: A float variable will be removed.\n" +
            "- Vector3: A Vector3 variable will be removed.", "")]
        [EditorCondition("remove", true)]
        public VariableRemoveType removeType = VariableRemoveType.All;

        //Variable Type
        [EditorHelp("Type", "Select the type of the variable:\n" +
            "- String: A string variable.\n" +
            "- Bool: A bool variable.\n" +
            "- Int: An int variable.\n" +
            "- Float: A float variable.\n" +
            "- Vector3: A Vector3 variable.\n" +
            "- Axis Vector3: A single axis of a Vector3 variable.", "")]
        [EditorElseCondition]
        public VariableType type = VariableType.String;

        //String Operator
        [EditorCondition("type", VariableType.String)]
        [EditorSeparator]
        public StringOperator stringOperator = new StringOperator();

        //String
        [EditorHelp("String Value", "Define the value the variable will be set to.", "")]
        [EditorAutoInit]
        public StringValue<T> stringValue;

        //String replace
        [EditorHelp("Replace Value", "Define the text the 'String Value' text will be replaced with.", "")]
        [EditorCondition("stringOperator.Has2ndValue", true)]
        [EditorEndCondition(2)]
        [EditorAutoInit]
        public StringValue<T> stringValue2;

        //Bool
        [EditorSeparator]
        [EditorTitleLabel("Bool Value")]
        [EditorCondition("type", VariableType.Bool)]
        [EditorEndCondition]
        [EditorAutoInit]
        public BoolValue<T> boolValue;

        //Float
        [EditorSeparator]
        [EditorCondition("type", VariableType.Int)]
        [EditorCondition("type", VariableType.Float)]
        [EditorCondition("type", VariableType.AxisVector3)]
        public FloatOperator floatOperator = new FloatOperator(new SetFloatOperator());
        /// <summary>
        /// Used by the Int, Float and AxisVector3 branches, always together with floatOperator; the
        /// string, bool and Vector3 branches never read it.
        /// </summary>
        [EditorHelp("Float Value", "The value that will be used to change the variable.", "")]
        [EditorEndCondition]
        [EditorAutoInit]
        public FloatValue<T> floatValue;

        //Axis for Vector3
        [EditorHelp("Axis", "Select the axis of the Vector3 variable that will be used.", "")]
        [EditorCondition("type", VariableType.AxisVector3)]
        [EditorEndCondition]
        public AxisType axisType = AxisType.X;

        //Vector3
        [EditorSeparator]
        [EditorCondition("type", VariableType.Vector3)]
        public Vector3Operator vector3Operator = new Vector3Operator();
        /// <summary>
        /// Only the Vector3 branch passes this flag; the Axis Vector3 branch takes no normalize
        /// argument.
        /// </summary>
        [EditorHelp("Normalize", "The Vector3 value will be normalized after the operation.", "")]
        public bool normalize = false;
        /// <summary>
        /// Read only when type is Vector3; vector3Operator and normalize apply to it.
        /// </summary>
        [EditorSeparator]
        [EditorTitleLabel("Vector3 Value")]
        [EditorEndCondition]
        [EditorAutoInit]
        public Vector3Value<T> vector3Value;





        /// <summary>
        /// Runs the base load first, then gives the same data to each operator, with that
        /// operator's field name as the key argument. A new operator field would need its own line
        /// here.
        /// </summary>
        public override void SetData(DataObject data)
        {
            base.SetData(data);

            floatOperator.OldDataUpgrade(data, "floatOperator");
            vector3Operator.OldDataUpgrade(data, "vector3Operator");
            stringOperator.OldDataUpgrade(data, "stringOperator");
        }

        /// <summary>
        /// When the selection reports a single handler, only that handler is changed and the ref
        /// list is left untouched. Otherwise the list is filled with every resolved handler and
        /// each one is changed. The list is taken from the pool only when it is null, and cleared
        /// when it still holds entries, so a caller can reuse one list across many calls. This
        /// method never returns the list to the pool, so the caller keeps ownership.
        /// </summary>
        public void Change(IDataCall call, ref List<VariableHandler> handlers)
        {
            if (variable.IsSingleHandler == true)
            {
                Change(variable.GetFirstHandler(call), call);
            }
            else
            {
                //Get handlers
                if (handlers == null)
                    handlers = Maki.Pooling.VariableHandlerLists.Get();
                else if (handlers.Count > 0)
                    handlers.Clear();

                // Fills the prepared list; if the selection yields no handlers, the loop below
                // does nothing.
                variable.GetHandlers(call, handlers);

                //Change for all handlers
                for (int i = 0; i < handlers.Count; i++)
                {
                    Change(handlers[i], call);
                }
            }
        }

        /// <summary>
        /// A null handler is skipped. The checks run in a fixed order, so remove wins over any
        /// type, and a type that matches no branch changes nothing. The key is read through the
        /// call once for each handler, so a key that depends on the call context is looked up again
        /// every time.
        /// </summary>
        private void Change(VariableHandler handler, IDataCall call)
        {
            if (handler != null)
            {
                //Remove
                if (remove == true)
                {
                    // removeType limits which variable types are removed under the resolved key.
                    variable.Remove(call, handler, variable.key.GetValue(call), removeType);
                }
                //String
                else if (type == VariableType.String)
                {
                    // A null stringValue2 becomes an empty string, so the operator always gets a
                    // non-null second argument, even when it has no use for one.
                    variable.ChangeString(call, handler, variable.key.GetValue(call),
                        stringValue.GetValue(call), stringOperator, stringValue2 != null ?
                        stringValue2.GetValue(call) : "");
                }
                //Bool
                else if (VariableType.Bool == type)
                {
                    variable.ChangeBool(call, handler, variable.key.GetValue(call),
                        boolValue.GetValue(call));
                }
                //Int
                else if (VariableType.Int == type)
                {
                    // The float is cast to int, which truncates toward zero: 2.7 becomes 2 and
                    // -2.7 becomes -2, before floatOperator is applied.
                    variable.ChangeInt(call, handler, variable.key.GetValue(call),
                        (int)floatValue.GetValue(call), floatOperator);
                }
                //Float
                else if (VariableType.Float == type)
                {
                    variable.ChangeFloat(call, handler, variable.key.GetValue(call),
                        floatValue.GetValue(call), floatOperator);
                }
                //Vector3
                else if (VariableType.Vector3 == type)
                {
                    variable.ChangeVector3(call, handler, variable.key.GetValue(call),
                        vector3Value.GetValue(call), vector3Operator, normalize);
                }
                //Axis Vector3
                else if (VariableType.AxisVector3 == type)
                {
                    // Unlike the other branches, the axis goes before the key; the value and
                    // operator are the same fields used for Int and Float.
                    variable.ChangeAxisVector3(call, handler, axisType,
                        variable.key.GetValue(call), floatValue.GetValue(call), floatOperator);
                }
            }
        }





        /// <summary>
        /// Follows the branch order of Change. A null member adds nothing, because the
        /// null-conditional gives null and string concatenation treats null as empty. Int and Float
        /// produce the same text, and AxisVector3 puts the axis after a dot, such as variable text,
        /// ".Y", operator text and value text. Any other type gives an empty string.
        /// </summary>
        public override string ToString()
        {
            //Remove
            if (remove == true)
            {
                return "Remove " + variable?.ToString();
            }
            //String
            else if (type == VariableType.String)
            {
                // stringValue2, the replace value, is left out of the text even when the operator
                // uses it.
                return variable?.ToString() + " " + stringOperator?.ToString() + " " + stringValue?.ToString();
            }
            //Bool
            else if (VariableType.Bool == type)
            {
                return variable?.ToString() + " = " + boolValue?.ToString();
            }
            //Int
            else if (VariableType.Int == type)
            {
                return variable?.ToString() + " " + floatOperator?.ToString() + " " + floatValue?.ToString();
            }
            //Float
            else if (VariableType.Float == type)
            {
                return variable?.ToString() + " " + floatOperator?.ToString() + " " + floatValue?.ToString();
            }
            //Vector3
            else if (VariableType.Vector3 == type)
            {
                return variable?.ToString() + " " + vector3Operator?.ToString() + " " + vector3Value?.ToString();
            }
            //Axis Vector3
            else if (VariableType.AxisVector3 == type)
            {
                return variable?.ToString() + "." + axisType.ToString() + " " + floatOperator?.ToString() + " " + floatValue?.ToString();
            }
            else
                return "";
        }
    }
}
