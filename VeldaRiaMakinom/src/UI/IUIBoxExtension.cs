/*
 * Box extension contract; Init receives the IUIBox being extended.
 */
namespace VeldaRia.Makinom.UI
{
	public interface IUIBoxExtension
	{
		void Init( IUIBox box );
	}
}
