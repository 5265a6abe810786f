using UnityEngine;


namespace VeldaRia.Makinom.Components
{
	/// <summary>
	/// Specialized <see cref="HUDInputDisplay"/> component that handles displaying the input's state by switching game objects.
	/// </summary>
	[AddComponentMenu("Makinom/UI/HUD/Control/HUD Input Display (GameObject)")]
	public class HUDGameObjectInputDisplay : HUDInputDisplay
	{
		/// <summary>
		/// The game object that represents the non-pressed state.
		/// </summary>
		[Tooltip("Select the game object that represents the non-pressed state.")]
		public GameObject	nonPressed;


		/// <summary>
		/// The game object that represents the pressed state.
		/// </summary>
		[Tooltip("Select the game object that represents the pressed state.")]
		public GameObject	pressed;


		/// <summary>
		/// The game object that represents the cursor over state.
		/// </summary>
		[Tooltip("Select the game object that represents the cursor over state.\n" +
		         "Will only be used when the input is not pressed.")]
		public GameObject	cursorOver;


		/// <summary>
		/// Starts in the non-pressed look regardless of the scene's saved active states.
		/// </summary>
		protected virtual void Start()
		{
			if ( null != nonPressed )
				nonPressed.SetActive( true );

			if ( null != pressed )
				pressed.SetActive( false );

			if ( null != cursorOver )
				cursorOver.SetActive( false );
		}


		#region Virtual Methods
		/// <summary>
		/// Each state activates exactly one object and hides the others; unassigned objects are
		/// skipped.
		/// </summary>
		protected override void CursorOver()
		{
			if ( null != nonPressed )
				nonPressed.SetActive( false );

			if ( null != pressed )
				pressed.SetActive( false );

			if ( null != cursorOver )
				cursorOver.SetActive( true );
		}

		protected override void Pressed()
		{
			if ( null != nonPressed )
				nonPressed.SetActive( false );

			if ( null != pressed )
				pressed.SetActive( true );

			if ( null != cursorOver )
				cursorOver.SetActive( false );
		}

		protected override void NonPressed()
		{
			if ( null != nonPressed )
				nonPressed.SetActive( true );

			if ( null != pressed )
				pressed.SetActive( false );

			if ( null != cursorOver )
				cursorOver.SetActive( false );
		}
		#endregion
	}
}
