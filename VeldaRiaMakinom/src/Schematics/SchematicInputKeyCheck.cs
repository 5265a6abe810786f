/*
 * Checks one input key for a schematic, either as a button press or as an axis value tested
 * against a value check. Both paths resolve the input ID through SchematicInputID, so an override
 * set there applies to either check.
 */
namespace VeldaRia.Makinom.Schematics
{
    public class SchematicInputKeyCheck : BaseData
    {
        [EditorHelp("Input Key", "Select the input key that will be checked.")]
        public AssetSelection<InputKeyAsset> inputKey = new AssetSelection<InputKeyAsset>();
        [EditorHelp("Check Axis", "Check the axis value of the input key.\n" +
            "If disabled, a simple button press will be checked.")]
        public bool checkAxis = false;
        [EditorCondition("checkAxis", true)]
        [EditorEndCondition]
        [EditorAutoInit]
        [EditorHelp("Check Type", "Checks if the value is equal, not equal, less or greater than the defined value.\n" +
            "Range inclusive checks if the value is between two defined values, including the values.\n" +
            "Range exclusive checks if the value is between two defined values, excluding the values.\n" +
            "Approximately checks if the value is similar to the defined value.")]
        public ValueCheck<SchematicObjectSelection> check;
        public SchematicInputID inputID = new SchematicInputID();
        /// <summary>
        /// Hidden from the editor and starting at -1; Check and ToString never read it.
        /// </summary>
        [EditorHide]
        public int next = -1;
        public bool Check(Schematic schematic)
        {
            if(checkAxis)
            {
                // With checkAxis on, the raw axis value is passed to check, which applies the
                // chosen comparison and range.
                return check.Check(InputKey.GetAxis((InputKeyAsset)inputKey, inputID.GetInputID(schematic)), schematic);
            }
            return InputKey.GetButton((InputKeyAsset)inputKey, inputID.GetInputID(schematic));
        }
        public override string ToString()
        {
            return inputKey.ToString() + (checkAxis ? " " + check.ToString() : "");
        }
    }
}
