using VeldaRia.Makinom.UI;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// An input key and the audio played when it's used.
	/// </summary>
	public class AudioInputSelection : BaseData
	{
		[EditorHelp("Input Key", "Select the input key that will be used.", "")]
		public AssetSelection<InputKeyAsset> inputKey = new AssetSelection<InputKeyAsset>();

		[EditorSeparator]
		[EditorTitleLabel("Audio")]
		public UIAudioSelection audio = new UIAudioSelection();

		public AudioInputSelection()
		{
		}

		/// <summary>
		/// True if the input key is pressed for the global input ID; plays the audio when pressed.
		/// </summary>
		public virtual bool GetButton()
		{
			if(this.GetButtonSilent())
			{
				this.PlayClip();
				return true;
			}
			return false;
		}

		/// <summary>
		/// True if the input key is pressed for the global input ID, without playing the audio.
		/// </summary>
		public virtual bool GetButtonSilent()
		{
			return this.GetButtonSilent(Maki.Control.InputID);
		}

		/// <summary>
		/// True if the input key is pressed for the input ID, without playing the audio.
		/// </summary>
		/// <param name="inputID">The input ID.</param>
		public virtual bool GetButtonSilent(int inputID)
		{
			return InputKey.GetButton(this.inputKey.StoredAsset, inputID);
		}

		/// <summary>
		/// Plays the audio (UI audio types use the default UI box audio).
		/// </summary>
		public virtual void PlayClip()
		{
			this.audio.PlayClip();
		}

		/// <summary>
		/// Plays the audio (UI audio types use the UI box's audio).
		/// </summary>
		/// <param name="box">The UI box.</param>
		public virtual void PlayClip(IUIBox box)
		{
			this.audio.PlayClip(box);
		}
	}
}
