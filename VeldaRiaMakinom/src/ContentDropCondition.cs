/*
 * Decides whether dragged content may be dropped by comparing one of its texts against a
 * configured text, with the result optionally inverted. Check reads the drag's content and picks
 * the name, short name, description or a keyed custom content. It then compares that text with the
 * text value resolved for the current call, and returns whether the outcome matches the isValid
 * flag.
 */
using VeldaRia.Makinom.UI;
using UnityEngine;

namespace VeldaRia.Makinom
{
    [EditorSettingInfo("Content", "Check content information of the dropped content, e.g. name.")]
    public class ContentDropCondition : BaseDropCondition
    {
        [EditorHelp("Content Type", "Select the type of the checked content:\n- Name: The name of the content.\n- Short Name: The short name of the content.\n- Description: The description of the content.\n- Custom Content: A custom content of a defined content key.")]
        public ContentCheckType type = ContentCheckType.Name;
        /// <summary>
        /// Only read when type is CustomContent, and the editor shows it only then.
        /// </summary>
        [EditorHelp("Content Key", "The content key of the custom content.")]
        [EditorIndent, EditorWidth(true), EditorCondition("type", ContentCheckType.CustomContent), EditorEndCondition]
        public string contentKey = "";

        /// <summary>
        /// Resolved anew on every Check through the data call, so the compared text can differ
        /// between calls.
        /// </summary>
        [EditorHelp("Text", "The text that will be checked for.")]
        [EditorWidth(true)]
        public StringValue<GameObjectSelection> text = new StringValue<GameObjectSelection>();
        /// <summary>
        /// The same check type applies whichever content text is selected.
        /// </summary>
        [EditorHelp("Check Type", "The check is valid if:\n- Is Equal: The content equals the defined value.\n- Starts With: Thecontent starts with the defined value.\n- Ends With: The content ends with the defined value.\n- Contains: The content contains the defined value.")]
        public StringValueCheck check = StringValueCheck.IsEqual;
        /// <summary>
        /// Compared with equality against the check result. For example, with isValid false, name
        /// "Sword" and Contains "Axe", the check gives false, so false == false and the drop
        /// passes.
        /// </summary>
        [EditorHelp("Is Valid", "The check must be valid to use the drop.\nIf disabled, the check must be invalid (e.g. name doesn't contain the defined value).")]
        public bool isValid = true;

        /// <summary>
        /// Content that does not implement IContent never passes.
        /// </summary>
        public override bool Check(IDataCall call, DragInfo drag)
        {
            if(drag.Content is IContent)
            {
                IContent content = (IContent)drag.Content;
                // Each branch reads a different text from the content and compares it with the
                // text value resolved for this call, using the selected check type.
                if(type == ContentCheckType.Name)
                    return isValid == content.GetName().CheckValue(text.GetValue(call), check);
                else if(ContentCheckType.ShortName == type)
                    return isValid == content.GetShortName().CheckValue(text.GetValue(call), check);
                else if(ContentCheckType.Description == type)
                    return isValid == content.GetDescription().CheckValue(text.GetValue(call), check);
                else if(ContentCheckType.CustomContent == type)
                    return isValid == content.GetCustomContent(contentKey).CheckValue(text.GetValue(call), check);
            }
            // Reached for content that is not IContent, and for a type outside the four handled
            // ones.
            return false;
        }
    }
}
