/*
 * Box sound kinds; None is 0, so a default-initialized field is None.
 */
namespace VeldaRia.Makinom.UI
{
	public enum UIBoxAudioType
	{
		None = 0,
		Cursor,
		Accept,
		Cancel,
		Fail,
		ValueInput,
		Change,
		TabChange,
		PageChange,
		Custom
	}
}
