/*
 * Passes the URL string from the url value, evaluated at run time, to Unity's Application.OpenURL,
 * then continues to the next node straight away. The string is handed over unchanged, so any
 * scheme prefix that the field help asks for must be part of the value itself.
 */
using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    // node info
    #region 
    [EditorHelp("Open URL", "Opens an url in a browser.", "")]
    [NodeInfo("Game/Application")]
    #endregion
    public class OpenURLNode : BaseSchematicNode
    {
        // node variables
        #region 
        // url
        [EditorHelp("URL", "The url that will be opened.\n" +
                           "Don't forget to add 'http://' at the start.", "")]
        public StringValue<SchematicObjectSelection> url = new StringValue<SchematicObjectSelection>();
        #endregion

        // execute node
        #region
        // execute node
        public override void Execute(Schematic schematic)
        {
            // open url
            Application.OpenURL(url.GetValue(schematic));

            // finished
            schematic.NodeFinished(next);
        }
        #endregion

        // details and color
        #region
        public override string GetNodeDetails()
        {
            // Details show the url value's text.
            return url.ToString();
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
