using UnityEngine;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// The game controls of the project: the player, its control components, the control
	/// behaviours of the game and camera, interaction, object selection and the pause key.
	/// </summary>
	public class GameControlsSettings : BaseData
	{
		[EditorFoldout("Player Settings", "Define the player's prefab and object variables.", "")]
		[EditorEndFoldout]
		public PlayerSetting player = new PlayerSetting();

		[EditorFoldout("Player Components", "The components added to the player's game object.\nBehaviours are enabled/disabled with the player or camera controls.", "")]
		[EditorEndFoldout]
		[EditorArray("Add Player Component", "Adds a component that will be added to the player.", "", "Remove", "Removes this player component.", "", isMove = true, isCopy = true, foldout = true, foldoutText = new string[] { "Player Component", "The component will be added to the player's game object.", "" })]
		public ControlBehaviourSetting[] playerComponent = new ControlBehaviourSetting[0];

		[EditorFoldout("Control Behaviours", "The control behaviours added to the game object of the Makinom handler and the main camera.", "")]
		[EditorEndFoldout]
		public ControlBehavioursSettings controlSettings = new ControlBehavioursSettings();

		[EditorFoldout("Interaction Settings", "Define how the player interacts with interaction machines.", "")]
		[EditorEndFoldout]
		public InteractionSetting interaction = new InteractionSetting();

		[EditorFoldout("Object Selection", "Select game objects by input keys.", "")]
		[EditorEndFoldout]
		public ObjectSelectionSettings objectSelection = new ObjectSelectionSettings();

		// pause
		[EditorFoldout("Pause Settings", "Define the key used to pause the game and how pausing affects the game.", "")]
		[EditorTitleLabel("Pause Key")]
		public AudioInputSelection pauseKeySettings = new AudioInputSelection();

		[EditorHelp("Pause Time", "The game time is paused while the game is paused.", "")]
		[EditorSeparator]
		public bool pauseTime = true;

		[EditorHelp("Freeze Pause", "The Unity time scale is set to 0 while the game is paused.", "")]
		public bool freezePause = false;

		[EditorSeparator]
		[EditorTitleLabel("Pause Key Conditions")]
		[EditorLabel("The pause key can only pause the game when the conditions are valid.\nUnpausing a game paused by the key is always possible.")]
		[EditorEndFoldout]
		public GeneralConditionSetting<GameObjectSelection> pauseKeyCondition = new GeneralConditionSetting<GameObjectSelection>();

		public GameControlsSettings()
		{
		}

		/// <summary>
		/// Adds the player components to a game object. For the player ('isPlayer' true) the
		/// behaviours are also registered to the player/camera controls.
		/// </summary>
		public void AddPlayerComponents(GameObject gameObject, bool isPlayer)
		{
			if(gameObject != null)
			{
				for(int i = 0; i < playerComponent.Length; i++)
				{
					playerComponent[i].Add(gameObject, isPlayer);
				}
			}
		}

		/// <summary>
		/// Removes the player components from a game object and from the player/camera controls.
		/// </summary>
		public void RemovePlayerComponents(GameObject gameObject)
		{
			if(gameObject != null)
			{
				for(int i = 0; i < playerComponent.Length; i++)
				{
					playerComponent[i].Remove(gameObject);
				}
			}
		}
	}
}
