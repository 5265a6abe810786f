using VeldaRia.Makinom.Formulas;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// The result of a formula.
	/// </summary>
	[EditorSettingInfo("Formula", "The result of a formula.", listName = "Value/Formula")]
	public class FloatValue_FormulaType<T> : FloatValue_BaseType<T> where T : IObjectSelection, new()
	{
		/// <summary>
		/// Select the formula used for calculation
		/// </summary>
		[EditorHelp("Formula", "Select the formula used for calculation.", "")]
		[EditorHide]
		[EditorWidth(150.0f, noHorizontal = true)]
		public AssetSelection<FormulaAsset> formula = new AssetSelection<FormulaAsset>();
		/// <summary>
		/// The initial value passed to the formula
		/// </summary>
		[EditorHelp("Initial Value", "The initial value passed to the formula.\nThe formula will use the initial value as it's base and start the calculation with that value.", "")]
		public float initialValue = 0.0f;
		/// <summary>
		/// The user's formula object to use (e.g. the affector)
		/// </summary>
		[EditorTitleLabel("User (Formula)")]
		public T userObject = new T();
		/// <summary>
		/// The target's formula object to use (e.g. the receiver)
		/// </summary>
		[EditorTitleLabel("Target (Formula)")]
		public T targetObject = new T();

		/// <summary>
		/// Constructor
		/// </summary>
		public FloatValue_FormulaType()
		{
			//Set the default object type of the target selection
			if (targetObject is GameObjectSelection)
				((GameObjectSelection)((object)targetObject)).type = GameObjectType.Target;
			else if (targetObject is FormulaObjectSelection)
				((FormulaObjectSelection)((object)targetObject)).type = FormulaObjectType.Target;
			else if (targetObject is Schematics.SchematicObjectSelection)
				((Schematics.SchematicObjectSelection)((object)targetObject)).type = Schematics.SchematicObjectType.StartingObject;
		}

		/// <summary>
		/// Get the value from the type
		/// </summary>
		/// <param name="call">The calling parameter</param>
		/// <returns>A value</returns>
		public override float GetValue(IDataCall call)
		{
			// A missing formula asset yields 0 rather than an error, so an unset selection
			// silently contributes nothing. The user and target objects are resolved per call, so
			// they follow whoever is calling at that moment.
			if (formula.StoredAsset != null)
				return formula.StoredAsset.Settings.Calculate(new FormulaCall(initialValue, userObject.GetFormulaObject(call), targetObject.GetFormulaObject(call), call.Variables, call.SelectedData, call.InputID));
			else
				return 0;
		}

		/// <summary>
		/// Get the value from the type (in preview calls)
		/// </summary>
		/// <param name="call">The calling parameter</param>
		/// <returns>A value</returns>
		public override float GetValuePreview(IDataCall call)
		{
			// Mirrors GetValue but goes through CalculatePreview; both branches must stay in step
			// so that the preview and the runtime agree on the fallback of 0.
			if (formula.StoredAsset != null)
				return formula.StoredAsset.Settings.CalculatePreview(new FormulaCall(initialValue, userObject.GetFormulaObject(call), targetObject.GetFormulaObject(call), call.Variables, call.SelectedData, call.InputID));
			else
				return 0;
		}

		/// <summary>
		/// Get a string
		/// </summary>
		/// <returns>A string</returns>
		public override string ToString()
		{
			// The editor label is just the formula selection, without the initial value or the
			// objects.
			return formula.ToString();
		}
	}
}
