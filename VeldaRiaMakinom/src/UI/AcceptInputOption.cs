/*
 * Defines a dialogue button that only marks acceptance. It builds a plain button content and its
 * SetNewValue and ResetValue write nothing. Because IsAccept is true, the base class reports
 * CanReset as false.
 */
using UnityEngine;

namespace VeldaRia.Makinom.UI
{
	[EditorSettingInfo("Accept", "A button to accept the changes.")]
	public class AcceptInputOption<T> : BaseInputOption<T> 
		where T : IObjectSelection, new()
	{
		[EditorHelp("Accept Here Only", "Accepting can only be done using this button.\nIf disabled, " +
					"the 'Accept' input key can be used on other inputs to accept the dialogue.")]
		public bool acceptOnlyHere = false;
		
		
		public override string GetFoldoutInfo()
		{
			return "Accept";
		}


		public override bool IsAccept
		{
			get
			{	
				return true;
			}
		}

		public override bool AcceptOnlyHere
		{
			get
			{	
				// Lets callers check whether the accept key is limited to this button; when false,
				// the same key may accept from other inputs.
				return acceptOnlyHere;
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
