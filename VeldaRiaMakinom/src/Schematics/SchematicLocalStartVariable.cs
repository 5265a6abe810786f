/*
 * Defines a local start variable of a schematic: a key, one of five types and a default value for
 * each type, of which only the one matching type is used. GetMachineVariable turns this definition
 * into a typed MachineBaseStartVariable, reusing a matching entry from a list of existing ones
 * when it can and otherwise building a new one from the default.
 */
using UnityEngine;

using System.Collections.Generic;

namespace VeldaRia.Makinom.Schematics
{
    public class SchematicLocalStartVariable : BaseData
    {
        #region --- VARIABLES ---

        [EditorHelp("Variable Key", "Define the key of the local start variable.")]
        [EditorInfo(isVariableField = true)]
        [EditorWidth(true)]
        public string key = "";

        /// <summary>
        /// Selects which default field GetMachineVariable reads and which typed start variable
        /// class it creates.
        /// </summary>
        [EditorHelp("Type", "Select the type of the variable:\n- String: A string variable.\n- Bool: A bool variable.\n- Int: An int variable.\n- Float: A float variable.\n- Vector3: A Vector3 variable.")]
        public VariableBaseType type = VariableBaseType.String;

        [EditorHelp("Default Value", "The default value that will be set for this local start variable when loading the schematic in a machine component (inspector) the first time.")]
        [EditorInfo(isVariableField = true)]
        [EditorWidth(true)]
        [EditorCondition("type", VariableBaseType.String)]
        [EditorEndCondition]
        public string stringValue = "";

        [EditorHelp("Default Value", "The default value that will be set for this local start variable when loading the schematic in a machine component (inspector) the first time.")]
        [EditorCondition("type", VariableBaseType.Bool)]
        [EditorEndCondition]
        public bool boolValue = false;

        [EditorHelp("Default Value", "The default value that will be set for this local start variable when loading the schematic in a machine component (inspector) the first time.")]
        [EditorCondition("type", VariableBaseType.Int)]
        [EditorEndCondition]
        public int intValue = 0;

        [EditorHelp("Default Value", "The default value that will be set for this local start variable when loading the schematic in a machine component (inspector) the first time.")]
        [EditorCondition("type", VariableBaseType.Float)]
        [EditorEndCondition]
        public float floatValue = 0f;

        [EditorHelp("Default Value", "The default value that will be set for this local start variable when loading the schematic in a machine component (inspector) the first time.")]
        [EditorCondition("type", VariableBaseType.Vector3)]
        [EditorEndCondition]
        public Vector3 vector3Value = Vector3.zero;

        #endregion

        #region --- GET VARIABLE ---

        /// <summary>
        /// Scans available for the first entry whose key equals this key and whose IsType accepts
        /// this type, removes it from the list and returns it, so its stored value is kept and each
        /// entry is claimed at most once; the caller's list shrinks. With [String "name", Int
        /// "count"] and this set to Int "count", the Int entry is returned and only "name" remains.
        /// A same-key entry of another type is skipped and a new variable with the default is made.
        /// A null or empty list skips the search; a type outside the five returns null.
        /// </summary>
        public MachineBaseStartVariable GetMachineVariable(List<MachineBaseStartVariable> available)
        {
            if (available != null && available.Count > 0)
            {
                for (var i = 0; i < available.Count; i++)
                {
                    if (available[i].key == key && available[i].IsType(type))
                    {
                        var value = available[i];
                        if (value.key == key)
                        {
                            available.RemoveAt(i);
                            return value;
                        }
                    }
                }
            }
            if (type == VariableBaseType.String)
            {
                return new MachineStringStartVariable(key, stringValue);
            }
            else if (VariableBaseType.Bool == type)
            {
                return new MachineBoolStartVariable(key, boolValue);
            }
            else if (VariableBaseType.Int == type)
            {
                return new MachineIntStartVariable(key, intValue);
            }
            else if (VariableBaseType.Float == type)
            {
                return new MachineFloatStartVariable(key, floatValue);
            }
            else if (VariableBaseType.Vector3 == type)
            {
                return new MachineVector3StartVariable(key, vector3Value);
            }
            return null;
        }

        #endregion
    }
}
