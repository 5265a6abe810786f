using System;
using System.Collections.Generic;
using VeldaRia.Makinom.Components;

namespace VeldaRia.Makinom
{
	public enum AnimationClipValue
	{
		Length = 0,
		Speed,
		NormalizedSpeed,
		Time,
		NormalizedTime,
		Weight
	}
	public enum AnimationSystem
	{
		Legacy = 0,
		Mecanim
	}
	public enum ApplicationPathType
	{
		None = 0,
		DataPath,
		PersistentDataPath,
		StreamingAssetsPath,
		TemporaryCachePath
	}
	public enum AssetBundleLoadType
	{
		LoadFromFile = 0
	}
	public enum AudioSourceOrigin
	{
		MusicChannel = 0,
		SoundChannel,
		GameObject
	}
	public enum AutoCheckType
	{
		Always = 0,
		Auto,
		Start
	}
	public enum AxisType
	{
		X = 0,
		Y,
		Z
	}
	public enum BoundsExpansionType
	{
		Once = 0,
		Time,
		Start,
		Stop
	}
	/// <summary>
	/// RandomPosition names no property of the bounds: it asks for a random point inside them.
	/// </summary>
	public enum BoundsValueType
	{
		Center = 0,
		Extents,
		Min,
		Max,
		Size,
		RandomPosition
	}
	/// <summary>
	/// None is 0, so a default-initialized field uses no child object.
	/// </summary>
	public enum ChildObjectType
	{
		None = 0,
		Path,
		Name,
		Tag
	}
	public enum ColorChangeType
	{
		Renderer = 0,
		Light,
		Field
	}
	/// <summary>
	/// Also used where only a choice between a horizontal and a vertical axis is needed, e.g. a
	/// speed or a joystick axis.
	/// </summary>
	public enum ColumnFill
	{
		Horizontal = 0,
		Vertical
	}
	/// <summary>
	/// The first four members find one component, the All members every component in the same
	/// places.
	/// </summary>
	public enum ComponentScope
	{
		Single = 0,
		InChildren,
		InParent,
		FromRoot,
		All,
		AllInChildren,
		AllInParent,
		AllFromRoot
	}
	public enum ComponentScopeSingle
	{
		InObject = 0,
		InChildren,
		InParent,
		FromRoot
	}
	public enum ConditionAutoCheckType
	{
		None = 0,
		Start,
		Enable
	}
	public enum ContentCheckType
	{
		Name = 0,
		ShortName,
		Description,
		CustomContent
	}
	/// <summary>
	/// [int change] is the difference between the new and the old block count.
	/// </summary>
	public delegate void ControlBlockChanged( int change );
	public enum ControlBlockType
	{
		None = 0,
		Player,
		Camera,
		Both
	}
	public enum ControlPlaceType
	{
		Game = 0,
		Camera
	}
	/// <summary>
	/// Listed in the order of ValueCheckType's first eight members.
	/// </summary>
	public enum DateTimeCheck
	{
		IsEqual = 0,
		NotEqual,
		IsLess,
		IsLessEqual,
		IsGreater,
		IsGreaterEqual,
		RangeInclusive,
		RangeExclusive
	}
	public enum DateTimeOperator
	{
		Add = 0,
		Sub,
		Set
	}
	/// <summary>
	/// From the smallest part to the largest.
	/// </summary>
	public enum DateTimePartType
	{
		Tick = 0,
		Millisecond,
		Second,
		Minute,
		Hour,
		Day,
		Month,
		Year
	}
	public enum DebugType
	{
		Log = 0,
		Warning,
		Error
	}
	public enum EnableSelection
	{
		Enable = 0,
		Disable,
		Toggle
	}
	/// <summary>
	/// None is 0: no fade; Stop ends a running one.
	/// </summary>
	public enum FadeType
	{
		None = 0,
		Stop,
		Fade,
		Flash,
		Blink
	}
	public enum FindObjectType
	{
		Name = 0,
		Tag,
		Component,
		Filter
	}
	/// <summary>
	/// FindObjectType without Filter.
	/// </summary>
	public enum FindObjectTypeSimple
	{
		Name = 0,
		Tag,
		Component
	}
	public enum FloatSmoothing
	{
		None = 0,
		Lerp,
		SmoothStep
	}
	public enum FlyingTextObjectCreationType
	{
		None = 0,
		Empty,
		Prefab
	}
	/// <summary>
	/// [float value] in, the text shown for it out.
	/// </summary>
	public delegate string FormatFloatValue( float value );
	public enum GameObjectType
	{
		User = 0,
		Target,
		Player,
		SelectedData,
		SelectedObject,
		GridRoot,
		GridCell
	}
	/// <summary>
	/// Returns the object, or null to leave the choice to the next one asked.
	/// </summary>
	public delegate object GetObject();
	/// <summary>
	/// [List&lt;object&gt; data, ref List&lt;T&gt; list]: adds the matching entries of data to list.
	/// </summary>
	public delegate void GetSelectedData<T>( List<object> data, ref List<T> list );
	/// <summary>
	/// [List&lt;object&gt; data]: returns the first matching entry, or null when there is none.
	/// </summary>
	public delegate T GetSelectedDataSingle<T>( List<object> data );
	public enum GlobalMachineSceneChangeType
	{
		All = 0,
		Custom
	}
	public enum GlobalMachineType
	{
		Call = 0,
		Auto,
		Key,
		Scene
	}
	public enum GravityType
	{
		None = 0
	}
	public enum GridAnimateType
	{
		None = 0,
		Interpolate,
		Machine
	}
	public enum GridCellMode
	{
		All = 0,
		Empty,
		Assigned
	}
	public enum GridMoveRepeat
	{
		No = 0,
		Yes,
		UntilOneUnmovable,
		UntilAllUnmovable
	}
	public enum HierarchyCheckType
	{
		Parent = 0,
		Child,
		ParentAndChild
	}
	/// <summary>
	/// Default is 0 and stands for the plane of the game settings; XZ and XY follow in the order of
	/// HorizontalPlaneType.
	/// </summary>
	public enum HorizontalPlaneOverrideType
	{
		Default = 0,
		XZ,
		XY
	}
	/// <summary>
	/// XZ is 0: the ground of a 3D game; XY is the ground of a 2D game.
	/// </summary>
	public enum HorizontalPlaneType
	{
		XZ = 0,
		XY
	}
	/// <summary>
	/// Down, Hold and Up follow the press; Any takes each of them.
	/// </summary>
	public enum InputHandling
	{
		Down = 0,
		Hold,
		Up,
		Any
	}
	/// <summary>
	/// Auto is 0: the box is in pause while the game is paused.
	/// </summary>
	public enum InPauseMode
	{
		Auto = 0,
		No,
		Yes
	}
	public enum InteractionRaycastUse
	{
		OnlyHit = 0,
		InChildren,
		InParent,
		InChildrenFirst,
		InParentFirst,
		All
	}
	public enum LegacyAnimationPlayMode
	{
		Stop = 0,
		Play
	}
	/// <summary>
	/// Alphabetical, so Intensity, the usual default, is not 0.
	/// </summary>
	public enum LightFloatType
	{
		BounceIntensity = 0,
		CookieSize,
		Intensity,
		Range,
		ShadowBias,
		ShadowCustomResolution,
		ShadowNearPlane,
		ShadowNormalBias,
		ShadowStrength,
		SpotAngle
	}
	public enum LightModeType
	{
		LightType = 0,
		LightmapBakeType,
		RenderMode,
		ShadowResolution,
		LightShadows
	}
	public enum ListChangeType
	{
		Add = 0,
		Remove,
		Set,
		Clear
	}
	public enum ListSelectionType
	{
		First = 0,
		Last,
		Random,
		All
	}
	public enum ListSortType
	{
		Ascending = 0,
		Descending,
		Reverse,
		Random
	}
	/// <summary>
	/// The single origins of VariableOrigin, each followed later by its List member; the
	/// SelectedData pair comes last, so the values do not line up with VariableOrigin.
	/// </summary>
	public enum ListVariableOrigin
	{
		Local = 0,
		Global,
		Object,
		ObjectID,
		LocalList,
		GlobalList,
		ObjectList,
		ObjectIDList,
		SelectedData,
		SelectedDataList
	}
	public enum MachineConditionFailType
	{
		None = 0,
		Disable,
		Destroy
	}
	/// <summary>
	/// [BaseMachineComponent machineComponent] is the machine that ended.
	/// </summary>
	public delegate void MachineEnded( BaseMachineComponent machineComponent );
	public enum MachineExecutionType
	{
		Single = 0,
		Multi,
		Blocking
	}
	/// <summary>
	/// The Unity frame function a machine ticks in.
	/// </summary>
	public enum MachineUpdateType
	{
		Update = 0,
		LateUpdate,
		FixedUpdate
	}
	public enum MecanimDurationType
	{
		Fixed = 0,
		AnimationClip
	}
	public enum MecanimGetParameterType
	{
		Bool = 0,
		Int,
		Float
	}
	/// <summary>
	/// Values the animator can be read for; the Delta, Pivot and Target members have no setter, so
	/// MecanimVector3Type leaves them out.
	/// </summary>
	public enum MecanimGetVector3Type
	{
		BodyPosition = 0,
		BodyRotation,
		RootPosition,
		RootRotation,
		DeltaPosition,
		DeltaRotation,
		PivotPosition,
		TargetPosition,
		TargetRotation,
		IKPosition,
		IKRotation
	}
	public enum MecanimPlayMode
	{
		None = 0,
		Play,
		CrossFade
	}
	public enum MecanimVector3Type
	{
		BodyPosition = 0,
		BodyRotation,
		RootPosition,
		RootRotation,
		LookAtPosition,
		IKPosition,
		IKRotation
	}
	public enum MecanimWeightType
	{
		Layer = 0,
		IKPosition,
		IKRotation,
		LookAt
	}
	/// <summary>
	/// NORMAL treats inactive inputs like active ones; HIDE hides them.
	/// </summary>
	public enum MenuControlInactiveInputHandling
	{
		NORMAL = 0,
		HIDE
	}
	public enum MouseTouchType
	{
		None = 0
	}
	/// <summary>
	/// No member is used by the code yet; IMoveSpeed only names the type.
	/// </summary>
	public enum MoveSpeedType
	{
	}
	/// <summary>
	/// How several float values become one: First takes the first, the others combine them all in
	/// list order.
	/// </summary>
	public enum MultiFloatValueUse
	{
		First = 0,
		Lowest,
		Highest,
		Average,
		Add,
		Sub,
		Multiply,
		Divide
	}
	/// <summary>
	/// AvoidancePriority and AreaMask are int properties of the agent, the others float.
	/// </summary>
	public enum NavMeshValueType
	{
		Speed = 0,
		Acceleration,
		AngularSpeed,
		AvoidancePriority,
		BaseOffset,
		Height,
		Radius,
		StoppingDistance,
		AreaMask
	}
	/// <summary>
	/// All is 0: every condition has to be valid; One: one is enough.
	/// </summary>
	public enum Needed
	{
		All = 0,
		One
	}
	public enum NotificationQueueType
	{
		Queue = 0,
		Replace
	}
	/// <summary>
	/// Takes no arguments and returns nothing.
	/// </summary>
	public delegate void Notify();
	/// <summary>
	/// [bool value]
	/// </summary>
	public delegate void NotifyBool( bool value );
	/// <summary>
	/// Returns true when the check holds.
	/// </summary>
	public delegate bool NotifyCheck();
	/// <summary>
	/// [GameStateAsset state] is the game state that changed.
	/// </summary>
	public delegate void NotifyGameState( GameStateAsset state );
	/// <summary>
	/// [int value]
	/// </summary>
	public delegate void NotifyInt( int value );
	/// <summary>
	/// [IInteractionBehaviour interaction] is the interaction that was added or removed.
	/// </summary>
	public delegate void NotifyInteraction( IInteractionBehaviour interaction );
	/// <summary>
	/// [VariableHandler handler, string key]
	/// </summary>
	public delegate void NotifyVariableChanged( VariableHandler handler, string key );
	/// <summary>
	/// [VariableHandler handler, string key, int index]
	/// </summary>
	public delegate void NotifyVariableListChanged( VariableHandler handler, string key, int index );
	/// <summary>
	/// None is 0; the others name the side one object is on, seen from the other.
	/// </summary>
	public enum Orientation
	{
		None = 0,
		Front,
		Back,
		Left,
		Right
	}
	public enum PathFollowType
	{
		Time = 0,
		Speed
	}
	public enum PathRotationType
	{
		None = 0,
		Value,
		LookAtObject
	}
	public enum PlayableDirectorStateType
	{
		Play = 0,
		Pause,
		Resume,
		Stop
	}
	public enum PlayableDirectorTimeType
	{
		Time = 0,
		Duration,
		InitialTime
	}
	/// <summary>
	/// None is 0, so a default-initialized field checks no range.
	/// </summary>
	public enum RangeCheckType
	{
		None = 0,
		InRange,
		OutOfRange
	}
	public enum RectChangeType
	{
		Bounds = 0,
		Position,
		Size
	}
	public enum ReflectionClassOrigin
	{
		Component = 0,
		Static,
		SelectedData
	}
	public enum RaycastType
	{
		Only3D = 0,
		Only2D,
		First3D,
		First2D
	}
	public enum ResourceOrderType
	{
		InSequence = 0,
		InReversedSequence,
		Random
	}
	public enum RigidbodyMoveType
	{
		Set = 0,
		MovePosition,
		Velocity
	}
	public enum RigidbodyRotationType
	{
		Set = 0,
		MoveRotation
	}
	public enum RotateToType
	{
		Position = 0,
		GameObject,
		MousePosition
	}
	/// <summary>
	/// RoundingDefault plus Default, which uses the rounding of the game settings.
	/// </summary>
	public enum Rounding
	{
		Default = 0,
		Ceil,
		Floor,
		Round
	}
	public enum RoundingDefault
	{
		Ceil = 0,
		Floor,
		Round
	}
	public enum SaveOption
	{
		Ignore = 0,
		Save,
		RunTimeOnly
	}
	/// <summary>
	/// [string sceneName]
	/// </summary>
	public delegate void SceneLoaded( string sceneName );
	/// <summary>
	/// The Additive members keep the scenes already loaded.
	/// </summary>
	public enum SceneLoadType
	{
		LoadLevel = 0,
		LoadLevelAdditive,
		LoadAsync,
		LoadAsyncAdditive
	}
	public enum SceneOrigin
	{
		Define = 0,
		Stored
	}
	public enum SceneSaveOption
	{
		All = 0,
		Current,
		None
	}
	public enum SceneTargetType
	{
		None = 0,
		SpawnID,
		Position,
		ScenePosition
	}
	public enum SelectedDataOriginType
	{
		Local = 0,
		Global,
		Object,
		ObjectID
	}
	public enum Selector
	{
		None = 0,
		All
	}
	public enum SendMessageType
	{
		SendMessage = 0,
		SendMessageUpwards,
		BroadcastMessage
	}
	/// <summary>
	/// [Color color] is the new color.
	/// </summary>
	public delegate void SetColor( UnityEngine.Color color );
	public enum SimpleOperator
	{
		Add = 0,
		Sub,
		Set
	}
	public enum SpawnAtType
	{
		First = 0,
		All,
		Center,
		Random
	}
	public enum SpawnTarget
	{
		Object = 0,
		SpawnPoint,
		Position
	}
	public enum StringValueCheck
	{
		IsEqual = 0,
		StartsWith,
		EndsWith,
		Contains
	}
	/// <summary>
	/// Underlying values follow declaration order from 0, so inserting a member anywhere but the
	/// end shifts every later value.
	/// </summary>
	public enum TerrainPositionType
	{
		WorldSpace = 0,
		TerrainSpace,
		AlphaMap,
		HeightMap
	}
	public enum TimeOriginType
	{
		Unity = 0,
		Makinom,
		Local,
	}
	/// <summary>
	/// Tick through Day name single parts of a span; the Total members name whole-span amounts, so
	/// their values can exceed one unit's range.
	/// </summary>
	public enum TimeSpanPartType
	{
		Tick = 0,
		Millisecond,
		Second,
		Minute,
		Hour,
		Day,
		TotalMilliseconds,
		TotalSeconds,
		TotalMinutes,
		TotalHours,
		TotalDays
	}
	/// <summary>
	/// None is 0, so a default-initialized field means no end.
	/// </summary>
	public enum TimerEndType
	{
		None = 0,
		Fixed,
		Relative
	}
	public enum TimerType
	{
		CountDown = 0,
		CountUp
	}
	/// <summary>
	/// Default comes first and has the value 0, so an unset override falls back to Default rather
	/// than Yes or No.
	/// </summary>
	public enum ToggleSettingOverride
	{
		Default,
		Yes,
		No
	}
	public enum ToggleType
	{
		Toggle = 0,
		On,
		Off
	}
	public enum TransformChange
	{
		None,
		TransformPoint,
		TransformDirection,
		InverseTransformPoint,
		InverseTransformDirection,
	}
	public enum TransformRotationType
	{
		Set = 0,
		Rotate,
		Set2D
	}
	public enum TransformVectorOrigin
	{
		Position = 0,
		Rotation,
		Scale,
		/// <summary>
		/// EditorName groups the six direction members under one Direction submenu; the member
		/// names and values are unaffected.
		/// </summary>
		[EditorName("Direction/Up")]
		Up,
		[EditorName("Direction/Down")]
		Down,
		[EditorName("Direction/Forward")]
		Forward,
		[EditorName("Direction/Back")]
		Back,
		[EditorName("Direction/Right")]
		Right,
		[EditorName("Direction/Left")]
		Left,
		Velocity,
		LocalPosition,
		LocalRotation,
		LastMoveDirection
	}
	public enum UIBoxAutoScrollType
	{
		Enable = 0,
		Disable,
		OnIndexChange
	}
	/// <summary>
	/// Takes no arguments and returns nothing.
	/// </summary>
	public delegate void UpdateTick();
	public enum UsedObjectChange
	{
		None = 0,
		SelectedData,
		SelectedObject
	}
	/// <summary>
	/// Approximately and the partial-range members were added after the full ranges, so their
	/// numeric values do not sit next to their related checks.
	/// </summary>
	public enum ValueCheckType
	{
		IsEqual = 0,
		NotEqual,
		IsLess,
		IsLessEqual,
		IsGreater,
		IsGreaterEqual,
		RangeInclusive,
		RangeExclusive,
		Approximately,
		NotApproximately,
		RangeInclusiveLower,
		RangeInclusiveUpper,
	}
	/// <summary>
	/// Listed in a different order from VariableInputType, where Float comes before Int, so the two
	/// cannot be cast into each other by value.
	/// </summary>
	public enum VariableBaseType
	{
		String = 0,
		Bool,
		Int,
		Float,
		Vector3,
	}
	public enum VariableChangeType
	{
		Variable = 0,
		Template
	}
	public enum VariableConditionType
	{
		Variable = 0,
		Conditions,
		Template,
	}
	/// <summary>
	/// Float is 2 and Int is 3 here, the reverse of VariableBaseType.
	/// </summary>
	public enum VariableInputType
	{
		String = 0,
		Bool,
		Float,
		Int,
	}
	public enum VariableListChangeType
	{
		Add,
		Insert,
		Set,
		Random,
		Last,
	}
	public enum VariableListGetType
	{
		Index,
		Random,
		Last,
		Lowest,
		Highest,
	}
	/// <summary>
	/// [VariableHandler handler, string key, VariableListChangeType changeType, int index, VariableRemoveType type]
	/// </summary>
	public delegate void VariableListRemoved( VariableHandler handler, string key, VariableListChangeType changeType, int index, VariableRemoveType type );

	public enum VariableOrigin
	{
		Local = 0,
		Global,
		Object,
		ObjectID,
		SelectedData,
	}
	/// <summary>
	/// All is 0 and the per-type members mirror VariableBaseType's order shifted up by one.
	/// </summary>
	public enum VariableRemoveType
	{
		All = 0,
		String,
		Bool,
		Int,
		Float,
		Vector3,
	}
	/// <summary>
	/// [VariableHandler handler, string key, VariableRemoveType type]
	/// </summary>
	public delegate void VariableRemoved( VariableHandler handler, string key, VariableRemoveType type );
	/// <summary>
	/// Extends VariableBaseType's order with AxisVector3, so the first five values line up with
	/// VariableBaseType.
	/// </summary>
	public enum VariableType
	{
		String = 0,
		Bool,
		Int,
		Float,
		Vector3,
		AxisVector3,
	}
	public enum Vector3Direction
	{
		Up = 0,
		Down,
		Forward,
		Back,
		Right,
		Left
	}
	public enum Vector3ListSortType
	{
		XYZ = 0,
		XZY,
		YXZ,
		YZX,
		ZXY,
		ZYX,
		SquareMagnitude
	}
	public enum VelocityShotType
	{
		MostDirect = 0,
		Highest,
		Lowest,
		Random
	}
	public enum VerticalAlignment
	{
		Top = 0,
		Middle,
		Bottom
	}
	public enum VisibilityCheckType
	{
		RendererIsVisible = 0,
		CameraViewport,
		FrustumPlanes
	}
	public enum VolumeChangeType
	{
		Set = 0,
		Fade,
		Mute,
		Unmute,
	}
}
