using UnityEngine;
using UnityEngine.SceneManagement;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Components;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;
using Xunit;

namespace VeldaRiaMakinom.Tests
{
	/// <summary>
	/// Input keys of the project (InputKeyAsset assets) fed by the stand-in's input, the controls
	/// and interactions that read them, and the engine wrapper.
	/// </summary>
	public class InputTests
	{
		/// <summary>An input key asset using the Unity button for all input IDs.</summary>
		private static string Key(string guid, string buttonName)
		{
			InputKey key = new InputKey();
			key.name = guid;
			key.input = new InputIDKey[] { new InputIDKey() };
			key.input[0].buttonName = buttonName;
			return TestGame.Asset("VeldaRia.Makinom.InputKeyAsset", guid, Inner(key));
		}

		/// <summary>The settings' XML without its root element.</summary>
		private static string Inner(BaseData settings)
		{
			string xml = settings.GetData().ToXML("x");
			int start = xml.IndexOf('>') + 1;
			return xml.Substring(start, xml.LastIndexOf("</") - start);
		}

		/// <summary>A reference to a project asset by its GUID.</summary>
		private static string Ref(string name, string guid)
		{
			return "<data name=\"" + name + "\"><string name=\"guid\">" + guid + "</string></data>";
		}

		/// <summary>Presses the button for a frame, then releases it for a frame.</summary>
		private static void Press(string buttonName)
		{
			Input.SetButton(buttonName, true);
			EngineLoop.RunFrame();
			Input.SetButton(buttonName, false);
			EngineLoop.RunFrame();
		}

		/// <summary>Job 45: a Key global machine's schematic runs the input nodes.</summary>
		[Fact]
		public void KeyMachineRunsInputNodesThatChangeInputIDCursorAndPlayerControl()
		{
			ChangeInputIDNode inputID = new ChangeInputIDNode();
			inputID.inputID.overrideID = true;
			inputID.inputID.inputID = new FloatValue<SchematicObjectSelection>(2);
			ChangeCursorStateNode cursor = new ChangeCursorStateNode();
			cursor.state = CursorLockMode.Locked;
			BlockPlayerControlNode block = new BlockPlayerControlNode();
			block.block = true;
			TestGame.Start(TestGame.Project("", Key("act", "Fire1"),
				TestGame.SchematicAsset("s", inputID, cursor, block),
				TestGame.Asset("VeldaRia.Makinom.GlobalMachineAsset", "m",
					"<string name=\"type\">Key</string>" + Ref("schematicAsset", "s") + Ref("inputKey", "act"))));
			EngineLoop.RunFrame();
			Assert.Equal(0, Maki.Control.InputID);
			Assert.False(Maki.Control.Blocked);

			Press("Fire1");

			Assert.Equal(2, Maki.Control.InputID);
			Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
			Assert.True(Maki.Control.Blocked, string.Join("\n", TestGame.Log));
		}

		/// <summary>Job 67: the pause key of the game controls, read through its input key.</summary>
		[Fact]
		public void PauseKeyPausesAndUnpausesUnlessItsInputKeyIsBlocked()
		{
			TestGame.Start(TestGame.Project(
				"<data name=\"GameControlsSettings\"><data name=\"pauseKeySettings\">" + Ref("inputKey", "pause") + "</data></data>",
				Key("pause", "Cancel")));

			Press("Cancel");
			Assert.True(Maki.Game.Paused, string.Join("\n", TestGame.Log));
			Assert.True(Maki.Control.Blocked);
			float time = Maki.Game.GameTime;
			EngineLoop.RunFrames(10);
			Assert.Equal(time, Maki.Game.GameTime);

			Maki.InputKeys.Get(0).Blocked = true;
			Press("Cancel");
			Assert.True(Maki.Game.Paused);

			Maki.InputKeys.Get(0).Blocked = false;
			Press("Cancel");
			Assert.False(Maki.Game.Paused);
			Assert.False(Maki.Control.Blocked);
		}

		/// <summary>
		/// Job 68: a scene change spawns the player at the spawn point of the new scene; the nearest
		/// key then selects the selectable object nearest to the player.
		/// </summary>
		[Fact]
		public void PlayerSpawnsAtSpawnPointAndNearestKeySelectsTheNearestObject()
		{
			MakinomProjectAsset project = TestGame.Start(TestGame.Project(
				"<data name=\"GameControlsSettings\">" +
				"<data name=\"player\"><data name=\"prefab\"><string name=\"name\">Hero</string></data></data>" +
				"<data name=\"objectSelection\"><bool name=\"onlyVisible\">false</bool>" + Ref("nearestKey", "nearest") + "</data>" +
				"</data>",
				Key("nearest", "Select")));
			GameObject hero = new GameObject("Hero");
			EngineLoop.MakePrefab(hero);
			project.assets.Add(hero);
			SceneManager.RegisterScene("Level", scene =>
			{
				GameObject point = new GameObject("Spawn");
				point.transform.position = new Vector3(10, 0, 0);
				point.AddComponent<SpawnPoint>().spawnID = 1;
				Selectable("Far", new Vector3(10, 0, 4));
				Selectable("Near", new Vector3(12, 0, 1));
				Selectable("Out", new Vector3(20, 0, 0));
			});

			SceneChanger changer = new GameObject("Door").AddComponent<SceneChanger>();
			changer.Target = new SceneTargetInstance("Level", 1);
			changer.StartInteraction(null);
			EngineLoop.RunFrames(3);

			Assert.Equal("Level", SceneManager.GetActiveScene().name);
			Assert.NotNull(Maki.Game.Player.GameObject);
			Assert.Equal(new Vector3(10, 0, 0), Maki.Game.Player.GameObject.transform.position);

			Press("Select");

			Assert.NotNull(Maki.Game.Interactions.Selected);
			Assert.Equal("Near", Maki.Game.Interactions.Selected.name);
		}

		private static void Selectable(string name, Vector3 position)
		{
			GameObject gameObject = new GameObject(name);
			gameObject.transform.position = position;
			gameObject.AddComponent<SelectableObject>();
		}

		/// <summary>Job 75: the engine wrapper hands random numbers to the project's custom function.</summary>
		[Fact]
		public void CustomRandomFunctionOfTheEngineWrapperGivesTheRandomNodesValue()
		{
			UnityWrapper wrapper = new UnityWrapper();
			CustomRandomNumberSetting random = new CustomRandomNumberSetting();
			random.className = typeof(WrapperRandom).FullName;
			random.functionFloatName = "Middle";
			wrapper.randomNumberType = typeof(CustomRandomNumberSetting).ToString();
			wrapper.randomNumberSettings = random;
			FloatRandomNode node = new FloatRandomNode();
			node.variable.key = new StringValue<SchematicObjectSelection>("x");
			node.minValue = new FloatValue<SchematicObjectSelection>(2);
			node.maxValue = new FloatValue<SchematicObjectSelection>(8);
			TestGame.Start(TestGame.Project(
				"<data name=\"GameSettings\"><data name=\"unityWrapper\">" + Inner(wrapper) + "</data></data>",
				TestGame.SchematicAsset("s", node)));

			Schematic.Play(Maki.Data.FindAsset<MakinomSchematicAsset>("s"), null, null, null, null);

			Assert.Equal(5f, Maki.Game.Variables.GetFloat("x"));
		}
	}

	/// <summary>The project's custom random number function, named in its engine wrapper settings.</summary>
	public static class WrapperRandom
	{
		/// <summary>The middle of the range.</summary>
		public static float Middle(float min, float max)
		{
			return (min + max) / 2;
		}
	}
}
