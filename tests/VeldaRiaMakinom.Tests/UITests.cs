/*
 * Drives the UI through schematics written straight as project XML: helpers build nodes, dialogues
 * and box assets, register UI box prefabs on the project asset, and start schematics from scene
 * objects with an auto machine. Calls must follow an order: TestGame.Start loads the project,
 * BoxPrefab adds prefabs to the returned project, and only then Machine looks up the schematic
 * through Maki.Data and starts it on a later frame. Assertions read the UI tree under Maki.Handler
 * by path ("UI/<layer>/...") and the console lines in TestGame.Log, covering layers, dialogues,
 * notifications, refreshing, UI text and slider nodes, camera, fades, images and flying text.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Components;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;
using Xunit;

namespace VeldaRiaMakinom.Tests
{
	public class UITests
	{
		/// <summary>A schematic asset: the nodes (data elements with their type) and the start node 0.</summary>
		public static string Schematic(string guid, params string[] nodes)
		{
			// Each node element carries its own type attribute and next index, so a node's
			// position in the array is the index other nodes point at.
			return TestGame.Asset("VeldaRia.Makinom.MakinomSchematicAsset", guid,
				"<int name=\"startIndex\">0</int><array name=\"node\" type=\"data\">" + string.Join("", nodes) + "</array>");
		}

		/// <summary>A node of the class (in VeldaRia.Makinom.Schematics.Nodes) with its settings.</summary>
		public static string Node(string type, int next, string settings)
		{
			// Next is an index into the Schematic node array; the tests use -1 on a last node.
			return "<data type=\"VeldaRia.Makinom.Schematics.Nodes." + type + "\"><int name=\"next\">" + next + "</int>" +
				settings + "</data>";
		}

		/// <summary>A node that logs the text.</summary>
		public static string Log(string text)
		{
			// Without the schematic's name the logged line equals the text, so tests check
			// TestGame.Log with Contains or Single; the text goes into the XML as given, so markup
			// must come escaped.
			return Node("UnityConsoleNode", -1, "<bool name=\"addSchematicName\">false</bool>" +
				"<data name=\"text\"><string name=\"text\">" + text + "</string></data>");
		}

		/// <summary>A scene object whose auto machine runs the schematic when it starts, as a scene would hold it.</summary>
		public static GameObject Machine(string schematicGuid)
		{
			GameObject go = new GameObject("Machine");
			// The object stays inactive while the machine is set up, so Unity does not wake the
			// component before its schematic and start setting are assigned.
			go.SetActive(false);
			AutoMachineComponent machine = go.AddComponent<AutoMachineComponent>();
			// Maki.Data needs the loaded project, so this must run after TestGame.Start.
			machine.assetSetting.schematicAsset = Maki.Data.FindAsset<MakinomSchematicAsset>(schematicGuid);
			machine.settings.startSetting.isStart = true;
			go.SetActive(true);
			return go;
		}

		/// <summary>
		/// A UI box prefab kept outside the scene and registered on the project by its name: a box
		/// with a TextMesh Pro content component showing the main content.
		/// </summary>
		public static TextMeshProUGUI BoxPrefab(MakinomProjectAsset project, string name)
		{
			GameObject box = new GameObject(name, typeof(RectTransform));
			// Kept out of the scene so it serves only as a template; RectTransform makes it a UI
			// object.
			EngineLoop.MakePrefab(box);
			GameObject textObject = new GameObject("Text", typeof(RectTransform));
			textObject.transform.SetParent(box.transform, false);
			TMP_UIContentComponent content = textObject.AddComponent<TMP_UIContentComponent>();
			content.text = textObject.AddComponent<TextMeshProUGUI>();
			// The box shows its main content through the content component, which writes into the
			// TextMeshPro text; the returned text is that of the prefab, not of an opened box.
			box.AddComponent<UIBoxComponent>().settings.mainContent.mainContent = content;
			// Registered under its object name, which the box asset's prefab name must match.
			project.assets.Add(box);
			return content.text;
		}

		/// <summary>An accept input key pressed with the return key, the UI boxes' accept key.</summary>
		public const string AcceptKey =
			"<data name=\"UIBoxesSettings\"><data name=\"controls\"><data name=\"acceptKey\"><string name=\"guid\">accept</string></data></data></data>";

		public static string AcceptKeyAsset()
		{
			// The "accept" GUID is the one the AcceptKey section points at, so Press("return")
			// accepts a dialogue.
			return TestGame.Asset("VeldaRia.Makinom.InputKeyAsset", "accept",
				"<array name=\"input\" type=\"data\"><data><string name=\"keyName\">return</string></data></array>");
		}

		/// <summary>A UI box on the default layer built from the named prefab.</summary>
		public static string BoxAsset(string guid, string prefab)
		{
			// The "layer" GUID is the Default layer that TestGame.Project always adds; the box's
			// prefab is named, and found on the project asset by that name.
			return TestGame.Asset("VeldaRia.Makinom.UIBoxAsset", guid,
				"<data name=\"layer\"><string name=\"guid\">layer</string></data>" +
				"<data name=\"settings\" type=\"VeldaRia.Makinom.UI.UnityUIBoxSettings\"><data name=\"prefab\"><string name=\"name\">" +
				prefab + "</string></data></data>");
		}

		/// <summary>A show dialogue node on the UI box 'box' with the message and further dialogue settings.</summary>
		public static string Dialogue(int next, string message, string settings)
		{
			// Extra settings go inside the dialogue data ahead of box and message; the box GUID is
			// fixed, so the project must hold BoxAsset("box", ...).
			return Node("ShowDialogueNode", next, "<data name=\"dialogue\">" + settings +
				"<data name=\"box\"><data name=\"box\"><string name=\"guid\">box</string></data></data>" +
				"<data name=\"message\"><data name=\"mainContent\"><data name=\"data\"><data name=\"text\"><string name=\"text\">" +
				message + "</string></data></data></data></data></data>");
		}

		/// <summary>The open UI boxes under the UI root, by their text.</summary>
		public static string OpenBoxes()
		{
			System.Collections.Generic.List<string> open = new System.Collections.Generic.List<string>();
			// Inactive boxes are included and then filtered, so only boxes both open and active
			// count.
			foreach(UIBoxComponent box in Maki.Handler.GetComponentsInChildren<UIBoxComponent>(true))
			{
				if(box.IsOpen && box.gameObject.activeInHierarchy)
				{
					open.Add(box.GetComponentInChildren<TextMeshProUGUI>().text);
				}
			}
			// With no open box the result is the empty string, which tests compare against.
			return string.Join(",", open);
		}

		/// <summary>Presses and releases a key over two frames.</summary>
		public static void Press(string key)
		{
			// One frame with the key down lets the press be seen; the frame after the release
			// clears it before any later press.
			Input.SetKey(key, true);
			EngineLoop.RunFrame();
			Input.SetKey(key, false);
			EngineLoop.RunFrame();
		}

		[Fact]
		public void UIHandlerCreatesACanvasPerLayerInLayerOrderAndAnEventSystem()
		{
			// Adds a layer named Top after the Default layer TestGame.Project puts first.
			TestGame.Start(TestGame.Project("", TestGame.Asset("VeldaRia.Makinom.UILayerAsset", "top", "<string name=\"name\">Top</string>")));

			Transform ui = Maki.Handler.transform.Find("UI");
			Assert.NotNull(ui);
			Canvas[] canvases = ui.GetComponentsInChildren<Canvas>();
			Assert.Equal(2, canvases.Length);
			Assert.Equal("Default", canvases[0].name);
			// Canvases follow the layer assets' order: Default first, then Top.
			Assert.Equal("Top", canvases[1].name);
			EngineLoop.RunFrame();
			Assert.Equal(0, canvases[0].sortingOrder);
			Assert.Equal(1, canvases[1].sortingOrder);
			Assert.NotNull(ui.GetComponentInChildren<EventSystem>());
		}

		[Fact]
		public void ShowDialogueOpensTheBoxFromItsPrefabShowsTheTextAndAcceptContinues()
		{
			MakinomProjectAsset project = TestGame.Start(TestGame.Project(AcceptKey, AcceptKeyAsset(),
				BoxAsset("box", "Dialogue Box"),
				Schematic("talk", Dialogue(1, "Hello", ""), Log("accepted"))));
			// The prefab name matches the box asset's "Dialogue Box" and is added before the
			// machine exists.
			BoxPrefab(project, "Dialogue Box");

			Machine("talk");
			EngineLoop.RunFrames(3);

			UIBoxComponent box = Maki.Handler.GetComponentInChildren<UIBoxComponent>();
			Assert.NotNull(box);
			Assert.Equal("Default", box.transform.parent.name);
			Assert.True(box.IsOpen);
			Assert.Equal("Hello", box.GetComponentInChildren<TextMeshProUGUI>().text);
			// The dialogue waits for accept, so the log node has not run yet.
			Assert.DoesNotContain("accepted", TestGame.Log);

			Press("return");

			Assert.Contains("accepted", TestGame.Log);
			// Accepting ran the next node and deactivated the box.
			Assert.False(box.gameObject.activeSelf);
		}

		[Fact]
		public void CloseAllDialoguesClosesTheDialogueThatDidNotWait()
		{
			MakinomProjectAsset project = TestGame.Start(TestGame.Project("", BoxAsset("box", "Box"),
				Schematic("talk", Dialogue(1, "Hello", "<bool name=\"waitClose\">false</bool>"),
					Node("WaitNode", 2, "<data name=\"time\"><data name=\"settings\"><float name=\"value\">0.5</float></data></data>"),
					Node("CloseAllDialoguesNode", 3, ""), Log("closed"))));
			BoxPrefab(project, "Box");

			Machine("talk");
			EngineLoop.RunFrames(3);
			Assert.Equal("Hello", OpenBoxes());

			// 40 frames cover the 0.5 s wait, about 30 frames, plus the closing nodes.
			EngineLoop.RunFrames(40);
			Assert.Contains("closed", TestGame.Log);
			Assert.Equal("", OpenBoxes());
		}

		/// <summary>A wait text code whose value is no number stays in the text; the game goes on.</summary>
		[Fact]
		public void DialogueWithAWaitCodeThatIsNoNumberShowsItsText()
		{
			MakinomProjectAsset project = TestGame.Start(TestGame.Project("", BoxAsset("box", "Box"),
				Schematic("talk", Dialogue(-1, "Hello &lt;wait=x&gt;there", ""))));
			BoxPrefab(project, "Box");

			Machine("talk");
			// Frames run on another task so Wait(5000) can end the test if the text scan never
			// finishes.
			System.Threading.Tasks.Task frames = System.Threading.Tasks.Task.Run(() => EngineLoop.RunFrames(3));

			Assert.True(frames.Wait(5000), "the text scan did not end");
			Assert.Equal("Hello <wait=x>there", OpenBoxes());
		}

		/// <summary>Refreshing the open box of a dialogue that did not wait does not go on a second time.</summary>
		[Fact]
		public void RefreshOfADialogueThatDidNotWaitDoesNotRunTheNextNodeAgain()
		{
			// Log("after") ends with -1; Replace points it at the 5 s wait, so the run is still
			// going while the refresh happens.
			MakinomProjectAsset project = TestGame.Start(TestGame.Project("", BoxAsset("box", "Box"),
				Schematic("talk", Dialogue(1, "Hello", "<bool name=\"waitClose\">false</bool>"),
					Log("after").Replace("<int name=\"next\">-1</int>", "<int name=\"next\">2</int>"),
					Node("WaitNode", -1, "<data name=\"time\"><data name=\"settings\"><float name=\"value\">5</float></data></data>"))));
			BoxPrefab(project, "Box");

			Machine("talk");
			EngineLoop.RunFrames(3);
			// The refresh comes with the box open and the schematic already past the dialogue.
			Maki.UI.RequestRefresh();
			EngineLoop.RunFrames(3);

			Assert.Equal("Hello", OpenBoxes());
			// Exactly one "after" shows the refresh did not run the dialogue's next node again.
			Assert.Single(TestGame.Log, "after");
		}

		[Fact]
		public void NotificationsOfOneKeyShowInTurnWhileTheSchematicGoesOn()
		{
			// Both notifications share the key "loot" and a 0.5 s time, so the second is queued
			// behind the first.
			string notification = "<string name=\"type\">Notification</string><float name=\"time\">0.5</float>" +
				"<data name=\"notificationKey\"><data name=\"settings\"><string name=\"value\">loot</string></data></data>";
			MakinomProjectAsset project = TestGame.Start(TestGame.Project("", BoxAsset("box", "Box"),
				Schematic("loot", Dialogue(1, "Sword", notification), Dialogue(2, "Shield", notification), Log("looted"))));
			BoxPrefab(project, "Box");

			Machine("loot");
			EngineLoop.RunFrames(3);
			// The schematic reaches its log within three frames, so notifications do not hold it;
			// the message prints the log on failure.
			Assert.True(TestGame.Log.Contains("looted"), string.Join("\n", TestGame.Log));
			Assert.Equal("Sword", OpenBoxes());

			// 35 frames exceed 0.5 s each, so Sword has gone and Shield shows, then nothing is
			// left.
			EngineLoop.RunFrames(35);
			Assert.Equal("Shield", OpenBoxes());
			EngineLoop.RunFrames(35);
			Assert.Equal("", OpenBoxes());
		}

		[Fact]
		public void UITextNodeSetsTheTextOfTheMachineObject()
		{
			TestGame.Start(TestGame.Project("", Schematic("score",
				Node("UITextNode", -1, "<bool name=\"setText\">true</bool><data name=\"variable\"/>" +
					"<data name=\"text\"><data name=\"data\"><string name=\"text\">Score: 5</string></data></data>"))));

			// The Text is added before the frame that runs the schematic, so it is there when the
			// node changes the machine object.
			UnityEngine.UI.Text text = Machine("score").AddComponent<UnityEngine.UI.Text>();
			EngineLoop.RunFrame();

			Assert.Equal("Score: 5", text.text);
		}

		/// <summary>A value outside the slider's old range is kept when the node sets the new range with it.</summary>
		[Fact]
		public void UISliderNodeSetsAValueInTheNewRange()
		{
			UISliderNode node = new UISliderNode();
			node.setValue = true;
			// Unity's Slider clamps its value into its range, whose default maximum is 1; the
			// asserts expect 15 kept with the new maximum of 20.
			node.value = new FloatValue<SchematicObjectSelection>(15);
			node.setMaxValue = true;
			node.maxValue = new FloatValue<SchematicObjectSelection>(20);
			TestGame.Start(TestGame.Project("", TestGame.SchematicAsset("slider", node)));

			UnityEngine.UI.Slider slider = Machine("slider").AddComponent<UnityEngine.UI.Slider>();
			EngineLoop.RunFrame();

			Assert.Equal(20, slider.maxValue);
			Assert.Equal(15, slider.value);
		}

		/// <summary>A screen space camera UI loads a scene without a camera and takes the camera of a later scene.</summary>
		[Fact]
		public void ScreenSpaceCameraUITakesTheCameraOfTheLoadedScene()
		{
			TestGame.Start(TestGame.Project(""));
			// Set after start, so only later scene changes can give the canvas a camera.
			VeldaRia.Makinom.UI.UnityUISystem.Handler.System.useScreenSpaceCamera = true;
			UnityEngine.SceneManagement.SceneManager.RegisterScene("Empty");
			UnityEngine.SceneManagement.SceneManager.RegisterScene("Filmed", scene => new GameObject("Camera").AddComponent<Camera>());

			// Empty has no camera; Filmed builds one; each load finishes on the following frame.
			UnityEngine.SceneManagement.SceneManager.LoadScene("Empty");
			EngineLoop.RunFrame();
			UnityEngine.SceneManagement.SceneManager.LoadScene("Filmed");
			EngineLoop.RunFrame();

			Assert.NotNull(Maki.Handler.transform.Find("UI/Default").GetComponent<Canvas>().worldCamera);
		}

		[Fact]
		public void FadeScreenNodeFadesTheScreenFaderImageToBlackOverItsTime()
		{
			TestGame.Start(TestGame.Project("", Schematic("fade",
				Node("FadeScreenNode", -1, "<data name=\"color\"><float name=\"time\">0.5</float><data name=\"interpolation\"/></data>"))));

			Machine("fade");
			EngineLoop.RunFrame();
			UnityEngine.UI.RawImage fader = Maki.Handler.transform.Find("UI/Default/Screen Fader").GetComponent<UnityEngine.UI.RawImage>();
			// Fifteen frames are about half of the 0.5 s fade, hence the loose middle range.
			EngineLoop.RunFrames(15);
			Assert.InRange(fader.color.a, 0.2f, 0.8f);

			EngineLoop.RunFrames(20);
			// After 35 frames the fade has ended fully black and the fader stays shown.
			Assert.Equal(1f, fader.color.a, 3);
			Assert.Equal(0f, fader.color.r, 3);
			Assert.True(fader.gameObject.activeInHierarchy);
		}

		/// <summary>A removed image goes to the UI pool; an image shown in the same frame takes it and stays.</summary>
		[Fact]
		public void ImageShownInTheFrameOfARemoveStaysOnScreen()
		{
			string layer = "<data name=\"layer\"><string name=\"guid\">layer</string></data>";
			TestGame.Start(TestGame.Project("", Schematic("images",
				Node("ShowImageNode", 1, layer + "<int name=\"id\">1</int>"),
				Node("RemoveImageNode", 2, layer + "<int name=\"id\">1</int>"),
				Node("ShowImageNode", -1, layer + "<int name=\"id\">2</int>"))));

			// Image 1 is shown, removed to the pool and image 2 shown in one run; image 2 must
			// take the pooled object and stay active.
			Machine("images");
			EngineLoop.RunFrames(3);

			Transform image = Maki.Handler.transform.Find("UI/Default/Image 2");
			Assert.NotNull(image);
			Assert.True(image.gameObject.activeInHierarchy);
			Assert.Null(Maki.Handler.transform.Find("UI/Default/Image 1"));
		}

		[Fact]
		public void ShowFlyingTextNodeShowsTheTextOnTheFlyingTextLayerUntilItsDestroyTime()
		{
			TestGame.Start(TestGame.Project("", Schematic("hit",
				Node("ShowFlyingTextNode", -1, "<data name=\"content\"><data name=\"mainContent\"><data name=\"data\"><data name=\"text\"><string name=\"text\">-25</string></data></data></data></data>" +
					"<data name=\"textSettings\"><float name=\"destroyTime\">1</float><data name=\"settings\"><data name=\"prefab\"><string name=\"name\">Flying Text</string></data></data></data>"))),
				project =>
				{
					// Runs before the game starts: a main camera at z -10 and the "Flying Text"
					// prefab the node names by its prefab name.
					GameObject camera = new GameObject("Main Camera");
					camera.tag = "MainCamera";
					camera.AddComponent<Camera>();
					camera.transform.position = new Vector3(0, 0, -10);
					GameObject text = new GameObject("Flying Text", typeof(RectTransform));
					EngineLoop.MakePrefab(text);
					TMP_UIContentComponent content = text.AddComponent<TMP_UIContentComponent>();
					content.text = text.AddComponent<TextMeshProUGUI>();
					text.AddComponent<UIFlyingTextComponent>().settings.mainContent.mainContent = content;
					project.assets.Add(text);
				});

			Machine("hit");
			EngineLoop.RunFrames(2);
			UIFlyingTextComponent shown = Maki.Handler.GetComponentInChildren<UIFlyingTextComponent>();
			Assert.NotNull(shown);
			// The text lands on the Default layer's canvas with its content set.
			Assert.Equal("Default", shown.transform.parent.name);
			Assert.Equal("-25", shown.GetComponent<TextMeshProUGUI>().text);

			// 90 frames exceed the 1 s destroy time, about 60 frames, so the text is gone.
			EngineLoop.RunFrames(90);
			Assert.Null(Maki.Handler.GetComponentInChildren<UIFlyingTextComponent>());
		}
	}
}
