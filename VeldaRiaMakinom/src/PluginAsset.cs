/*
 * Asset type that stores PluginSetting data under the data name "Plugin".
 */
using UnityEngine;

namespace VeldaRia.Makinom
{
	public class PluginAsset : MakinomGenericAsset<PluginSetting>
    {
        public override string DataName => "Plugin";
    }
}
