/*
 * Base for add-ons that register extra types with a UnityUISystem.
 */
namespace VeldaRia.Makinom.UI
{
	public abstract class UnityUISystemExtension
	{
		public abstract void FindTypes(UnityUISystem system);
	}
}
