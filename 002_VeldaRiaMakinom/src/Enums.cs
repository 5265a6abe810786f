using System;

namespace VeldaRia.Makinom
{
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
