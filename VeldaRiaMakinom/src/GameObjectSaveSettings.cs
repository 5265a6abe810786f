using System;
using UnityEngine;
using VeldaRia.Makinom.Components;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// Defines what is saved of a game object by game object savers and prefab savers: its position,
	/// rotation, scale, active state and object variables.
	/// </summary>
	[Serializable]
	public class GameObjectSaveSettings : BaseData
	{
		[EditorHelp("Save Position", "Save the position of the game object.", "")]
		public bool savePosition = true;

		[EditorHelp("Save Rotation", "Save the rotation of the game object.", "")]
		public bool saveRotation = true;

		[EditorHelp("Save Scale", "Save the scale of the game object.", "")]
		public bool saveScale = false;

		[EditorHelp("Save Active State", "Save if the game object is active or inactive.", "")]
		public bool saveActive = true;

		[EditorHelp("Save Object Variables", "Save the object variables of an 'Object Variables' component attached to the game object.", "")]
		public bool saveObjectVariables = true;

		public GameObjectSaveSettings()
		{

		}

		/// <summary>
		/// Stores the saved values of a game object.
		/// </summary>
		/// <param name="gameObject">The game object.</param>
		/// <returns>The data, empty for a null game object.</returns>
		public DataObject SaveGame(GameObject gameObject)
		{
			DataObject data = new DataObject();
			if(gameObject != null)
			{
				if(this.savePosition)
				{
					data.Set("position", gameObject.transform.position);
				}
				if(this.saveRotation)
				{
					data.Set("rotation", gameObject.transform.eulerAngles);
				}
				if(this.saveScale)
				{
					data.Set("scale", gameObject.transform.localScale);
				}
				if(this.saveActive)
				{
					data.Set("active", gameObject.activeSelf);
				}
				if(this.saveObjectVariables)
				{
					ObjectVariablesComponent variables = gameObject.GetComponent<ObjectVariablesComponent>();
					if(variables != null && variables.Handler != null)
					{
						data.Set("variables", variables.Handler.SaveGame());
					}
				}
			}
			return data;
		}

		/// <summary>
		/// Sets the saved values of a game object. Values the data doesn't hold stay unchanged.
		/// </summary>
		/// <param name="gameObject">The game object.</param>
		/// <param name="data">The data stored by <see cref="SaveGame"/>.</param>
		public void LoadGame(GameObject gameObject, DataObject data)
		{
			if(gameObject != null && data != null)
			{
				Vector3 value = Vector3.zero;
				if(this.savePosition && data.Get("position", ref value))
				{
					gameObject.transform.position = value;
				}
				if(this.saveRotation && data.Get("rotation", ref value))
				{
					gameObject.transform.eulerAngles = value;
				}
				if(this.saveScale && data.Get("scale", ref value))
				{
					gameObject.transform.localScale = value;
				}
				if(this.saveObjectVariables)
				{
					DataObject variablesData = data.GetFile("variables");
					if(variablesData != null)
					{
						ObjectVariablesComponent variables = gameObject.GetComponent<ObjectVariablesComponent>();
						if(variables != null && variables.Handler != null)
						{
							variables.Handler.LoadGame(variablesData);
						}
					}
				}
				bool active = true;
				if(this.saveActive && data.Get("active", ref active))
				{
					gameObject.SetActive(active);
				}
			}
		}
	}
}
