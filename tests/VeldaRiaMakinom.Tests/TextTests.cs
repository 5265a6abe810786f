/*
 * Starts a game for each test and reads the results from the collected log or from the UI
 * handler's children. One test plays a console node twice, switching the game language between
 * plays, so a custom text code and the variable codes are rendered under both languages. The other
 * starts a machine on a speaker holding portraits of two types, and checks which portrait the
 * dialogue box shows.
 */
using UnityEngine;
using UnityEngine.UI;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Components;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;
using Xunit;

namespace VeldaRiaMakinom.Tests
{
	/// <summary>
	/// Texts with text codes and languages, and portraits shown in UI boxes.
	/// </summary>
	public class TextTests
	{
		/// <summary>
		/// Job 69: a console node's text renders the variable text codes with the variables' values
		/// and a custom text code in the game's language.
		/// </summary>
		[Fact]
		public void TextCodesRenderVariablesAndCustomCodesInTheGameLanguage()
		{
			UnityConsoleNode node = new UnityConsoleNode();
			node.addSchematicName = false;
			node.text = new TextContent("<greet>, HP <var.int=hp>/<var.float=max>");
			// The code is escaped as &lt;greet&gt; so the XML keeps it as text. Its base text says
			// Hello, and only the de language overrides it with Hallo; en has no entry of its own.
			TestGame.Start(TestGame.Project(
				"<data name=\"TextCodeSettings\"><array name=\"textCode\" type=\"data\"><data>" +
				"<string name=\"code\">&lt;greet&gt;</string><data name=\"text\">" +
				"<data name=\"data\"><string name=\"text\">Hello &lt;var.string=name&gt;</string></data>" +
				"<array name=\"language\" type=\"data\"><data><data name=\"language\"><string name=\"guid\">de</string></data>" +
				"<data name=\"data\"><string name=\"text\">Hallo &lt;var.string=name&gt;</string></data></data></array>" +
				"</data></data></array></data>",
				TestGame.Asset("VeldaRia.Makinom.LanguageAsset", "de", ""),
				TestGame.Asset("VeldaRia.Makinom.LanguageAsset", "en", ""),
				TestGame.SchematicAsset("s", node)));
			// The variables are set after Start, since Start drops the game's singletons. The
			// codes read the values when the node runs.
			Maki.Game.Variables.Set("hp", 5);
			// The float 20 renders as 20, without decimals, as the expected lines show.
			Maki.Game.Variables.Set("max", 20f);
			Maki.Game.Variables.Set("name", "Ana");
			MakinomSchematicAsset schematic = Maki.Data.FindAsset<MakinomSchematicAsset>("s");

			// Play runs the console node within the call, because the log is checked without
			// running any frames.
			Schematic.Play(schematic, null, null, null, null);
			// The same code renders once under each language. The asserts need one line with the
			// de text and one with the base text, in either order.
			Maki.Game.Language = Maki.Languages.Get(1);
			Schematic.Play(schematic, null, null, null, null);

			Assert.Contains("Hallo Ana, HP 5/20", TestGame.Log);
			Assert.Contains("Hello Ana, HP 5/20", TestGame.Log);
		}

		/// <summary>
		/// Job 74: a dialogue shows the speaking actor's portrait of the selected portrait type
		/// (from the actor's scene object) in the box's portrait component.
		/// </summary>
		[Fact]
		public void DialogueShowsTheSpeakersPortraitOfTheSelectedType()
		{
			string dialogue = "<data type=\"VeldaRia.Makinom.Schematics.Nodes.ShowDialogueNode\"><int name=\"next\">-1</int>" +
				"<data name=\"dialogue\"><bool name=\"showPortraits\">true</bool>" +
				"<data name=\"portraits\"><data name=\"mainPortrait\"><data name=\"portraitType\"><string name=\"guid\">happy</string></data></data></data>" +
				"<data name=\"box\"><data name=\"box\"><string name=\"guid\">box</string></data></data>" +
				"<data name=\"message\"><data name=\"mainContent\"><data name=\"data\"><data name=\"text\"><string name=\"text\">Hi</string>" +
				"</data></data></data></data></data></data>";
			MakinomProjectAsset project = TestGame.Start(TestGame.Project("",
				TestGame.Asset("VeldaRia.Makinom.PortraitTypeAsset", "sad", "<string name=\"name\">Sad</string>"),
				TestGame.Asset("VeldaRia.Makinom.PortraitTypeAsset", "happy", "<string name=\"name\">Happy</string>"),
				TestGame.Asset("VeldaRia.Makinom.UIBoxAsset", "box", "<data name=\"layer\"><string name=\"guid\">layer</string></data>" +
					"<data name=\"settings\" type=\"VeldaRia.Makinom.UI.UnityUIBoxSettings\"><data name=\"prefab\"><string name=\"name\">Box</string></data></data>"),
				TestGame.Asset("VeldaRia.Makinom.MakinomSchematicAsset", "talk", "<int name=\"startIndex\">0</int>" +
					"<array name=\"actor\" type=\"data\"><data></data></array><array name=\"node\" type=\"data\">" + dialogue + "</array>")));
			BoxPrefab(project);
			Sprite happy = new Sprite();
			happy.name = "Happy";
			Sprite sad = new Sprite();
			sad.name = "Sad";
			SceneObject speakerObject = new SceneObject();
			// The sad portrait comes first, so picking the first entry instead of the one of the
			// selected type fails the Same assert.
			speakerObject.portrait = new PortraitWithType[] { Portrait("sad", sad), Portrait("happy", happy) };
			GameObject speaker = new GameObject("Speaker");
			// The speaker stays inactive while its components are added and set, so they wake with
			// the scene object already loaded and the machine already set to start.
			speaker.SetActive(false);
			speaker.AddComponent<SceneObjectComponent>().LoadSceneObject(speakerObject);
			AutoMachineComponent machine = speaker.AddComponent<AutoMachineComponent>();
			machine.assetSetting.schematicAsset = Maki.Data.FindAsset<MakinomSchematicAsset>("talk");
			machine.settings.startSetting.isStart = true;
			speaker.SetActive(true);

			EngineLoop.RunFrames(3);

			// Inactive children count too, so Single means exactly one portrait component exists.
			// The next asserts check that it holds and shows the happy sprite.
			UIPortraitComponent[] shown = Maki.Handler.GetComponentsInChildren<UIPortraitComponent>(true);
			Assert.Single(shown);
			Assert.Same(happy, shown[0].sprite.sprite);
			Assert.True(shown[0].sprite.gameObject.activeSelf);
		}

		/// <summary>
		/// Pairs the sprite with the project's portrait type of that GUID. Call it only after
		/// Start, because the type is looked up through Maki.Data.
		/// </summary>
		private static PortraitWithType Portrait(string typeGuid, Sprite sprite)
		{
			PortraitWithType portrait = new PortraitWithType();
			portrait.portraitType.StoredAsset = Maki.Data.FindAsset<PortraitTypeAsset>(typeGuid);
			portrait.image.sprite = sprite;
			return portrait;
		}

		/// <summary>
		/// A UI box prefab kept outside the scene and registered on the project as "Box": a box with
		/// a portrait component showing the sprite in an image.
		/// </summary>
		private static void BoxPrefab(MakinomProjectAsset project)
		{
			GameObject box = new GameObject("Box", typeof(RectTransform));
			// The box is made a prefab so it stays out of the scene, and the box asset finds it
			// among the project's assets by the name Box.
			EngineLoop.MakePrefab(box);
			GameObject portraitObject = new GameObject("Portrait", typeof(RectTransform));
			portraitObject.transform.SetParent(box.transform, false);
			UIPortraitComponent portrait = portraitObject.AddComponent<UIPortraitComponent>();
			GameObject imageObject = new GameObject("Image", typeof(RectTransform));
			imageObject.transform.SetParent(portraitObject.transform, false);
			portrait.sprite = imageObject.AddComponent<Image>();
			// The main portrait points at the child component, which is where the box shows the
			// speaker's portrait.
			box.AddComponent<UIBoxComponent>().settings.portraitContent.mainPortrait = portrait;
			project.assets.Add(box);
		}
	}
}
