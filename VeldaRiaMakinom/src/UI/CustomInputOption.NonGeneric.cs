/*
 * Binds a UI input field to a stored value, which is either a PlayerPrefs entry or a variable
 * reached through the schematic's variable handlers, for string, bool, int and float values.
 * GetContent builds the matching input content and seeds it from the stored value, adding min, max
 * and step for numbers. SetNewValue writes the edited value back and applies floatOperator to
 * numbers. ResetValue writes back the content's InitialValue. isPlayerPrefs and inputType must
 * stay the same across these calls, because each write first checks that the content has the class
 * matching inputType and skips it otherwise.
 */
using VeldaRia.Makinom.Schematics;
using static VeldaRia.Makinom.Maki;
using System;
using System.Collections.Generic;

namespace VeldaRia.Makinom.UI
{
    /// <summary>
    /// Defines a custom input, usually to change a value.
    /// </summary>
    [EditorSettingInfo("Custom", "A custom option, changes variables.")]
    public class CustomInputOption : BaseInputOption
    {
        /// <summary>
        /// The minimum value of the continuous value.
        /// </summary>
        [EditorHelp("Minimum Value", "The minimum value (lower limit) of the field.", "")]
        [EditorSeparator]
        [EditorAutoInit]
        public FloatValue<SchematicObjectSelection> minValue;

        /// <summary>
        /// The maximum value of the continuous value.
        /// </summary>
        [EditorHelp("Maximum Value", "The maximum value (upper limit) of the field.", "")]
        [EditorSeparator]
        [EditorAutoInit]
        public FloatValue<SchematicObjectSelection> maxValue;

        /// <summary>
        /// Use PlayerPrefs instead of variables.
        /// </summary>
        [EditorHelp("Is PlayerPrefs", "Use PlayerPrefs instead of variables.", "")]
        public bool isPlayerPrefs = false;

        /// <summary>
        /// The player prefs key.
        /// </summary>
        [EditorHelp("PlayerPrefs Key", "Define the key of the variable.", "")]
        [EditorCondition("isPlayerPrefs", true)]
        public StringValue<SchematicObjectSelection> playerPrefsKey = new StringValue<SchematicObjectSelection>();

        /// <summary>
        /// The variable key.
        /// </summary>
        [EditorHelp("Variable Key", "Define the key of the variable.", "")]
        [EditorElseCondition]
        [EditorEndCondition]
        public Variable<SchematicObjectSelection> variable = new Variable<SchematicObjectSelection>();

        /// <summary>
        /// The input type.
        /// </summary>
        [EditorHelp("Input Type", "Select the type of the input value (variable):\n- String: A string variable.\n- " +
            "Bool: A bool variable.\n- Float: A float variable.\n- Int: An int variable (uses float for PlayerPrefs).\n" +
            "The initial value of the input will be taken from the used variable.", "")]
        public VariableInputType inputType = VariableInputType.String;

        /// <summary>
        /// The float operator.
        /// </summary>
        [EditorHelp("Operator", "Defines how the variable will be changed:\n- Add: Adds the value to the current " +
            "value of the variable.\n- Sub: Subtracts the value from the current value of the variable.\n" +
            "- Multiply: Multiplies the current value of the variable with the value.\n" +
            "- Divide: Divides the current value of the variable by the value.\n" +
            "- Modulo: Uses the modulo operator, current value of the variable % the value.\n" +
            "- Power Of: The current variable value to the power of the value.\n" +
            "- Log: The current variable value is used in a logarithmic calculation with the value as base.\n" +
            "- Set: Sets the current variable value to the value.", "")]
        [EditorSeparator]
        [EditorTitleLabel("Start Value (float)")]
        [EditorCondition("inputType", VariableInputType.Float)]
        [EditorCondition("inputType", VariableInputType.Int)]
        public FloatOperator floatOperator = FloatOperator.Set;

        /// <summary>
        /// The maximum change by input.
        /// </summary>
        [EditorHelp("Value Change", "The value that will be added/subtracted from the field per input.", "")]
        [EditorSeparator]
        [EditorEndCondition]
        public FloatValue<SchematicObjectSelection> valueChange = new FloatValue<SchematicObjectSelection>(1);

        /// <summary>
        /// The float value formatting.
        /// </summary>
        [EditorHelp("Formatting", "Define how float values will be formatted when using text codes (<min>, <max>, <value>).\n" +
            "E.g. '0' will display whole numbers (e.g. 5), '0.0' will display 1 decimal (e.g. 2.5), etc.", "")]
        [EditorSeparator]
        [EditorCondition("inputType", VariableInputType.Float)]
        [EditorEndCondition]
        public StringValue<SchematicObjectSelection> formatting = new StringValue<SchematicObjectSelection>("0.0");

        /// <summary>
        /// Returns null when no inputType branch matches, or, in variable mode, when the selection
        /// yields no first handler; callers then get no input content at all.
        /// </summary>
        public override UIInputContent GetContent(Schematic schematic, int index, VariableHandler textHandler)
        {
            if (isPlayerPrefs)
            {
                if (inputType == VariableInputType.String)
                {
                    UIStringInputContent value = this.CreateContent<UIStringInputContent>(schematic, index, textHandler);
                    // A missing PlayerPrefs key starts the field as an empty string.
                    value.InitValue(UnityEngine.PlayerPrefs.GetString(playerPrefsKey.GetValue(schematic), ""));
                    return value;
                }
                else if (VariableInputType.Bool == inputType)
                {
                    UIBoolInputContent value = this.CreateContent<UIBoolInputContent>(schematic, index, textHandler);
                    // Bools are stored in PlayerPrefs as ints with 1 meaning true, so any other
                    // stored int, including the default 0 for a missing key, reads as false.
                    value.InitValue(UnityEngine.PlayerPrefs.GetInt(playerPrefsKey.GetValue(schematic), 0) == 1);
                    return value;
                }
                else if (VariableInputType.Int == inputType)
                {
                    // Int values are kept in PlayerPrefs as floats and truncated toward zero by
                    // the casts below, so a stored 3.7 starts the field at 3. Min, max and step
                    // are truncated the same way, which turns a step of 0.5 into 0.
                    UIIntInputContent value = this.CreateContent<UIIntInputContent>(schematic, index, textHandler);

                    // Load initial value and set values
                    value.InitValue((int)UnityEngine.PlayerPrefs.GetFloat(playerPrefsKey.GetValue(schematic), 0),
                        (int)minValue.GetValue(schematic), (int)maxValue.GetValue(schematic), (int)valueChange.GetValue(schematic));
                    return value;
                }
                else if (VariableInputType.Float == inputType)
                {
                    // Float fields get the same limits and step without truncation.
                    UIFloatInputContent value = this.CreateContent<UIFloatInputContent>(schematic, index, textHandler);

                    // Load initial value and set values
                    value.InitValue(UnityEngine.PlayerPrefs.GetFloat(playerPrefsKey.GetValue(schematic), 0), minValue.GetValue(schematic),
                        maxValue.GetValue(schematic), valueChange.GetValue(schematic));
                    // The format string drives how <min>, <max> and <value> text codes show the
                    // number, e.g. "0.0" shows 2.5.
                    value.Formatting = formatting.GetValue(schematic);
                    return value;
                }
            }
            else
            {
                // Only the first handler supplies the start value, while SetNewValue and
                // ResetValue write to every handler the selection returns, so several handlers can
                // end up with the same value.
                VariableHandler handler = variable.GetFirstHandler(schematic);
                // With no handler found, control falls through to the final return null.
                if (handler != null)
                {
                    if (inputType == VariableInputType.String)
                    {
                        UIStringInputContent value = this.CreateContent<UIStringInputContent>(schematic, index, textHandler);
                        value.InitValue(handler.GetString(variable.key.GetValue(schematic)));
                        return value;
                    }
                    else if (VariableInputType.Bool == inputType)
                    {
                        UIBoolInputContent value = this.CreateContent<UIBoolInputContent>(schematic, index, textHandler);
                        value.InitValue(handler.GetBool(variable.key.GetValue(schematic)));
                        return value;
                    }
                    else if (VariableInputType.Int == inputType)
                    {
                        // The variable is read as a float even for int input and then truncated,
                        // as in the PlayerPrefs branch, so a stored 3.7 starts at 3.
                        UIIntInputContent value = this.CreateContent<UIIntInputContent>(schematic, index, textHandler);

                        // Load initial value and set values
                        value.InitValue((int)handler.GetFloat(variable.key.GetValue(schematic)), (int)minValue.GetValue(schematic),
                            (int)maxValue.GetValue(schematic), (int)valueChange.GetValue(schematic));
                        return value;
                    }
                    else if (VariableInputType.Float == inputType)
                    {
                        UIFloatInputContent value = this.CreateContent<UIFloatInputContent>(schematic, index, textHandler);

                        // Load initial value and set values
                        value.InitValue(handler.GetFloat(variable.key.GetValue(schematic)), minValue.GetValue(schematic),
                            maxValue.GetValue(schematic), valueChange.GetValue(schematic));
                        // Only float fields get formatting; int fields show whole numbers anyway.
                        value.Formatting = formatting.GetValue(schematic);
                        return value;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Each branch writes only when the content's class matches inputType; a content of another
        /// class changes nothing and raises no error.
        /// </summary>
        public override void SetNewValue(Schematic schematic, UIInputContent input)
        {
            // Change variable/save in PlayerPrefs
            if (isPlayerPrefs)
            {
                if (VariableInputType.String == inputType && input is UIStringInputContent)
                {
                    // Strings and bools replace the stored value outright; floatOperator only
                    // applies to int and float input.
                    UnityEngine.PlayerPrefs.SetString(playerPrefsKey.GetValue(schematic), (input as UIStringInputContent).Value);
                }
                else if (VariableInputType.Bool == inputType && input is UIBoolInputContent)
                {
                    UnityEngine.PlayerPrefs.SetInt(playerPrefsKey.GetValue(schematic),
                        (input as UIBoolInputContent).Value ? 1 : 0);
                }
                else if (VariableInputType.Int == inputType && input is UIIntInputContent)
                {
                    // The key is resolved once so the read and the write below use the same entry.
                    string key = playerPrefsKey.GetValue(schematic);
                    float value = UnityEngine.PlayerPrefs.GetFloat(key, 0);
                    // The operator combines the stored value with the entered one, with a missing
                    // key counting as 0. For example, Add with a stored 10 and an entered 3 saves
                    // 13, while the default Set saves 3.
                    ValueHelper.UseOperator(ref value, (input as UIIntInputContent).Value, floatOperator);
                    UnityEngine.PlayerPrefs.SetFloat(key, value);
                }
                else if (VariableInputType.Float == inputType && input is UIFloatInputContent)
                {
                    string key = playerPrefsKey.GetValue(schematic);
                    float value = UnityEngine.PlayerPrefs.GetFloat(key, 0);
                    ValueHelper.UseOperator(ref value, (input as UIFloatInputContent).Value, floatOperator);
                    UnityEngine.PlayerPrefs.SetFloat(key, value);
                }
            }
            else
            {
                // Handlers are fetched again here rather than reused from GetContent, so a
                // selection that now resolves to other objects writes to those.
                List<VariableHandler> handlers = variable.GetHandlers(schematic);
                string key = variable.key.GetValue(schematic);
                for (int i = 0; i < handlers.Count; i++)
                {
                    // Null entries in the handler list are skipped, so the other handlers still
                    // receive the value.
                    if (handlers[i] != null)
                    {
                        if (VariableInputType.String == inputType && input is UIStringInputContent)
                        {
                            handlers[i].Set(key, (input as UIStringInputContent).Value);
                        }
                        else if (VariableInputType.Bool == inputType && input is UIBoolInputContent)
                        {
                            handlers[i].Set(key, (input as UIBoolInputContent).Value);
                        }
                        else if (VariableInputType.Int == inputType && input is UIIntInputContent)
                        {
                            // Int input is written as a float through ChangeFloat with the same
                            // operator as in PlayerPrefs mode, matching how GetContent reads ints
                            // back as floats.
                            handlers[i].ChangeFloat(key, (input as UIIntInputContent).Value, floatOperator);
                        }
                        else if (VariableInputType.Float == inputType && input is UIFloatInputContent)
                        {
                            handlers[i].ChangeFloat(key, (input as UIFloatInputContent).Value, floatOperator);
                        }
                    }
                }
                // The list goes to Maki.Pooling.VariableHandlerLists once the loop is done, so
                // neither the list nor a copy of it may be used after this line.
                Maki.Pooling.VariableHandlerLists.Add(handlers);
            }
        }

        /// <summary>
        /// Writes the content's InitialValue back to every target SetNewValue would write to, with
        /// the same class check per inputType.
        /// </summary>
        public override void ResetValue(Schematic schematic, UIInputContent input)
        {
            if (isPlayerPrefs)
            {
                if (VariableInputType.String == inputType && input is UIStringInputContent)
                {
                    UnityEngine.PlayerPrefs.SetString(playerPrefsKey.GetValue(schematic), (input as UIStringInputContent).InitialValue);
                }
                else if (VariableInputType.Bool == inputType && input is UIBoolInputContent)
                {
                    // The bool is saved as 1 or 0, the encoding GetContent reads back.
                    UnityEngine.PlayerPrefs.SetInt(playerPrefsKey.GetValue(schematic),
                        (input as UIBoolInputContent).InitialValue ? 1 : 0);
                }
                else if (VariableInputType.Int == inputType && input is UIIntInputContent)
                {
                    // Int initial values are saved as floats, matching the GetFloat read in
                    // GetContent.
                    UnityEngine.PlayerPrefs.SetFloat(playerPrefsKey.GetValue(schematic), (input as UIIntInputContent).InitialValue);
                }
                else if (VariableInputType.Float == inputType && input is UIFloatInputContent)
                {
                    UnityEngine.PlayerPrefs.SetFloat(playerPrefsKey.GetValue(schematic), (input as UIFloatInputContent).InitialValue);
                }
            }
            else
            {
                List<VariableHandler> handlers = variable.GetHandlers(schematic);
                string key = variable.key.GetValue(schematic);
                for (int i = 0; i < handlers.Count; i++)
                {
                    if (handlers[i] != null)
                    {
                        if (VariableInputType.String == inputType && input is UIStringInputContent)
                        {
                            handlers[i].Set(key, (input as UIStringInputContent).InitialValue);
                        }
                        else if (VariableInputType.Bool == inputType && input is UIBoolInputContent)
                        {
                            handlers[i].Set(key, (input as UIBoolInputContent).InitialValue);
                        }
                        else if (VariableInputType.Int == inputType && input is UIIntInputContent)
                        {
                            // Numbers are restored with Set rather than floatOperator, so the
                            // reset puts back the initial value instead of applying the operator
                            // again. For example, with Add and an initial 10, the reset stores 10,
                            // not 10 plus that amount.
                            handlers[i].ChangeFloat(key, (input as UIIntInputContent).InitialValue, FloatOperator.Set);
                        }
                        else if (VariableInputType.Float == inputType && input is UIFloatInputContent)
                        {
                            handlers[i].ChangeFloat(key, (input as UIFloatInputContent).InitialValue, FloatOperator.Set);
                        }
                    }
                }
                // As in SetNewValue, the list goes to the pooling collection here and must not be
                // used afterwards.
                Maki.Pooling.VariableHandlerLists.Add(handlers);
            }
        }
    }
}
