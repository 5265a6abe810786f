namespace VeldaRia.Makinom
{
	/// <summary>
	/// A custom text code and the text that replaces it. Variable text codes in the replacement
	/// text use the variables of the handler that is given.
	/// </summary>
	public class CustomTextCode : BaseData
	{
		[EditorHelp("Text Code", "The text code that will be replaced, e.g. '<playername>'.", "")]
		[EditorWidth(true)]
		public string code = "";

		[EditorHelp("Replacement Text", "The text that replaces the text code.\nVariable text codes can be used.", "")]
		[EditorLanguageExport("CustomTextCode")]
		public LanguageData<TextContent> text = new LanguageData<TextContent>();

		public CustomTextCode()
		{

		}

		/// <summary>
		/// Replaces the text code in the text with the replacement text (in the game's language),
		/// its variable text codes replaced with the handler's variables. An empty code changes
		/// nothing.
		/// </summary>
		/// <param name="text">The text.</param>
		/// <param name="handler">The variables used for variable text codes; global variables if null.</param>
		public virtual void Replace(ref string text, VariableHandler handler)
		{
			if(!string.IsNullOrEmpty(code) && text != null && text.Contains(code))
			{
				text = text.Replace(code, TextHelper.ReplaceVariables(this.text.Current, handler != null ? handler : Maki.Game.Variables));
			}
		}
	}
}
