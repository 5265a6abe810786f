/*
 * Dialogue box kinds; Message is implicitly 0, so it is the default.
 */
namespace VeldaRia.Makinom.UI
{
	public enum DialogueType
	{
		Message,
		Choice,
		AutoClose,
		Notification
	}
}
