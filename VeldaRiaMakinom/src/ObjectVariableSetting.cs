using System;
using UnityEngine;
using VeldaRia.Makinom.Components;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// Settings for automatically adding an 'Object Variables' component to a game object (e.g. the
	/// player or a scene object) and initializing its object variables.
	/// </summary>
	[Serializable]
	public class ObjectVariableSetting : BaseData
	{
		[EditorFoldout("Initial Object Variables", "The object variables of the added component will be initialized with these variables.", "")]
		[EditorEndFoldout]
		public SimpleVariableSetter<GameObjectSelection> initialVariables = new SimpleVariableSetter<GameObjectSelection>();

		public ObjectVariableSetting()
		{

		}

		/// <summary>
		/// Adds an 'Object Variables' component to a game object (if it doesn't have one yet) and sets
		/// the initial variables on its variable handler. The game object is the user of the
		/// variable changes.
		/// </summary>
		/// <param name="gameObject">The game object.</param>
		/// <returns>The game object's object variables component, null for a null game object.</returns>
		public ObjectVariablesComponent AddComponent(GameObject gameObject)
		{
			if(gameObject == null)
			{
				return null;
			}
			ObjectVariablesComponent component = gameObject.GetComponent<ObjectVariablesComponent>();
			if(component == null)
			{
				component = gameObject.AddComponent<ObjectVariablesComponent>();
			}
			if(component != null)
			{
				this.initialVariables.SetVariables(component.Handler, new DataCall(gameObject));
			}
			return component;
		}

		public override string ToString()
		{
			return this.initialVariables.ToString();
		}
	}
}
