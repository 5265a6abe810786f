using UnityEngine;

namespace VeldaRia.Makinom.UI
{
    /// <summary>
    /// Portrait selection base class.
    /// </summary>
    public class PortraitSelection : BaseData, IPortraitSelection
    {
        /// <summary>
        /// The base selection can only resolve from portrait content; the context-free and
        /// data-call overloads return null.
        /// </summary>
        [EditorHelp("Portrait Type", "Select the portrait type that will be displayed.\nIf the content doesn't have the selected portrait type, no portrait will be displayed.", "")]
        public AssetSelection<PortraitTypeAsset> portraitType = new AssetSelection<PortraitTypeAsset>();

        /// <summary>
        /// Gets the portrait.
        /// </summary>
        /// <returns>The portrait.</returns>
        public virtual IPortrait GetPortrait()
        {
            return null;
        }

        /// <summary>
        /// Gets the portrait.
        /// </summary>
        /// <returns>The portrait.</returns>
        /// <param name="call">Data call.</param>
        public virtual IPortrait GetPortrait(IDataCall call)
        {
            return null;
        }

        /// <summary>
        /// Gets the portrait.
        /// </summary>
        /// <returns>The portrait.</returns>
        /// <param name="portrait">Portrait.</param>
        public virtual IPortrait GetPortrait(IPortraitContent portrait)
        {
            // Null content returns null.
            if(null != portrait)
            {
                return portrait.GetPortrait(portraitType);
            }

            return null;
        }
    }
}
