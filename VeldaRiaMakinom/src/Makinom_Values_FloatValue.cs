/*
 * Provides a configurable float source built like the bool values. FloatValue<T> keeps a type name
 * and a FloatValue_BaseType<T> settings instance. GetValue forwards to the settings and passes the
 * raw number through mathFunction before any debug logging. Settings subclasses read the number
 * from game objects (angles, distance), variable handlers and their lists, CSV cells, time
 * sources, the running formula call or Unity math constants. EditorAutoSetup keeps type and
 * settings in agreement, handing the old data to a new instance and falling back to the
 * fixed-value type when the name cannot be used; GetValuePreview and GetUsedHandlers forward the
 * same way.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace VeldaRia.Makinom
{
	[HighlightSettings( 1 )]
	[EditorCombinedField( new string[]{ "type",
		"settings.value", "settings.value2",
		"settings.formula", "settings.inputKey",
		"settings.axisType", "settings.offset",
		"settings.layerMask", "settings.playerPrefsKey",
		"settings.speedType"
	}, flexibleSpace = true )]
	public class FloatValue<T> : BaseData, ICustomVisualization where T : IObjectSelection, new()
	{
		// Compared by EditorAutoSetup with the current settings instance to decide whether
		// settings must be rebuilt.
		[EditorHelp( "Float Type", "Select which kind of value will be used:", "" )]
		[EditorInfo( settingBaseType = typeof( FloatValue_BaseType ), settingAutoSetup = "settings" )]
		[EditorHide]
		[EditorWidth( 150f, true, noHorizontal = true )]
		public String type = "";

		// Starts as the fixed-value type, so a default FloatValue returns mathFunction applied to
		// 0 until it is configured.
		[EditorIndent]
		public FloatValue_BaseType< T > settings = new FloatValue_ValueType< T >();

		/// <summary>
		/// Some math result manipulation.
		/// </summary>
		public MathFunction mathFunction = new MathFunction();
		
		public FloatValue()
		{
			// Takes the name from the instance the field initializer created, so type and settings
			// agree from the start.
			type = settings.GetGenericTypeName();
		}
		
		public FloatValue( Single value )
		{
			// Replaces the default instance first; type is read afterwards so it names the new
			// fixed-value instance.
			settings = new FloatValue_ValueType< T >( value );
			type = settings.GetGenericTypeName();
		}
		
		public FloatValue( Type settingsType )
		{
			// The name is stored first, and EditorAutoSetup can then replace the default instance
			// with one of the named type.
			type = ReflectionTypeHandler.GetGenericTypeName( settingsType );
			EditorAutoSetup( "settings" );
		}
		
		// Base loading runs first, and mathFunction.OldDataUpgrade is then handed the same data
		// together with the "mathType" key.
		public override void SetData ( DataObject data ) 
		{
			base.SetData ( data );
			
			mathFunction.OldDataUpgrade( data, "mathType" );
		}

		public virtual Boolean NeedsCall
		{
			get { return settings.NeedsCall; }
		}
		
		// mathFunction is applied before logging, so the debug entry and the return value are the
		// same post-function number; a null call skips only the debug step.
		public virtual Single GetValue( IDataCall call )
		{
			Single value = mathFunction.Use( settings.GetValue( call ) );
			
			if ( call != null && call.HasDebug )
				call.DebugInfo.AddValue( this, value );
						
			return value;
		}
		
		// Same value path as GetValue without the debug entry; the base settings preview simply
		// calls their normal GetValue.
		public virtual Single GetValuePreview( IDataCall call )
		{
			return mathFunction.Use( settings.GetValuePreview( call ) );
		}
		
		// Lets the settings add the variable handlers they read to the caller's list. In this file
		// only the float variable type adds any; the rest keep the empty base behaviour.
		public virtual void GetUsedHandlers( ref List< VariableHandler > list, DataCall call )
		{
			settings.GetUsedHandlers( ref list, call );
		}

		public override String ToString()
		{
			// With no math function the text is only the settings' text; otherwise the function's
			// text and a space come first.
			return ( mathFunction.IsNone ? "" : ( mathFunction.ToString() + " " ) ) + settings.ToString();
		}
		
		// Same swap as the bool wrapper: the old data is carried over, the name is resolved under
		// FloatValue_BaseType and closed with T, and any failure falls back to the fixed-value
		// type with type rewritten to match.
		public override void EditorAutoSetup( String fieldName )
		{
			if ( !settings.IsType( type ) )
			{
				DataObject data = settings.GetData();
				Type t = ReflectionTypeHandler.Instance.GetType( type, typeof( FloatValue_BaseType ) );
				
				if ( t != null )
				{
					System.Object obj = ReflectionTypeHandler.Instance.CreateInstance( t.MakeGenericType( new Type[] { typeof( T ) } ) );
					if ( obj is FloatValue_BaseType< T > )
					{
						settings = ( FloatValue_BaseType< T > ) obj;
						settings.SetData( data );
					}
					else
					{
						settings = new FloatValue_ValueType< T >();
						settings.SetData( data );
						type = settings.GetGenericTypeName();
					}
				}
				else
				{
					settings = new FloatValue_ValueType< T >();
					settings.SetData( data );
					type = settings.GetGenericTypeName();
				}
			}
		}
	}
	
	/// <summary>
	/// Non-generic root for type lookup. NeedsCall defaults to true, GetValuePreview defaults to
	/// GetValue, and GetUsedHandlers defaults to adding nothing.
	/// </summary>
	public abstract class FloatValue_BaseType : BaseTypeData
	{
		public abstract Single GetValue( IDataCall call );
		
		public virtual Boolean NeedsCall
		{
			get { return true; }
		}
		
		public virtual Single GetValuePreview( IDataCall call )
		{
			return GetValue( call );
		}
		
		public virtual void GetUsedHandlers( ref List< VariableHandler > list, DataCall call )
		{
		}
	}

	public abstract class FloatValue_BaseType< T > : FloatValue_BaseType where T : IObjectSelection, new()
	{
	}
	
	[EditorSettingInfo( "Angle (Position)", "The angle from a game object to a position.", listName = "Game Object/Angle (Position)" )] 
	public class FloatValue_AnglePositionType< T > : FloatValue_BaseType< T > where T : IObjectSelection, new()
	{
		[EditorTitleLabel( "From Object" )]
		public T fromObject = new T();
		[EditorTitleLabel( "To Position" )]
		public Vector3Value< T > position = new Vector3Value< T >();

		public FloatValue_AnglePositionType()
		{
		}
		
		/// <summary>
		/// A missing source object gives 0, and the target position is only evaluated when the
		/// object exists; the angle is taken on the game settings' horizontal plane.
		/// </summary>
		public override Single GetValue( IDataCall call )
		{
			GameObject from = fromObject.GetObject( call );
			
			if ( from != null )
				return VectorHelper.HorizontalAngle( from.transform, position.GetValue( call ), Maki.GameSettings.horizontalPlane );

			return 0f;
		}
		
		public override String ToString()
		{
			return "Angle(" + fromObject.ToString() + ", " + position.ToString() + ")";
		}
	}
	
	[EditorSettingInfo( "Angle", "The angle between 2 game objects.", listName = "Game Object/Angle" )] 
	public class FloatValue_AngleType< T > : FloatValue_BaseType< T > where T : IObjectSelection, new()
	{
		[EditorTitleLabel( "From Object" )]
		public T fromObject = new T();
		[EditorTitleLabel( "To Object" )]
		public T toObject = new T();
		[EditorHelp( "Use Direction", "The angle between the forward directions of the objects will be used.\nE.g. the angle will be 0 if both are looking into the same direction, -180/180 if they look into opposite directions.\nIf disabled, the angle between the positions will be checked.\nE.g. the result will be 0 if 'from' looks directly at the 'to', -180/180 if he looks away from the 'to'." )]
		public Boolean direction = false;

		public FloatValue_AngleType()
		{
		}
		
		/// <summary>
		/// Both objects must pass Unity's object truth test, which also fails for destroyed
		/// objects, or the result is 0; toObject is only resolved once fromObject exists.
		/// </summary>
		public override Single GetValue( IDataCall call )
		{
			GameObject from = fromObject.GetObject( call );
			if ( from )
			{
				GameObject to = toObject.GetObject( call );
				// direction chooses between comparing the two facing directions and measuring
				// toward the other object's position.
				if ( to )
					return ( direction ) ? 
						VectorHelper.HorizontalDirectionAngle( from.transform, to.transform, Maki.GameSettings.horizontalPlane ) :
						VectorHelper.HorizontalAngle( from.transform, to.transform, Maki.GameSettings.horizontalPlane );
			}

			return 0f;
		}
		
		public override String ToString()
		{
			return "Angle(" + fromObject.ToString() + ", " + toObject.ToString() + ")";
		}
	}

	[EditorSettingInfo( "Bool List Count", "The number of values in a bool variable list.", listName = "List Count/Bool List Count" )] 
	public class FloatValue_BoolListCountType< T > : FloatValue_BaseType< T > where T : IObjectSelection, new()
	{
		public Variable< T > listCount = new Variable< T >();

		public FloatValue_BoolListCountType()
		{
		}
		
		/// <summary>
		/// Returns the bool list's entry count under the key as a float; a missing handler, or one
		/// without lists, gives 0.
		/// </summary>
		public override Single GetValue( IDataCall call )
		{
			VariableHandler handler = listCount.GetFirstHandler( call );
			
			if ( handler != null && handler.HasLists )
				return handler.Lists.CountBool( listCount.key.GetValue( call ) );

			return 0f;
		}
		
		public override String ToString()
		{
			return listCount.ToString();
		}
	}
	
	[EditorSettingInfo( "CSV Row Index Column Index", "The value of a CSV file in a defined row (index) and column (index).", listName = "CSV/CSV Row Index Column Index" )] 
	public class FloatValue_CSVRowIndexColumnIndexType< T > : FloatValue_BaseType< T > where T : IObjectSelection, new()
	{
		[EditorHelp( "As Int", "The value will be parsed as an integer value." )]
		public Boolean asInt = false;
		public CSVFileValue_RowIndexColumnIndex csv = new CSVFileValue_RowIndexColumnIndex();

		public FloatValue_CSVRowIndexColumnIndexType()
		{
		}
		
		/// <summary>
		/// csv.GetValue takes no call here, so none is needed.
		/// </summary>
		public override Boolean NeedsCall
		{
			get { return false; }
		}
		
		/// <summary>
		/// A null or unparsable cell gives 0. With asInt the cell goes through Int32.TryParse, so
		/// "3.7" fails and gives 0 rather than 3. Otherwise Single.TryParse reads it with the
		/// current culture's number format.
		/// </summary>
		public override Single GetValue( IDataCall call )
		{
			String value = csv.GetValue();
			if ( asInt )
			{
				Int32 intValue = 0;
				if ( value != null && Int32.TryParse( value, out intValue ) )
					return intValue;
				return 0f;
			}
			else
			{
				Single floatValue = 0f;
				if ( value != null && Single.TryParse( value, out floatValue ) )
					return floatValue;
				return 0f;
			}
		}
		
		public override String ToString()
		{
			return csv.ToString() + ( asInt ? " (as int)" : "" );
		}
	}
	
	[EditorSettingInfo( "CSV Row Index Column Key", "The value of a CSV file in a defined row (index) and column (key).", listName = "CSV/CSV Row Index Column Key" )] 
	public class FloatValue_CSVRowIndexColumnKeyType< T > : FloatValue_BaseType< T > where T : IObjectSelection, new()
	{
		[EditorHelp( "As Int", "The value will be parsed as an integer value." )]
		public Boolean asInt = false;
		public CSVFileValue_RowIndexColumnKey< T > csv = new CSVFileValue_RowIndexColumnKey< T >();

		public FloatValue_CSVRowIndexColumnKeyType()
		{
		}
		
		/// <summary>
		/// Depends on the CSV lookup, whose GetValue receives the call.
		/// </summary>
		public override Boolean NeedsCall
		{
			get { return csv.NeedsCall; }
		}
		
		/// <summary>
		/// Parsing matches the index/index type; only the row and column lookup differs.
		/// </summary>
		public override Single GetValue( IDataCall call )
		{
			String value = csv.GetValue( call );
			if ( asInt )
			{
				Int32 intValue = 0;
				if ( value != null && Int32.TryParse( value, out intValue ) )
					return intValue;
				return 0f;
			}
			else
			{
				Single floatValue = 0f;
				if ( value != null && Single.TryParse( value, out floatValue ) )
					return floatValue;
				return 0f;
			}
		}
		
		public override String ToString()
		{
			return csv.ToString() + ( asInt ? " (as int)" : "" );
		}
	}
	
	[EditorSettingInfo( "CSV Row Key Column Index", "The value of a CSV file in a defined row (key) and column (index).", listName = "CSV/CSV Row Key Column Index" )] 
	public class FloatValue_CSVRowKeyColumnIndexType< T > : FloatValue_BaseType< T > where T : IObjectSelection, new()
	{
		[EditorHelp( "As Int", "The value will be parsed as an integer value." )]
		public Boolean asInt = false;
		public CSVFileValue_RowKeyColumnIndex< T > csv = new CSVFileValue_RowKeyColumnIndex< T >();

		public FloatValue_CSVRowKeyColumnIndexType()
		{
		}
		
		public override Boolean NeedsCall
		{
			get { return csv.NeedsCall; }
		}
		
		/// <summary>
		/// Parsing matches the index/index type; only the row and column lookup differs.
		/// </summary>
		public override Single GetValue( IDataCall call )
		{
			String value = csv.GetValue( call );
			if ( asInt )
			{
				Int32 intValue = 0;
				if ( value != null && Int32.TryParse( value, out intValue ) )
					return intValue;
				return 0f;
			}
			else
			{
				Single floatValue = 0f;
				if ( value != null && Single.TryParse( value, out floatValue ) )
					return floatValue;
				return 0f;
			}
		}
		
		public override String ToString()
		{
			return csv.ToString() + ( asInt ? " (as int)" : "" );
		}
	}
	
	[EditorSettingInfo( "CSV Row Key Column Key", "The value of a CSV file in a defined row (key) and column (key).", listName = "CSV/CSV Row Key Column Key" )] 
	public class FloatValue_CSVRowKeyColumnKeyType< T > : FloatValue_BaseType< T > where T : IObjectSelection, new()
	{
		[EditorHelp( "As Int", "The value will be parsed as an integer value." )]
		public Boolean asInt = false;
		public CSVFileValue_RowKeyColumnKey< T > csv = new CSVFileValue_RowKeyColumnKey< T >();

		public FloatValue_CSVRowKeyColumnKeyType()
		{
		}
		
		public override Boolean NeedsCall
		{
			get { return csv.NeedsCall; }
		}
		
		/// <summary>
		/// Parsing matches the index/index type; only the row and column lookup differs.
		/// </summary>
		public override Single GetValue( IDataCall call )
		{
			String value = csv.GetValue( call );
			if ( asInt )
			{
				Int32 intValue = 0;
				if ( value != null && Int32.TryParse( value, out intValue ) )
					return intValue;
				return 0f;
			}
			else
			{
				Single floatValue = 0f;
				if ( value != null && Single.TryParse( value, out floatValue ) )
					return floatValue;
				return 0f;
			}
		}
		
		public override String ToString()
		{
			return csv.ToString() + ( asInt ? " (as int)" : "" );
		}
	}

	[EditorSettingInfo( "Current Value (Formula)", "The current value of the formula, 0 if used outside of a formula.", listName = "Value/Current Value (Formula)" )] 
	public class FloatValue_CurrentValueType< T > : FloatValue_BaseType< T > where T : IObjectSelection, new()
	{
		public FloatValue_CurrentValueType()
		{
		}
		
		/// <summary>
		/// The running result is read only when the call is a FormulaCall; any other call,
		/// including null, gives 0.
		/// </summary>
		public override Single GetValue( IDataCall call )
		{
			FormulaCall formulaCall = call as FormulaCall;
			
			return ( formulaCall != null ) ? formulaCall.result : 0f;
		}
		
		public override String ToString()
		{
			return "Current value";
		}
	}
	
	[EditorSettingInfo( "Date And Time", "The current real date and time in seconds (since 1-1-1970).", listName = "Time/Date and Time" )] 
	public class FloatValue_DateAndTimeType< T > : FloatValue_BaseType< T > where T : IObjectSelection, new()
	{
		[EditorHelp( "Time Offset (s)", "The offset time in seconds that will be added to the current time." )]
		[EditorHide]
		[EditorWidth( 150f, true, noHorizontal = true )]
		public Single offset = 0f;
		[EditorHelp( "Is UTC", "The date and time are in UTC format.\nIf disabled, the local date and time is used." )]
		public Boolean isUTC = false;

		public FloatValue_DateAndTimeType()
		{
		}
		
		/// <summary>
		/// Reads only the system clock, never the call.
		/// </summary>
		public override Boolean NeedsCall
		{
			get { return false; }
		}
		
		public override Single GetValue( IDataCall call )
		{
			// Seconds from midnight on 1 January 1970, UTC or local, taken as a double and cast to
			// Single before offset is added. E.g. 90 seconds past that origin with an offset of 10
			// gives 100.
			return ( Single )( isUTC ? DateTime.UtcNow : DateTime.Now ).Subtract( new DateTime( 1970, 1, 1, 0, 0, 0, isUTC ? DateTimeKind.Utc : DateTimeKind.Local ) ).TotalSeconds + offset;
		}
		
		public override String ToString()
		{
			return ( isUTC ? "UTC Date/Time + " : "Local Date/Time + " ) + offset.ToString();
		}
	}

	[EditorSettingInfo( "Deg 2 Rad", "Degrees-to-radians conversion constant.", listName = "Math/Deg 2 Rad" )] 
	public class FloatValue_Deg2RadType< T > : FloatValue_BaseType< T > where T : IObjectSelection, new()
	{
		public FloatValue_Deg2RadType()
		{
		}
		
		public override Boolean NeedsCall
		{
			get { return false; }
		}
		
		public override Single GetValue( IDataCall call )
		{
			// Mathf.Deg2Rad is PI / 180, so multiplying a degree value by it gives radians.
			return Mathf.Deg2Rad;
		}
		
		public override String ToString()
		{
			return "Deg2Rad";
		}
	}
	
	[EditorSettingInfo( "Delta Time", "The time in seconds since the last frame.", listName = "Time/Delta Time" )] 
	public class FloatValue_DeltaTimeType< T > : FloatValue_BaseType< T > where T : IObjectSelection, new()
	{
		[EditorHelp( "Time Offset (s)", "The offset time in seconds that will be added to the current time." )]
		[EditorHide]
		[EditorWidth( 150f, true, noHorizontal = true )]
		public Single offset = 0f;
		[EditorHelp( "Time Origin", "Select where the time value originates:\n- Unity: The overall Unity time.\n- Makinom: The Makinom time.\n- Local: The local time. In schematics, this is the schematic's delta time, otherwise the Makinom delta time." )]
		public TimeOriginType timeOrigin = TimeOriginType.Makinom;

		public FloatValue_DeltaTimeType()
		{
		}
		
		/// <summary>
		/// Only the Local origin reads the call's DeltaTime, so only that origin needs a call.
		/// </summary>
		public override Boolean NeedsCall
		{
			get { return ( TimeOriginType.Local ==  timeOrigin ); }
		}
		
		/// <summary>
		/// Unity uses Time.deltaTime, Makinom the game's DeltaTime and Local the call's. An
		/// unhandled origin returns 0 without the offset. E.g. a Makinom delta of 0.016 with an
		/// offset of 0.5 gives 0.516.
		/// </summary>
		public override Single GetValue( IDataCall call )
		{
			if ( timeOrigin == TimeOriginType.Unity )
				return Time.deltaTime + offset;
			else if ( TimeOriginType.Makinom ==  timeOrigin )
				return Maki.Game.DeltaTime + offset;
			else if ( TimeOriginType.Local ==  timeOrigin )
				return call.DeltaTime + offset;

			return 0f;
		}
		
		public override String ToString()
		{
			return "Delta time + " + offset.ToString();
		}
	}
	
	[EditorSettingInfo( "Distance", "The distance between 2 game objects.", listName = "Game Object/Distance" )] 
	public class FloatValue_DistanceType< T > : FloatValue_BaseType< T > where T : IObjectSelection, new()
	{
		[EditorTitleLabel( "From Object" )]
		public T distanceFrom = new T();
		[EditorTitleLabel( "To Object" )]
		public T distanceTo = new T();
		[EditorHelp( "Ignore Distance", "The distance along the enabled axes will be ignored, e.g. enabling Y will ignore the height difference." )]
		public AxisBool ignoreDistance = new AxisBool();
		[EditorHelp( "Ignore Radius", "The radius of the game objects will be ignored for the destination distance check." )]
		public Boolean ignoreRadius = false;

		public FloatValue_DistanceType()
		{
		}
		
		/// <summary>
		/// Both objects are resolved and passed, with the ignored axes and the radius flag,
		/// straight to VectorHelper.Distance.
		/// </summary>
		public override Single GetValue( IDataCall call )
		{
			return VectorHelper.Distance( distanceFrom.GetObject( call ), distanceTo.GetObject( call ), ignoreDistance, ignoreRadius );
		}
		
		public override String ToString()
		{
			return "Distance(" + distanceFrom.ToString() + ", " + distanceTo.ToString() + ")";
		}
	}
	
	[EditorSettingInfo( "Epsilon", "The smallest value a float can have different from 0.", listName = "Math/Epsilon" )] 
	public class FloatValue_EpsilonType< T > : FloatValue_BaseType< T > where T : IObjectSelection, new()
	{
		public FloatValue_EpsilonType()
		{
		}
		
		public override Boolean NeedsCall
		{
			get { return false; }
		}
		
		public override Single GetValue( IDataCall call )
		{
			return Mathf.Epsilon;
		}
		
		public override String ToString()
		{
			return "Epsilon";
		}
	}
	
	[EditorSettingInfo( "Float List Count", "The number of values in a float variable list.", listName = "List Count/Float List Count" )] 
	public class FloatValue_FloatListCountType< T > : FloatValue_BaseType< T > where T : IObjectSelection, new()
	{
		public Variable< T > listCount = new Variable< T >();

		public FloatValue_FloatListCountType()
		{
		}
		
		/// <summary>
		/// Returns the float list's entry count under the key as a float; a missing handler, or one
		/// without lists, gives 0.
		/// </summary>
		public override Single GetValue( IDataCall call )
		{
			VariableHandler handler = listCount.GetFirstHandler( call );
			
			if ( handler != null && handler.HasLists )
				return handler.Lists.CountFloat( listCount.key.GetValue( call ) );

			return 0f;
		}
		
		public override String ToString()
		{
			return listCount.ToString();
		}
	}

	[EditorSettingInfo( "Float Variable", "The value of a float variable.", listName = "Variable/Float Variable" )] 
	public class FloatValue_FloatVariableType< T > : FloatValue_BaseType< T > where T : IObjectSelection, new()
	{
		public VariableGet< T > variable = new VariableGet< T >();
		[EditorHelp( "Multi Value Use", "Select how multiple values will be used (e.g. when using selected data with multiple variable sources):\n- First: Use the first available value.\n- Lowest: Use the lowest available value.\n- Highest: Use the highest available value.\n- Average: Use the average of all available values.\n- Add: Sum all available values (i.e. value1 + value 2 + value3 ...).\n- Sub: Subtract all available values (i.e. value1 - value2 - value3 ...).\n- Multiply: Multiply all available values (i.e. value1 * value2 * value3 ...).\n- Divide: Divide all available values (i.e. value1 / value2 / value3 ...)." )]
		[EditorCondition( "variable.IsSingle", false )]
		[EditorEndCondition]
		public MultiFloatValueUse multiValueType = MultiFloatValueUse.First;

		public FloatValue_FloatVariableType()
		{
		}
		
		/// <summary>
		/// In single mode the first handler's float is returned directly, or 0 without a handler.
		/// Otherwise every handler is gathered and the values are combined by multiValueType.
		/// </summary>
		public override Single GetValue( IDataCall call )
		{
			Single result = 0f;

			if ( variable.IsSingle )
			{
				VariableHandler handler = variable.GetFirstHandler( call );
				if ( handler != null )
					return variable.GetFloat( call, handler, variable.key.GetValue( call ) );
			}
			else
			{
				List< VariableHandler > handlers = variable.GetHandlers( call );
				
				// For list variables only handlers whose lists hold the float key contribute. E.g.
				// three handlers, two of them holding 2 and 5, give 7 with Add and 3.5 with
				// Average.
				if ( variable.IsList )
				{
					String key = variable.key.GetValue( call );
					List< Single > values = new List< Single >();
					
					for ( Int32 i = 0; i < handlers.Count; i++ )
					{
						if ( handlers[ i ].HasLists && handlers[ i ].Lists.KeyExistsFloat( key ) )
							values.Add( variable.GetFloat( call, handlers[ i ], key ) );
					}
					
					result = ValueHelper.GetMultiValue( values, multiValueType );
				}
				else
					result = VariableHandler.GetMultiFloat( variable.key.GetValue( call ), handlers, multiValueType );

				// The handler list is added back to the pool once the result is computed, so it
				// must not be used after this line; the single-handler path never takes a list.
				Maki.Pooling.VariableHandlerLists.Add( handlers );
			}
			
			return result;
		}
		
		/// <summary>
		/// Adds this variable's handlers for the given call to the caller's list.
		/// </summary>
		public override void GetUsedHandlers( ref List< VariableHandler > list, DataCall call )
		{
			variable.GetHandlers( ref list, call );
		}

		public override String ToString()
		{
			return variable.ToString();
		}
	}

}
