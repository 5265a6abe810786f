/*
 * Defines a dialogue button that only marks cancellation. It builds a plain button content and its
 * SetNewValue and ResetValue write nothing. Because IsCancel is true, the base class reports
 * CanReset as false.
 */
namespace VeldaRia.Makinom.UI
{
	[EditorSettingInfo("Cancel", "A button to cancel the changes.")]
	public class CancelInputOption<T> : BaseInputOption<T> 
		where T : IObjectSelection, new()
	{
		[EditorHelp("Cancel Here Only", "Canceling can only be done using this button.\nIf disabled, " +
					"the 'Cancel' input key can be used on other inputs to cancel the dialogue.")]
		public bool cancelOnlyHere = false;

		
		public override string GetFoldoutInfo()
		{
			return "Cancel";
		}


		public override bool IsCancel
        {
            get
            {	
				return true;
            }
        }

		public override bool CancelOnlyHere
        {
            get
            {	
				// Lets callers check whether the cancel key is limited to this button; when false,
				// the same key may cancel from other inputs as well.
				return cancelOnlyHere;
            }
        }

		public override UIInputContent GetContent(IDataCall call)
		{
			return CreateContent<UIButtonInputContent>();
		}

		public override void SetNewValue(IDataCall call, UIInputContent input)
		{}

		public override void ResetValue(IDataCall call, UIInputContent input)
		{}
	}
}
