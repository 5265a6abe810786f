using UnityEngine;

namespace VeldaRia.Makinom.Components
{
	/// <summary>
	/// Makes a game object selectable, e.g. by the object selection keys of the game controls.
	/// The interactions on a selected object can be used with the interaction key.
	/// </summary>
	[AddComponentMenu("Makinom/Selectable Object")]
	public class SelectableObject : MonoBehaviour
	{
		/// <summary>
		/// The renderer used for visibility checks, found on the game object or its children.
		/// </summary>
		protected Renderer usedRenderer = null;

		/// <summary>
		/// The renderer used for visibility checks (the first renderer on the game object or its
		/// children), or null.
		/// </summary>
		public virtual Renderer Renderer
		{
			get
			{
				if(this.usedRenderer == null)
				{
					this.usedRenderer = this.GetComponentInChildren<Renderer>();
				}
				return this.usedRenderer;
			}
		}

		/// <summary>
		/// Registers the object with the interaction handler, so it can be selected.
		/// </summary>
		protected virtual void OnEnable()
		{
			if(Maki.Initialized)
			{
				Maki.Game.Interactions.AddSelection(this);
			}
		}

		/// <summary>
		/// Registers objects enabled before Makinom was initialized.
		/// </summary>
		protected virtual void Start()
		{
			if(Maki.Initialized)
			{
				Maki.Game.Interactions.AddSelection(this);
			}
		}

		/// <summary>
		/// Unregisters the object; a selected object is deselected.
		/// </summary>
		protected virtual void OnDisable()
		{
			if(Maki.Initialized)
			{
				Maki.Game.Interactions.RemoveSelection(this);
				if(Maki.Game.Interactions.Selected == this)
				{
					Maki.Game.Interactions.Selected = null;
				}
			}
		}
	}
}
