using UnityEngine;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// The control behaviours added to the game's objects, e.g. camera controls added to the main
	/// camera.
	/// </summary>
	public class ControlBehavioursSettings : BaseData
	{
		[EditorArray("Add Control Behaviour", "Adds a control behaviour.", "", "Remove", "Removes this control behaviour.", "", isMove = true, isCopy = true, foldout = true, foldoutText = new string[] { "Control Behaviour", "The component will be added to the game object and enabled/disabled with the controls.", "" })]
		public ControlBehaviourSetting[] behaviour = new ControlBehaviourSetting[0];

		public ControlBehavioursSettings()
		{
		}

		/// <summary>
		/// Adds and registers the control behaviours of a place to the game object.
		/// </summary>
		public void Add(GameObject gameObject, ControlPlaceType placeType)
		{
			for(int i = 0; i < behaviour.Length; i++)
			{
				if(behaviour[i].placeType == placeType)
				{
					behaviour[i].Add(gameObject, true);
				}
			}
		}
	}
}
