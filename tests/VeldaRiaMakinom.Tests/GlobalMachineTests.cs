using UnityEngine;
using UnityEngine.SceneManagement;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;
using Xunit;

namespace VeldaRiaMakinom.Tests
{
	public class GlobalMachineTests
	{
		/// <summary>
		/// An Auto machine with a 1 s timeout runs once a second; during a pause it runs only when
		/// it is set to run in pause.
		/// </summary>
		[Theory]
		[InlineData(false, 1)]
		[InlineData(true, 3)]
		public void AutoMachineRunsEachTimeoutAndInPauseOnlyWhenSet(bool inPause, int countAfterPause)
		{
			TestGame.Start(TestGame.Project("",
				Graph.Schematic("count", Graph.ChangeInt("count", new AddFloatOperator(), 1, -1)),
				Graph.GlobalMachine("machine", "count", "Auto",
					"<float name=\"timeout\">1</float><bool name=\"inPause\">" + (inPause ? "true" : "false") + "</bool>")));

			EngineLoop.RunFrames(55);
			Assert.Equal(0, Maki.Game.Variables.GetInt("count"));
			EngineLoop.RunFrames(10);
			Assert.Equal(1, Maki.Game.Variables.GetInt("count"));

			Maki.Game.PauseGame(true, true, false);
			EngineLoop.RunFrames(125);
			Assert.Equal(countAfterPause, Maki.Game.Variables.GetInt("count"));

			Maki.Game.PauseGame(false, true, false);
			EngineLoop.RunFrames(60);
			Assert.Equal(countAfterPause + 1, Maki.Game.Variables.GetInt("count"));
		}

		/// <summary>
		/// A schematic starts a Call machine through the Start Global Machine node; the Stop Global
		/// Machine node stops its run before its wait is over.
		/// </summary>
		[Theory]
		[InlineData(false, 1)]
		[InlineData(true, 0)]
		public void StartAndStopGlobalMachineNodesCallAndStopTheMachine(bool stop, int done)
		{
			StartGlobalMachineNode start = Graph.Next(new StartGlobalMachineNode(), 1);
			Graph.Ref(start.globalMachine.settings, "worker");
			StopGlobalMachineNode stopNode = Graph.Next(new StopGlobalMachineNode(), -1);
			Graph.Ref(stopNode.globalMachine.settings, "worker");
			TestGame.Start(TestGame.Project("",
				Graph.Schematic("work", Graph.Wait(1, 1), Graph.ChangeInt("done", new SetFloatOperator(), 1, -1)),
				Graph.GlobalMachine("worker", "work", "Call", ""),
				stop ? Graph.Schematic("starter", start, Graph.Wait(0.5f, 2), stopNode) :
					Graph.Schematic("starter", start)));

			Schematic.Play(Maki.Data.FindAsset<MakinomSchematicAsset>("starter"), null, null, null, null);
			EngineLoop.RunFrames(30);
			Assert.Equal(0, Maki.Game.Variables.GetInt("done"));

			EngineLoop.RunFrames(60);
			Assert.Equal(done, Maki.Game.Variables.GetInt("done"));
		}

		/// <summary>A Key machine runs while its input key is pressed, and not while control is blocked.</summary>
		[Fact]
		public void KeyMachineRunsOnItsInputKey()
		{
			TestGame.Start(TestGame.Project("",
				TestGame.Asset("VeldaRia.Makinom.InputKeyAsset", "key",
					"<string name=\"name\">Use</string><array name=\"input\" type=\"data\"><data>" +
					"<string name=\"keyName\">u</string><string name=\"handling\">Down</string></data></array>"),
				Graph.Schematic("count", Graph.ChangeInt("count", new AddFloatOperator(), 1, -1)),
				Graph.GlobalMachine("machine", "count", "Key",
					"<data name=\"inputKey\"><string name=\"guid\">key</string></data>")));

			EngineLoop.RunFrames(5);
			Assert.Equal(0, Maki.Game.Variables.GetInt("count"));

			Input.SetKey("u", true);
			EngineLoop.RunFrame();
			Input.SetKey("u", false);
			EngineLoop.RunFrames(5);
			Assert.Equal(1, Maki.Game.Variables.GetInt("count"));

			Maki.Control.SetBlockControl(1, true);
			Input.SetKey("u", true);
			EngineLoop.RunFrame();
			Input.SetKey("u", false);
			EngineLoop.RunFrames(5);
			Assert.Equal(1, Maki.Game.Variables.GetInt("count"));
		}

		/// <summary>
		/// Scene machines start at their stage of a scene change (here: in the new scene, after the
		/// fade) when a Load Scene node changes the scene.
		/// </summary>
		[Fact]
		public void SceneMachineRunsOnASceneChange()
		{
			LoadSceneNode load = Graph.Next(new LoadSceneNode(), -1);
			load.target[0].sceneName = new StringValue<SchematicObjectSelection>("Level 2");
			TestGame.Start(TestGame.Project("",
				Graph.Schematic("load", load),
				Graph.Schematic("count", Graph.ChangeInt("count", new AddFloatOperator(), 1, -1)),
				Graph.GlobalMachine("machine", "count", "Scene", "")));
			SceneManager.RegisterScene("Level 2");
			EngineLoop.RunFrames(5);
			Assert.Equal(0, Maki.Game.Variables.GetInt("count"));

			Schematic.Play(Maki.Data.FindAsset<MakinomSchematicAsset>("load"), null, null, null, null);
			EngineLoop.RunFrames(5);

			Assert.Equal("Level 2", SceneManager.GetActiveScene().name);
			Assert.Equal(1, Maki.Game.Variables.GetInt("count"));
		}
	}
}
