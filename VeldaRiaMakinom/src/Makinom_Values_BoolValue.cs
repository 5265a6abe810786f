/*
 * Wraps a configurable bool source. BoolValue holds a type name and a settings object derived from
 * BoolValue_BaseType<T>. GetValue forwards to that settings object and, when the call carries
 * debug info, records the result there. Each settings subclass reads its bool from a different
 * place: a fixed value, a variable, a CSV cell, the pause state or an input button. Most of them
 * can invert that bool through a negate flag. The constructors set type from the current settings
 * instance, and EditorAutoSetup swaps the instance when type names a different subclass, handing
 * over the old data and falling back to the fixed-value type when the name cannot be used.
 */
using System;
using UnityEngine;

namespace VeldaRia.Makinom
{
	[HighlightSettings( 2 )]
	public class BoolValue< T > : BaseData where T : IObjectSelection, new()
	{
		/// <summary>
		/// Name of the settings subclass in use; EditorAutoSetup compares it with the current
		/// settings instance and rebuilds settings when they disagree.
		/// </summary>
		[EditorHelp( "Bool Type", "Select which kind of value will be used:", "" )]
		[EditorInfo( settingBaseType = typeof( BoolValue_BaseType ), settingAutoSetup = "settings" )]
		public String type = "";

		/// <summary>
		/// Starts as the fixed-value type, so a BoolValue made with the default constructor yields
		/// false until it is configured.
		/// </summary>
		[EditorIndent]
		public BoolValue_BaseType< T > settings = new BoolValue_ValueType< T >();
		
		public BoolValue()
		{
			// Takes the name from the instance the field initializer created, so type and settings
			// agree from the start.
			type = settings.GetGenericTypeName();
		}
		
		public BoolValue( Boolean value )
		{
			// Replaces the default instance first; type is read afterwards so it names the new
			// fixed-value instance.
			settings = new BoolValue_ValueType< T >( value );
			type = settings.GetGenericTypeName();
		}
		
		public BoolValue( Type settingsType )
		{
			// The name is stored first, and EditorAutoSetup can then replace the default instance
			// from the field initializer with one of the named type.
			type = ReflectionTypeHandler.GetGenericTypeName( settingsType );
			EditorAutoSetup( "settings" );
		}
		
		/// <summary>
		/// Forwards the settings' answer on whether GetValue reads anything from the call.
		/// </summary>
		public virtual Boolean NeedsCall
		{
			get { return settings.NeedsCall; }
		}
		
		/// <summary>
		/// call may be null: each settings type decides whether it reads the call, and the debug
		/// step below is skipped without one.
		/// </summary>
		public Boolean GetValue( IDataCall call )
		{
			bool value = settings.GetValue( call );
			
			// Logging happens after evaluation, so the debug entry holds the final value with any
			// negation already applied.
			if ( call != null && call.HasDebug )
				call.DebugInfo.AddValue( this, value );

			return value;
		}

		public override String ToString()
		{
			return settings.ToString();
		}
		
		/// <summary>
		/// Only acts when type and the current settings instance no longer match, as when the Type
		/// constructor has just set a new name.
		/// </summary>
		public override void EditorAutoSetup( String fieldName )
		{
			if ( !settings.IsType( type ) )
			{
				// The old settings' data is captured before any swap, and each branch below passes
				// it to whichever instance replaces them.
				DataObject data = settings.GetData();
				
				// The name is resolved only among subclasses of the non-generic base, and the
				// resulting generic definition is closed with T on the next line.
				Type t = ReflectionTypeHandler.Instance.GetType( type, typeof( BoolValue_BaseType ) );
				
				if ( t != null )
				{
					System.Object obj = ReflectionTypeHandler.Instance.CreateInstance( t.MakeGenericType( new Type[] { typeof( T ) } ) );
					// An object that is not a BoolValue_BaseType<T> is dropped for the fixed-value
					// type, and type is rewritten to name it so the pair stays consistent.
					if ( obj is BoolValue_BaseType< T > )
					{
						settings = ( BoolValue_BaseType< T > ) obj;
						settings.SetData( data );
					}
					else 
					{
						settings = new BoolValue_ValueType< T >();
						settings.SetData( data );
						type = settings.GetGenericTypeName();
					}
				}
				else
				{
					// An unresolvable name also falls back to the fixed-value type, with type
					// rewritten to match.
					settings = new BoolValue_ValueType< T >();
					settings.SetData( data );
					type = settings.GetGenericTypeName();
				}
			}
		}
	}
	
	/// <summary>
	/// Non-generic root used as the lookup base for type names; NeedsCall defaults to true, and
	/// subclasses that never read the call override it to false.
	/// </summary>
	public abstract class BoolValue_BaseType : BaseTypeData
	{
		public abstract Boolean GetValue( IDataCall call );

		public virtual Boolean NeedsCall
		{
			get { return true; }
		}
		
		protected BoolValue_BaseType()
		{
		}
	}

	/// <summary>
	/// Generic layer that ties every settings subclass to the same object selection type T as its
	/// owning BoolValue&lt;T&gt;.
	/// </summary>
	public abstract class BoolValue_BaseType< T > : BoolValue_BaseType where T : IObjectSelection, new()
	{
		protected BoolValue_BaseType()
		{
		}
	}
	
	[EditorSettingInfo( "Bool Variable", "The value of a bool variable." )] 
	public class BoolValue_BoolVariableType< T > : BoolValue_BaseType< T > where T : IObjectSelection, new()
	{
		public VariableGet< T > variable = new VariableGet< T >();
		[EditorHelp( "Negate", "Negate the bool value, i.e. true becomes false, false becomes true." )]
		public Boolean negate = false;

		public BoolValue_BoolVariableType()
		{
		}
		
		/// <summary>
		/// Without a handler the result stays false before negation, so a negated variable with no
		/// handler yields true.
		/// </summary>
		public override Boolean GetValue( IDataCall call )
		{
			Boolean result = false;
			
			VariableHandler handler = variable.GetFirstHandler( call );
			
			if ( handler != null )
				result = variable.GetBool( call, handler, variable.key.GetValue( call ) );

			return ( negate ) ? !result : result;
		}
		
		public override String ToString()
		{
			return ( ( negate ) ? "!" : "" ) + variable.ToString();
		}
	}
	
	[EditorSettingInfo( "CSV Row Index Column Index", "The value of a CSV file in a defined row (index) and column (index).", listName = "CSV/CSV Row Index Column Index" )] 
	public class BoolValue_CSVRowIndexColumnIndexType< T > : BoolValue_BaseType< T > where T : IObjectSelection, new()
	{
		public CSVFileValue_RowIndexColumnIndex csv = new CSVFileValue_RowIndexColumnIndex();
		[EditorHelp( "Negate", "Negate the bool value, i.e. true becomes false, false becomes true." )]
		public Boolean negate = false;

		public BoolValue_CSVRowIndexColumnIndexType()
		{
		}
		
		/// <summary>
		/// csv.GetValue takes no call here, so this type never needs one.
		/// </summary>
		public override Boolean NeedsCall
		{
			get { return false; }
		}
		
		/// <summary>
		/// A null or unparsable cell gives false. A failed Boolean.TryParse leaves result false,
		/// and the integer fallback sets true only for exactly 1. E.g. "True" gives true, "1" gives
		/// true, and "0", "2" or "yes" give false.
		/// </summary>
		public override Boolean GetValue( IDataCall call )
		{
			Boolean result = false;
			
			String value = csv.GetValue();
			if ( value != null )
			{
				if ( !Boolean.TryParse( value, out result ) )
				{
					Int32 intRes = 0;
					if ( Int32.TryParse( value, out intRes ) )
						result = ( intRes == 1 );
				}
			}

			return ( negate ) ? !result : result;
		}
		
		public override String ToString()
		{
			return ( ( negate ) ? "!" : "" ) + csv.ToString();
		}
	}
	
	[EditorSettingInfo( "CSV Row Index Column Key", "The value of a CSV file in a defined row (index) and column (key).", listName = "CSV/CSV Row Index Column Key" )] 
	public class BoolValue_CSVRowIndexColumnKeyType< T > : BoolValue_BaseType< T > where T : IObjectSelection, new()
	{
		public CSVFileValue_RowIndexColumnKey< T > csv = new CSVFileValue_RowIndexColumnKey< T >();
		[EditorHelp( "Negate", "Negate the bool value, i.e. true becomes false, false becomes true." )]
		public Boolean negate = false;

		public BoolValue_CSVRowIndexColumnKeyType()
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
		/// Parsing matches the index/index type: a bool literal first, then only the integer 1
		/// counts as true.
		/// </summary>
		public override Boolean GetValue( IDataCall call )
		{
			Boolean result = false;
			
			String value = csv.GetValue( call );
			if ( value != null )
			{
				if ( !Boolean.TryParse( value, out result ) )
				{
					Int32 intRes = 0;
					if ( Int32.TryParse( value, out intRes ) )
						result = ( intRes == 1 );
				}
			}

			return ( negate ) ? !result : result;
		}
		
		public override String ToString()
		{
			return ( ( negate ) ? "!" : "" ) + csv.ToString();
		}
	}
	
	[EditorSettingInfo( "CSV Row Key Column Index", "The value of a CSV file in a defined row (key) and column (index).", listName = "CSV/CSV Row Key Column Index" )] 
	public class BoolValue_CSVRowKeyColumnIndexType< T > : BoolValue_BaseType< T > where T : IObjectSelection, new()
	{
		public CSVFileValue_RowKeyColumnIndex< T > csv = new CSVFileValue_RowKeyColumnIndex< T >();
		[EditorHelp( "Negate", "Negate the bool value, i.e. true becomes false, false becomes true." )]
		public Boolean negate = false;

		public BoolValue_CSVRowKeyColumnIndexType()
		{
		}
		
		public override Boolean NeedsCall
		{
			get { return csv.NeedsCall; }
		}
		
		/// <summary>
		/// Parsing matches the other CSV types; only the row and column lookup differs.
		/// </summary>
		public override Boolean GetValue( IDataCall call )
		{
			Boolean result = false;
			
			String value = csv.GetValue( call );
			if ( value != null )
			{
				if ( !Boolean.TryParse( value, out result ) )
				{
					Int32 intRes = 0;
					if ( Int32.TryParse( value, out intRes ) )
						result = ( intRes == 1 );
				}
			}

			return ( negate ) ? !result : result;
		}
		
		public override String ToString()
		{
			return ( ( negate ) ? "!" : "" ) + csv.ToString();
		}
	}
	
	[EditorSettingInfo( "CSV Row Key Column Key", "The value of a CSV file in a defined row (key) and column (key).", listName = "CSV/CSV Row Key Column Key" )] 
	public class BoolValue_CSVRowKeyColumnKeyType< T > : BoolValue_BaseType< T > where T : IObjectSelection, new()
	{
		public CSVFileValue_RowKeyColumnKey< T > csv = new CSVFileValue_RowKeyColumnKey< T >();
		[EditorHelp( "Negate", "Negate the bool value, i.e. true becomes false, false becomes true." )]
		public Boolean negate = false;

		public BoolValue_CSVRowKeyColumnKeyType()
		{
		}
		
		public override Boolean NeedsCall
		{
			get { return csv.NeedsCall; }
		}
		
		/// <summary>
		/// Parsing matches the other CSV types; only the row and column lookup differs.
		/// </summary>
		public override Boolean GetValue( IDataCall call )
		{
			Boolean result = false;
			
			String value = csv.GetValue( call );
			if ( value != null )
			{
				if ( !Boolean.TryParse( value, out result ) )
				{
					Int32 intRes = 0;
					if ( Int32.TryParse( value, out intRes ) )
						result = ( intRes == 1 );
				}
			}

			return ( negate ) ? !result : result;
		}
		
		public override String ToString()
		{
			return ( ( negate ) ? "!" : "" ) + csv.ToString();
		}
	}

	[EditorSettingInfo( "Input Key Button", "The state of an input key's button (true if the button is pressed)." )] 
	public class BoolValue_InputKeyButtonType< T > : BoolValue_BaseType< T > where T : IObjectSelection, new()
	{
		[EditorHelp( "Input Key", "Select the input key that will be used.", "" )]
		public AssetSelection< InputKeyAsset > inputKey = new AssetSelection< InputKeyAsset >();
		[EditorHelp( "Negate", "Negate the bool value, i.e. true becomes false, false becomes true." )]
		public Boolean negate = false;

		public BoolValue_InputKeyButtonType()
		{
		}
		
		/// <summary>
		/// Reads the button through call.InputID, so this type keeps the base NeedsCall of true.
		/// </summary>
		public override Boolean GetValue( IDataCall call )
		{
			return ( negate ) ?
				!InputKey.GetButton( inputKey.StoredAsset, call.InputID ) :
				 InputKey.GetButton( inputKey.StoredAsset, call.InputID );
		}
		
		public override String ToString()
		{
			return ( ( negate ) ?  "!" : "" ) + inputKey.ToString();
		}
	}
	
	[EditorSettingInfo( "Pause State", "The game's current pause state (true if the game is paused)." )] 
	public class BoolValue_PauseStateType< T > : BoolValue_BaseType< T > where T : IObjectSelection, new()
	{
		[EditorHelp( "Negate", "Negate the bool value, i.e. true becomes false, false becomes true." )]
		public Boolean negate = false;

		public BoolValue_PauseStateType()
		{
		}
		
		/// <summary>
		/// Reads only the global pause state, so no call is required.
		/// </summary>
		public override Boolean NeedsCall
		{
			get { return false; }
		}
		
		public override Boolean GetValue( IDataCall call )
		{
			return ( negate ) ?
				!Maki.Game.Paused :
				 Maki.Game.Paused;
		}
		
		public override String ToString()
		{
			return ( negate ) ?  "!Pause state" : "Pause state";
		}
	}
	
	[EditorSettingInfo( "Unity Input Button", "The state of an Unity input's button (true if the button is pressed)." )] 
	public class BoolValue_UnityInputButtonType< T > : BoolValue_BaseType< T > where T : IObjectSelection, new()
	{
		[EditorHelp( "Input Name", "Define the name of the Unity input that will be used.\nMust match the input's name in the Unity Input Manager.", "" )]
		public StringValue< T > unityInputName = new StringValue< T >();
		[EditorHelp( "Input Handling", "Select when the input will be recognized:\n- Down: When the button is pressed down.\n- Hold: While the button is held down.\n- Up: When the button is released.\n- Any: When the button is pressed down, held down or released.", "" )]
		public InputHandling unityInputHandling = InputHandling.Down;
		[EditorHelp( "Negate", "Negate the bool value, i.e. true becomes false, false becomes true." )]
		public Boolean negate = false;

		public BoolValue_UnityInputButtonType()
		{
		}
		
		public override Boolean NeedsCall
		{
			get { return unityInputName.NeedsCall; }
		}
		
		/// <summary>
		/// An InputHandling value outside the four handled cases leaves result false, so the output
		/// is then just the negate flag.
		/// </summary>
		public override Boolean GetValue( IDataCall call )
		{
			Boolean result = false;
			
			// Down, Hold and Up map to Input.GetButtonDown, GetButton and GetButtonUp. Any is true
			// if one of the three is, checked in that order and stopping at the first true, and
			// each check evaluates unityInputName again.
			if ( unityInputHandling == InputHandling.Down )
				result = Input.GetButtonDown( unityInputName.GetValue( call ) );
			else if ( InputHandling.Hold == unityInputHandling )
				result = Input.GetButton( unityInputName.GetValue( call ) );
			else if ( InputHandling.Up == unityInputHandling )
				result = Input.GetButtonUp( unityInputName.GetValue( call ) );
			else if ( InputHandling.Any == unityInputHandling )
				result = Input.GetButtonDown( unityInputName.GetValue( call ) ) || Input.GetButton( unityInputName.GetValue( call ) )
					|| Input.GetButtonUp( unityInputName.GetValue( call ) );

			return ( negate ) ? !result : result;
		}
		
		public override String ToString()
		{
			return ( ( negate ) ? "!" : "" ) + unityInputHandling.ToString() + "(" + unityInputName.ToString() + ")";
		}
	}
	
	[EditorSettingInfo( "Value", "A defined value." )] 
	public class BoolValue_ValueType< T > : BoolValue_BaseType< T > where T : IObjectSelection, new()
	{
		[EditorHelp( "Bool Value", "Define the bool value that will be used.", "" )]
		public Boolean value = false;

		public BoolValue_ValueType()
		{
		}
		
		public BoolValue_ValueType( Boolean value )
		{
			this.value = value;
		}
		
		/// <summary>
		/// A constant needs no call, so GetValue ignores it and null is acceptable.
		/// </summary>
		public override Boolean NeedsCall
		{
			get { return false; }
		}
		
		public override Boolean GetValue( IDataCall call )
		{
			return value;
		}
		
		public override String ToString()
		{
			return value.ToString();
		}
	}
}
