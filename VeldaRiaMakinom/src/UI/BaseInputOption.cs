/*
 * Defines the base for dialogue input options. The non-generic class only supplies a foldout label
 * for editor lists, and the generic class holds the shared content, description, tooltip and
 * custom input settings. Each subclass implements GetContent to build a UI input from the current
 * value, SetNewValue to write the input's value back and ResetValue to write its initial value
 * back. Subclasses usually build that input through CreateContent. The accept, cancel and button
 * flags default to false here and are overridden by the button options.
 */
using UnityEngine;

namespace VeldaRia.Makinom.UI
{
	public abstract class BaseInputOption : BaseTypeData
	{
		public virtual string GetFoldoutInfo()
		{
			return "";
		}
	}
	

	public abstract class BaseInputOption<T> : BaseInputOption 
		where T : IObjectSelection, new()
	{
		[EditorFoldout("Input Content", "The content of the input, e.g. the name of the option.", "")]
		public UICustomInputSettings customInput = new UICustomInputSettings();

		[EditorHelp("Add Tooltip", "Hovering the cursor over this button will show a tooltip.\n" +
					"The tooltip will use the content and description defined here.")]
		public bool addTooltip = false;

		[EditorFoldout("Main Content", "The content of this input.")]
		[EditorEndFoldout]
		[EditorLanguageExport("InputOption")]
		public Content content = new Content("value", "<value>");

		[EditorHelp("Add Description", "Add a description to the input.", "")]
		[EditorFoldout("Description", "Optionally add a description to the input.", "")]
		public bool addDescription = false;

		[EditorHelp("Description Content", "The description content of this input.", "")]
		[EditorEndFoldout(2)]
		[EditorCondition("addDescription", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		[EditorLanguageExport("Description")]
		public LanguageData<TextImageContent> description;



		public abstract UIInputContent GetContent(IDataCall call);
		public abstract void SetNewValue(IDataCall call, UIInputContent input);
		public abstract void ResetValue(IDataCall call, UIInputContent input);

		public virtual V CreateContent<V>()
			where V : UIInputContent, new()
        {
			V input = content.GetContent<V>();
			
			if (addDescription)
			{
				// The description is only attached when addDescription is set, and the cast
				// assumes the current language entry is a UIText.
				input.Description = (UIText)description.Current;
			}
			
			if (addTooltip)
			{
				// The tooltip is created after the description is assigned, so it wraps an input
				// that already carries its description.
				input.Tooltip = new InputTooltipContent(input);
			}
			
			customInput.Use(input);

			return input;
		}

		public virtual void UpdateContent(IDataCall call, UIInputContent content)
		{
			// This refreshes an existing input instead of building a new one. this.content is the
			// option's Content field, while the parameter named content is the UI input being
			// updated.
			this.content.UpdateContent(content);
			
			// The description is read again, so the refreshed input picks up the current
			// description entry.
			if (addDescription)
				content.Description = (UIText)description.Current;
		}

		public virtual bool IsAccept
        {
            get
            {	
				return false;
            }
        }

		public virtual bool AcceptOnlyHere
        {
            get
            {	
				return false;
            }
        }


		public virtual bool IsCancel
        {
            get
            {	
				return false;
            }
        }

		public virtual bool CancelOnlyHere
        {
            get
            {	
				return false;
            }
        }


		public virtual bool IsButton
		{
			 get
            {	
				return false;
            }
		}

		public virtual bool CanReset
		{
			 get
            {	
				// Accept and cancel buttons hold no value, so by default only the other options
				// report that they can be reset.
				return !IsAccept && !IsCancel;
            }
		}


		public virtual void UseButton(ValueOptionControl<T> control, IDataCall call, UIInputContent input)
		{
		}
	}
}
