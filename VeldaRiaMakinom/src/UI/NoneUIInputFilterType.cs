using VeldaRia.Makinom.UI;

namespace VeldaRia.Makinom.UI
{
    /// <summary>
    /// None UI input filter type.
    /// </summary>
    [EditorSettingInfo("None", "Doesn't filter anything and disables all other filters (i.e. shows all inputs).\n" +
        "Uses a bool value input.")]
    public class NoneUIInputFilterType : BaseUIInputFilterType, IFoldoutInfo
    {
        #region Methods
        /// <summary>
        /// Returns a <see cref="System.String"/> that represents the current <see cref="VeldaRia.Makinom.UI.NoneUIInputFilterType"/>.
        /// </summary>
        /// <returns>A <see cref="System.String"/> that represents the current <see cref="VeldaRia.Makinom.UI.NoneUIInputFilterType"/>.</returns>
        public override string ToString()
        {
            // The editor foldout label doubles as the string form.
            return GetFoldoutInfo();
        }
        /// <summary>
        /// Gets the foldout info.
        /// </summary>
        public virtual string GetFoldoutInfo()
        {
            return "None";
        }
        /// <summary>
        /// Set the initial state for the filter content (e.g. the content's displayed text).
        /// </summary>
        /// <param name="filterContent">Filter content.</param>
        public override void InitialState(UIInputContent filterContent)
        {
            // Unlike the base filter, which starts false, this filter starts switched on, so the
            // "show all" state is active initially.
            if(filterContent is UIBoolInputContent)
            {
                UIBoolInputContent c = (UIBoolInputContent)filterContent;
                c.Value = true;
                // Listeners are notified so the displayed toggle and any filtering follow the new
                // value.
                c.FireChanged();
            }
        }
        #endregion
        
        #region Properties
        /// <summary>
        /// Is single filter?
        /// </summary>
        public override bool IsSingleFilter
        {
            get
            {
                // Always a single filter, so enabling it disables the other filters.
                return true;
            }
        }
        #endregion
    }
}
