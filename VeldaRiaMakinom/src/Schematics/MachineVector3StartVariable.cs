/*
 * Holds a Vector3 under a key as a machine start variable; IsType accepts only
 * VariableBaseType.Vector3, and SetVariable passes key and value to the handler's Set.
 */
using UnityEngine;

using VeldaRia.Makinom.Components;

namespace VeldaRia.Makinom.Schematics
{
    public class MachineVector3StartVariable : MachineBaseStartVariable, ICustomVisualization
    {
        #region --- VARIABLES ---

        [EditorHide]
        public Vector3 value = Vector3.zero;

        #endregion

        #region --- CONSTRUCTOR ---

        /// <summary>
        /// Keeps the defaults of an empty key and Vector3.zero as value.
        /// </summary>
        public MachineVector3StartVariable()
        {
        }

        public MachineVector3StartVariable(string key, Vector3 value)
        {
            this.key = key;
            this.value = value;
        }

        #endregion

        #region --- FUNCTIONS ---

        public override bool IsType(VariableBaseType type)
        {
            return VariableBaseType.Vector3 == type;
        }

        public override void SetVariable(VariableHandler handler)
        {
            handler.Set(key, value);
        }

        #endregion
    }
}
