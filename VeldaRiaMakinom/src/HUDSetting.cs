using UnityEngine;
using VeldaRia.Makinom.UI;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// Makinom HUDSetting class.
	/// </summary>
	public class HUDSetting : BaseIndexData
	{
		/// <summary>
		/// The HUD instance.
		/// </summary>
		private HUDInstance instance;

		/// <summary>
		/// The name of the HUD.
		/// </summary>
		[EditorHelp("Name", "The name of the HUD.","")]
		[EditorFoldout("HUD Settings", "Set the name and base settings of the HUD.","")]
		[EditorWidth(true)]
		public string name="";

		/// <summary>
		/// Determines whether this HUD is used automatically when the game is started or loaded.
		/// </summary>
		[EditorHelp("Auto Display", "This HUD will be displayed automatically when the game is started or loaded.\nIf disabled, you can call this HUD in schematics.","")]
		public bool autoDisplay=false;

		/// <summary>
		/// The type of UI setting.
		/// </summary>
		[EditorHelp("HUD Type", "Select the type of this HUD:","")]
		[EditorSeparator][EditorInfo(settingBaseType=typeof(BaseHUDSetting), settingAutoSetup="settings")]
		public string type=typeof(InformationHUDSetting).ToString();

		/// <summary>
		/// The settings of the HUD.
		/// </summary>
		public BaseHUDSetting settings=new InformationHUDSetting();

		/// <summary>
		/// Determines whether to use own schematics settings instead of the default schematics settings.
		/// </summary>
		[EditorHelp("Own Schematics", "Overrides the default schematics settings with the settings defined here.\nIf disabled, the default schematics settings will be used.")]
		[EditorFoldout("Schematics", "HUDs can start schematics upon certain UI actions (e.g. opening, closing).","")]
		public bool ownSchematics=false;

		/// <summary>
		/// The schematics settings.
		/// </summary>
		[EditorEndFoldout][EditorCondition("ownSchematics", true)][EditorEndCondition]
		[EditorAutoInit]
		public HUDSchematics schematics;



		/// <summary>
		/// Determines whether this HUD is blocked, meaning it's completely ignored.
		/// </summary>
		protected bool isBlocked=false;

		/// <summary>
		/// Determines whether this instance's current state. if false, the instance will be closed.
		/// </summary>
		protected bool toggleState=true;

		/// <summary>
		/// The toggle key settings.
		/// </summary>
		[EditorSeparator][EditorTitleLabel("Toggle Key")]
		public ToggleKeySetting toggleKey=new ToggleKeySetting();

		/// <summary>
		/// The input ID of the toggle key.
		/// </summary>
		[EditorEndFoldout][EditorCondition("toggleKey.useKey", true)][EditorEndCondition]
		public InputID inputID=new InputID();

		/// <summary>
		/// Initializes a new instance of the <see cref="HUDSetting"/> class.
		/// </summary>
		public HUDSetting()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="HUDSetting"/> class with the specified HUD name.
		/// </summary>
		/// <param name="name">The HUD name.</param>
		public HUDSetting(string name):base(name)
		{
			this.name=name;
		}

		/// <summary>
		/// Clear any created instances.
		/// </summary>
		public virtual void Clear()
		{
			// Dropping the instance makes the next Instance access create a new one; block and
			// toggle states return to their defaults.
			instance=null;
			isBlocked=false;
			toggleState=true;
		}

		/// <summary>
		/// Auto-setup based on the editor selection.
		/// </summary>
		public override void EditorAutoSetup(string fieldName)
		{
			// Only rebuilds when the selected type no longer matches the settings' type, so
			// switching types keeps the shared data.
			if (!settings.IsType(type))
			{
				DataObject data=settings.GetData();
				object newType=ReflectionTypeHandler.Instance.CreateInstance(type, typeof(BaseHUDSetting));
				// When the type can't be created as a HUD setting, it falls back to an information
				// HUD and stores that type, keeping the selection and the settings in sync.
				if (newType is BaseHUDSetting)
				{
					settings=(BaseHUDSetting)newType;
					settings.SetData(data);
				}
				else
				{
					settings=new InformationHUDSetting();
					settings.SetData(data);
					type=settings.GetType().ToString();
				}
			}
		}

		/// <summary>
		/// Gets or sets the name displayed in the inspector.
		/// </summary>
		public override string EditorName
		{
			get
			{
				return name;
			}
			set
			{
				name=value;
			}
		}

		/// <summary>
		/// Gets whether the HUD is created automatically at the start.
		/// </summary>
		public virtual bool AutoCreate
		{
			get
			{
				// A HUD is only created automatically when auto display is enabled and its
				// settings type allows auto creation.
				return autoDisplay && settings.UseAutoCreate;
			}
		}

		/// <summary>
		/// Gets the schematics settings of this HUD.
		/// </summary>
		public HUDSchematics Schematics
		{
			get
			{
				if (ownSchematics)
				{
					return schematics;
				}
				else
				{
					// Without own schematics, the shared HUD schematics are used.
					return Maki.HUDs.schematics;
				}
			}
		}

		/// <summary>
		/// Gets whether this HUD has an instance.
		/// </summary>
		public virtual bool HasInstance
		{
			get
			{
				return instance!=null;
			}
		}

		/// <summary>
		/// Gets the instance of this HUD if the first instance exists. Will create an instance if it doesn't exist.
		/// </summary>
		public virtual HUDInstance Instance
		{
			get
			{
				// Lazily creates the first instance; CreateInstance alone always makes a new one
				// and doesn't store it.
				if (instance==null)
				{
					instance=CreateInstance();
				}
				return instance;
			}
		}

		/// <summary>
		/// Creates a new instance of this HUD.
		/// </summary>
		public virtual HUDInstance CreateInstance()
		{
			return settings.CreateInstance(this);
		}



		/// <summary>
		/// Gets or sets whether this HUD is currently blocked, meaning it can't be toggled or called.
		/// </summary>
		public virtual bool Blocked
		{
			get
			{
				return isBlocked;
			}
			set
			{
				isBlocked=value;
			}
		}



		/// <summary>
		/// Gets or sets whether this HUD's toggle state is applied (true) or not (false), i.e. if this HUD is closed.
		/// </summary>
		public virtual bool Toggle
		{
			get
			{
				return toggleState;
			}
			set
			{
				toggleState=value;
			}
		}

		/// <summary>
		/// Sets the initial toggle state based on the toggle key's defined startup behavior.
		/// </summary>
		public virtual void SetInitialToggleState()
		{
			// Applies the toggle key's start state, e.g. to begin with the HUD closed.
			toggleState=toggleKey.toggleStartState;
		}

		/// <summary>
		/// Checks the toggle key and if pressed apply the toggle state (i.e. open or close this HUD).
		/// </summary>
		public virtual void CheckToggleKey()
		{
			// The toggle key updates the state through the reference only when its input is
			// triggered.
			toggleKey.GetToggleState(ref toggleState, inputID.GetInputID());
		}
	}
}
