using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;
using Xunit;

namespace VeldaRiaMakinom.Tests
{
	/// <summary>
	/// A plugin of the test project: a call succeeds when its information is the plugin's key.
	/// </summary>
	public class KeyPlugin : BasePlugin
	{
		public string key = "";

		/// <summary>
		/// Static, so its count outlives a single test; each test resets it before starting the
		/// game.
		/// </summary>
		public static int initialized = 0;

		public override string Version => "1";

		public override void OnInitialize() { initialized++; }

		public override void OnNewGame() { }

		public override void OnLoadGame() { }

		public override void Tick() { }

		public override void GUITick() { }

		public override void SceneLoaded() { }

		public override void SceneNameLoaded(string sceneName) { }

		/// <summary>
		/// Exact match only: "open" succeeds against key "open", "close" does not.
		/// </summary>
		public override bool Call(string info) { return info == this.key; }
	}

	/// <summary>
	/// Game, application, game state and plugin jobs, run through schematics of a started project.
	/// </summary>
	public class GameTests
	{
		/// <summary>Plays the project's schematic.</summary>
		private static void Play(string guid)
		{
			Schematic.Play(Maki.Data.FindAsset<MakinomSchematicAsset>(guid), null, null, null, null);
		}

		/// <summary>A Unity Console node printing the text.</summary>
		private static UnityConsoleNode Print(string text)
		{
			UnityConsoleNode node = new UnityConsoleNode();
			node.text = new TextContent(text);
			return node;
		}

		/// <summary>How often the game logged a line ending with the text.</summary>
		private static int Logged(string text)
		{
			// Matches on the line's end, so any prefix the log puts before the printed text is
			// ignored.
			return TestGame.Log.FindAll(line => line.EndsWith(text)).Count;
		}

		/// <summary>The settings' XML without its root element, as an asset's settings.</summary>
		private static string Inner(BaseData settings)
		{
			// Drops the root element "x". For example, "<x><a/></x>" gives "<a/>": start is after
			// the first '>', end is at the last "</".
			string xml = settings.GetData().ToXML("x");
			int start = xml.IndexOf('>') + 1;
			return xml.Substring(start, xml.LastIndexOf("</") - start);
		}

		/// <summary>A reference to the project's data asset.</summary>
		private static DataObject Reference(string guid)
		{
			DataObject data = new DataObject();
			data.Set("guid", guid);
			return data;
		}

		// job 42: Game/Application nodes
		[Theory]
		[InlineData(30, 30, 1)]
		[InlineData(30, 60, 0)]
		public void TargetFrameRateIsChangedAndChecked(int rate, int checkedRate, int matches)
		{
			ChangeTargetFrameRateNode change = new ChangeTargetFrameRateNode();
			change.frameRate = new FloatValue<SchematicObjectSelection>(rate);
			CheckTargetFrameRateNode check = new CheckTargetFrameRateNode();
			check.check = new ValueCheck<SchematicObjectSelection>(checkedRate);
			TestGame.Start(TestGame.Project("", TestGame.SchematicAsset("fps", change, check, Print("rate matches"))));

			Play("fps");

			Assert.Equal(rate, Application.targetFrameRate);
			Assert.Equal(matches, Logged("rate matches"));
		}

		// job 43: Game/Game nodes
		[Fact]
		public void StartGameClearsVariablesAndPauseGameStopsTheGameTime()
		{
			PauseGameNode pause = new PauseGameNode();
			pause.pause = new BoolValue<SchematicObjectSelection>(true);
			StartGameNode start = new StartGameNode();
			start.initVariables = true;
			TestGame.Start(TestGame.Project("", TestGame.SchematicAsset("start", start, pause)));
			// Set while running, so the Start Game node must clear it through initVariables.
			Maki.Game.Variables.Set("gold", 5);
			// The game is stopped first, so Running being true afterwards comes from the Start
			// Game node.
			Maki.Game.StopGame(false);
			Assert.False(Maki.Game.Running);

			Play("start");
			// Read right after the schematic paused the game, so the 30 frames that follow must
			// not add to it.
			float time = Maki.Game.GameTime;
			EngineLoop.RunFrames(30);

			Assert.True(Maki.Game.Running);
			Assert.Equal(0, Maki.Game.Variables.GetInt("gold"));
			Assert.True(Maki.Game.Paused);
			Assert.Equal(time, Maki.Game.GameTime);
		}

		// job 71: game states
		[Fact]
		public void GameStateFollowsThePlayerBlockAndGatesAnAutoMachine()
		{
			GameState menu = new GameState();
			menu.name = "InMenu";
			menu.autoPlayerControlBlocked = true;
			GameStateCheck notInMenu = new GameStateCheck();
			notInMenu.state.SetData(Reference("menu"));
			// The check passes only while the "menu" state is inactive, so the machine runs only
			// outside the menu.
			notInMenu.active = false;
			GameStateGeneralCondition<GameObjectSelection> gate = new GameStateGeneralCondition<GameObjectSelection>();
			gate.gameStates.gameState = new GameStateCheck[] { notInMenu };
			GeneralCondition<GameObjectSelection> condition = new GeneralCondition<GameObjectSelection>(gate.GetType());
			condition.settings = gate;
			GlobalMachine machine = new GlobalMachine("Gated");
			machine.type = GlobalMachineType.Auto;
			// At least 0.25 s between runs, so 60 frames are expected to log "tick" 3 times or
			// more.
			machine.timeout = 0.25f;
			machine.schematicAsset.SetData(Reference("tick"));
			machine.conditions.condition = new GeneralCondition<GameObjectSelection>[] { condition };
			BlockPlayerControlNode block = new BlockPlayerControlNode();
			block.block = true;
			TestGame.Start(TestGame.Project("",
				TestGame.Asset("VeldaRia.Makinom.GameStateAsset", "menu", Inner(menu)),
				TestGame.Asset("VeldaRia.Makinom.GlobalMachineAsset", "gated", Inner(machine)),
				TestGame.SchematicAsset("tick", Print("tick")),
				TestGame.SchematicAsset("block", block)));
			GameState state = Maki.Data.FindAsset<GameStateAsset>("menu").Settings;

			EngineLoop.RunFrames(60);
			Assert.False(state.Active);
			// The whole log is the failure message.
			Assert.True(Logged("tick") >= 3, string.Join("\n", TestGame.Log));

			// Blocking player control makes the state active (autoPlayerControlBlocked), which
			// closes the gate.
			Play("block");
			// Counted after the block, so any tick logged before it does not count against the
			// final assertion.
			int ticks = Logged("tick");
			EngineLoop.RunFrames(60);

			Assert.True(state.Active);
			Assert.Equal(ticks, Logged("tick"));
		}

		// job 72: plugins
		[Theory]
		[InlineData("open", 1)]
		[InlineData("close", 0)]
		public void PluginIsInitializedAndAnswersCalls(string info, int successes)
		{
			PluginSetting plugin = new PluginSetting("Keys");
			// The plugin is named by its type's full name, and its settings are a KeyPlugin whose
			// key is "open".
			plugin.type = typeof(KeyPlugin).ToString();
			plugin.settings = new KeyPlugin { key = "open" };
			CallPluginNode call = new CallPluginNode();
			call.plugin.SetData(Reference("keys"));
			call.info = new StringValue<SchematicObjectSelection>(info);
			// Reset before Start, since starting the project initializes the plugin and the test
			// expects exactly one call.
			KeyPlugin.initialized = 0;
			TestGame.Start(TestGame.Project("",
				TestGame.Asset("VeldaRia.Makinom.PluginAsset", "keys", Inner(plugin)),
				TestGame.SchematicAsset("call", call, Print("plugin success"))));

			Play("call");

			Assert.Equal(1, KeyPlugin.initialized);
			Assert.Equal(successes, Logged("plugin success"));
		}
	}
}
