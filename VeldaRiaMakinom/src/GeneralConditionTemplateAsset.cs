using UnityEngine;

namespace VeldaRia.Makinom
{
    /// <summary>
    /// Asset containing a general condition template.
    /// </summary>
    public class GeneralConditionTemplateAsset : MakinomGenericAsset<GeneralConditionTemplate>
    {
        /// <summary>
        /// Name shown for this asset type.
        /// </summary>
        public override string DataName { get { return "General Condition Template"; } }
    }
}
