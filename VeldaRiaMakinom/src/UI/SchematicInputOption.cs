using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;

namespace VeldaRia.Makinom.UI
{
    /// <summary>
    /// A button input option that starts a schematic.
    /// </summary>
    [EditorSettingInfo("Schematic", "A button to start a schematic.")]
    public class SchematicInputOption<T> : BaseInputOption<T> where T : IObjectSelection, new()
    {
        #region Schematic

        //-------------------- Schematic --------------------
        [EditorHelp("Schematic", "Select a schematic asset that will be started.", "")]
        public AssetSource<MakinomSchematicAsset> schematic = new AssetSource<MakinomSchematicAsset>();

        #endregion

        /// <summary>
        /// Create a new schematic input option.
        /// </summary>
        public SchematicInputOption() : base()
        {
        }

        /// <summary>
        /// Get the foldout info (settings box name).
        /// </summary>
        public override string GetFoldoutInfo()
        {
            return "Schematic";
        }

        /// <summary>
        /// True if this input option is a button. False otherwise.
        /// Buttons don't have an input content but run a custom method set when creating the button.
        /// </summary>
        public override bool IsButton
        {
            get { return true; }
        }

        /// <summary>
        /// Get a new input content with the current value setting.
        /// </summary>
        /// <param name="call">The data call with data for replacing text codes within information.</param>
        public override UIInputContent GetContent(IDataCall call)
        {
            // A button holds no value, so the content only carries the button itself and Set and
            // Reset have nothing to write.
            return CreateContent<UIButtonInputContent>();
        }

        /// <summary>
        /// Set a new value in the schematic input content.
        /// </summary>
        /// <param name="call">The data call with data for replacing text codes within information.</param>
        /// <param name="input">The input to set the new value in.</param>
        public override void SetNewValue(IDataCall call, UIInputContent input) { }
        
        /// <summary>
        /// Reset the current value of the input content.
        /// </summary>
        /// <param name="call">The data call with data for replacing text codes within information.</param>
        /// <param name="input">The input that will be reset.</param>
        public override void ResetValue(IDataCall call, UIInputContent input)
        { }

        /// <summary>
        /// Runs when the button is used; the input content carries no value and is not read.
        /// </summary>
        public override void UseButton(ValueOptionControl<T> control, IDataCall call, UIInputContent input)
        {
            // With no schematic asset selected the button does nothing.
            if (schematic.StoredAsset != null)
            {
                // Passing the current pause state lets the schematic run while the game is paused,
                // as it is when a menu is open.
                Schematic.Play(schematic.StoredAsset, this, (ISchematicStarter)null, null, null, Maki.Game.Paused);
            }
        }
    }
}
