/*
 * Component condition that passes when the configured game state condition holds. It ignores the
 * call's user and target.
 */
using UnityEngine;

namespace VeldaRia.Makinom
{
    [EditorSettingInfo("Game State", "Check if game states are active or inactive.")]
    public class GameStateComponentCondition : BaseComponentCondition
    {
        public GameStateCondition gameStates = new GameStateCondition();

        public override string ToString()
        {
            return "Game State";
        }

        public override bool Check(DataCall call)
        {
            return gameStates.Check();
        }
    }
}
