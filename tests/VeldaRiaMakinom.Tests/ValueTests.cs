using System.IO;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Formulas;
using VeldaRia.Makinom.Math;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;
using Xunit;

namespace VeldaRiaMakinom.Tests
{
	/// <summary>
	/// Values, operators, conditions, formulas and timers, run inside schematics of a started
	/// game: the nodes are built from the project's classes and loaded from the project file.
	/// </summary>
	public class ValueTests
	{
		/// <summary>The settings as the inner XML of a data asset's settings.</summary>
		private static string Inner(BaseData settings)
		{
			string xml = settings.GetData().ToXML("settings");
			int start = xml.IndexOf('>') + 1;
			return xml.Substring(start, xml.LastIndexOf('<') - start);
		}

		/// <summary>A data asset selection of the asset with the GUID.</summary>
		private static void Select(BaseData selection, string guid)
		{
			DataObject data = new DataObject();
			data.Set("guid", guid);
			selection.SetData(data);
		}

		/// <summary>A settings class of the project by its type name.</summary>
		private static T Create<T>(string typeName)
		{
			return (T)System.Activator.CreateInstance(typeof(Maki).Assembly.GetType(typeName, true));
		}

		/// <summary>A schematic asset whose nodes continue with the next (unless linked already).</summary>
		private static string Schematic(string guid, params BaseSchematicNode[] nodes)
		{
			for(int i = 0; i < nodes.Length; i++)
			{
				if(nodes[i].next == -1)
				{
					nodes[i].next = i + 1 < nodes.Length ? i + 1 : -1;
				}
			}
			SchematicSettings settings = new SchematicSettings();
			settings.node = nodes;
			settings.startIndex = 0;
			return TestGame.Asset("VeldaRia.Makinom.MakinomSchematicAsset", guid, Inner(settings));
		}

		/// <summary>Starts the game with the assets and plays the schematic "schematic".</summary>
		private static void Run(string[] assets, object machineObject, params BaseSchematicNode[] nodes)
		{
			string[] all = new string[assets.Length + 1];
			assets.CopyTo(all, 0);
			all[assets.Length] = Schematic("schematic", nodes);
			TestGame.Start(TestGame.Project("", all));
			VeldaRia.Makinom.Schematics.Schematic.Play(Maki.Data.FindAsset<MakinomSchematicAsset>("schematic"), null, null, machineObject, null);
		}

		/// <summary>A Change Variables node with one change of a global variable.</summary>
		private static ChangeVariablesNode Change(string key, VariableType type)
		{
			ChangeVariablesNode node = new ChangeVariablesNode();
			ChangeVariable<SchematicObjectSelection> change = new ChangeVariable<SchematicObjectSelection>();
			change.variable = new ChangeVariableBase<SchematicObjectSelection>();
			change.variable.variable.key = new StringValue<SchematicObjectSelection>(key);
			change.variable.type = type;
			node.change.variable = new ChangeVariable<SchematicObjectSelection>[] { change };
			return node;
		}

		private static ChangeVariablesNode ChangeFloat(string key, string operatorName, FloatValue<SchematicObjectSelection> value)
		{
			ChangeVariablesNode node = Change(key, VariableType.Float);
			node.change.variable[0].variable.floatOperator = new FloatOperator(Create<BaseFloatOperator>("VeldaRia.Makinom." + operatorName + "FloatOperator"));
			node.change.variable[0].variable.floatValue = value;
			return node;
		}

		private static FloatValue<T> FloatVariable<T>(string key) where T : IObjectSelection, new()
		{
			FloatValue<T> value = new FloatValue<T>(typeof(FloatValue_FloatVariableType<>));
			((FloatValue_FloatVariableType<T>)value.settings).variable.key = new StringValue<T>(key);
			return value;
		}

		/// <summary>Job 55: text file, float, fork and bool change nodes of the Value category.</summary>
		[Fact]
		public void ValueNodesWriteAndReadATextFileLerpAndForkOnTheResult()
		{
			string path = Path.Combine(Path.GetTempPath(), "velda_value_" + System.Guid.NewGuid().ToString("N") + ".txt");
			WriteTextFileNode write = new WriteTextFileNode();
			write.path = new StringValue<SchematicObjectSelection>(path);
			write.value = new StringValue<SchematicObjectSelection>("hi");
			ReadTextFileNode read = new ReadTextFileNode();
			read.usePath = true;
			read.path = new StringValue<SchematicObjectSelection>(path);
			read.variable.key = new StringValue<SchematicObjectSelection>("text");
			FloatLerpNode lerp = new FloatLerpNode();
			lerp.variable.key = new StringValue<SchematicObjectSelection>("lerp");
			lerp.fromValue = new FloatValue<SchematicObjectSelection>(0);
			lerp.toValue = new FloatValue<SchematicObjectSelection>(10);
			lerp.time = new FloatValue<SchematicObjectSelection>(0.5f);
			VariableForkNode fork = new VariableForkNode();
			fork.variable.key = new StringValue<SchematicObjectSelection>("lerp");
			fork.condition[0].type = VariableType.Float;
			fork.condition[0].check = new ValueCheck<SchematicObjectSelection>(5);
			fork.condition[0].next = 5;
			fork.next = 4;
			ChangeVariablesNode failed = Change("failed", VariableType.Bool);
			failed.change.variable[0].variable.boolValue = new BoolValue<SchematicObjectSelection>(true);
			// Past the last node: the schematic ends there.
			failed.next = 6;
			ChangeVariablesNode matched = Change("matched", VariableType.Bool);
			matched.change.variable[0].variable.boolValue = new BoolValue<SchematicObjectSelection>(true);

			try
			{
				Run(new string[0], null, write, read, lerp, fork, failed, matched);

				Assert.Equal("hi", File.ReadAllText(path));
				Assert.Equal("hi", Maki.Game.Variables.GetString("text"));
				Assert.Equal(5f, Maki.Game.Variables.GetFloat("lerp"), 4);
				Assert.True(Maki.Game.Variables.GetBool("matched"));
				Assert.False(Maki.Game.Variables.GetBool("failed"));
			}
			finally
			{
				File.Delete(path);
			}
		}

		/// <summary>
		/// A non-range date check leaves Check Value 2 out of its data: the loader doesn't create the
		/// range's second value, so the check compares with the first value alone.
		/// </summary>
		[Fact]
		public void CheckDateAndTimeIsGreaterWithoutSecondValueTakesSuccess()
		{
			CheckDateAndTimeNode check = new CheckDateAndTimeNode();
			check.value = new StringValue<SchematicObjectSelection>("2024-01-31 22:00:00");
			check.check = DateTimeCheck.IsGreater;
			check.checkValue = new StringValue<SchematicObjectSelection>("2024-01-31 12:00:00");
			ChangeVariablesNode success = Change("success", VariableType.Bool);
			success.change.variable[0].variable.boolValue = new BoolValue<SchematicObjectSelection>(true);

			Run(new string[0], null, check, success);

			Assert.True(Maki.Game.Variables.GetBool("success"));
		}

		/// <summary>Job 58: game objects selected into a selected data key, counted by a float value.</summary>
		[Fact]
		public void SelectedGameObjectsAreStoredUnderTheirKeyAndCounted()
		{
			SelectGameObjectsNode select = new SelectGameObjectsNode();
			select.dataChange.selectedData.key = new StringValue<SchematicObjectSelection>("enemies");
			select.usedObject = new SchematicObjectSelection(SchematicObjectType.MachineObject);
			select.childType = SelectGameObjectsNode.ChildType.DirectChildren;
			FloatValue<SchematicObjectSelection> count = new FloatValue<SchematicObjectSelection>(typeof(FloatValue_SelectedDataCountType<>));
			((FloatValue_SelectedDataCountType<SchematicObjectSelection>)count.settings).selectedData.key = new StringValue<SchematicObjectSelection>("enemies");

			// The starter resets the engine: the objects are made after the start, before the play.
			string[] assets = new string[] { Schematic("schematic", select, ChangeFloat("count", "Set", count)) };
			TestGame.Start(TestGame.Project("", assets));
			GameObject parent = new GameObject("Enemies");
			for(int i = 0; i < 3; i++)
			{
				new GameObject("Enemy " + i).transform.SetParent(parent.transform);
			}
			new GameObject("Bystander");
			VeldaRia.Makinom.Schematics.Schematic.Play(Maki.Data.FindAsset<MakinomSchematicAsset>("schematic"), null, null, parent, null);

			Assert.Equal(3f, Maki.Game.Variables.GetFloat("count"));
		}

		/// <summary>Job 59: the float operators, each chosen by its type name.</summary>
		[Theory]
		[InlineData("Set", 6, 2, 2)]
		[InlineData("Add", 2, 3, 5)]
		[InlineData("Sub", 6, 2, 4)]
		[InlineData("Multiply", 6, 2, 12)]
		[InlineData("Divide", 6, 2, 3)]
		[InlineData("Modulo", 7, 4, 3)]
		[InlineData("PowerOf", 2, 3, 8)]
		[InlineData("Root", 27, 3, 3)]
		[InlineData("Log", 8, 2, 3)]
		[InlineData("LogicalAND", 6, 3, 2)]
		[InlineData("LogicalOR", 6, 3, 7)]
		[InlineData("LogicalExclusiveOR", 6, 3, 5)]
		[InlineData("LeftShift", 3, 2, 12)]
		[InlineData("RightShift", 12, 2, 3)]
		[InlineData("BitwiseComplement", 6, 2, -3)]
		public void FloatOperatorChangesTheVariable(string operatorName, float start, float value, float expected)
		{
			Run(new string[0], null,
				ChangeFloat("x", "Set", new FloatValue<SchematicObjectSelection>(start)),
				ChangeFloat("x", operatorName, new FloatValue<SchematicObjectSelection>(value)));

			Assert.Equal(expected, Maki.Game.Variables.GetFloat("x"), 4);
		}

		/// <summary>
		/// Job 59: an auto global machine runs its schematic only while its general condition
		/// holds: a float variable checked against an inclusive range.
		/// </summary>
		[Theory]
		[InlineData(3, true)]
		[InlineData(5, true)]
		[InlineData(9, false)]
		public void GeneralConditionWithValueRangeGatesTheAutoMachine(float hp, bool runs)
		{
			GlobalMachine machine = new GlobalMachine();
			machine.type = GlobalMachineType.Auto;
			machine.timeout = 0.25f;
			Select(machine.schematicAsset, "count runs");
			GeneralCondition<GameObjectSelection> condition = new GeneralCondition<GameObjectSelection>(typeof(CheckValueGeneralCondition<>));
			CheckValueGeneralCondition<GameObjectSelection> check = (CheckValueGeneralCondition<GameObjectSelection>)condition.settings;
			check.value = FloatVariable<GameObjectSelection>("hp");
			check.check = new ValueCheck<GameObjectSelection>(ValueCheckType.RangeInclusive, 1, 5);
			machine.conditions.condition = new GeneralCondition<GameObjectSelection>[] { condition };

			TestGame.Start(TestGame.Project("",
				Schematic("count runs", ChangeFloat("runs", "Add", new FloatValue<SchematicObjectSelection>(1))),
				TestGame.Asset("VeldaRia.Makinom.GlobalMachineAsset", "machine", Inner(machine))));
			Maki.Game.Variables.Set("hp", hp);
			EngineLoop.RunFrames(60);

			Assert.Equal(runs, Maki.Game.Variables.GetFloat("runs") >= 1);
		}

		/// <summary>
		/// Job 60: a formula value: the initial value times a variable read in the formula call,
		/// then the step's math function on the result.
		/// </summary>
		[Theory]
		[InlineData("Round", 1.3f, 3f)]
		[InlineData("Clamp01", 0.7f, 1f)]
		[InlineData("Floor", 1.3f, 2f)]
		[InlineData("Absolute", -1.5f, 3f)]
		[InlineData("SquareRoot", 8f, 4f)]
		[InlineData("None", 1.3f, 2.6f)]
		public void FormulaValueCalculatesItsStepsWithTheCallsVariables(string function, float initial, float expected)
		{
			Formula formula = new Formula();
			FormulaStep step = new FormulaStep();
			step.floatOperator = new FloatOperator(new MultiplyFloatOperator());
			step.value = FloatVariable<FormulaObjectSelection>("factor");
			step.resultFunction = new MathFunction(Create<BaseMathFunction>("VeldaRia.Makinom.Math." + function + "MathFunction"));
			formula.step = new FormulaStep[] { step };
			FloatValue<SchematicObjectSelection> value = new FloatValue<SchematicObjectSelection>(typeof(FloatValue_FormulaType<>));
			FloatValue_FormulaType<SchematicObjectSelection> formulaValue = (FloatValue_FormulaType<SchematicObjectSelection>)value.settings;
			formulaValue.initialValue = initial;
			Select(formulaValue.formula, "formula");

			Run(new string[] { TestGame.Asset("VeldaRia.Makinom.FormulaAsset", "formula", Inner(formula)) }, null,
				ChangeFloat("factor", "Set", new FloatValue<SchematicObjectSelection>(2)),
				ChangeFloat("result", "Set", value));

			Assert.Equal(expected, Maki.Game.Variables.GetFloat("result"), 4);
		}

		/// <summary>Job 61: the string operators, each chosen by its type name.</summary>
		[Theory]
		[InlineData("Set", "a", "b", "", "b")]
		[InlineData("AppendBack", "a", "b", "", "ab")]
		[InlineData("AppendFront", "a", "b", "", "ba")]
		[InlineData("ReplaceAll", "a-b-c", "-", "+", "a+b+c")]
		[InlineData("ReplaceFirst", "a-b-c", "-", "+", "a+b-c")]
		public void StringOperatorChangesTheVariable(string operatorName, string start, string value, string value2, string expected)
		{
			ChangeVariablesNode set = Change("s", VariableType.String);
			set.change.variable[0].variable.stringValue = new StringValue<SchematicObjectSelection>(start);
			ChangeVariablesNode change = Change("s", VariableType.String);
			change.change.variable[0].variable.stringOperator = new StringOperator(Create<BaseStringOperator>("VeldaRia.Makinom." + operatorName + "StringOperator"));
			change.change.variable[0].variable.stringValue = new StringValue<SchematicObjectSelection>(value);
			change.change.variable[0].variable.stringValue2 = new StringValue<SchematicObjectSelection>(value2);

			Run(new string[0], null, set, change);

			Assert.Equal(expected, Maki.Game.Variables.GetString("s"));
		}

		/// <summary>Job 62: the Vector3 operators, each chosen by its type name.</summary>
		[Theory]
		[InlineData("Set", 1, 2, 3, 0, 1, 0, 0, 1, 0)]
		[InlineData("Add", 1, 0, 0, 0, 1, 0, 1, 1, 0)]
		[InlineData("Sub", 1, 2, 3, 1, 1, 1, 0, 1, 2)]
		[InlineData("Scale", 1, 2, 3, 2, 2, 2, 2, 4, 6)]
		[InlineData("Cross", 1, 0, 0, 0, 1, 0, 0, 0, 1)]
		[InlineData("Min", 1, 5, 3, 2, 2, 2, 1, 2, 2)]
		[InlineData("Max", 1, 5, 3, 2, 2, 2, 2, 5, 3)]
		[InlineData("Project", 3, 4, 0, 1, 0, 0, 3, 0, 0)]
		[InlineData("Reflect", 1, -1, 0, 0, 1, 0, 1, 1, 0)]
		public void Vector3OperatorChangesTheVariable(string operatorName, float x, float y, float z, float vx, float vy, float vz, float ex, float ey, float ez)
		{
			ChangeVariablesNode set = Change("v", VariableType.Vector3);
			set.change.variable[0].variable.vector3Value = new Vector3Value<SchematicObjectSelection>(new Vector3(x, y, z));
			ChangeVariablesNode change = Change("v", VariableType.Vector3);
			change.change.variable[0].variable.vector3Operator = new Vector3Operator(Create<BaseVector3Operator>("VeldaRia.Makinom." + operatorName + "Vector3Operator"));
			change.change.variable[0].variable.vector3Value = new Vector3Value<SchematicObjectSelection>(new Vector3(vx, vy, vz));

			Run(new string[0], null, set, change);

			Vector3 result = Maki.Game.Variables.GetVector3("v");
			Assert.Equal(ex, result.x, 4);
			Assert.Equal(ey, result.y, 4);
			Assert.Equal(ez, result.z, 4);
		}

		/// <summary>Job 63: a 3 s countdown timer counts down with the game time and stops at its end.</summary>
		[Fact]
		public void CountdownTimerCountsTheVariableDownAndStopsAtItsEnd()
		{
			StartTimerNode timer = new StartTimerNode();
			timer.variable.key = new StringValue<SchematicObjectSelection>("t");
			timer.setStartTime = true;
			timer.startTime = new FloatValue<SchematicObjectSelection>(3);
			timer.endType = TimerEndType.Fixed;
			timer.endTime = new FloatValue<SchematicObjectSelection>(0);

			Run(new string[0], null, timer);
			Assert.True(Maki.Game.Variables.IsTimerRunning("t"));
			EngineLoop.RunFrames(60);
			Assert.Equal(2f, Maki.Game.Variables.GetFloat("t"), 1);
			Assert.True(Maki.Game.Variables.IsTimerRunning("t"));
			EngineLoop.RunFrames(150);

			// The timer stops on the tick that reaches the end, without clamping that tick's overshoot.
			Assert.InRange(Maki.Game.Variables.GetFloat("t"), -1.01f / 60, 0f);
			Assert.False(Maki.Game.Variables.IsTimerRunning("t"));
		}

		/// <summary>A countdown timer with a relative end counts down from its start by the end time.</summary>
		[Fact]
		public void CountdownTimerWithRelativeEndStopsBelowItsStart()
		{
			StartTimerNode timer = new StartTimerNode();
			timer.variable.key = new StringValue<SchematicObjectSelection>("t");
			timer.setStartTime = true;
			timer.startTime = new FloatValue<SchematicObjectSelection>(10);
			timer.endType = TimerEndType.Relative;
			timer.endTime = new FloatValue<SchematicObjectSelection>(3);

			Run(new string[0], null, timer);
			EngineLoop.RunFrames(60);
			Assert.Equal(9f, Maki.Game.Variables.GetFloat("t"), 1);
			Assert.True(Maki.Game.Variables.IsTimerRunning("t"));
			EngineLoop.RunFrames(150);

			Assert.InRange(Maki.Game.Variables.GetFloat("t"), 7f - 1.01f / 60, 7f);
			Assert.False(Maki.Game.Variables.IsTimerRunning("t"));
		}
	}
}
