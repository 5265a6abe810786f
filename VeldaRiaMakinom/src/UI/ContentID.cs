namespace VeldaRia.Makinom.UI
{
	/// <summary>
	/// Content identified by a content ID, e.g. additional content that UI boxes show in the
	/// content components with the same ID.
	/// </summary>
	/// <typeparam name="T">The settings class of the content.</typeparam>
	public class ContentID<T> : BaseData where T : IBaseData, new()
	{
		[EditorHelp("Content ID", "The ID used to identify the content.", "")]
		[EditorWidth(true)]
		public string contentID = "";

		public T content = new T();

		public ContentID()
		{

		}

		public ContentID(string contentID, T content)
		{
			this.contentID = contentID;
			this.content = content;
		}
	}
}
