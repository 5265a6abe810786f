namespace VeldaRia.Makinom
{
	/// <summary>
	/// A game state that is active or inactive, e.g. 'In Menu' or 'In Combat'. Conditions check
	/// game states; a state can follow the player/camera control blocks, scene changes and
	/// blocking machines automatically.
	/// </summary>
	public class GameState : BaseIndexData
	{
		[EditorHelp("Name", "The name of this game state.", "")]
		[EditorFoldout("Game State Settings", "Set the name and initial state of this game state.", "")]
		[EditorWidth(true)]
		public string name = "";

		[EditorHelp("Initial State", "The game state is active when the game starts.", "")]
		[EditorEndFoldout]
		public bool initialState = false;

		[EditorHelp("Player Control Blocked", "The game state is active while the player control is blocked and inactive when it's unblocked.", "")]
		[EditorFoldout("Auto Changes", "The game state can change automatically upon events of the running game.", "")]
		public bool autoPlayerControlBlocked = false;

		[EditorHelp("Camera Control Blocked", "The game state is active while the camera control is blocked and inactive when it's unblocked.", "")]
		public bool autoCameraControlBlocked = false;

		[EditorHelp("Scene Change", "The game state is active while a scene change is running and inactive when it ended.", "")]
		public bool autoSceneChange = false;

		[EditorHelp("Blocking Machine", "The game state is active while a blocking machine is running and inactive when it ended.", "")]
		[EditorEndFoldout]
		public bool autoBlockingMachine = false;

		/// <summary>
		/// The current state.
		/// </summary>
		protected bool active = false;

		public GameState()
		{
		}

		public override string EditorName
		{
			get { return name; }
			set { name = value; }
		}

		/// <summary>
		/// Gets or sets if the game state is active. A change notifies the game state listeners.
		/// </summary>
		public virtual bool Active
		{
			get { return active; }
			set
			{
				if(active != value)
				{
					active = value;
					Maki.GameStates.FireStateChanged(this);
				}
			}
		}

		/// <summary>
		/// Sets the initial state. With notify, a change notifies the listeners like any change.
		/// </summary>
		public virtual void SetInitialState(bool notify)
		{
			if(notify)
			{
				Active = initialState;
			}
			else
			{
				active = initialState;
			}
		}

		/// <summary>
		/// Hooks the auto changes to the control handler's events.
		/// </summary>
		public virtual void RegisterAutoChanges()
		{
			ControlHandler control = Maki.Control;
			if(autoPlayerControlBlocked)
			{
				control.BlockPlayerControlCalled += Activate;
				control.UnblockPlayerControlCalled += Inactivate;
			}
			if(autoCameraControlBlocked)
			{
				control.BlockCameraControlCalled += Activate;
				control.UnblockCameraControlCalled += Inactivate;
			}
			if(autoSceneChange)
			{
				control.StartSceneChangeCalled += Activate;
				control.EndSceneChangeCalled += Inactivate;
			}
			if(autoBlockingMachine)
			{
				control.StartBlockingMachineCalled += Activate;
				control.EndBlockingMachineCalled += Inactivate;
			}
		}

		protected virtual void Activate()
		{
			Active = true;
		}

		protected virtual void Inactivate()
		{
			Active = false;
		}
	}
}
