/*
 * Chooses the input ID a schematic reads input from: its own InputID, or an override value turned
 * into a non-negative whole number.
 */
namespace VeldaRia.Makinom.Schematics
{
    public class SchematicInputID : BaseData
    {
        [EditorHelp("Override Input ID", "Override the input ID of the schematic.\n" +
            "If disabled, the schematic's input ID will be used.")]
        public bool overrideID = false;
        [EditorCondition("overrideID", true)]
        [EditorEndCondition]
        [EditorAutoInit]
        [EditorHelp("Input ID", "Define the input ID that will be used.\n" +
            "The minimum input ID is 0, the value will be used as an integer (i.e. only whole numbers).")]
        public FloatValue<SchematicObjectSelection> inputID;
        public int GetInputID(Schematic schematic)
        {
            if (overrideID)
            {
                // The cast truncates toward zero, and negatives are clamped to 0. Example: 2.7
                // gives 2, while -3.2 gives -3 and then 0.
                var id = (int)inputID.GetValue(schematic);
                return id < 0 ? 0 : id;
            }
            return schematic.InputID;
        }
        public override string ToString()
        {
            return overrideID ? inputID.ToString() : "Schematic";
        }
    }
}
