/*
 * Serializable performance options: one flag deciding when data assets load their settings data,
 * and four list pool configurations, one per kind of reused list (variable handlers, selected data
 * handlers, game objects, objects). Each pool field is created in its initializer, so none is null
 * on a fresh instance.
 */
using UnityEngine;

namespace VeldaRia.Makinom
{
	[System.Serializable]
	public class PerformanceSettings : BaseData
	{
		[EditorHelp("Auto Data Init", "Automatically load the data of all data assets that are directly referenced by the project.\nSome data lists have their data assets directly referenced by the project, e.g. input keys, music clips or HUDs.\nLoading the project asset when initializing Makinom will load all directly referenced assets including the data assets, but the data assets also need to perform a settings data initialization to be able to access their settings.\n\nEnabling this setting will load the settings data when the project is initalized, which can lead to longer load times when initializing the project.\nDisabling this setting will not load the settings data when initializing and loads them as needed in the running game (i.e. shorter initial project load).\n\nLoading individual settings data is very fast, but loading a lot at the same time (hundreds or thousands) can stall for some time.")]
		public bool autoDataInit = false;

		/// <summary>
		/// Each pool below is its own ListPoolSettings instance, so tuning one kind of list leaves
		/// the others unchanged.
		/// </summary>
		[EditorSeparator]
		[EditorTitleLabel("Pool Variable Handler Lists")]
		[EditorLabel("Lists of variable handlers are used nearly everytime variables are changed or checked.")]
		public ListPoolSettings variableHandlerLists = new ListPoolSettings();

		[EditorSeparator]
		[EditorTitleLabel("Pool Selected Data Handler Lists")]
		[EditorLabel("Lists of selected data handlers are used nearly everytime selected data is changed or checked.")]
		public ListPoolSettings selectedDataHandlerLists = new ListPoolSettings();

		[EditorSeparator]
		[EditorTitleLabel("Pool Game Object Lists")]
		[EditorLabel("Lists of game objects are used nearly everytime game objects selections are used (e.g. in schematic nodes involving game objects).")]
		public ListPoolSettings gameObjectLists = new ListPoolSettings();

		[EditorSeparator]
		[EditorTitleLabel("Pool Object Lists")]
		[EditorLabel("Lists of objects are mostly used by selected data when adding multiple data to a key.")]
		public ListPoolSettings objectLists = new ListPoolSettings();
	}
}
