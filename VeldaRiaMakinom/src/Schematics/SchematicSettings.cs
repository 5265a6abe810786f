namespace VeldaRia.Makinom.Schematics
{
	/// <summary>
	/// Defines the settings of a schematic.
	/// </summary>
	public class SchematicSettings : BaseNode
	{
		/// <summary>
		/// If a maximum number of nodes per tick should be used.
		/// </summary>
		[EditorHelp("Limit Nodes per Tick", "Limit the maximum number of nodes per tick.\nIf enabled, only a defined number of nodes can be executed in a single tick.\nUse this setting if your schematic is causing frame rate drops or crashes, e.g. through a lot of loops in your schematic.", "")]
		[EditorFoldout("Schematic Settings", "Base settings of this schematic.", "")]
		[EditorCallback("setting:endslots", EditorCallbackType.InstanceBefore)]
		public bool limitNodes = false;

		/// <summary>
		/// The maximum number of nodes per tick.
		/// </summary>
		[EditorHelp("Maximum Node Count", "The maximum number of nodes executed in a single tick.", "")]
		[EditorLimit(0)]
		[EditorCondition("limitNodes", true)]
		[EditorEndCondition]
		public int maxNodes = 100;

		/// <summary>
		/// If all dialogues opened by this schematic should be closed at the end of the schematic.
		/// </summary>
		[EditorHelp("Close All Dialogues", "Closes all dialogues opened by this schematic when the schematic ends.", "")]
		public bool closeAllDialogues = false;

		/// <summary>
		/// If controlling the player should be blocked while playing this schematic.
		/// </summary>
		[EditorHelp("Block Player Control", "The control of the player will be blocked while playing this schematic.\nIf disabled, the player can still be controlled - this can interfere with some of the nodes, e.g. movement.", "")]
		[EditorSeparator]
		[EditorTitleLabel("Control Blocks")]
		public bool blockPlayer = false;

		/// <summary>
		/// If controlling the camera should be blocked while playing this schematic.
		/// </summary>
		[EditorHelp("Block Camera Control", "The control of the camera will be blocked while playing this schematic.\nIf disabled, the camera can still be controlled - this can interfere with some of the nodes, e.g. camera changes, etc..", "")]
		public bool blockCamera = false;

		/// <summary>
		/// If remaining block nodes should be removed at the end of the schematic.
		/// </summary>
		[EditorHelp("Clear Block Nodes", "All nodes blocking player/camera control will be cleared at the end of the schematic, i.e. each 'block' without an 'unblock' will be unblocked at the end.\nE.g.: the player control is blocked 2 times, but only unblocked 1 time - so 1 block is still remaining and will be removed.", "")]
		public bool clearBlocks = false;

		/// <summary>
		/// If the initial position of the camera should be stored at the start of the schematic.
		/// </summary>
		[EditorHelp("Store Initial Position", "Stores the camera's position, rotation and field of view at the start of this schematic.\nThe same can be achieved by using a 'Store Initial Camera Position' node.", "")]
		[EditorSeparator]
		[EditorTitleLabel("Camera Settings")]
		public bool storeInitialCameraPosition = false;

		/// <summary>
		/// If the main camera should be used.
		/// </summary>
		[EditorHelp("Use Main Camera", "This schematic uses the main camera.\nIf disabled, you can specify another camera to be used.", "")]
		public bool mainCamera = true;

		/// <summary>
		/// If the name is actually a tag.
		/// </summary>
		[EditorHelp("Find With Tag", "The camera is searched using it's tag instead of name.", "")]
		[EditorCondition("mainCamera", false)]
		public bool cameraTag = false;

		/// <summary>
		/// The camera's name which will be used.
		/// </summary>
		[EditorHelp("Camera Name", "The name (or tag) of the camera that will be used by this schematic.", "")]
		[EditorWidth(true)]
		[EditorEndCondition]
		public string cameraName = "";

		/// <summary>
		/// If actors should be cleared before the schematic runs.
		/// </summary>
		[EditorHelp("Clear Actors", "Reset/clear actors before running the schematic.\nThis will reset the data from previous runs.", "")]
		[EditorSeparator]
		[EditorTitleLabel("Clear Run Settings")]
		public bool clearActors = true;

		/// <summary>
		/// If prefabs should be cleared before the schematic runs.
		/// </summary>
		[EditorHelp("Clear Prefabs", "Reset/clear prefabs before running the schematic.\nThis will reset the data from previous runs.", "")]
		public bool clearPrefabs = true;

		/// <summary>
		/// If local variables should be cleared before the schematic runs.
		/// </summary>
		[EditorHelp("Clear Local Variables", "Reset/clear local variables before running the schematic.\nThis will reset the data from previous runs.", "")]
		public bool clearVariables = false;

		/// <summary>
		/// If local selected data should be cleared before the schematic runs.
		/// </summary>
		[EditorHelp("Clear Local Selected Data", "Reset/clear local selected data before running the schematic.\nThis will reset the data from previous runs.", "")]
		public bool clearSelectedData = false;

		/// <summary>
		/// If unity's time scale should be used.
		/// </summary>
		[EditorHelp("Unity Time Scale", "This schematic's delta time is influenced by the Unity time scale.", "")]
		[EditorSeparator]
		[EditorTitleLabel("Delta Time Settings")]
		public bool useUnityTimeScale = true;

		/// <summary>
		/// If Makinom's time scale should be used.
		/// </summary>
		[EditorHelp("Makinom Time Scale", "This schematic's delta time is influenced by the Makinom time scale.", "")]
		[EditorEndFoldout]
		public bool useMakinomTimeScale = true;

		/// <summary>
		/// Additional start variable to be used for machine components.
		/// </summary>
		[EditorFoldout("Machine Start Variables", "Define local start variables that will be exposed to machine components that use this schematic.\nThis can be used to quickly set up local start variables in machine components.", "")]
		[EditorEndFoldout]
		[EditorArray("Add Start Variable", "Adds a local start variable that will be exposed to the machine component.", "", "Remove", "Removes this local start variable.", "", isMove = true, isCopy = true, foldout = true,
			foldoutText = new string[] { "Local Start Variable", "Define the key and type of the local start variable.\nThe value will be set by the machine component using this schematic.", "" })]
		public SchematicLocalStartVariable[] machineStartVariable = new SchematicLocalStartVariable[0];

		/// <summary>
		/// If initial variables should be set each time this schematic runs.
		/// </summary>
		[EditorHelp("Initialize Each Run", "The initial variables will be set each time this schematic runs.\nIf disabled, the variables will only be set the first time the schematic runs.", "")]
		[EditorFoldout("Initial Local Variables", "Define (local) variables that will be set automatically at the start of the schematic.", "")]
		public bool initVarsEachRun = false;

		/// <summary>
		/// The local variables and their inital values.
		/// </summary>
		[EditorEndFoldout]
		public VariableSetter<SchematicObjectSelection> initialVariables = new VariableSetter<SchematicObjectSelection>();

		/// <summary>
		/// The actors.
		/// </summary>
		[EditorFoldout("Actors", "Actors are game objects that are already present in the scene.\nSome actors have to be assigned to the machine component's inspector when this schematic is used in a scene.\nThey need to already be placed in a scene to be used.", "")]
		[EditorEndFoldout]
		[EditorArray("Add Actor", "Adds an actor to this schematic.", "", "Remove", "Removes this actor from the schematic.", "", isCopy = true, callbackRemove = "actor", foldout = true,
			foldoutText = new string[] { "Actor", "Actors are game objects that are already present in the scene.", "" })]
		public SchematicActor[] actor = new SchematicActor[0];

		/// <summary>
		/// If prefabs spawned by this schematic should be destroyed at the end of the schematic.
		/// </summary>
		[EditorHelp("Destroy Prefabs", "All spawned prefabs will be destroyed at the end of this schematic.", "")]
		[EditorFoldout("Prefabs", "Schematics can spawn prefabs in the scene.\nA prefab can either be selected in the schematic or in the machine component in the scene.", "")]
		public bool destroyPrefabs = false;

		/// <summary>
		/// If a prefab spawned by this schematic should also be removed from being saved by prefab savers.
		/// </summary>
		[EditorHelp("Remove Prefab Saver", "Remove the spawned prefab from being saved by prefab savers.\nIf disabled and the prefab was spawned via a saved prefab, destroying it will save the game object's data and respawn it when loading the scene again.")]
		[EditorIndent]
		[EditorCondition("destroyPrefabs", true)]
		[EditorEndCondition]
		public bool removePrefabSaver = true;

		/// <summary>
		/// The prefab resources.
		/// </summary>
		[EditorEndFoldout]
		[EditorArray("Add Prefab Resource", "Adds a prefab resource to this schematic.", "", "Remove", "Removes this prefab from the schematic.", "", isCopy = true, callbackRemove = "prefab", foldout = true,
			foldoutText = new string[] { "Prefab", "Prefabs can be spawned in the scene by this schematic.", "" })]
		public SchematicPrefab[] prefab = new SchematicPrefab[0];

		/// <summary>
		/// The audio clip resources.
		/// </summary>
		[EditorFoldout("Audio Clips", "Schematics can play audio clips in the scene.\nAudio clips can either be defined directly in the steps where they are used, or in the schematic's settings to allow overriding them in machine components.", "")]
		[EditorEndFoldout]
		[EditorArray("Add Audio Clip Resource", "Adds an audio clip resource to this schematic.", "", "Remove", "Removes this audio clip from the schematic.", "", isCopy = true, callbackRemove = "audio", foldout = true,
			foldoutText = new string[] { "Audio Clip", "Audio clips can be played by the schematic.", "" })]
		public SchematicAudioClip[] audioClip = new SchematicAudioClip[0];

		/// <summary>
		/// The audio mixer resources.
		/// </summary>
		[EditorFoldout("Audio Mixers", "Schematics can use audio mixers.\nAudio mixers can either be defined directly in the steps where they are used, or in the schematic's settings to allow overriding them in machine components.", "")]
		[EditorEndFoldout]
		[EditorArray("Add Audio Mixer Resource", "Adds an audio mixer resource to this schematic.", "", "Remove", "Removes this audio mixer from the schematic.", "", isCopy = true, callbackRemove = "audiomixer", foldout = true,
			foldoutText = new string[] { "Audio Mixer", "Audio mixers can be used by the schematic.", "" })]
		public SchematicAudioMixer[] audioMixer = new SchematicAudioMixer[0];

		/// <summary>
		/// The audio mixer group resources.
		/// </summary>
		[EditorFoldout("Audio Mixer Groups", "Schematics can use audio mixer groups.\nAudio mixer groups can either be defined directly in the steps where they are used, or in the schematic's settings to allow overriding them in machine components.", "")]
		[EditorEndFoldout]
		[EditorArray("Add Audio Mixer Group Resource", "Adds an audio mixer group resource to this schematic.", "", "Remove", "Removes this audio mixer group from the schematic.", "", isCopy = true, callbackRemove = "audiomixergroup", foldout = true,
			foldoutText = new string[] { "Audio Mixer Group", "Audio mixer groups can be used by the schematic.", "" })]
		public SchematicAudioMixerGroup[] audioMixerGroup = new SchematicAudioMixerGroup[0];

		/// <summary>
		/// The sprite resources.
		/// </summary>
		[EditorFoldout("Sprites", "Schematics can change/display sprites.\nSprites can either be defined directly in the steps where they are used, or in the schematic's settings to allow overriding them in machine components.", "")]
		[EditorEndFoldout]
		[EditorArray("Add Sprite Resource", "Adds a sprite resource to this schematic.", "", "Remove", "Removes this sprite from the schematic.", "", isCopy = true, callbackRemove = "sprite", foldout = true,
			foldoutText = new string[] { "Sprite", "Sprites can be changed/displayed by the schematic.", "" })]
		public SchematicSprite[] sprite = new SchematicSprite[0];

		/// <summary>
		/// The texture resources.
		/// </summary>
		[EditorFoldout("Textures", "Schematics can change/display textures.\nTextures can either be defined directly in the steps where they are used, or in the schematic's settings to allow overriding them in machine components.", "")]
		[EditorEndFoldout]
		[EditorArray("Add Texture Resource", "Adds a texture resource to this schematic.", "", "Remove", "Removes this texture from the schematic.", "", isCopy = true, callbackRemove = "texture", foldout = true,
			foldoutText = new string[] { "Texture", "Textures can be changed/displayed by the schematic.", "" })]
		public SchematicTexture[] texture = new SchematicTexture[0];

		/// <summary>
		/// The material resources.
		/// </summary>
		[EditorFoldout("Materials", "Schematics can change materials.\nMaterials can either be defined directly in the steps where they are used, or in the schematic's settings to allow overriding them in machine components.", "")]
		[EditorEndFoldout]
		[EditorArray("Add Material Resource", "Adds a material resource to this schematic.", "", "Remove", "Removes this material from the schematic.", "", isCopy = true, callbackRemove = "material", foldout = true,
			foldoutText = new string[] { "Material", "Materials can be changed/displayed by the schematic.", "" })]
		public SchematicMaterial[] material = new SchematicMaterial[0];

		/// <summary>
		/// The physic material resources.
		/// </summary>
		[EditorFoldout("Physic Materials", "Schematics can change physic materials.\nPhysic materials can either be defined directly in the steps where they are used, or in the schematic's settings to allow overriding them in machine components.", "")]
		[EditorEndFoldout]
		[EditorArray("Add Physic Material Resource", "Adds a physic material resource to this schematic.", "", "Remove", "Removes this physic material from the schematic.", "", isCopy = true, callbackRemove = "physicmaterial", foldout = true,
			foldoutText = new string[] { "Physic Material", "Physic materials can be changed/displayed by the schematic.", "" })]
		public SchematicPhysicMaterial[] physicMaterial = new SchematicPhysicMaterial[0];

		/// <summary>
		/// The physics material 2D resources.
		/// </summary>
		[EditorFoldout("Physics Material 2Ds", "Schematics can change physics material 2Ds.\nPhysics material 2Ds can either be defined directly in the steps where they are used, or in the schematic's settings to allow overriding them in machine components.", "")]
		[EditorEndFoldout]
		[EditorArray("Add Physics Material 2D Resource", "Adds a physics material 2D resource to this schematic.", "", "Remove", "Removes this physics material 2D from the schematic.", "", isCopy = true, callbackRemove = "physicsmaterial2D", foldout = true,
			foldoutText = new string[] { "Physic Material 2D", "Physics material 2Ds can be changed/displayed by the schematic.", "" })]
		public SchematicPhysicsMaterial2D[] physicsMaterial2D = new SchematicPhysicsMaterial2D[0];

		/// <summary>
		/// The schematic's nodes.
		/// </summary>
		[EditorHide]
		public Nodes.BaseSchematicNode[] node = new Nodes.BaseSchematicNode[0];

		/// <summary>
		/// The schematic's node groups.
		/// </summary>
		[EditorHide]
		public NodeGroup[] group = new NodeGroup[0];

		/// <summary>
		/// The schematic's start node.
		/// </summary>
		[EditorHide]
		public int startIndex = -1;

		/// <summary>
		/// If start and end slots should be used.
		/// </summary>
		[EditorHelp("Use End Slots", "Adds 2 additional slots to the 'Settings' node.\nThe connected nodes will be executed when stopping the schematic/machine ('Stop' slot) or at the end of the schematic ('End' slot).", "")]
		[EditorHide]
		public bool useEndSlots = false;

		/// <summary>
		/// The schematic's start node (in case the schematic gets machine stopped).
		/// </summary>
		[EditorHide]
		public int stopIndex = -1;

		/// <summary>
		/// The schematic's start node (in case the schematic ended normally).
		/// </summary>
		[EditorHide]
		public int endIndex = -1;

		/// <summary>
		/// The used layers.
		/// </summary>
		[EditorHide]
		public string[] layer = { "Base Layer" };

		/// <summary>
		/// Get the node's name.
		/// </summary>
		/// <returns>The node's name.</returns>
		public override string GetNodeName()
		{
			// The node name is fixed, because the settings node exists exactly once per schematic.
			return "Settings";
		}

		/// <summary>
		/// Gets the node's details.
		/// </summary>
		/// <returns>The node's details.</returns>
		public override string GetNodeDetails()
		{
			return "The settings of this schematic.\nDefine actors and resources (e.g. prefabs, audio clips, materials, etc.) and control blocks.";
		}

		/// <summary>
		/// Gets the name of a start-/end-slot.
		/// </summary>
		/// <param name="index">The slot's index 0...X.</param>
		/// <returns>The slot name.</returns>
		public override string GetNextName(int index)
		{
			// Slot 0 is "Start", slot 1 is "Stop" and slot 2 is "End"; any other index, including
			// negative ones, falls back to "Start".
			if (index == 1) { return "Stop"; }
			else if (index == 2) { return "End"; }
			else { return "Start"; }
		}

		/// <summary>
		/// Checks if this node can be removed.
		/// </summary>
		/// <returns>True if this node can be removed.</returns>
		public override bool IsRemovable()
		{
			// The settings node holds the schematic's configuration and entry points, so it can
			// never be deleted.
			return false;
		}

		/// <summary>
		/// Get if this node can be connected to by other nodes.
		/// </summary>
		/// <param name="layer">The layer we want to connect to.</param>
		/// <returns>True if other nodes can be connected to this node.</returns>
		public override bool IsConnectable(int layer)
		{
			// The settings node is only an entry point: it has outgoing connections but never
			// accepts incoming ones.
			return false;
		}

		/// <summary>
		/// Get the number of possible connections to other nodes.
		/// </summary>
		/// <returns>The number of possible connections.</returns>
		public override int GetNextCount() { return useEndSlots ? 3 : 1; }

		/// <summary>
		/// Gets a connection to another node.
		/// </summary>
		/// <param name="index">Index of the next has to be less than NextCount.</param>
		/// <returns>Next node connection index.</returns>
		public override int GetNext(int index)
		{
			// When end slots are off, every index resolves to the start node, so stop and end
			// connections are ignored even if they are still stored.
			if (useEndSlots)
			{
				if (index == 1) { return stopIndex; }
				else if (index == 2) { return endIndex; }
			}
			return startIndex;
		}

		/// <summary>
		/// Set a connection to another node, usually called by editor.
		/// </summary>
		/// <param name="index">Index of the next has to be less than NextCount.</param>
		/// <param name="next">The new next node connection.</param>
		public override void SetNext(int index, int next)
		{
			// Slot 0 can always be set; slots 1 and 2 are only written when end slots are enabled,
			// and other indices are ignored.
			if (index == 0) { startIndex = next; }
			else if (useEndSlots)
			{
				if (index == 1) { stopIndex = next; }
				else if (index == 2) { endIndex = next; }
			}
		}
	}
}
