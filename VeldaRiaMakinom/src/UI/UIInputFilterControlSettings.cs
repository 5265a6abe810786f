/*
 * Holds data only, with no logic: a loop flag and three input key selections, one each for
 * switching to the next filter, switching to the previous filter and using the selected filter.
 */
using UnityEngine;

namespace VeldaRia.Makinom.UI
{
	public class UIInputFilterControlSettings : BaseData
	{
		[EditorHelp("Loop", "The filter selection will loop, e.g. if you press previous at the first filter, the last filter will be selected.")]
		public bool loop = false;

		[EditorHelp("Next Filter Key", "The key used to change to the next filter.")]
		public AssetSelection<InputKeyAsset> nextFilterKey = new AssetSelection<InputKeyAsset>();
		
		[EditorHelp("Previous Filter Key", "The key used to change to the previous filter.")]
		public AssetSelection<InputKeyAsset> previousFilterKey = new AssetSelection<InputKeyAsset>();
		
		[EditorHelp("Use Filter Key", "The key used to use the selected filter." +
			"E.g. for bool input filters, the key will toggle the filter on/off.")]
		public AssetSelection<InputKeyAsset> useFilterKey = new AssetSelection<InputKeyAsset>();
	
	}
}
