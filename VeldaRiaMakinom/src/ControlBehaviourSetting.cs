using UnityEngine;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// A control behaviour (e.g. a custom player or camera control component) that is added to a
	/// game object and enabled/disabled with the player or camera controls.
	/// </summary>
	public class ControlBehaviourSetting : BaseData
	{
		[EditorHelp("Place On", "Select where the component will be added:\n- Game: On the game object of the Makinom handler.\n- Camera: On the main camera.\nPlayer components are always added to the player.", "")]
		public ControlPlaceType placeType = ControlPlaceType.Game;

		[EditorHelp("Component Name", "The name of the component that will be added.", "")]
		[EditorWidth(true)]
		[EditorReflectionField(EditorReflectionFieldType.Class, typeof(Component))]
		public string name = "";

		[EditorHelp("Blocked By", "Select when this component will be blocked:\n- None: The component isn't blocked.\n- Player: When the player control is blocked.\n- Camera: When the camera control is blocked.\n- Both: When the player or camera control is blocked.", "")]
		public ControlBlockType blockType = ControlBlockType.Player;

		public ControlBehaviourSetting()
		{
		}

		/// <summary>
		/// Adds the component if the game object doesn't have it yet. A behaviour is registered to
		/// the player and/or camera controls of its block type when 'register' is true.
		/// </summary>
		public Component Add(GameObject gameObject, bool register)
		{
			if(gameObject == null || name == "")
			{
				return null;
			}
			Component component = ComponentHelper.Get(gameObject, name);
			if(component == null)
			{
				component = ComponentHelper.Add(gameObject, name);
			}
			if(register && component is Behaviour)
			{
				Behaviour behaviour = (Behaviour)component;
				if(ControlBlockType.Player == blockType || ControlBlockType.Both == blockType)
				{
					Maki.Control.AddPlayerControl(behaviour);
				}
				if(ControlBlockType.Camera == blockType || ControlBlockType.Both == blockType)
				{
					Maki.Control.AddCameraControl(behaviour);
				}
			}
			return component;
		}

		/// <summary>
		/// Takes the component off the player and camera controls and destroys it.
		/// </summary>
		public void Remove(GameObject gameObject)
		{
			if(gameObject != null && name != "")
			{
				Component component = ComponentHelper.Get(gameObject, name);
				if(component != null)
				{
					if(component is Behaviour)
					{
						Maki.Control.RemovePlayerControl((Behaviour)component);
						Maki.Control.RemoveCameraControl((Behaviour)component);
					}
					Object.Destroy(component);
				}
			}
		}
	}
}
