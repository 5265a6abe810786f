/*
 * Exercises scene changes driven by schematics built from the project's node classes: each test
 * starts the game through TestGame.Start, registers scenes whose callbacks create objects when
 * loaded, plays a schematic and runs frames so loads finish before asserting. Covers the Load
 * Scene node spawning the player and fading the screen, a game object saver restoring its object
 * after a round trip between two scenes, and the Change Scene Object node. Console output
 * collected in TestGame.Log shows that a schematic went on past a node.
 */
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
	/// Scene changes through the Load Scene node (the engine's scenes are registered with the
	/// stand-in's scene manager, loads finish on the next frame), scene savers and scene objects.
	/// </summary>
	public class SceneTests
	{
		/// <summary>Plays the project's schematic with the machine object.</summary>
		private static void Play(string guid, GameObject machineObject)
		{
			// FindAsset resolves the GUID given to TestGame.Asset or TestGame.SchematicAsset; only
			// the asset and the machine object vary between tests.
			Schematic.Play(Maki.Data.FindAsset<MakinomSchematicAsset>(guid), null, null, machineObject, null);
		}

		/// <summary>A Load Scene node changing to the scene, spawning the player at the spawn ID (-1: no spawn).</summary>
		private static LoadSceneNode Load(string sceneName, int spawnID)
		{
			LoadSceneNode node = new LoadSceneNode();
			node.target[0].sceneName = new StringValue<SchematicObjectSelection>(sceneName);
			// A negative ID selects SceneTargetType.None, so Load("B", -1) asks for no spawn
			// position; the ID is still written into the float value.
			node.target[0].positionType = spawnID >= 0 ? SceneTargetType.SpawnID : SceneTargetType.None;
			node.target[0].spawnID = new FloatValue<SchematicObjectSelection>(spawnID);
			return node;
		}

		/// <summary>A Unity Console node printing the text.</summary>
		private static UnityConsoleNode Print(string text)
		{
			UnityConsoleNode node = new UnityConsoleNode();
			// addSchematicName keeps its default here, so tests match logged lines with EndsWith
			// rather than equality.
			node.text = new TextContent(text);
			return node;
		}

		/// <summary>The settings' XML without its root element, as an asset's settings.</summary>
		private static string Inner(BaseData settings)
		{
			string xml = settings.GetData().ToXML("x");
			// For a root like <data name="x"><string name="name">Chest</string></data>, start
			// lands after the first '>' and LastIndexOf finds the root's closing tag, leaving only
			// the inner string element; the root must have a separate closing tag.
			int start = xml.IndexOf('>') + 1;
			return xml.Substring(start, xml.LastIndexOf("</") - start);
		}

		/// <summary>A reference to the project's data asset.</summary>
		private static DataObject Reference(string guid)
		{
			DataObject data = new DataObject();
			// The GUID must match one passed to TestGame.Asset, as "container" and "chest" do
			// below.
			data.Set("guid", guid);
			return data;
		}

		// job 44: Game/Scene nodes
		[Fact]
		public void LoadSceneChangesTheSceneSpawnsThePlayerAndContinues()
		{
			// The check and the print are reached through the next indexes SchematicAsset wires,
			// so the log line shows the schematic went on after the load.
			CheckSceneNode check = new CheckSceneNode();
			check.name = new StringValue<SchematicObjectSelection>("Level2");
			MakinomProjectAsset project = TestGame.Start(TestGame.Project(
				"<data name=\"GameControlsSettings\"><data name=\"player\"><data name=\"prefab\">" +
				"<string name=\"name\">Hero</string></data></data></data>",
				TestGame.SchematicAsset("go", Load("Level2", 1), check, Print("arrived in Level2"))));
			GameObject hero = new GameObject("Hero");
			EngineLoop.MakePrefab(hero);
			project.assets.Add(hero);
			// The callback runs when Level2 is built, placing spawn point 1 at (4, 0, 2), the
			// position the player is asserted to reach.
			SceneManager.RegisterScene("Level2", scene =>
			{
				GameObject spawn = new GameObject("Spawn 1");
				spawn.transform.position = new Vector3(4, 0, 2);
				spawn.AddComponent<SpawnPoint>().spawnID = 1;
			});

			Play("go", null);
			// The load ends a frame after the node asks for it; the other frames let the player
			// spawn and the rest of the schematic run.
			EngineLoop.RunFrames(3);

			Assert.Equal("Level2", SceneManager.GetActiveScene().name);
			Assert.NotNull(Maki.Game.Player.GameObject);
			Assert.Equal(new Vector3(4, 0, 2), Maki.Game.Player.GameObject.transform.position);
			Assert.Contains(TestGame.Log, line => line.EndsWith("arrived in Level2"));
		}

		// the scene change fades the screen as its screen fade settings say
		[Fact]
		public void LoadSceneFadesOutBeforeTheLoadAndWaitsForTheFadeIn()
		{
			LoadSceneNode load = Load("Level2", -1);
			// With its own fade settings, the node fades out over 0.5 s before the load and, with
			// waitFadeIn, holds the next node until the 0.5 s fade in ends.
			load.ownScreenFade = true;
			load.screenFade = new ScreenFadeSettings();
			load.screenFade.fadeOut.time = 0.5f;
			load.screenFade.fadeIn.time = 0.5f;
			load.screenFade.waitFadeIn = true;
			TestGame.Start(TestGame.Project("", TestGame.SchematicAsset("go", load, Print("faded in"))));
			EngineLoop.RunFrame();
			UnityEngine.UI.RawImage fader = Maki.Handler.transform.Find("UI/Default/Screen Fader").GetComponent<UnityEngine.UI.RawImage>();
			float alphaAtLoad = 0;
			int loadFrame = 0;
			SceneManager.RegisterScene("Level2", scene =>
			{
				// Recorded while the scene is built: a fully faded-out screen has alpha 1.
				alphaAtLoad = fader.gameObject.activeInHierarchy ? fader.color.a : 0;
				loadFrame = Time.frameCount;
			});

			Play("go", null);
			bool shownBefore = false;
			// The 200-frame cap ends the loop if the print never comes.
			while(!TestGame.Log.Exists(line => line.EndsWith("faded in")) && Time.frameCount < 200)
			{
				// Holds whether the fader was shown in the frame before the print, i.e. during the
				// fade in.
				shownBefore = fader.gameObject.activeInHierarchy;
				EngineLoop.RunFrame();
			}

			Assert.Equal("Level2", SceneManager.GetActiveScene().name);
			Assert.Equal(1f, alphaAtLoad, 3);
			Assert.True(shownBefore);
			Assert.False(fader.gameObject.activeInHierarchy);
			// Runs on from the load frame to the print: the window centres on 30 frames, the 0.5 s
			// fade in, with slack for the frames of the load and the print.
			Assert.InRange(Time.frameCount - loadFrame, 29, 33);
		}

		// job 65: scene changes and game object savers
		[Fact]
		public void GameObjectSaverKeepsItsObjectsStateWhenComingBackToTheScene()
		{
			TestGame.Start(TestGame.Project("",
				TestGame.SchematicAsset("toA", Load("A", -1)),
				TestGame.SchematicAsset("toB", Load("B", -1))));
			// without a scene GUID the saver names its object by the hierarchy path
			SceneManager.RegisterScene("A", scene => new GameObject("Chest").AddComponent<GameObjectSaverComponent>());
			// B holds nothing, so the chest exists only while A is loaded.
			SceneManager.RegisterScene("B");
			Play("toA", null);
			EngineLoop.RunFrames(3);
			GameObject chest = GameObject.Find("Chest");
			// Both changes happen after the saver exists, so leaving A must record them.
			chest.transform.position = new Vector3(5, 0, 1);
			chest.SetActive(false);

			Play("toB", null);
			EngineLoop.RunFrames(3);
			Assert.Equal("B", SceneManager.GetActiveScene().name);
			Play("toA", null);
			EngineLoop.RunFrames(3);

			Assert.Equal("A", SceneManager.GetActiveScene().name);
			// Coming back builds a new Chest as A's only root object; its position and inactive
			// state can only come from the saver.
			chest = SceneManager.GetActiveScene().GetRootGameObjects()[0];
			Assert.Equal("Chest", chest.name);
			Assert.False(chest.activeSelf);
			Assert.Equal(new Vector3(5, 0, 1), chest.transform.position);
		}

		// job 73: scene objects
		[Fact]
		public void ChangeSceneObjectGivesTheObjectTheSceneObjectsNameAndType()
		{
			SceneObjectType container = new SceneObjectType("Container");
			SceneObject chest = new SceneObject("Chest");
			// The reference GUIDs match the assets added below, so the scene object resolves to
			// Chest and its type to Container.
			chest.sceneObjectType.SetData(Reference("container"));
			ChangeSceneObjectNode change = new ChangeSceneObjectNode();
			change.sceneObject.SetData(Reference("chest"));
			TestGame.Start(TestGame.Project("",
				TestGame.Asset("VeldaRia.Makinom.SceneObjectTypeAsset", "container", Inner(container)),
				TestGame.Asset("VeldaRia.Makinom.SceneObjectAsset", "chest", Inner(chest)),
				TestGame.SchematicAsset("name", change)));
			SceneObjectComponent component = new GameObject("Box").AddComponent<SceneObjectComponent>();
			// A freshly added component has no scene object yet, so its name is empty.
			Assert.Equal("", component.GetName());

			// The machine object is the component's object, which the node changes.
			Play("name", component.gameObject);

			Assert.Equal("Chest", component.GetName());
			Assert.Equal("Container", component.SceneObject.TypeData.GetName());
		}
	}
}
