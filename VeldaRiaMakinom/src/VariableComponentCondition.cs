/*
 * Component condition that delegates to a variable condition, which evaluates its checks against
 * the incoming call.
 */
using UnityEngine;

namespace VeldaRia.Makinom
{
    [EditorSettingInfo("Variable", "Check variable conditions.")]
    public class VariableComponentCondition : BaseComponentCondition
    {
        public VariableCondition<GameObjectSelection> variableCondition = new VariableCondition<GameObjectSelection>();

        public override string ToString()
        {
            return "Variable";
        }

        public override bool Check(DataCall call)
        {
            // The whole DataCall is passed on, so the variable condition can resolve its object
            // selections from the call's user and target.
            return variableCondition.CheckVariables(call);
        }
    }
}
