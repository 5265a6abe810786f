using UnityEngine;
using UnityEngine.UI;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Components;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;
using VeldaRia.Makinom.UI;
using Xunit;

namespace VeldaRiaMakinom.Tests
{
	/// <summary>
	/// Jobs that rest on pointer events: the mouse position and buttons the host sets go through
	/// the UI handler's event system and Makinom's input module to the UI objects under the cursor.
	/// </summary>
	public class PointerTests
	{
		/// <summary>The screen centre, where a HUD prefab's 100x100 child lies on the layer's canvas.</summary>
		private static readonly Vector3 Centre = new Vector3(960, 540, 0);

		/// <summary>A reference to a project asset by its GUID, as the settings read it.</summary>
		private static DataObject Ref(string guid)
		{
			DataObject data = new DataObject();
			data.Set("guid", guid);
			return data;
		}

		/// <summary>An input key asset without inputs, counting as held while pressed.</summary>
		private static string HoldKey(string guid)
		{
			InputKey key = new InputKey();
			key.name = guid;
			key.input = new InputIDKey[] { new InputIDKey() };
			key.input[0].handling = InputHandling.Hold;
			return TestGame.Asset("VeldaRia.Makinom.InputKeyAsset", guid, key);
		}

		/// <summary>A HUD of the type on the default layer, shown from the start, built from the named prefab.</summary>
		private static string HUDAsset(string type, string guid, string prefab)
		{
			return TestGame.Asset("VeldaRia.Makinom.HUDAsset", guid,
				"<string name=\"name\">" + guid + "</string><bool name=\"autoDisplay\">true</bool>" +
				"<string name=\"type\">VeldaRia.Makinom.UI." + type + "</string>" +
				"<data name=\"settings\"><data name=\"settings\">" +
				"<data name=\"layer\"><string name=\"guid\">layer</string></data>" +
				"<data name=\"prefab\"><string name=\"name\">" + prefab + "</string></data></data></data>");
		}

		/// <summary>
		/// A HUD prefab registered on the project by its name, with one 100x100 child that can be
		/// hit (an image) in its centre; returns the child.
		/// </summary>
		private static GameObject HUDPrefab(MakinomProjectAsset project, string name)
		{
			GameObject hud = new GameObject(name, typeof(RectTransform));
			EngineLoop.MakePrefab(hud);
			hud.AddComponent<HUDComponent>();
			GameObject child = new GameObject("Target", typeof(RectTransform));
			child.transform.SetParent(hud.transform, false);
			child.AddComponent<Image>();
			project.assets.Add(hud);
			return child;
		}

		/// <summary>Moves the mouse to the position and runs a frame with the left button as given.</summary>
		private static void Mouse(Vector3 position, bool pressed)
		{
			Input.SetMousePosition(position);
			Input.SetMouseButton(0, pressed);
			EngineLoop.RunFrame();
		}

		/// <summary>Job 84: a touch control HUD's button sets its input key's axis while pressed.</summary>
		[Fact]
		public void ControlHUDButtonSetsTheInputKeyAxisWhilePressed()
		{
			TestGame.Start(TestGame.Project("", HoldKey("jump"), HUDAsset("ControlHUDSetting", "controls", "Controls")),
				project =>
				{
					GameObject button = HUDPrefab(project, "Controls");
					HUDButtonControlContentComponent control = button.AddComponent<HUDButtonControlContentComponent>();
					control.contentProvider = button.GetComponentInParent<HUDComponent>();
					control.settings.inputKey.SetData(Ref("jump"));
				});
			EngineLoop.RunFrames(2);
			InputKeyAsset jump = Maki.Data.FindAsset<InputKeyAsset>("jump");
			Mouse(Centre, false);
			Assert.Equal(0f, InputKey.GetAxis(jump, 0));

			Mouse(Centre, true);
			Assert.Equal(1f, InputKey.GetAxis(jump, 0));

			Mouse(Centre, false);
			Assert.Equal(0f, InputKey.GetAxis(jump, 0));
		}

		/// <summary>A UI element with an image on the default layer's canvas, moved from the screen centre by the offset.</summary>
		private static GameObject UIElement(string name, Vector2 offset)
		{
			GameObject element = new GameObject(name, typeof(RectTransform));
			element.transform.SetParent(Maki.Handler.transform.Find("UI/Default"), false);
			((RectTransform)element.transform).anchoredPosition = offset;
			element.AddComponent<Image>();
			return element;
		}

		/// <summary>Job 86: hovering a UI element with a custom tooltip shows its description in the tooltip HUD.</summary>
		[Fact]
		public void TooltipHUDShowsTheDescriptionOfTheHoveredElement()
		{
			TestGame.Start(TestGame.Project("", HUDAsset("TooltipHUDSetting", "tip", "Tooltip")),
				project => HUDTests.HUDPrefab(project, "Tooltip", "<description>"));
			EngineLoop.RunFrames(2);
			UIElement("Sword", new Vector2(300, 0)).AddComponent<UICustomTooltipComponent>()
				.settings.languageContent.data.description = "A sharp blade";
			Mouse(Vector3.zero, false);
			Assert.Null(HUDTests.ShownHUD());

			Mouse(Centre + new Vector3(300, 0, 0), false);
			EngineLoop.RunFrames(2);
			Assert.Equal("A sharp blade", HUDTests.ShownHUD());

			Mouse(Vector3.zero, false);
			EngineLoop.RunFrames(2);
			Assert.Null(HUDTests.ShownHUD());
		}

		/// <summary>Job 89: the cursor entering and leaving a UI element runs its enter and exit schematics on it.</summary>
		[Fact]
		public void CursorOverSchematicsRunWhenTheCursorEntersAndLeavesTheElement()
		{
			TestGame.Start(TestGame.Project("", UITests.Schematic("enter", UITests.Log("entered")), UITests.Schematic("exit", UITests.Log("left"))));
			UICursorOverSchematicsComponent over = UIElement("Slot", Vector2.zero).AddComponent<UICursorOverSchematicsComponent>();
			over.settings.cursorEnterSchematicAsset.StoredAsset = Maki.Data.FindAsset<MakinomSchematicAsset>("enter");
			over.settings.cursorExitSchematicAsset.StoredAsset = Maki.Data.FindAsset<MakinomSchematicAsset>("exit");
			Mouse(Vector3.zero, false);

			Mouse(Centre, false);
			Assert.Contains("entered", TestGame.Log);
			Assert.DoesNotContain("left", TestGame.Log);

			Mouse(Vector3.zero, false);
			Assert.Contains("left", TestGame.Log);
		}

		/// <summary>
		/// Job 90: a draggable choice of a dialogue dragged out of the box and dropped on a scene
		/// object starts the object's drop interaction machine.
		/// </summary>
		[Fact]
		public void ChoiceDraggedFromTheBoxAndDroppedOnAnObjectStartsItsDropMachine()
		{
			// The choice classes read the UI system of the open project when made, as in the editor.
			TestGame.Start(TestGame.Project(""));
			ShowDialogueNode choose = new ShowDialogueNode();
			choose.dialogue.type = DialogueType.Choice;
			choose.dialogue.box.box.SetData(Ref("box"));
			ChoiceOption potion = new ChoiceOption("Potion");
			potion.enableDrag = true;
			choose.dialogue.choiceOption = new ChoiceOption[] { potion };
			MakinomProjectAsset project = TestGame.Start(TestGame.Project("", UITests.BoxAsset("box", "Box"),
				TestGame.SchematicAsset("choose", choose), UITests.Schematic("drop", UITests.Log("dropped"))), engine =>
				{
					GameObject camera = new GameObject("Main Camera");
					camera.tag = "MainCamera";
					camera.AddComponent<Camera>();
					camera.transform.position = new Vector3(0, 0, -10);
				});
			GameObject button = new GameObject("Button", typeof(RectTransform));
			EngineLoop.MakePrefab(button);
			button.AddComponent<Image>();
			button.AddComponent<Button>();
			// Adding the component in the editor runs its Reset, which finds the button.
			typeof(UIButtonInput).GetMethod("Reset", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
				.Invoke(button.AddComponent<UIButtonInput>(), null);
			((RectTransform)UITests.BoxPrefab(project, "Box").transform.parent).GetComponent<UIBoxComponent>().settings.inputSettings.buttonPrefab = button;
			GameObject chest = new GameObject("Chest");
			chest.SetActive(false);
			chest.transform.position = new Vector3(3, 0, 0);
			chest.AddComponent<BoxCollider>();
			InteractionMachineComponent machine = TestGame.Machine<InteractionMachineComponent>(chest, "drop");
			machine.settings.startSetting.isDrop = true;
			chest.SetActive(true);

			UITests.Machine("choose");
			EngineLoop.RunFrames(3);
			Vector3[] corners = new Vector3[4];
			((RectTransform)Maki.Handler.GetComponentInChildren<UIButtonInput>().transform).GetWorldCorners(corners);
			Vector3 choice = (corners[0] + corners[2]) / 2;
			Vector3 target = Camera.main.WorldToScreenPoint(chest.transform.position);
			Mouse(choice, false);
			Mouse(choice, true);
			Mouse(choice + new Vector3(20, 0, 0), true);
			Mouse(target, true);
			Assert.DoesNotContain("dropped", TestGame.Log);

			Mouse(target, false);
			EngineLoop.RunFrame();
			Assert.Contains("dropped", TestGame.Log);
		}
	}
}
