/*
 * Tests how variable nodes in a started game handle variable origins, typed conditions and list
 * lookups. Each test builds a small schematic through the Graph helpers and starts the game with
 * it. It then sets variables or subscribes to events after the start, plays the schematic, and
 * reads the outcome from global variables or the log. In the branching tests the success path sets
 * "result" to 1 and the failure path sets it to 2, so one integer shows which path ran.
 */
using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;
using Xunit;

namespace VeldaRiaMakinom.Tests
{
	public class VariableTests
	{
		/// <summary>
		/// Changes reach the global or the schematic's local variables as their origin says and fire
		/// the handler's change event; the console node reads the local variable through its origin.
		/// </summary>
		[Fact]
		public void ChangesGoToTheirOriginAndFireChanged()
		{
			ChangeVariablesNode local = Graph.ChangeInt("y", new SetFloatOperator(), 7, 2);
			// Only this change is marked local, so y goes into the schematic's own variables while
			// x stays global.
			local.change.variable[0].variable.variable.origin = ListVariableOrigin.Local;
			UnityConsoleNode print = Graph.Print("local y <var.int=y>", -1);
			print.variable.origin = VariableOrigin.Local;
			TestGame.Start(TestGame.Project("", Graph.Schematic("change",
				Graph.ChangeInt("x", new SetFloatOperator(), 5, 1), local, print)));
			List<string> changed = new List<string>();
			// The handler is subscribed after the start and before the play, so the list holds
			// just the changes the schematic makes; the local y change must not show up in it.
			Maki.Game.Variables.IntChanged += (handler, key) => changed.Add(key);

			Schematic.Play(Maki.Data.FindAsset<MakinomSchematicAsset>("change"), null, null, null, null);

			Assert.Equal(5, Maki.Game.Variables.GetInt("x"));
			Assert.Equal(new[] { "x" }, changed);
			// y was set only locally, so this global read finds it unset and gets 0.
			Assert.Equal(0, Maki.Game.Variables.GetInt("y"));
			Assert.Contains("local y 7", TestGame.Log);
		}

		/// <summary>
		/// A variable check by type: numbers against the check value, strings by the string check,
		/// bools for true; 'Exists' needs the variable to be set, 'Is Valid' off inverts the result.
		/// </summary>
		[Theory]
		[InlineData(VariableType.Int, "5", false, true, ValueCheckType.IsGreater, "3", true)]
		[InlineData(VariableType.Int, "3", false, true, ValueCheckType.IsGreater, "3", false)]
		[InlineData(VariableType.Int, null, false, true, ValueCheckType.IsEqual, "0", true)]
		[InlineData(VariableType.Int, null, true, true, ValueCheckType.IsEqual, "0", false)]
		[InlineData(VariableType.Float, "2.5", false, false, ValueCheckType.IsLess, "3", false)]
		[InlineData(VariableType.String, "abc", false, true, ValueCheckType.IsEqual, "abc", true)]
		[InlineData(VariableType.String, "abd", false, true, ValueCheckType.IsEqual, "abc", false)]
		[InlineData(VariableType.Bool, "true", false, true, ValueCheckType.IsEqual, "", true)]
		[InlineData(VariableType.Bool, "false", false, true, ValueCheckType.IsEqual, "", false)]
		public void CheckVariablesBranchesOnTheCondition(VariableType type, string current, bool exists, bool isValid,
			ValueCheckType checkType, string value, bool valid)
		{
			// The numeric check value is parsed with the invariant culture so "2.5" reads the same
			// in any locale; string and bool rows pass 0 and compare through stringValue instead.
			// For example, Int 5 with IsGreater 3 passes and ends with result 1.
			CheckVariablesNode node = Graph.CheckInt("v", checkType,
				type == VariableType.Int || type == VariableType.Float ? float.Parse(value, System.Globalization.CultureInfo.InvariantCulture) : 0, 1, 2);
			SimpleCheckVariable<SchematicObjectSelection> check = node.condition.variable[0].checkVariable;
			check.type = type;
			// With exists on, an unset variable fails even where its default 0 would equal the
			// check value, as the two null Int rows show.
			check.exists = exists;
			// With isValid off the outcome is inverted: Float 2.5 IsLess 3 holds, yet that row
			// expects result 2.
			check.isValid = isValid;
			check.stringValue = new StringValue<SchematicObjectSelection>(value);
			TestGame.Start(TestGame.Project("", Graph.Schematic("check", node,
				Graph.ChangeInt("result", new SetFloatOperator(), 1, -1), Graph.ChangeInt("result", new SetFloatOperator(), 2, -1))));
			// A null current leaves v unset, so the check sees the type's default value.
			if(current != null)
			{
				if(type == VariableType.Int)
				{
					Maki.Game.Variables.Set("v", int.Parse(current));
				}
				else if(type == VariableType.Float)
				{
					Maki.Game.Variables.Set("v", float.Parse(current, System.Globalization.CultureInfo.InvariantCulture));
				}
				else if(type == VariableType.Bool)
				{
					// Bool rows carry an empty check value; the check passes only when the
					// variable holds true.
					Maki.Game.Variables.Set("v", bool.Parse(current));
				}
				else
				{
					Maki.Game.Variables.Set("v", current);
				}
			}

			Schematic.Play(Maki.Data.FindAsset<MakinomSchematicAsset>("check"), null, null, null, null);

			Assert.Equal(valid ? 1 : 2, Maki.Game.Variables.GetInt("result"));
		}

		/// <summary>Variable List Contains finds a Vector3 list entry by its vector.</summary>
		[Fact]
		public void VariableListContainsFindsTheVector3()
		{
			VariableListContains<SchematicObjectSelection> contains = new VariableListContains<SchematicObjectSelection>();
			contains.variable.key = new StringValue<SchematicObjectSelection>("spots");
			contains.type = VariableType.Vector3;
			contains.vector3Value = new Vector3Value<SchematicObjectSelection>(new UnityEngine.Vector3(1, 2, 3));
			VariableListContainsNode node = new VariableListContainsNode();
			node.variable = new[] { contains };
			// A found entry continues to node 1, which sets result 1; a missing one goes to node
			// 2, which sets result 2.
			node.next = 1;
			node.nextFail = 2;
			TestGame.Start(TestGame.Project("", Graph.Schematic("check", node,
				Graph.ChangeInt("result", new SetFloatOperator(), 1, -1), Graph.ChangeInt("result", new SetFloatOperator(), 2, -1))));
			// The entry is set after the start, so it lives in the lists of the started game that
			// the schematic reads.
			Maki.Game.Variables.Lists.Set("spots", 0, new UnityEngine.Vector3(1, 2, 3));

			Schematic.Play(Maki.Data.FindAsset<MakinomSchematicAsset>("check"), null, null, null, null);

			Assert.Equal(1, Maki.Game.Variables.GetInt("result"));
		}
	}
}
