/*
 * Extension point: found by reflection, its FindTypes registers replacement settings types.
 */
namespace VeldaRia.Makinom.UI
{
	public abstract class BaseUISystemExtension
	{
		public abstract void	FindTypes(BaseUISystem system);
	}
}
