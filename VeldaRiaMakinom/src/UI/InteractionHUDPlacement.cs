/*
 * HUD placement options for interactions; Default is 0.
 */
namespace VeldaRia.Makinom.UI
{
	public enum InteractionHUDPlacement
	{
		Default = 0,
		UILayout,
		Interaction,
		Player,
	}
}
