using System.Collections.Generic;
using VeldaRia.Makinom.UI;

namespace VeldaRia.Makinom.UI
{
    /// <summary>
    /// The base UI input filter type.
    /// </summary>
    public abstract class BaseUIInputFilterType : BaseTypeData
    {
        #region Variables
        /// <summary>
        /// Add Tooltip
        /// </summary>
        [EditorHelp("Add Tooltip", "Hovering the cursor over this button will show a tooltip.\n" +
            "The tooltip will use the content and description defined here.")]
        [EditorFoldout("Filter Content", "The content of the filter's input, e.g. the name of the toggle.", "")]
        public bool addTooltip = false;
        /// <summary>
        /// Content
        /// </summary>
        [EditorFoldout("Main Content", "The content of this input.")]
        [EditorEndFoldout]
        [EditorLanguageExport("InputOption")]
        public Content content = new Content();
        /// <summary>
        /// Add Description
        /// </summary>
        [EditorHelp("Add Description", "Add a description to the input.", "")]
        [EditorFoldout("Description", "Optionally add a description to the input.", "")]
        public bool addDescription = false;
        /// <summary>
        /// Description
        /// </summary>
        [EditorHelp("Description Content", "The description content of this input.", "")]
        [EditorEndFoldout(2)]
        [EditorCondition("addDescription", true)]
        [EditorEndCondition]
        [EditorAutoInit]
        [EditorLanguageExport("Description")]
        public LanguageData<TextImageContent> description;
        #endregion
        
        #region Methods
        /// <summary>
        /// Gets the content for the filter.
        /// </summary>
        public virtual UIInputContent GetContent()
        {
            // By default a filter is a toggle backed by a bool input content.
            return CreateContent<UIBoolInputContent>();
        }
        /// <summary>
        /// Creates the filter content of type V.
        /// </summary>
        protected virtual V CreateContent<V>() where V : UIInputContent, new()
        {
            // The content is built from the configured main content and then extended with a
            // description and tooltip.
            V content = this.content.GetContent<V>();
            if(addDescription)
                content.Description = (UIText)description.Current;
            if(addTooltip)
                content.Tooltip = new InputTooltipContent(content);
            return content;
        }
        /// <summary>
        /// Set the initial state for the filter content (e.g. the content's displayed text).
        /// </summary>
        /// <param name="filterContent">Filter content.</param>
        public virtual void InitialState(UIInputContent filterContent)
        {
            // Toggle filters start switched off; other content types are left unchanged.
            if(filterContent is UIBoolInputContent)
            {
                UIBoolInputContent c = (UIBoolInputContent)filterContent;
                c.Value = false;
                c.FireChanged();
            }
        }
        /// <summary>
        /// Check if the filter is enabled.
        /// </summary>
        /// <param name="filterContent">Filter content.</param>
        public virtual bool IsEnabled(UIInputContent filterContent)
        {
            // A filter counts as enabled only when it has bool content set to true; any other
            // content type is never enabled.
            return filterContent is UIBoolInputContent && ((UIBoolInputContent)filterContent).Value;
        }
        /// <summary>
        /// Disables the filter if enabled.
        /// </summary>
        /// <param name="filterContent">Filter content.</param>
        public virtual void DisableFilter(UIInputContent filterContent)
        {
            // Content that isn't a bool input is left unchanged.
            if(filterContent is UIBoolInputContent)
            {
                UIBoolInputContent c = (UIBoolInputContent)filterContent;
                c.Value = false;
                c.FireChanged();
            }
        }
        /// <summary>
        /// Enables the filter if disabled.
        /// </summary>
        /// <param name="filterContent">Filter content.</param>
        public virtual void EnableFilter(UIInputContent filterContent)
        {
            // Content that isn't a bool input is ignored, so enabling has no effect on it.
            if(filterContent is UIBoolInputContent)
            {
                UIBoolInputContent c = (UIBoolInputContent)filterContent;
                c.Value = true;
                c.FireChanged();
            }
        }
        /// <summary>
        /// Check if the filter has available inputs.
        /// </summary>
        /// <param name="call">The call of the calling component to use for variable content retrieval.</param>
        /// <param name="list">The inputs.</param>
        /// <param name="filterContent">The filter content.</param>
        public virtual void CheckAvailable(IDataCall call, List<UIInputContent> list, UIInputContent filterContent)
        {
            // Nothing happens unless the filter type opts in through CheckUnavailable.
            if(CheckUnavailable)
            {
                bool available = false;
                for(int i = 0; i < list.Count; i++)
                {
                    // Null entries are skipped, and the search stops at the first input the filter
                    // would display.
                    if(list[i] != null && IsInputDisplayed(call, list[i], filterContent))
                    {
                        available = true;
                        break;
                    }
                }
                // An empty list leaves available false, so the filter is deactivated.
                filterContent.IsActive = available;
                // An unavailable filter is also switched off so it cannot keep hiding every input.
                if(!available)
                    DisableFilter(filterContent);
            }
        }
        /// <summary>
        /// Check if the input is displayed.
        /// </summary>
        /// <param name="call">The call of the calling component to use for variable content retrieval.</param>
        /// <param name="inputContent">The input to check.</param>
        /// <param name="filterContent">The filter content to check with.</param>
        public virtual bool IsInputDisplayed(IDataCall call, UIInputContent inputContent, UIInputContent filterContent)
        {
            // The base filter hides no input.
            return true;
        }
        #endregion
        
        #region Properties
        /// <summary>
        /// Is single filter?
        /// </summary>
        public virtual bool IsSingleFilter
        {
            get
            {
                // By default filters can be combined with others.
                return false;
            }
        }
        /// <summary>
        /// Check unavailable?
        /// </summary>
        public virtual bool CheckUnavailable
        {
            get
            {
                // By default availability is not checked, so CheckAvailable does nothing.
                return false;
            }
        }
        #endregion
    }
}
