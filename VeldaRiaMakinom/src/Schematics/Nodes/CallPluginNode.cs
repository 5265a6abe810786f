/*
 * Runs a plugin from a schematic. Execute resolves the selected plugin asset and passes the
 * evaluated info text to its settings' Call method. It continues at next when Call returns true,
 * or at nextFail otherwise.
 */
using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    [EditorHelp("Call Plugin", "Calls the 'Call' function of a selected plugin.\nIf the plugin was called successfully, 'Success' will be executed, otherwise 'Failed'.")]
    [NodeInfo("Function")]
    public class CallPluginNode : BaseSchematicCheckNode
    {
        [EditorHelp("Plugin", "Select the plugin that will be called.")]
        public AssetSelection<PluginAsset> plugin = new AssetSelection<PluginAsset>();
        [EditorHelp("Call Information", "The information text that will be passed to the plugin's 'Call' function.\n" +
                                        "You can use this text to trigger different things in the plugin.")]
        public StringValue<SchematicObjectSelection> info = new StringValue<SchematicObjectSelection>();
        
        public override void Execute(Schematic schematic) {
            var plugin = (PluginAsset)this.plugin;
            
            // The && chain short-circuits, so the info text is only evaluated once an asset and
            // its settings object exist; a missing asset or missing settings counts as failure,
            // just like Call returning false.
            if (plugin != null && plugin.Settings.settings != null && plugin.Settings.settings.Call(info.GetValue(schematic))) {
                schematic.NodeFinished(next);
            } else {
                schematic.NodeFinished(nextFail);
            }
        }
        
        public override string GetNodeDetails() {
            return plugin.ToString() + ": " + info.ToString();
        }
        
        public override Color EditorColor => Maki.EditorSettings.functionNodeColor;
    }
}
