namespace VeldaRia.Makinom
{
	/// <summary>
	/// The screen fade of a scene change.
	/// </summary>
	public class ScreenFadeSettings : BaseData
	{
		[EditorHelp("Fade In", "Fade the screen in after the new scene was loaded.", "")]
		public bool useFadeIn = true;

		[EditorHelp("Wait", "Wait for the fade in to finish before continuing.", "")]
		[EditorIndent]
		[EditorCondition("useFadeIn", true)]
		[EditorEndCondition]
		public bool waitFadeIn = false;

		public ScreenFadeSettings()
		{

		}
	}
}
