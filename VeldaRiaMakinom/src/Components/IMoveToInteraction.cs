/*
 * Two callbacks, each given the IInteractionBehaviour a move-to started or stopped for.
 */
namespace VeldaRia.Makinom.Components
{
	public interface IMoveToInteraction
	{
		void MoveToInteractionStarted( IInteractionBehaviour interaction );
		void MoveToInteractionStopped( IInteractionBehaviour interaction );
	}
}
