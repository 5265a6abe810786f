namespace VeldaRia.Makinom.UI
{
	/// <summary>
	/// Deleting save game files from the save and load menus: the delete key and the question
	/// asked before a file is deleted.
	/// </summary>
	public class DeleteSaveGameSettings : BaseData
	{
		[EditorHelp("Delete Key", "Select the input key used to delete the selected save game file in save and load menus.", "")]
		public AssetSelection<InputKeyAsset> deleteKey = new AssetSelection<InputKeyAsset>();

		[EditorFoldout("Delete Question", "The question asked before deleting a save game file.\n'<info>' is replaced by the name of the file.", "")]
		[EditorEndFoldout]
		public QuestionControl question = new QuestionControl();

		public DeleteSaveGameSettings()
		{
		}

		/// <summary>
		/// True when the delete key is pressed for the input ID.
		/// </summary>
		public bool CheckKey(int inputID)
		{
			return deleteKey != null && deleteKey.StoredAsset != null && InputKey.GetButton(deleteKey.StoredAsset, inputID);
		}

		/// <summary>
		/// Asks to delete the file at the index and deletes it when accepted. 'deleted' is called
		/// after a deletion, 'canceled' when the question is declined or no file exists at the
		/// index; either may be null.
		/// </summary>
		public void DeleteFile(IUIBox origin, int index, int inputID, Notify deleted, Notify canceled)
		{
			if(Maki.SaveGame != null && Maki.SaveGame.FileExists(index))
			{
				question.Show(Maki.SaveGame.GetFileNumberText(index), inputID, delegate(bool accepted)
				{
					if(accepted)
					{
						Maki.SaveGame.DeleteFile(index);
						if(deleted != null)
						{
							deleted();
						}
					}
					else if(canceled != null)
					{
						canceled();
					}
				});
			}
			else if(canceled != null)
			{
				canceled();
			}
		}
	}
}
