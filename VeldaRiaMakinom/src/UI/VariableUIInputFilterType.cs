/*
 * Filters dialogue inputs with a variable condition evaluated against each input's own schematic
 * context. IsInputDisplayed turns that context into a variable handler and checks
 * variableCondition with the player's game object as the call's object. The two editor flags are
 * exposed unchanged through IsSingleFilter and CheckUnavailable.
 */
using System;
using UnityEngine;

namespace VeldaRia.Makinom.UI
{
	[EditorSettingInfo("Variable", 
		"Filters by the input's variables (from input's schematic context content)." + 
		"\nUses a bool value input.")]
	public class VariableUIInputFilterType : BaseUIInputFilterType, IFoldoutInfo
	{
		[EditorHelp("Single Filter", "This filter can only be used alone." + 
				"\nOther filters will be disabled if this filter is enabled and this filter will be" +
					" disabled if any other is enabled.")]
		public bool isSingleFilter = false;

		[EditorHelp("Check Unavailable", "The inputs will be checked if this filter is available.\n" +
					"If no input would be available for this filter, the filter will be unavailable " +
						"(i.e. can't be used).")]
		public bool checkUnavailable = false;

		[EditorSeparator]

		[EditorLabel("The input's variables are available as 'Local' variable origin.")]
		public VariableCondition<GameObjectSelection> variableCondition = new VariableCondition<GameObjectSelection>();
		


		public override string ToString()
		{
			// Returns the same label as the foldout, so text shown for this filter reads
			// "Variable".
			return GetFoldoutInfo();
		}

		public virtual string GetFoldoutInfo()
		{
			return "Variable";
		}


		
		public override bool IsSingleFilter
		{
			get
			{
				return isSingleFilter;
			}
		}

		public override bool CheckUnavailable
		{
			get
			{				
				return checkUnavailable;
			}
		}

		public override bool IsInputDisplayed(IDataCall call, UIInputContent inputContent, UIInputContent filterContent)
		{
			VariableHandler context = inputContent.SchematicContext.ToVariableHandler();
			// A new DataCall is built instead of using the passed one; it pairs the player's game
			// object with the input's context handler and no selected data, so the condition reads
			// the input's own variables.
			return variableCondition.CheckVariables(new DataCall(Maki.Game.Player.GameObject, context, (SelectedDataHandler)null));
		}
	}
}
