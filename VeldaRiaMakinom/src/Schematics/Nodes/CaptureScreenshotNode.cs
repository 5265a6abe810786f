/*
 * Saves a PNG screenshot through Unity's ScreenCapture.CaptureScreenshot to the path read from the
 * filename value at run time, then continues to the next node. When supersize is on, the factor is
 * read on each run, cut to an integer and raised to zero if negative, then passed as the second
 * argument. Otherwise the one-argument overload is used. The editor shows the factor field only
 * while supersize is enabled.
 */
using UnityEngine;
using UnityEngine.Serialization;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    // node info
    #region 
    [EditorHelp("Capture Screenshot", "Captures a screenshot as a PNG file.", "")]
    [NodeInfo("Game/Application")]
    #endregion
    public class CaptureScreenshotNode : BaseSchematicNode
    {
        // node variables
        #region 
        #region various
        // filename
        [EditorHelp("File Name", "Pathname to save the screenshot file to.", "")]
        public StringValue<SchematicObjectSelection> filename = new StringValue<SchematicObjectSelection>();
        #endregion

        #region supersize
        // use supersize
        [EditorHelp("Supersize", "Supersize the image (i.e. increase the resolution).", "")]
        public bool supersize = false;

        // supersize factor
        [EditorHelp("Supersize Factor", "The factor by which the image's resolution will be increased.", "")]
        [EditorSeparator]
        [EditorCondition("supersize", true)]
        [EditorEndCondition]
        [EditorAutoInit()]
        public FloatValue<SchematicObjectSelection> size;
        #endregion
        #endregion

        // execute node
        #region
        // execute node
        public override void Execute(Schematic schematic)
        {
            // check if should supersize
            if (supersize)
            {
                // don't go lower than 0
                int s = (int)size.GetValue(schematic);
                // The cast above truncates toward zero, so 2.9 becomes 2 and -0.5 becomes 0 before
                // this check is reached. Only values of -1 or below are lifted to 0 here, for
                // example -3.
                if (s < 0)
                {
                    s = 0;
                }
                // capture screenshot
                ScreenCapture.CaptureScreenshot(filename.GetValue(schematic), s);
            }
            else
            {
                // capture screenshot
                ScreenCapture.CaptureScreenshot(filename.GetValue(schematic));
            }

            // finished
            schematic.NodeFinished(next);
        }
        #endregion

        // details and color
        #region
        public override string GetNodeDetails()
        {
            // The factor text is appended only while supersize is enabled, after the filename
            // value's own text.
            return filename.ToString() + (supersize ? " supersize " + size.ToString() : "");
        }

        public override Color EditorColor
        {
            get
            {
                return Maki.EditorSettings.gameNodeColor;
            }
        }
        #endregion
    }
}
