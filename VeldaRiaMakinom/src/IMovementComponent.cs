namespace VeldaRia.Makinom
{
	/// <summary>
	/// A component that moves its game object; extensions return it, the code uses no member.
	/// </summary>
	public interface IMovementComponent
	{
	}
}
