namespace VeldaRia.Makinom
{
	/// <summary>
	/// The project's custom text codes. They are replaced in texts before the built-in text codes
	/// (variables, game time, dates).
	/// </summary>
	public class TextCodeSettings : BaseData
	{
		[EditorArray("Add Custom Text Code", "Adds a custom text code.", "", "Remove", "Removes this custom text code.", "", isCopy = true, isMove = true, foldout = true, foldoutText = new string[] { "Custom Text Code", "Define the text code and its replacement text.", "" })]
		public CustomTextCode[] textCode = new CustomTextCode[0];

		public TextCodeSettings()
		{
		}

		/// <summary>
		/// Replaces each custom text code in the text, in list order, using the handler for
		/// variable codes in the replacement texts.
		/// </summary>
		public void ReplaceCustomTextCodes(UIText contentText, VariableHandler handler)
		{
			if(contentText != null)
			{
				for(int i = 0; i < textCode.Length; i++)
				{
					textCode[i].Replace(ref contentText.text, handler);
				}
			}
		}
	}
}
