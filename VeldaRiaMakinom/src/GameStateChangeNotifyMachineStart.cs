/*
 * Starts a machine on game state changes. Register hooks one handler to
 * Maki.GameStates.StateChanged, which calls notify when the changed state matches the configured
 * one and the full game state check passes. Unregister unhooks that handler.
 */
namespace VeldaRia.Makinom
{
    [EditorSettingInfo("Game State Change", "Start the machine when a game state changes.")]
    public class GameStateChangeNotifyMachineStart : BaseNotifyMachineStart
    {
        protected NotifyGameState changed;

        public GameStateCheck gameState = new GameStateCheck();
        
        public override void Register(UnityEngine.GameObject machineObject, Notify notify)
        {
            // The null check stops a second Register from subscribing twice. The notify captured
            // here stays in use until Unregister clears changed.
            if(changed == null)
            {
                changed = new NotifyGameState((state) =>
                {
                    if(gameState.state.Is(state) && gameState.Check())
                        notify.Invoke();
                });
                Maki.GameStates.StateChanged += changed;
            }
        }

        public override void Unregister(UnityEngine.GameObject machineObject, Notify notify)
        {
            if(changed != null)
            {
                Maki.GameStates.StateChanged -= changed;
                changed = null;
            }
        }
    }
}
