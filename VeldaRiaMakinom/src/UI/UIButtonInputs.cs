using System;
using System.Collections.Generic;
using VeldaRia.Makinom.Schematics;

namespace VeldaRia.Makinom.UI
{
    /// <summary>
    /// Stores settings to add a cancel button and where it should be added.
    /// </summary>
    public class AddCancelButton : BaseData
    {
        /// <summary>
        /// Add a cancel button as first or last button.
        /// </summary>
        [EditorHelp("Add Cancel Button", "Select if a cancel button will be added:\n- None: No back button will be used.\n- First: The cancel button will be the first button in the list.\n- Last: The cancel button will be the last button in the list.")]
        public AddButtonType type = AddButtonType.None;

        /// <summary>
        /// Use a custom cancel button.
        /// </summary>
        [EditorHelp("Use Custom Cancel Button", "Use a custom cancel button instead of the default cancel button.")]
        [EditorCondition("type", AddButtonType.None)]
        [EditorElseCondition]
        public bool useCustomButton = false;
        /// <summary>
        /// The cancel button if custom buttons are used.
        /// </summary>
        [EditorFoldout("Custom Cancel Button", "Define the custom cancel button that will be used.")]
        [EditorEndFoldout]
        [EditorCondition("useCustomButton", true)]
        [EditorEndCondition(2)]
        [EditorAutoInit]
        [EditorLanguageExport("CancelButton")]
        public ContentInputCustom customButton;

        /// <summary>
        /// Determines if a cancel button will not be used.
        /// </summary>
        public bool None
        {
            get
            {
                // None is the default, and every AddButton overload leaves its lists unchanged in
                // this case.
                return type == AddButtonType.None;
            }
        }

        /// <summary>
        /// Determines if a cancel button will be added as first button.
        /// </summary>
        public bool First
        {
            get
            {
                return AddButtonType.First == type;
            }
        }

        /// <summary>
        /// Determines if a back button will be added as last button.
        /// </summary>
        public bool Last
        {
            get
            {
                return AddButtonType.Last == type;
            }
        }

        /// <summary>
        /// Gets the back button to use.
        /// </summary>
        /// <returns>The button to use.</returns>
        public UIButtonInputContent GetButton()
        {
            // The default comes from the global UI settings each call, so changes there apply to
            // every box not using a custom button.
            return useCustomButton ? customButton.GetContent() : Maki.UISettings.defaultButtons.cancelButton.GetContent();
        }

        /// <summary>
        /// Adds the cancel button settings to the content list at the first or last position of the content list.
        /// </summary>
        /// <param name="contentList">The content list to add the cancel button.</param>
        public void AddButton(List<UIButtonInputContent> contentList)
        {
            // With None, the list is left as it is.
            if (AddButtonType.First == type)
            {
                // Inserting at 0 shifts every existing button's index by one.
                contentList.Insert(0, GetButton());
            }
            else if (AddButtonType.Last == type)
            {
                contentList.Add(GetButton());
            }
        }

        /// <summary>
        /// Adds the cancel button settings to the content list at the first or last position of the content list.
        /// </summary>
        /// <param name="contentList">The content list to add the cancel button.</param>
        /// <param name="actionList">The related action list to add a negative action index (to indicate a cancel is done on cancel button).</param>
        public void AddButton(List<UIButtonInputContent> contentList, List<int> actionList)
        {
            // contentList and actionList must stay index-aligned; the button and its action are
            // inserted at the same position.
            if (AddButtonType.First == type)
            {
                contentList.Insert(0, GetButton());
                // -1 marks the cancel entry so callers can tell it apart from real action indices,
                // which start at 0.
                actionList.Insert(0, -1);
            }
            else if (AddButtonType.Last == type)
            {
                contentList.Add(GetButton());
                actionList.Add(-1);
            }
        }

        /// <summary>
        /// Adds the cancel button settings to the content list at the first or last position of the content list.
        /// </summary>
        /// <typeparam name="T">The type of the action list.</typeparam>
        /// <param name="contentList">The content list to add the cancel button.</param>
        /// <param name="actionList">The related action list.</param>
        public void AddButton<T>(List<UIButtonInputContent> contentList, List<T> actionList) where T : class
        {
            // Content and action lists must stay aligned; both get an entry at the same place.
            if (AddButtonType.First == type)
            {
                contentList.Insert(0, GetButton());
                // null is the cancel marker here, which is why T is constrained to reference
                // types.
                actionList.Insert(0, null);
            }
            else if (AddButtonType.Last == type)
            {
                contentList.Add(GetButton());
                actionList.Add(null);
            }
        }

        /// <summary>
        /// Adds the cancel button settings to the content list at the first or last position of the content list.
        /// </summary>
        /// <typeparam name="T">The type of the action list.</typeparam>
        /// <param name="contentList">The content list to add the cancel button.</param>
        /// <param name="actionList">The related action list.</param>
        /// <param name="value">The value for the action of the cancel button.</param>
        public void AddButton<T>(List<UIButtonInputContent> contentList, List<T> actionList, T value)
        {
            // This overload lets the caller choose the cancel marker, for value types or when null
            // and -1 are valid actions.
            if (AddButtonType.First == type)
            {
                contentList.Insert(0, GetButton());
                actionList.Insert(0, value);
            }
            else if (AddButtonType.Last == type)
            {
                contentList.Add(GetButton());
                actionList.Add(value);
            }
        }
    }

    /// <summary>
    /// The default UI button settings.
    /// </summary>
    public class DefaultButtonSettings : BaseData
    {
        /// <summary>
        /// The default cancel button as used by the UI.
        /// </summary>
        [EditorFoldout("Cancel Button", "The default cancel button.")]
        [EditorEndFoldout]
        [EditorLanguageExport("CancelButton")]
        public ContentInputCustom cancelButton = new ContentInputCustom("Cancel");
    }

    /// <summary>
    /// Stores settings to add a yes or no button pair.
    /// </summary>
    public class YesNoChoiceButtons : BaseData
    {
        /// <summary>
        /// Use the yes and no buttons instead of cancel and ok buttons.
        /// </summary>
        [EditorHelp("Use Choice", "Use a choice to accept or cancel, the 'Yes' and 'No' options of the choice will be defined here.\nIf disabled, the 'Ok' and 'Cancel' buttons of the UI box will be used.")]
        public bool useChoice = false;
        /// <summary>
        /// The yes button.
        /// </summary>
        [EditorFoldout("Yes Button", "The button used to accept.")]
        [EditorEndFoldout]
        [EditorCondition("useChoice", true)]
        [EditorAutoInit(constTypes = new Type[] { typeof(string) }, constValues = new object[] { "Yes" })]
        [EditorLanguageExport("YesButton")]
        public ContentInputCustom yesButton;
        /// <summary>
        /// The no button.
        /// </summary>
        [EditorFoldout("No Button", "The button used to decline/cancel.")]
        [EditorEndFoldout]
        [EditorEndCondition]
        [EditorAutoInit(constTypes = new Type[] { typeof(string) }, constValues = new object[] { "No" })]
        [EditorLanguageExport("NoButton")]
        public ContentInputCustom noButton;

        /// <summary>
        /// Add the yes and no buttons to the UI box (overriding the current buttons) if useChoice is true.
        /// </summary>
        /// <param name="box">The UI box to set its buttons.</param>
        public void AddButtons(IUIBox box)
        {
            // A null box or a disabled choice leaves the box's current Ok/Cancel inputs in place.
            if (box != null && useChoice)
            {
                // Order matters: yes is input 0 and no is input 1, so callers reading the chosen
                // index rely on it.
                box.SetInputs(new UIButtonInputContent[] { yesButton.GetContent(), noButton.GetContent() });
            }
        }

        /// <summary>
        /// Add the yes and no buttons to the UI box with a schematic as context (overriding the current buttons) if useChoice is true.
        /// </summary>
        /// <param name="box">The UI box to set its buttons.</param>
        /// <param name="schematic">The schematic that is starting this UI box.</param>
        /// <param name="index">The choice or input index of the choice.</param>
        public void AddButtons(IUIBox box, Schematic schematic, int index)
        {
            if (box != null && useChoice)
            {
                // Same yes-then-no order, with the text built using the schematic and index for
                // keyword replacement.
                box.SetInputs(new UIButtonInputContent[] { yesButton.GetContent(schematic, index, null), noButton.GetContent(schematic, index, null) });
            }
        }
    }
}
