using System;
using System.Collections;
using UnityEngine;

namespace VeldaRia.Makinom.Components
{
	/// <summary>
	/// Changes the scene: loads a target scene and spawns the player (or a schematic's machine
	/// object) at the target's spawn point or position. Used by the 'Use Scene Changer' node on
	/// scene changer objects, and created for a single change by the 'Load Scene' node and when
	/// loading a save game. The change runs on Makinom's handler, so it goes on after the scene
	/// changer's own scene is unloaded.
	/// </summary>
	[AddComponentMenu("Makinom/Scene Changer")]
	public class SceneChanger : BaseConditionComponent, ISerializationCallbackReceiver
	{
		[NonSerialized]
		public SceneChanger.Settings settings = new SceneChanger.Settings();

		/// <summary>
		/// The settings of a scene changer.
		/// </summary>
		public class Settings : BaseData
		{
			[EditorArray("Add Target Scene", "Adds a target scene to the list.\nIf more than one scene is available, one of the scenes is chosen at random.", "", "Remove", "Removes the target scene.", "", isCopy = true, isMove = true, foldout = true, foldoutText = new string[] { "Target Scene", "Define the target scene and load type.", "" })]
			public SceneTarget<GameObjectSelection>[] target = new SceneTarget<GameObjectSelection>[0];

			[EditorHelp("Use Custom Change Type", "Use a custom scene change type.\nGlobal machines with the 'Scene' type and the same custom type will be started.", "")]
			[EditorSeparator]
			public bool useCustomChangeType = false;

			[EditorHelp("Custom Type", "The custom scene change type.", "")]
			[EditorCondition("useCustomChangeType", true)]
			[EditorEndCondition]
			public string customChangeType = "";

			[EditorHelp("Own Screen Fade", "Use different screen fade settings for this scene change.\nIf disabled, the default screen fade settings of the game settings are used.", "")]
			[EditorSeparator]
			public bool ownScreenFade = false;

			[EditorCondition("ownScreenFade", true)]
			[EditorEndCondition]
			public ScreenFadeSettings screenFade = new ScreenFadeSettings();

			public Settings()
			{
			}
		}

		// Serialized settings for ISerializationCallbackReceiver
		[SerializeField, HideInInspector]
		private ComponentDataFile serialize_setting;

		[SerializeField, HideInInspector]
		private ComponentDataFile serialize_conditions;

		/// <summary>
		/// The target set for a single change (e.g. by the 'Load Scene' node), used instead of the
		/// targets of the settings.
		/// </summary>
		protected SceneTargetInstance target = null;

		/// <summary>
		/// The scene changer was created for a single change and is destroyed after it.
		/// </summary>
		protected bool singleUse = false;

		/// <summary>
		/// The save game loaded with the change, null without one.
		/// </summary>
		protected DataObject saveGame = null;

		/// <summary>
		/// The schematic that started the change, it continues after the change.
		/// </summary>
		protected Schematics.Schematic starter = null;

		protected bool spawnMachineObject = false;

		protected Notify notifyFinished = null;

		protected bool changing = false;


		#region Serialization

		public virtual void OnBeforeSerialize()
		{
			this.serialize_setting = this.settings.GetData().GetComponentDataFile("settings", false);
			this.serialize_conditions = this.conditionSetting.GetData().GetComponentDataFile("conditionSetting", false);
		}

		public virtual void OnAfterDeserialize()
		{
			if(this.serialize_setting != null)
			{
				this.settings.SetData(this.serialize_setting.ToDataObject());
				this.serialize_setting = null;
			}
			if(this.serialize_conditions != null)
			{
				this.conditionSetting.SetData(this.serialize_conditions.ToDataObject());
				this.serialize_conditions = null;
			}
		}

		#endregion


		#region Setup

		/// <summary>
		/// Sets the target of a single change; the scene changer is destroyed after the change.
		/// </summary>
		public virtual SceneTargetInstance Target
		{
			get { return this.target; }
			set
			{
				this.target = value;
				this.singleUse = true;
			}
		}

		/// <summary>
		/// Sets up loading a save game: the scene is loaded, the player spawned at the spawn ID
		/// (a negative spawn ID leaves the position to the save game) and the save game's loaded
		/// data is used (SaveGameHandler.Loaded). The change starts with StartInteraction.
		/// </summary>
		/// <param name="sceneName">The scene of the save game.</param>
		/// <param name="data">The save game.</param>
		/// <param name="spawnID">The spawn ID of the player.</param>
		public virtual void LoadSaveGame(string sceneName, DataObject data, int spawnID)
		{
			this.Target = new SceneTargetInstance(sceneName, spawnID);
			this.saveGame = data;
		}

		/// <summary>
		/// Sets the schematic that starts the change; it continues after the change.
		/// </summary>
		/// <param name="schematic">The schematic.</param>
		/// <param name="spawnMachineObject">The schematic's machine object is spawned at the
		/// target instead of the player.</param>
		public virtual void SetStarter(Schematics.Schematic schematic, bool spawnMachineObject)
		{
			this.starter = schematic;
			this.spawnMachineObject = spawnMachineObject;
		}

		/// <summary>
		/// Adds a callback called once when the next scene change has finished.
		/// </summary>
		/// <param name="notify">The callback.</param>
		public virtual void NotifyFinished(Notify notify)
		{
			this.notifyFinished += notify;
		}

		#endregion


		#region Scene change

		/// <summary>
		/// Starts the scene change. The target is the set target, else one of the settings'
		/// targets chosen at random (read with this game object as user and the starting object
		/// as target). Without a loadable target scene nothing changes and the change finishes at
		/// once.
		/// </summary>
		/// <param name="startingObject">The game object starting the change (e.g. the player), can be null.</param>
		public virtual void StartInteraction(GameObject startingObject)
		{
			if(this.changing)
			{
				return;
			}

			SceneTargetInstance useTarget = this.target;
			if(useTarget == null && this.settings.target.Length > 0)
			{
				useTarget = this.settings.target[UnityWrapper.Range(0, this.settings.target.Length)].Create(
					new DataCall(this.gameObject, startingObject));
			}

			if(useTarget != null && useTarget.Exists && Application.CanStreamedLevelBeLoaded(useTarget.sceneName))
			{
				this.changing = true;
				Maki.StartCoroutine(this.ChangeScene(useTarget));
			}
			else
			{
				this.Finish();
			}
		}

		/// <summary>
		/// Runs the scene change and tells the scene change stages to the control handler's scene
		/// change info (e.g. starting 'Scene' global machines): in the old scene before and after
		/// the fade out, and in the new scene before and after the fade in.
		/// </summary>
		protected virtual IEnumerator ChangeScene(SceneTargetInstance useTarget)
		{
			GlobalMachineSceneChangeType changeType = this.settings.useCustomChangeType ?
				GlobalMachineSceneChangeType.Custom : GlobalMachineSceneChangeType.All;
			string customType = this.settings.useCustomChangeType ? this.settings.customChangeType : "";
			ScreenFadeSettings fade = this.settings.ownScreenFade ?
				this.settings.screenFade : Maki.GameSettings.defaultScreenFade;

			// savers store their objects while the old scene unloads, game states follow the change
			Maki.Control.SetChangingScene(1);
			Maki.Control.FireSceneChangeInfo(true, true, changeType, customType);
			Maki.UI.ScreenFader.FadeScreen(fade.fadeOut);
			while(Maki.UI.ScreenFader.Fading)
			{
				yield return null;
			}
			Maki.Control.FireSceneChangeInfo(true, false, changeType, customType);

			if(this.saveGame != null)
			{
				// the loaded game runs again, its scene is handled as the running game's
				Maki.Game.Running = true;
			}
			useTarget.LoadScene();
			// a scene load completes in a later frame
			do
			{
				yield return null;
			}
			while(!useTarget.IsLoaded);

			if(this.spawnMachineObject && this.starter != null && this.starter.MachineObject != null)
			{
				GameObject machineObject = this.starter.MachineObject.GetFirst(this.starter);
				if(machineObject != null)
				{
					useTarget.Spawn(machineObject, Vector3.zero);
				}
			}
			else
			{
				useTarget.SpawnPlayer(Vector3.zero);
			}
			if(this.saveGame != null)
			{
				Maki.SaveGame.Loaded(this.saveGame);
			}

			Maki.Control.FireSceneChangeInfo(false, true, changeType, customType);
			if(fade.useFadeIn)
			{
				Maki.UI.ScreenFader.FadeScreen(fade.fadeIn);
				// without waiting, the starting schematic continues while the screen fades in; the
				// scene changer stays until the change has ended
				if(!fade.waitFadeIn)
				{
					this.Finish(false);
				}
				while(Maki.UI.ScreenFader.Fading)
				{
					yield return null;
				}
			}
			Maki.Control.FireSceneChangeInfo(false, false, changeType, customType);
			Maki.Control.SetChangingScene(-1);

			this.changing = false;
			this.Finish();
		}

		/// <summary>
		/// Calls the finish callbacks, continues the starting schematic and removes a scene
		/// changer created for a single change (unless remove is false).
		/// </summary>
		protected virtual void Finish(bool remove = true)
		{
			Notify notify = this.notifyFinished;
			this.notifyFinished = null;
			Schematics.Schematic schematic = this.starter;
			this.starter = null;
			this.saveGame = null;

			if(notify != null)
			{
				notify();
			}
			if(schematic != null)
			{
				schematic.ContinueAfterCall();
			}
			if(remove && this.singleUse && this != null)
			{
				UnityWrapper.Destroy(this.gameObject);
			}
		}

		#endregion
	}
}
