namespace VeldaRia.Makinom.UI
{
	/// <summary>
	/// A UI box that shows the dragged content's information while dragging.
	/// </summary>
	public class DragNotificationSettings : BaseData
	{
		[EditorHelp("UI Box", "Select the UI box that shows the dragged content.\nPlace the UI box at the cursor in its position settings to have it follow the dragging.", "")]
		public AssetSelection<UIBoxAsset> uiBox = new AssetSelection<UIBoxAsset>();

		[EditorSeparator]
		[EditorTitleLabel("Content Layout")]
		public ContentLayout contentLayout = new ContentLayout();

		public DragNotificationSettings()
		{

		}

		/// <summary>
		/// Creates and opens the UI box with the dragged content: UI content as it is, other
		/// content (e.g. a tooltip) in the content layout.
		/// </summary>
		/// <returns>The opened UI box, or null if there is no UI box or content to show.</returns>
		/// <param name="drag">The drag.</param>
		public virtual IUIBox Show(DragInfo drag)
		{
			if(drag != null && drag.Content != null)
			{
				UIContent content = null;
				if(drag.Content is UIContent)
				{
					content = (UIContent)drag.Content;
				}
				else if(drag.Content is IContent)
				{
					IContent dataContent = (IContent)drag.Content;
					content = new UIContent(contentLayout.GetContent(dataContent, TypeContentHelper.Get(dataContent)));
				}

				if(content != null)
				{
					IUIBox box = UIBoxSetting.Create(uiBox.StoredAsset);
					if(box != null)
					{
						box.Control = null;
						box.IsControlable = false;
						box.SetContent(null, content);
						box.Open();
					}
					return box;
				}
			}
			return null;
		}
	}
}
