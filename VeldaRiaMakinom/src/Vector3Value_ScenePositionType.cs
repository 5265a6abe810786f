/*
 * Returns the position stored for a scene, either the active scene or one named by sceneName. It
 * falls back to Vector3.zero when nothing is stored.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace VeldaRia.Makinom
{
	[EditorSettingInfo("Scene Position", "The stored scene position of the current scene or a defined scene name (or if not set: 0, 0, 0).", listName = "Value/Scene Position")]
	public class Vector3Value_ScenePositionType<T> : Vector3Value_BaseType<T> where T : IObjectSelection, new()
	{
		[EditorCondition("currentScene", false)]
		[EditorHelp("Scene Name", "Define the name of the scene.", "")]
		[EditorEndCondition]
		[EditorAutoInit]
		public StringValue<T>		sceneName;
		[EditorHelp("Current Scene", "Use the stored scene position of the currently active scene.\nIf disabled, uses a defined scene name.")]
		public bool					currentScene = true;


		public		override	bool	NeedsCall { get { return false; } }
		public		override 	Vector3 GetValue(IDataCall call)
		{	
			// The active scene's name comes from SceneManager, so with currentScene on, the
			// sceneName setting is never read.
			SceneTargetInstance instance = Maki.Game.Scene.GetScenePosition(currentScene == true ? SceneManager.GetActiveScene().name : sceneName.GetValue(call));

			return instance != null ? instance.position : Vector3.zero;
		}

		public override string ToString()
		{
			// Prints "Current" instead of a name when the active scene is used.
			return "Scene Position(" + (currentScene == true ? "Current" : sceneName.ToString()) + ")";
		}
	}
}
