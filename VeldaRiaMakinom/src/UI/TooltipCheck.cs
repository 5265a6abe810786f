using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom.UI;

namespace VeldaRia.Makinom.UI
{
    /// <summary>
    /// Tooltip check.
    /// </summary>
    public class TooltipCheck : BaseData
    {
        #region Variables
        /// <summary>
        /// The type.
        /// </summary>
        [EditorHelp("Tooltip Type", "Select which type of tooltip will used:", "")]
        [EditorInfo(settingBaseType = typeof(BaseTooltipCheck), settingAutoSetup = "settings")]
        public string type = typeof(InputsTooltipCheck).ToString();
        /// <summary>
        /// The settings.
        /// </summary>
        public BaseTooltipCheck settings = new InputsTooltipCheck();
        #endregion
        
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="VeldaRia.Makinom.UI.TooltipCheck"/> class.
        /// </summary>
        public TooltipCheck()
        {

        }
        /// <summary>
        /// Initializes a new instance of the <see cref="VeldaRia.Makinom.UI.TooltipCheck"/> class.
        /// </summary>
        public TooltipCheck(BaseTooltipCheck check)
        {
            // The type name is taken from the given instance so that type and settings stay in
            // agreement.
            settings = check;
            type = settings.GetType().ToString();
        }
        #endregion
        
        #region Methods
        /// <summary>
        /// Called when the settings editor for a field with this base data type is opened.
        /// </summary>
        /// <param name="fieldName">Field name.</param>
        public override void EditorAutoSetup(string fieldName)
        {
            // Only the settings field is rebuilt; any other field name is ignored.
            if("settings" == fieldName)
            {
                // The settings are replaced only when the selected type name no longer matches the
                // current instance.
                if(!settings.IsType(type))
                {
                    // The previous data is captured before replacing the instance so shared fields
                    // carry over to the new type.
                    DataObject previousData = settings.GetData();
                    // The new instance must derive from BaseTooltipCheck; any other result is
                    // treated as a failure.
                    object obj = ReflectionTypeHandler.Instance.CreateInstance(type, typeof(BaseTooltipCheck));
                    if(obj is BaseTooltipCheck)
                    {
                        settings = (BaseTooltipCheck)obj;
                        settings.SetData(previousData);
                    }
                    else
                    {
                        // When the type cannot be created, the check falls back to an inputs check
                        // and the type name is reset to match it.
                        settings = new InputsTooltipCheck();
                        settings.SetData(previousData);
                        type = settings.GetType().ToString();
                    }
                }
            }
        }
        /// <summary>
        /// Check the type of the specified tooltip.
        /// </summary>
        /// <param name="content">Checked tooltip.</param>
        /// <param name="needed">The tooltips needed.</param>
        /// <param name="check">List of tooltip checks.</param>
        public static bool Check(object content, TooltipCheck[] check, Needed needed)
        {
            // An empty check list accepts every tooltip regardless of needed.
            if(0 < check.Length)
            {
                for(int i = 0; i < check.Length; i++)
                {
                    if(check[i].settings.Check(content))
                    {
                        // With Needed.One the first passing check ends the loop with true; with
                        // Needed.All the first failing check ends it with false.
                        if(Needed.One == needed)
                            return true;
                    }
                    else if(needed == Needed.All)
                        return false;
                }
                // Reaching this point means no early exit: under All every check passed, under One
                // none did.
                return needed == Needed.All;
            }
            else
                return true;
        }
        #endregion
    }
}
