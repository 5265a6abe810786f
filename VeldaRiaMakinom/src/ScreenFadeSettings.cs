using UnityEngine;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// The screen fade of a scene change.
	/// </summary>
	public class ScreenFadeSettings : BaseData
	{
		[EditorFoldout("Fade Out", "Fade the screen out before the new scene is loaded.", "")]
		[EditorEndFoldout]
		public FadeColorSettings fadeOut = new FadeColorSettings();

		[EditorHelp("Fade In", "Fade the screen in after the new scene was loaded.", "")]
		public bool useFadeIn = true;

		[EditorHelp("Wait", "Wait for the fade in to finish before continuing.", "")]
		[EditorIndent]
		[EditorCondition("useFadeIn", true)]
		public bool waitFadeIn = false;

		[EditorFoldout("Fade In", "Fade the screen in after the new scene was loaded.", "")]
		[EditorEndFoldout]
		[EditorEndCondition]
		public FadeColorSettings fadeIn = new FadeColorSettings();

		public ScreenFadeSettings()
		{
			// the plainest fade changes at once: to black and back to clear without time
			this.fadeOut.time = 0;
			this.fadeIn.time = 0;
			this.fadeIn.endColor = new Color(0, 0, 0, 0);
		}
	}
}
