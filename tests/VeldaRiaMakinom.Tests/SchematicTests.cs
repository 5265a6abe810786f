using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Reflection;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;
using Xunit;

namespace VeldaRiaMakinom.Tests
{
	/// <summary>
	/// Node graphs for the tests, built from the project's own classes; each node keeps the next
	/// index it was given.
	/// </summary>
	internal static class Graph
	{
		/// <summary>A schematic asset of the project, starting at the first node.</summary>
		public static string Schematic(string guid, params BaseSchematicNode[] nodes)
		{
			SchematicSettings settings = new SchematicSettings();
			settings.node = nodes;
			settings.startIndex = 0;
			string xml = settings.GetData().ToXML("settings");
			xml = xml.Substring(xml.IndexOf('>') + 1);
			return TestGame.Asset("VeldaRia.Makinom.MakinomSchematicAsset", guid, xml.Substring(0, xml.LastIndexOf("</")));
		}

		/// <summary>A global machine asset running the schematic, with more settings in XML.</summary>
		public static string GlobalMachine(string guid, string schematicGuid, string type, string settings)
		{
			return TestGame.Asset("VeldaRia.Makinom.GlobalMachineAsset", guid,
				"<data name=\"schematicAsset\"><string name=\"guid\">" + schematicGuid + "</string></data>" +
				"<string name=\"type\">" + type + "</string>" + settings);
		}

		/// <summary>Points the asset reference at the project's asset with the GUID.</summary>
		public static void Ref<T>(AssetSource<T> source, string guid) where T : Object
		{
			DataObject data = new DataObject();
			data.Set("guid", guid);
			source.SetData(data);
		}

		public static T Next<T>(T node, int next) where T : BaseSchematicNode
		{
			node.next = next;
			return node;
		}

		/// <summary>Changes the global int variable with the operator and value.</summary>
		public static ChangeVariablesNode ChangeInt(string key, BaseFloatOperator op, float value, int next)
		{
			ChangeVariable<SchematicObjectSelection> change = new ChangeVariable<SchematicObjectSelection>();
			change.variable = new ChangeVariableBase<SchematicObjectSelection>();
			change.variable.variable.key = new StringValue<SchematicObjectSelection>(key);
			change.variable.type = VariableType.Int;
			change.variable.floatOperator = new FloatOperator(op);
			change.variable.floatValue = new FloatValue<SchematicObjectSelection>(value);
			ChangeVariablesNode node = new ChangeVariablesNode();
			node.change.variable = new ChangeVariable<SchematicObjectSelection>[] { change };
			return Next(node, next);
		}

		/// <summary>Checks the global int variable against the value.</summary>
		public static CheckVariablesNode CheckInt(string key, ValueCheckType type, float value, int next, int nextFail)
		{
			CheckVariable<SchematicObjectSelection> check = new CheckVariable<SchematicObjectSelection>();
			check.checkVariable = new SimpleCheckVariable<SchematicObjectSelection>();
			check.checkVariable.variable.key = new StringValue<SchematicObjectSelection>(key);
			check.checkVariable.type = VariableType.Int;
			check.checkVariable.check = new ValueCheck<SchematicObjectSelection>(type, value, 0);
			CheckVariablesNode node = new CheckVariablesNode();
			node.condition.variable = new CheckVariable<SchematicObjectSelection>[] { check };
			node.nextFail = nextFail;
			return Next(node, next);
		}

		public static WaitNode Wait(float time, int next)
		{
			WaitNode node = new WaitNode();
			node.time = new FloatValue<SchematicObjectSelection>(time);
			return Next(node, next);
		}

		/// <summary>Prints the text (text codes resolved) to the console, without the schematic's name.</summary>
		public static UnityConsoleNode Print(string text, int next)
		{
			UnityConsoleNode node = new UnityConsoleNode();
			node.addSchematicName = false;
			node.text = new TextContent(text);
			return Next(node, next);
		}

		/// <summary>The lines the game printed so far that start with the prefix.</summary>
		public static List<string> Printed(string prefix)
		{
			return TestGame.Log.FindAll(line => line.StartsWith(prefix));
		}
	}

	public class SchematicTests
	{
		/// <summary>
		/// The example's schematic project: an Auto global machine (timeout 0) runs x += 5, waits
		/// 1 s, checks x == 5 and prints the value through the success or the failed console node.
		/// </summary>
		[Fact]
		public void GlobalMachineChangesWaitsChecksAndPrints()
		{
			TestGame.Start(TestGame.Project("",
				Graph.Schematic("add-wait-check",
					Graph.ChangeInt("x", new AddFloatOperator(), 5, 1),
					Graph.Wait(1, 2),
					Graph.CheckInt("x", ValueCheckType.IsEqual, 5, 3, 4),
					Graph.Print("x is <var.int=x>, passed", -1),
					Graph.Print("x is <var.int=x>, failed", -1)),
				Graph.GlobalMachine("machine", "add-wait-check", "Auto", "<float name=\"timeout\">0</float>")));

			EngineLoop.RunFrames(55);
			Assert.Equal(5, Maki.Game.Variables.GetInt("x"));
			Assert.Empty(Graph.Printed("x is"));

			EngineLoop.RunFrames(10);
			Assert.Equal(new[] { "x is 5, passed" }, Graph.Printed("x is"));

			// The machine starts again once the run has finished.
			EngineLoop.RunFrames(30);
			Assert.Equal(10, Maki.Game.Variables.GetInt("x"));
			Assert.Single(Graph.Printed("x is"));

			EngineLoop.RunFrames(30);
			Assert.Equal(new[] { "x is 5, passed", "x is 10, failed" }, Graph.Printed("x is"));
		}

		/// <summary>
		/// A Stop Machine node reaching the door machine's run in the tick it finished leaves the
		/// finished run alone: the Auto global machine starts its schematic again and prints again.
		/// </summary>
		[Fact]
		public void StopMachineAfterTheRunFinishedLetsTheMachineRunAgain()
		{
			StopMachineNode stop = new StopMachineNode();
			stop.all = true;
			Graph.Ref(stop.schematicAsset, "door");
			TestGame.Start(TestGame.Project("",
				Graph.Schematic("door", Graph.Wait(1, 1), Graph.Print("door open", -1)),
				Graph.Schematic("close", Graph.Wait(1, 1), Graph.Next(stop, -1)),
				Graph.GlobalMachine("door machine", "door", "Auto", "<float name=\"timeout\">0</float>"),
				Graph.GlobalMachine("close machine", "close", "Auto", "<float name=\"timeout\">0</float>")));

			EngineLoop.RunFrames(65);
			Assert.Single(Graph.Printed("door open"));

			EngineLoop.RunFrames(65);
			Assert.Equal(2, Graph.Printed("door open").Count);
		}

		/// <summary>
		/// Base nodes: the layer gate passes on, Chance takes the range holding its 0-100 roll
		/// (else 'Failed'), Check Value compares the value and branches.
		/// </summary>
		[Theory]
		[InlineData(0, 100, 5, ValueCheckType.IsGreater, 3, "success")]
		[InlineData(0, 100, 2, ValueCheckType.IsGreater, 3, "failed")]
		[InlineData(0, 100, 4, ValueCheckType.RangeInclusive, 4, "success")]
		[InlineData(101, 200, 5, ValueCheckType.IsGreater, 3, "no chance")]
		public void BaseNodesBranchOnChanceAndCheckValue(float min, float max, float value, ValueCheckType type, float check, string printed)
		{
			ChanceNode chance = Graph.Next(new ChanceNode(), 5);
			chance.range[0].minimum = new FloatValue<SchematicObjectSelection>(min);
			chance.range[0].maximum = new FloatValue<SchematicObjectSelection>(max);
			chance.range[0].next = 2;
			CheckValueNode checkValue = Graph.Next(new CheckValueNode(), 3);
			checkValue.value = new FloatValue<SchematicObjectSelection>(value);
			checkValue.check = new ValueCheck<SchematicObjectSelection>(type, check, check + 2);
			checkValue.nextFail = 4;
			TestGame.Start(TestGame.Project("", Graph.Schematic("base",
				Graph.Next(new SchematicGateNode(1), 1), chance, checkValue,
				Graph.Print("success", -1), Graph.Print("failed", -1), Graph.Print("no chance", -1))));

			Schematic.Play(Maki.Data.FindAsset<MakinomSchematicAsset>("base"), null, null, null, null);

			Assert.Equal(new[] { printed }, TestGame.Log.FindAll(line => line == "success" || line == "failed" || line == "no chance"));
		}

		/// <summary>Chance rolls in the random range of the project's game settings.</summary>
		[Fact]
		public void ChanceRollsInTheGameSettingsRandomRange()
		{
			ChanceNode chance = new ChanceNode();
			chance.range[0].minimum = new FloatValue<SchematicObjectSelection>(0);
			chance.range[0].maximum = new FloatValue<SchematicObjectSelection>(10);
			chance.range[0].next = 1;
			TestGame.Start(TestGame.Project("<data name=\"GameSettings\"><float name=\"minRandomChance\">0</float>" +
				"<float name=\"maxRandomChance\">10</float></data>",
				Graph.Schematic("chance", chance, Graph.ChangeInt("in", new AddFloatOperator(), 1, -1))));

			for(int i = 0; i < 40; i++)
			{
				Schematic.Play(Maki.Data.FindAsset<MakinomSchematicAsset>("chance"), null, null, null, null);
			}

			Assert.Equal(40, Maki.Game.Variables.GetInt("in"));
		}

		/// <summary>The Random node takes each of its outputs, and only those.</summary>
		[Fact]
		public void RandomNodeTakesEachOfItsOutputs()
		{
			RandomNode random = new RandomNode();
			random.random = new int[] { 1, 2 };
			TestGame.Start(TestGame.Project("", Graph.Schematic("random", random,
				Graph.ChangeInt("a", new AddFloatOperator(), 1, -1), Graph.ChangeInt("b", new AddFloatOperator(), 1, -1))));

			for(int i = 0; i < 40; i++)
			{
				Schematic.Play(Maki.Data.FindAsset<MakinomSchematicAsset>("random"), null, null, null, null);
			}

			Assert.Equal(40, Maki.Game.Variables.GetInt("a") + Maki.Game.Variables.GetInt("b"));
			Assert.NotEqual(0, Maki.Game.Variables.GetInt("a"));
			Assert.NotEqual(0, Maki.Game.Variables.GetInt("b"));
		}

		public class Mover : MonoBehaviour
		{
			public float speed = 1;
		}

		/// <summary>
		/// Function nodes: Change Fields sets a field of a component on the machine object; Change
		/// Time Scale (Makinom) halves the schematic's time, so a 1 s wait takes 2 s.
		/// </summary>
		[Fact]
		public void FunctionNodesChangeAComponentFieldAndTheTimeScale()
		{
			ChangeFieldsNode fields = Graph.Next(new ChangeFieldsNode(), 1);
			fields.fields.className = typeof(Mover).FullName;
			SchematicFieldValue speed = new SchematicFieldValue();
			speed.name = "speed";
			FloatSchematicParameterType three = new FloatSchematicParameterType();
			three.value = new FloatValue<SchematicObjectSelection>(3);
			speed.value = new SchematicParameterSetting(three);
			fields.fields.field = new SchematicFieldValue[] { speed };
			ChangeTimeScaleNode timeScale = Graph.Next(new ChangeTimeScaleNode(), 2);
			timeScale.origin = TimeOriginType.Makinom;
			timeScale.scaleValue = new FloatValue<SchematicObjectSelection>(0.5f);
			TestGame.Start(TestGame.Project("", Graph.Schematic("function", fields, timeScale,
				Graph.Wait(1, 3), Graph.ChangeInt("done", new SetFloatOperator(), 1, -1))));
			GameObject machine = new GameObject("Machine");
			Mover mover = machine.AddComponent<Mover>();

			Schematic.Play(Maki.Data.FindAsset<MakinomSchematicAsset>("function"), null, null, machine, machine);

			Assert.Equal(3, mover.speed);
			Assert.Equal(0.5f, Maki.Game.TimeScale);
			EngineLoop.RunFrames(100);
			Assert.Equal(0, Maki.Game.Variables.GetInt("done"));
			EngineLoop.RunFrames(25);
			Assert.Equal(1, Maki.Game.Variables.GetInt("done"));
		}
	}
}
