using VeldaRia.Makinom;
using VeldaRia.Makinom.Components;
using UnityEngine;
using UnityEngine.UI;

namespace VeldaRia.Makinom.UI
{
    /// <summary>
    /// A content ID setting, holding a reference to a content ID and the <see cref="UIContentComponent"/> that this content ID's content will be set to.
    /// </summary>
    public class UIContentIDSetting : BaseData
    {
        #region Properties

        /// <summary>
        /// The UI content component.
        /// </summary>
        [EditorInfo(allowSceneObjects = true)]
        [EditorHelp("Content Component", "Select the 'UI Content' component that handles the content.")]
        public UIContentComponent contentComponent;

        /// <summary>
        /// The ID defining the content to feed to the UI content component.
        /// </summary>
        [EditorHelp("Content ID", "Define the content ID used to identify this content.\nContent matching this ID will be displayed here.")]
        public string contentID = "";

        #endregion
        #region Constructors

        /// <summary>
        /// Empty constructor for construction in editor.
        /// </summary>
        public UIContentIDSetting()
        {

        }

        /// <summary>
        /// Constructor using the required parameters.
        /// </summary>
        /// <param name="contentID">The content ID.</param>
        /// <param name="contentComponent">The UI content component.</param>
        public UIContentIDSetting(string contentID, UIContentComponent contentComponent)
        {
            // Used as the key when looking up the content's additional content. Settings that
            // share an ID all receive the same text. An ID with no match gets null.
            this.contentID = contentID;
            this.contentComponent = contentComponent;
        }

        #endregion
    }
}
