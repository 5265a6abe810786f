using VeldaRia.Makinom.UI;

namespace VeldaRia.Makinom.UI
{
    /// <summary>
    /// The base tooltip check.
    /// </summary>
    public abstract class BaseTooltipCheck : BaseTypeData
    {
        #region Variables
        /// <summary>
        /// Is Valid
        /// </summary>
        [EditorHelp("Is Valid", "The checked tooltip/content must be of the defined type.\n" +
            "If disabled, the tooltip/content mustn't be of the defined type.")]
        public bool isValid = true;
        #endregion
        
        #region MethodsProtected
        /// <summary>
        /// Checks the tooltip.
        /// </summary>
        protected abstract bool CheckTooltip(object content);
        #endregion
        
        #region Methods
        /// <summary>
        /// Check the specified content.
        /// </summary>
        /// <param name="content">Content.</param>
        public virtual bool Check(object content)
        {
            // The result is the check's outcome compared with isValid, so a disabled isValid
            // inverts it: a non-matching tooltip passes and a matching one fails.
            return CheckTooltip(content) == isValid;
        }
        #endregion
    }
}
