using VeldaRia.Makinom;
using VeldaRia.Makinom.Components;
using UnityEngine;
using UnityEngine.UI;

namespace VeldaRia.Makinom.UI
{
    /// <summary>
    /// A portrait ID setting, holding a reference to a portrait ID and the <see cref="UIPortraitComponent"/> that this content ID's content will be set to.
    /// </summary>
    public class UIPortraitIDSetting : BaseData
    {
        #region Properties

        /// <summary>
        /// The UI portrait component.
        /// </summary>
        [EditorInfo(allowSceneObjects = true)]
        [EditorHelp("Portrait Component", "Select the 'UI Portrait' component that handles the portrait.")]
        public UIPortraitComponent portraitComponent;

        /// <summary>
        /// The ID defining the portrait to feed to the UI portrait component.
        /// </summary>
        [EditorHelp("Content ID", "Define the content ID used to identify this portrait.\nA portrait matching this ID will be displayed here.")]
        public string contentID = "";

        #endregion
        #region Constructors

        /// <summary>
        /// Empty constructor for construction in editor.
        /// </summary>
        public UIPortraitIDSetting()
        {

        }

        /// <summary>
        /// Constructor using the required parameters.
        /// </summary>
        /// <param name="contentID">The content ID.</param>
        /// <param name="portraitComponent">The UI portrait component.</param>
        public UIPortraitIDSetting(string contentID, UIPortraitComponent portraitComponent)
        {
            // Used as the key when looking up the portrait's additional portraits. Settings that
            // share an ID all show the same portrait. An ID with no match gets null.
            this.contentID = contentID;
            this.portraitComponent = portraitComponent;
        }

        #endregion
    }
}
