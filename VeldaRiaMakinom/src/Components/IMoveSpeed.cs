/*
 * Returns a float move speed for a MoveSpeedType, which declares no members.
 */
namespace VeldaRia.Makinom.Components
{
	public interface IMoveSpeed
	{
		float GetMoveSpeed( MoveSpeedType moveType );
	}
}
