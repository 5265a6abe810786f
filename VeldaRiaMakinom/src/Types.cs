/// @file Types.cs
///
/// @section DESCRIPTION
///
/// General types and structures for use in Makinom and the editor.

using UnityEngine;

namespace VeldaRia.Makinom
{
	/// Animaion information structure.
	public struct AnimInfo
	{
		/// The animation system type.
		public AnimationSystem systemType;
		/// The name of the current animation.
		public string name;
		/// The length of the current animation.
		public float length;
		
		/// Empty AnimInfo.
		public static AnimInfo None {get {return new AnimInfo (AnimationSystem.Legacy, "", 0.0f);}}
	
		/// The AnimInfo constructor.
		/// @param name The name of the current animation.
		/// @param length The length of the current animation.
		public AnimInfo (AnimationSystem systemType, string name, float length)
		{
			// The system type is stored but the equality operators ignore it.
			this.systemType = systemType;
			this.name = name;
			this.length = length;
		}
	
		/// The equality operator.
		/// @param a1 The first AnimInfo to compare.
		/// @param a2 The second AnimInfo to compare.
		/// @return The result whether or not the AnimInfos are equal.
		public static bool operator == (AnimInfo a1, AnimInfo a2)
		{
			// Equality compares only the name and the exact float length, so infos from different
			// animation systems can be equal.
			return a1.name == a2.name && a1.length == a2.length;
		}
	
		/// The inequality operator.
		/// @param a1 The first AnimInfo to compare.
		/// @param a2 The second AnimInfo to compare.
		/// @return The result whether or not the AnimInfos are inequal.
		public static bool operator != (AnimInfo a1, AnimInfo a2)
		{
			return a1.name != a2.name || a1.length != a2.length;
		}
	
		/// The equals function, to compare with an object.
		/// @param o The object to compare.
		/// @return The result whether or not the AnimInfo is equal the object.
		public override bool Equals (object o)
		{
			// A null or non-AnimInfo argument makes the unbox cast throw; the exception is caught
			// and treated as not equal.
			try
			{
				return this == (AnimInfo) o;
			}
			catch
			{
				return false;
			}
		}
	
		/// The hash code function.
		/// @return The hash code.
		public override int GetHashCode ()
		{
			// A constant hash keeps equal values hashing the same, but every AnimInfo falls into
			// the same hash bucket.
			return 0;
		}
	}

	/// Boolean for x, y, and z axis.
	public class AxisBool : BaseData, ICustomVisualization
	{
		/// The store for the ignore height setting.
		protected static AxisBool ignoreHeight;

		/// The state whether or not to use the x axis.
		public bool x = false;
		/// The state whether or not to use the y axis.
		public bool y = false;
		/// The state whether or not to use the z axis.
		public bool z = false;
	
		/// Empty constructor, only for internal use.
		public AxisBool () : base ()
		{
		}
	
		/// Creates a new axis bool object w/ the given value.
		/// @param value The value of the axis bool object.
		public AxisBool (bool value)
		{
			x = value;
			y = value;
			z = value;
		}
		
		/// Creates a new axis bool object w/ the given values.
		/// @param x The value for the x axis.
		/// @param y The value for the y axis.
		/// @param z The value for the z axis.
		public AxisBool(bool x, bool y, bool z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}
		
		/// The ignore height setting.
		/// @note Y for XZ or Z for XY.
		public static AxisBool IgnoreHeight {get {
			// Built once from the game settings' horizontal plane and then cached, so a later
			// change to the plane is not picked up.
			if (ignoreHeight == null)
			{
				if (Maki.GameSettings.horizontalPlane == HorizontalPlaneType.XZ)
				{
					ignoreHeight = new AxisBool (false, true, false);
				}
				else
				{
					ignoreHeight = new AxisBool (false, false, true);
				}
			}
			
			return ignoreHeight;}}
			
		/// <summary>
		/// Unlike IgnoreHeight, this reads no settings and returns a new, uncached object each
		/// time.
		/// </summary>
		public static AxisBool CreateIgnoreHeight(HorizontalPlaneType plane)
		{
			if (plane == HorizontalPlaneType.XZ)
			{
				return new AxisBool (false, true,  false);
			}
			else
			{
				return new AxisBool (false, false, true );
			}
		}
	}

	/// A chance next node.
	/// @note If all chance next nodes' minimum and maximum arrays are empty, the standard node will be the next one.
	public class ChanceNextNode<T> : BaseData where T : IObjectSelection, new ()
	{
		/// The lower limit of the range.
		[EditorHelp ("Minimum Range", "The lower limit of the range.", "")]
		public FloatValue<T> minimum = new FloatValue<T> ();
		/// The upper limit of the range.
		[EditorHelp ("Maximum Range", "The upper limit of the range.", "")]
		[EditorSeparator]
		public FloatValue<T> maximum = new FloatValue<T> ();
		/// The next object.
		[EditorHide]
		public int next = -1;
		
		/// Empty constructor, only for internal use.
		public ChanceNextNode () : base ()
		{
		}
		
		/// Is in range?
		/// @param chance The chance.
		/// @param call The data call.
		/// @return The state whether or not the chance is in range.
		public bool Contains (float chance, IDataCall call)
		{
			// Both bounds are inclusive, so a chance equal to the shared boundary of two ranges
			// matches both, and the caller's order decides.
			return minimum.GetValue (call) <= chance && chance <= maximum.GetValue (call);
		}
		
		/// Obtains the string representation of the chances.
		/// @return The minimum and maximum range, separated by ' - '.
		public override string ToString ()
		{
			return minimum.ToString () + " - " + maximum.ToString ();
		}
	}

	/// CVS file value.
	public class CSVFileValue : BaseData
	{
		/// The stored tables.
		protected static System.Collections.Generic.Dictionary<TextAsset, string[][]> loadedTables = new System.Collections.Generic.Dictionary<TextAsset, string[][]> ();

		/// The text asset.
		[EditorHelp ("CSV Text Asset", "Select the text asset in CSV format that will be used.")]
		public AssetSource<TextAsset> textAsset = new AssetSource<TextAsset> ();
		/// The separator that separates the columns in the CSV file.
		[EditorHelp ("Separator", "Define the separator that is used in the CSV file to separate individual cells.")]
		[EditorIndent] public string separator = ";";
		/// Keep the CSV data loaded?
		/// @note If keep loaded is disabled, the file will be read each time using the CSV value.
		[EditorHelp ("Keep Loaded", "Keep the CSV data loaded.\nAll CSV files will first be checked if it was previously loaded, even when this option is disabled.\nYou can also load CSV data for later use in schematics via the 'Load CSV File' node.\nIf disabled, the file will be read each time using the CSV value.")]
		[EditorIndent] public bool keepLoaded = false;

		/// Empty constructor, only for internal use.
		public CSVFileValue () : base ()
		{
		}

		/// Checks keep loaded.
		public virtual void CheckKeepLoaded ()
		{
			if(keepLoaded)
			{
				Load(textAsset.StoredAsset, separator);
			}
		}

		/// Loads a CSV text asset.
		/// @param asset The text asset.
		/// @param separator The used separator.
		public static void Load (TextAsset asset, string separator)
		{
			// An asset that is already loaded is never reparsed, even with a different separator;
			// call Clear first to reload it.
			if (asset != null && !loadedTables.ContainsKey (asset) && asset.text != null && asset.text.Length > 0)
			{
				var used_separator = new string[]{separator};
				// Splitting on both CR and LF with empty entries removed drops blank lines, so
				// loaded row indexes skip them; the line-by-line path still counts blank lines.
				var rows = asset.text.Split (new char[]{'\r', '\n'}, System.StringSplitOptions.RemoveEmptyEntries);
				var table = new string[rows.Length][];
				for (int i = 0; i < rows.Length; i++)
				{
					// Cells are split on the separator string without quote handling, so a
					// separator inside a quoted cell still splits it.
					table[i] = rows[i].Split (used_separator, System.StringSplitOptions.None);
				}
				loadedTables.Add (asset, table);
			}
		}
		
		/// Clears a loaded text asset or all loaded assets.
		/// @param asset The text asset to clear or null for clearing all.
		public static void Clear (TextAsset asset)
		{
			// A null asset clears all loaded tables.
			if (asset == null)
			{
				loadedTables.Clear ();
			}
			else
			{
				loadedTables.Remove (asset);
			}
		}
	}

	/// CVS file value w/ row index and column index.
	public class CSVFileValue_RowIndexColumnIndex : CSVFileValue
	{
		/// The row index.
		[EditorHelp ("Row Index", "The index of the table row.")]
		[EditorLimit (0.0f, false)] public int rowIndex = 0;
		/// The column index.
		[EditorHelp ("Column Index", "The index of the table column.")]
		[EditorLimit (0.0f, false)] public int columnIndex = 0;

		/// Empty constructor, only for internal use.
		public CSVFileValue_RowIndexColumnIndex () : base ()
		{
		}

		/// <summary>
		/// Equality compares the resolved asset, separator and both indexes; GetHashCode is not
		/// overridden alongside it.
		/// </summary>
		public override bool Equals (object obj)
		{
			var o = obj as CSVFileValue_RowIndexColumnIndex;
			if (o != null)
			{
				return textAsset.StoredAsset == o.textAsset.StoredAsset && separator == o.separator && rowIndex == o.rowIndex && columnIndex == o.columnIndex;
			}
			return false;
		}

		/// Read the value.
		/// @return A value from the CSV file.
		public virtual string GetValue ()
		{
			if (textAsset.StoredAsset != null && textAsset.StoredAsset.text != null && textAsset.StoredAsset.text.Length > 0)
			{
				// Loads the table first when keep loaded is set, so the cached path below is
				// taken.
				CheckKeepLoaded ();
				var used_separator = new string[]{separator};
				string[][] table;
				if (loadedTables.TryGetValue (textAsset.StoredAsset, out table))
				{
					// Out-of-range indexes give null rather than throwing; negative indexes are
					// kept out only by the editor limit of 0.
					if (rowIndex < table.Length && columnIndex < table[rowIndex].Length)
					{
						return table[rowIndex][columnIndex];
					}
				}
				else
				{
					// Not loaded, read the text line by line.
					int r = 0;
					// This path counts every line, including blank ones, so row indexes can differ
					// from the loaded table on files with blank lines.
					string l = null;
					using (System.IO.StringReader read = new System.IO.StringReader (textAsset.StoredAsset.text))
					{
						while ((l = read.ReadLine ()) != null)
						{
							// After the target row is passed, the loop reads on to the end without
							// returning, so a too-short row costs a full scan.
							if (r == rowIndex)
							{
								var c = l.Split (used_separator, System.StringSplitOptions.None);
								if(columnIndex < c.Length)
								{
									return c[columnIndex];
								}
							}
							r++;
						}
					}
				}
			}
			return null;
		}

		/// Gets the string representation the local CSV file value.
		/// @return The text asset, row index, and column index, separated by ', ' and with a space before the row index.
		public override string ToString ()
		{
			return textAsset.ToString () + " " + rowIndex.ToString () + ", " + columnIndex.ToString ();
		}
	}

	/// CSV file value w/ row key and column index.
	public class CSVFileValue_RowKeyColumnIndex<T> : CSVFileValue where T : IObjectSelection, new ()
	{
		/// The row key.
		[EditorHelp ("Row Key", "The key of the row (value of a row's 1st column).")]
		public StringValue<T> rowKey = new StringValue<T> ();
		/// The column index.
		[EditorHelp ("Column Index", "The index of the table column.")]
		[EditorLimit (1.0f, false)] public int columnIndex = 1;
		
		/// Empty constructor, only for internal use.
		public CSVFileValue_RowKeyColumnIndex () : base ()
		{
		}

		/// Needs a call to read the value?
		public virtual bool NeedsCall {get {return rowKey.NeedsCall;}}

		public override bool Equals (object obj)
		{
			var o = obj as CSVFileValue_RowKeyColumnIndex<T>;
			if (o != null)
			{
				return textAsset.StoredAsset == o.textAsset.StoredAsset && separator == o.separator && columnIndex == o.columnIndex && rowKey.Equals (o.rowKey);
			}
			return false;
		}

		/// Gets the value from the CSV file w/ the given data call..
		/// @param call The data call.
		/// @return The data as string.
		public virtual string GetValue (IDataCall call)
		{
			if (textAsset.StoredAsset != null && textAsset.StoredAsset.text != null && textAsset.StoredAsset.text.Length > 0)
			{
				// The key is read before loading so it is resolved from the call even when the
				// file is scanned line by line.
				var used_key = rowKey.GetValue (call);
				CheckKeepLoaded ();
				var used_separator = new string[]{separator};
				string[][] table;
				if (loadedTables.TryGetValue (textAsset.StoredAsset, out table))
				{
					for (int i = 0; i < table.Length; i++)
					{
						// Rows need at least two cells to match, and the first match in file order
						// wins for duplicate keys.
						if (table[i].Length > 1 && columnIndex < table[i].Length && used_key == table[i][0])
						{
							return table[i][columnIndex];
						}
					}
				}
				else
				{
					// Not loaded, read the text line by line.
					string l = null;
					using (System.IO.StringReader read = new System.IO.StringReader (textAsset.StoredAsset.text))
					{
						while ((l = read.ReadLine ()) != null)
						{
							var c = l.Split (used_separator, System.StringSplitOptions.None);
							// Same rule as the loaded table: first row whose first cell equals the
							// key and which has enough cells.
							if (c.Length > 1 && used_key == c[0] && columnIndex < c.Length)
							{
								return c[columnIndex];
							}
						}
					}
				}
			}
			return null;
		}
	
		/// Gets the string representation the local CSV file value.
		/// @return The text asset, row key, and column index, separated by ', ' and with a space before the row key.
		public override string ToString ()
		{
			return textAsset.ToString () + " " + rowKey.ToString () + ", " + columnIndex.ToString ();
		}
	}

	/// CSV file value w/ row index and column key.
	public class CSVFileValue_RowIndexColumnKey<T> : CSVFileValue where T : IObjectSelection, new ()
	{
		/// The row index.
		[EditorHelp ("Row Index", "The index of the table row.")]
		[EditorLimit (1.0f, false)] public int rowIndex = 1;
		/// The column key.
		[EditorHelp ("Column Key", "The key of the column (value of the 1st row's column).")]
		public StringValue<T> columnKey = new StringValue<T> ();
		
		/// Empty constructor, only for internal use.
		public CSVFileValue_RowIndexColumnKey () : base ()
		{
		}
		
		/// Needs a call to read the value?
		public virtual bool NeedsCall {get {return columnKey.NeedsCall;}}

		public override bool Equals (object obj)
		{
			var o = obj as CSVFileValue_RowIndexColumnKey<T>;
			if (o != null)
			{
				return textAsset.StoredAsset == o.textAsset.StoredAsset && separator == o.separator && rowIndex == o.rowIndex && columnKey.Equals (o.columnKey);
			}
			return false;
		}
		
		/// Gets the value from the CSV file w/ the given data call..
		/// @param call The data call.
		/// @return The data as string.
		public virtual string GetValue (IDataCall call)
		{
			if (textAsset.StoredAsset != null && textAsset.StoredAsset.text != null && textAsset.StoredAsset.text.Length > 0)
			{
				var used_key = columnKey.GetValue (call);
				CheckKeepLoaded ();
				var used_separator = new string[]{separator};
				string[][] table;
				if (loadedTables.TryGetValue (textAsset.StoredAsset, out table))
				{
					// Needs a header plus at least one row; rowIndex 0 would return header cells,
					// which the editor limit of 1 prevents.
					if (table.Length > 1 && rowIndex < table.Length)
					{
						for (int i = 0; i < table[0].Length; i++)
						{
							if (used_key == table[0][i])
							{
								// The first header cell equal to the key wins; a row shorter than
								// that column gives null.
								return i < table[rowIndex].Length ? table[rowIndex][i] : null;
							}
						}
					}
				}
				else
				{
					// Not loaded, read the text line by line.
					int line = 0;
					int column = -1;
					string l = null;
					using (System.IO.StringReader read = new System.IO.StringReader (textAsset.StoredAsset.text))
					{
						while ((l = read.ReadLine ()) != null)
						{
							if (line == 0)
							{
								var c = l.Split (used_separator, System.StringSplitOptions.None);
								for (int i = 0; i < c.Length; i++)
								{
									if (used_key == c[i])
									{
										column = i;
										break;
									}
								}
								// An unknown column key ends the scan at once with null.
								if (column < 0)
								{
									return null;
								}
							}
							else if(line == rowIndex)
							{
								var c = l.Split (used_separator, System.StringSplitOptions.None);
								if(column < c.Length)
								{
									return c[column];
								}
							}
							line++;
						}
					}
				}
			}
			return null;
		}
	
		/// Gets the string representation the local CSV file value.
		/// @return The text asset, row index, and column key, separated by ', ' and with a space before the row index.
		public override string ToString ()
		{
			return textAsset.ToString () + " " + rowIndex.ToString () + ", " + columnKey.ToString ();
		}
	}
	
	/// CSV file value w/ row key and column key.
	public class CSVFileValue_RowKeyColumnKey<T> : CSVFileValue where T : IObjectSelection, new ()
	{
		/// The row key.
		[EditorHelp ("Row Key", "The key of the row (value of a row's 1st column).")]
		public StringValue<T> rowKey = new StringValue<T> ();
		/// The column key.
		[EditorHelp ("Column Key", "The key of the column (value of the 1st row's column).")]
		public StringValue<T> columnKey = new StringValue<T> ();
		
		/// Empty constructor, only for internal use.
		public CSVFileValue_RowKeyColumnKey () : base ()
		{
		}
		
		/// Needs a call to read the value?
		public virtual bool NeedsCall {get {return rowKey.NeedsCall || columnKey.NeedsCall;}}

		public override bool Equals (object obj)
		{
			var o = obj as CSVFileValue_RowKeyColumnKey<T>;
			if (o != null)
			{
				return textAsset.StoredAsset == o.textAsset.StoredAsset && separator == o.separator && rowKey.Equals (o.rowKey) && columnKey.Equals (o.columnKey);
			}
			return false;
		}
		
		/// Gets the value from the CSV file w/ the given data call..
		/// @param call The data call.
		/// @return The data as string.
		public virtual string GetValue (IDataCall call)
		{
			// Row key names the first cell of a data row; column key names a header cell. The
			// header row is never matched as a data row.
			if (textAsset.StoredAsset != null && textAsset.StoredAsset.text != null && textAsset.StoredAsset.text.Length > 0)
			{
				var used_key = rowKey.GetValue (call);
				var used_column = columnKey.GetValue (call);
				CheckKeepLoaded ();
				var used_separator = new string[]{separator};
				string[][] table;
				if (loadedTables.TryGetValue (textAsset.StoredAsset, out table))
				{
					if (table.Length > 1)
					{
						int index = -1;
						// The header search starts at 1 because column 0 holds the row keys.
						for (int i = 1; i < table[0].Length; i++)
						{
							if (used_column == table[0][i])
							{
								index = i;
								break;
							}
						}
						if (index < 0)
						{
							return null;
						}
						// Data rows start at 1 so a row key that equals the header's first cell
						// does not match the header.
						for (int i = 1; i < table.Length; i++)
						{
							if (table[i].Length > 1 && used_key == table[i][0] && index < table[i].Length)
							{
								return table[i][index];
							}
						}
					}
				}
				else
				{
					// Not loaded, read the header line for the column, then the following lines for the row.
					bool firstLine = true;
					int column = -1;
					string l = null;
					using (System.IO.StringReader read = new System.IO.StringReader (textAsset.StoredAsset.text))
					{
						while ((l = read.ReadLine ()) != null)
						{
							if (firstLine)
							{
								firstLine = false;
								// This path searches the header from column 0, unlike the loaded
								// table, so a column key equal to the first header cell matches
								// here only.
								var c = l.Split (used_separator, System.StringSplitOptions.None);
								for (int i = 0; i < c.Length; i++)
								{
									if (used_column == c[i])
									{
										column = i;
										break;
									}
								}
								if (column < 0)
								{
									return null;
								}
							}
							else
							{
								var c = l.Split (used_separator, System.StringSplitOptions.None);
								if (c.Length > 1 && used_key == c[0] && column < c.Length)
								{
									return c[column];
								}
							}
						}
					}
				}
			}
			return null;
		}
	
		/// Gets the string representation the local CSV file value.
		/// @return The text asset, row key, and column key, separated by ', ' and with a space before the row key.
		public override string ToString ()
		{
			return textAsset.ToString () + " " + rowKey.ToString () + ", " + columnKey.ToString ();
		}
	}
	
	/// Implementation for data calls.
	public class DataCall : IDataCall
	{
		/// The user.
		protected object user;
		/// The user.
		protected GameObject userGameObject;
		/// The target.
		protected object target;
		/// The target.
		protected GameObject targetGameObject;
		/// The local variables.
		protected VariableHandler localVariables;
		/// The local selected data.
		protected SelectedDataHandler localSelectedData;
		/// The input ID.
		protected int inputID = 0;
		
		/// The empty constructor.
		public DataCall ()
		{
			// Outside play mode no player exists, so the user, target and input ID stay unset.
			if (Application.isPlaying)
			{
				User = Maki.Game.Player.GameObject;
				target = user;
				targetGameObject = userGameObject;
				inputID = Maki.Control.InputID;
			}
		}

		/// Creates a new data call object w/ a game object that is user and target.
		/// @param userAndTarget The game object that is user and target.
		public DataCall (object userAndTarget)
		{
			// The user setter also resolves the game object; the target then copies both directly,
			// skipping a second conversion.
			User = userAndTarget;
			target = user;
			targetGameObject = userGameObject;
			if (Application.isPlaying)
			{
				inputID = Maki.Control.InputID;
			}
		}
		
		/// Creates a new data call object w/ the input ID.
		/// @param inputID The input ID.
		public DataCall (int inputID)
		{
			if (Application.isPlaying)
			{
				User = Maki.Game.Player.GameObject;
				target = user;
				targetGameObject = userGameObject;
			}
			this.inputID = inputID;
		}

		/// Creates a new data call object w/ a game object that is user and target and the input ID.
		/// @param userAndTarget The game object that is user and target.
		/// @param inputID The input ID.
		public DataCall (object userAndTarget, int inputID)
		{
			User = userAndTarget;
			target = user;
			targetGameObject = userGameObject;
			this.inputID = inputID;
		}
		
		/// Creates a new data call object using the given objects.
		/// @param user The user.
		/// @param target The target.
		public DataCall (object user, object target)
		{
			User = user;
			Target = target;
			// Unlike the other constructors, this reads the control input ID without a play mode
			// check.
			inputID = Maki.Control.InputID;
		}
	
		/// Creates a new data call object using the given objects.
		/// @param user The user.
		/// @param target The target.
		/// @param inputID The input ID.
		public DataCall (object user, object target, int inputID)
		{
			User = user;
			Target = target;
			this.inputID = inputID;
		}
		
		/// Creates a new data call object w/ a game object that is user and target and sets the local variables.
		/// @param userAndTarget The game object that is user and target.
		/// @param localVariables The local variables.
		/// @param localSelectedData The selected objects.
		public DataCall (object userAndTarget, VariableHandler localVariables, SelectedDataHandler localSelectedData)
		{
			User = userAndTarget;
			Target = userAndTarget;
			this.localVariables = localVariables;
			this.localSelectedData = localSelectedData;
			if (Application.isPlaying)
			{
				inputID = Maki.Control.InputID;
			}
		}
		
		/// Creates a new data call object w/ a game object that is user and target and sets the local variables.
		/// @param userAndTarget The game object that is user and target.
		/// @param localVariables The local variables.
		/// @param localSelectedData The selected objects.
		/// @param inputID The input ID.
		public DataCall (object userAndTarget, VariableHandler localVariables, SelectedDataHandler localSelectedData, int inputID)
		{
			User = userAndTarget;
			Target = userAndTarget;
			this.localVariables = localVariables;
			this.localSelectedData = localSelectedData;
			this.inputID = inputID;
		}

		/// Creates a new data call object w/ a the given game objects and sets the local variables.
		/// @param user The user.
		/// @param target The target.
		/// @param localVariables The local variables.
		/// @param localSelectedData The selected objects.
		public DataCall (object user, object target, VariableHandler localVariables, SelectedDataHandler localSelectedData)
		{
			User = user;
			Target = target;
			this.localVariables = localVariables;
			this.localSelectedData = localSelectedData;
			if (Application.isPlaying)
			{
				inputID = Maki.Control.InputID;
			}
		}
		
		/// Creates a new data call object w/ a game object that is user and target and sets the local variables.
		/// @param user The user.
		/// @param target The target.
		/// @param localVariables The local variables.
		/// @param localSelectedData The selected objects.
		/// @param inputID The input ID.
		public DataCall (object user, object target, VariableHandler localVariables, SelectedDataHandler localSelectedData, int inputID)
		{
			User = user;
			Target = target;
			this.localVariables = localVariables;
			this.localSelectedData = localSelectedData;
			this.inputID = inputID;
		}
		
		/// The user game object.
		public virtual object User 
		{
			get
			{
				return user;
			}
			set
			{
				// Setting the same reference again skips the game object conversion.
				if(user != value)
				{
					user = value;
					// The cached game object is updated only on assignment, so it reflects the
					// object as it was when assigned.
					userGameObject = value.ToGameObject ();
				}
			}
		}
		
		/// The user game object.
		public virtual GameObject UserGameObject 
		{
			get
			{
				return userGameObject;
			}
		}
		
		/// The target game object.
		public virtual object Target 
		{
			get
			{
				return target;
			}
			set
			{
				if(target != value)
				{
					target = value;							
					targetGameObject = value.ToGameObject ();
				}
			}
		}
		
		/// The target game object.
		public virtual GameObject TargetGameObject 
		{
			get
			{
				return targetGameObject;
			}
		}

		/// The input ID.
		public virtual int InputID {get {return inputID;} set {inputID = value;}}
		
		/// Has debug info?
		public virtual bool HasDebug {get {return false;}}
		
		/// The debug info.
		public virtual IDebug DebugInfo {get {return null;}}
		
		/// The time scale.
		public virtual float TimeScale {get {return Maki.Game.TimeScale;}}
		
		/// The delta time.
		public virtual float DeltaTime {get {return Maki.Game.DeltaTime;}}

		/// The local variables.
		public virtual VariableHandler Variables 
		{
			get
			{
				// Variables are created lazily, so reading Variables never gives null, while
				// SelectedData can be null.
				if(localVariables == null)
				{
					localVariables = new VariableHandler ();
				}
				return localVariables;
			}
		}

		/// The selected objects.
		public virtual SelectedDataHandler SelectedData 
		{
			get
			{
				return localSelectedData;
			}
		}
	}
}
