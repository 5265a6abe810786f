using System.Collections.Generic;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// The connections between the project's scenes: each scene's scene changers and the scenes
	/// they lead to. Used to find the way to a target in another scene (e.g. navigation markers).
	/// </summary>
	public class SceneConnectionsSettings : BaseData
	{
		[EditorArray("Add Scene Connection", "Adds a scene and its scene changers.", "", "Remove", "Removes this scene connection.", "", foldout = true, foldoutText = new string[] { "Scene Connection", "A scene and its scene changers.", "" })]
		public SceneConnection[] connection = new SceneConnection[0];

		public SceneConnectionsSettings()
		{
		}

		/// <summary>
		/// Adds the position of each available scene changer in the current scene that leads to
		/// the target scene, directly or through other scenes, to the marker. The player is used
		/// for the scene changers' conditions.
		/// </summary>
		public void Find(string currentSceneName, string targetSceneName, NavigationMarker marker)
		{
			SceneConnection current = GetConnection(currentSceneName);
			if(current != null && marker != null)
			{
				DataCall call = new DataCall(Maki.Game.Player.GameObject);
				for(int i = 0; i < current.sceneChanger.Length; i++)
				{
					SceneConnectionSceneChanger changer = current.sceneChanger[i];
					if(changer != null && changer.condition.Check(call))
					{
						List<string> scenes = new List<string>();
						if(changer.CheckTargets(call, targetSceneName, ref scenes) ||
							LeadsTo(call, scenes, targetSceneName, currentSceneName))
						{
							marker.AddPosition(changer.position);
						}
					}
				}
			}
		}

		/// <summary>
		/// Searches the scenes breadth first: true when an available scene changer in one of them
		/// (or in the scenes they lead to) leads to the target scene. Each scene is searched once.
		/// </summary>
		protected bool LeadsTo(DataCall call, List<string> scenes, string targetSceneName, string startSceneName)
		{
			List<string> searched = new List<string>();
			searched.Add(startSceneName);
			for(int i = 0; i < scenes.Count; i++)
			{
				if(!searched.Contains(scenes[i]))
				{
					searched.Add(scenes[i]);
					SceneConnection connection = GetConnection(scenes[i]);
					if(connection != null)
					{
						for(int j = 0; j < connection.sceneChanger.Length; j++)
						{
							SceneConnectionSceneChanger changer = connection.sceneChanger[j];
							if(changer != null && changer.condition.Check(call) &&
								changer.CheckTargets(call, targetSceneName, ref scenes))
							{
								return true;
							}
						}
					}
				}
			}
			return false;
		}

		/// <summary>
		/// The connection of the scene, or null if the scene has none.
		/// </summary>
		protected SceneConnection GetConnection(string sceneName)
		{
			for(int i = 0; i < connection.Length; i++)
			{
				if(connection[i] != null && connection[i].sceneName == sceneName)
				{
					return connection[i];
				}
			}
			return null;
		}
	}
}
