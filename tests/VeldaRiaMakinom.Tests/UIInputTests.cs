/*
 * Builds dialogues whose box prefabs are made in code and checks the results through the UI
 * handler's children. One test opens four boxes on one shared grid layout and checks where they
 * land. The other opens a value option dialogue with inputs made from prefabs, sets each control,
 * clicks the accept button, and checks the variables and game settings it stored.
 */
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Components;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;
using VeldaRia.Makinom.UI;
using Xunit;

namespace VeldaRiaMakinom.Tests
{
	public class UIInputTests
	{
		[Fact]
		public void DialogueBoxesOnASharedThreeColumnGridLayoutFillTwoRows()
		{
			UILayoutSetting grid = new UILayoutSetting("Grid");
			// The layout keeps the full name of its settings' class next to the settings object
			// itself.
			grid.type = typeof(UIGridLayoutSettings).ToString();
			grid.settings = new UIGridLayoutSettings();
			((UIGridLayoutSettings)grid.settings).fillCount = 3;
			// With waitClose false, each dialogue moves on without waiting for its box to close,
			// so all four boxes end up open at once.
			string show = "<bool name=\"waitClose\">false</bool>";
			string box = "<string name=\"guid\">box</string></data>";
			// The box reference string ends with the reference's closing tag, so Replace puts the
			// layout data right after every box reference in the schematic. sharedLayout puts all
			// four boxes on one grid.
			string onGrid = box + "<data name=\"layout\"><data name=\"layout\"><string name=\"guid\">grid</string></data><bool name=\"sharedLayout\">true</bool></data>";
			MakinomProjectAsset project = TestGame.Start(TestGame.Project("", UITests.BoxAsset("box", "Box"),
				TestGame.Asset("VeldaRia.Makinom.UILayoutAsset", "grid", grid),
				UITests.Schematic("show", UITests.Dialogue(1, "A", show), UITests.Dialogue(2, "B", show),
					UITests.Dialogue(3, "C", show), UITests.Dialogue(-1, "D", show)).Replace(box, onGrid)));
			((RectTransform)UITests.BoxPrefab(project, "Box").transform.parent).sizeDelta = new Vector2(100, 50);

			UITests.Machine("show");
			EngineLoop.RunFrames(3);

			Assert.Equal("A,B,C,D", UITests.OpenBoxes());
			UIBoxComponent[] boxes = Maki.Handler.GetComponentsInChildren<UIBoxComponent>();
			Vector3 a = boxes[0].transform.position, b = boxes[1].transform.position, c = boxes[2].transform.position, d = boxes[3].transform.position;
			// Each box is 100 by 50 and the grid fills three per row. B and C sit 100 and 200 to
			// the right of A, and D starts a new row 50 below A.
			Assert.Equal(new Vector3(a.x + 100, a.y, a.z), b);
			Assert.Equal(new Vector3(a.x + 200, a.y, a.z), c);
			Assert.Equal(new Vector3(a.x, a.y - 50, a.z), d);
		}

		/// <summary>An input prefab: the input component on an object with the UI control it uses.</summary>
		private static GameObject InputPrefab<T>(System.Type control) where T : UIInputComponent
		{
			GameObject prefab = new GameObject(typeof(T).Name, typeof(RectTransform));
			EngineLoop.MakePrefab(prefab);
			// The control goes on first, because Reset, invoked next, looks it up and needs it to
			// be there already.
			prefab.AddComponent(control);
			// Adding the component in the editor runs its Reset, which finds the control.
			typeof(T).GetMethod("Reset", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(prefab.AddComponent<T>(), null);
			return prefab;
		}

		/// <summary>A value option of the dialogue.</summary>
		private static InputOption<SchematicObjectSelection> Option(BaseInputOption<SchematicObjectSelection> settings)
		{
			InputOption<SchematicObjectSelection> option = new InputOption<SchematicObjectSelection>();
			option.settings = settings;
			option.type = settings.GetGenericTypeName();
			return option;
		}

		/// <summary>A custom option on the global variable.</summary>
		private static CustomInputOption<SchematicObjectSelection> Custom(string key, VariableInputType type)
		{
			CustomInputOption<SchematicObjectSelection> custom = new CustomInputOption<SchematicObjectSelection>();
			custom.variable.key = new StringValue<SchematicObjectSelection>(key);
			custom.inputType = type;
			return custom;
		}

		[Fact]
		public void ValueOptionDialogueBuildsInputsFromPrefabsAndTheChosenValuesSetTheirVariablesAndOptions()
		{
			// The input option classes read the UI system of the open project when made, as in the editor.
			TestGame.Start(TestGame.Project(""));
			// The node and its options are made after the first Start. The second Start then
			// resets the game and loads the project that carries them.
			ValueOptionDialogueNode node = new ValueOptionDialogueNode();
			DataObject box = new DataObject();
			box.Set("guid", "box");
			node.dialogue.box.box.SetData(box);
			CustomDropdownInputOption<SchematicObjectSelection> dropdown = new CustomDropdownInputOption<SchematicObjectSelection>();
			dropdown.variable.key = new StringValue<SchematicObjectSelection>("difficulty");
			dropdown.optionContent = new LanguageData<TextImageContent>[] {
				new LanguageData<TextImageContent>(new TextImageContent("Easy")), new LanguageData<TextImageContent>(new TextImageContent("Hard")) };
			// There are six options, each with one input. The asserts tie the int slider to text
			// speed (3), the float slider to music volume (0.3) and the accept option to the
			// button.
			node.dialogue.inputOption = new InputOption<SchematicObjectSelection>[] {
				Option(Custom("subtitles", VariableInputType.Bool)), Option(Custom("name", VariableInputType.String)), Option(dropdown),
				Option(new TextSpeedInputOption<SchematicObjectSelection>()), Option(new MusicVolumeInputOption<SchematicObjectSelection>()),
				Option(new AcceptInputOption<SchematicObjectSelection>()) };
			UnityConsoleNode log = new UnityConsoleNode();
			log.addSchematicName = false;
			log.text = new TextContent("accepted");
			MakinomProjectAsset project = TestGame.Start(TestGame.Project("", UITests.BoxAsset("box", "Box"), TestGame.SchematicAsset("options", node, log)));
			// The object returned by UITests.BoxPrefab has the box as its parent, and the parent
			// carries the input settings that the prefabs go on.
			UIBoxInputSettings inputs = ((RectTransform)UITests.BoxPrefab(project, "Box").transform.parent).GetComponent<UIBoxComponent>().settings.inputSettings;
			inputs.boolInputPrefab = InputPrefab<UIToggleInput>(typeof(Toggle));
			inputs.stringInputPrefab = InputPrefab<TMP_UITextInput>(typeof(TMP_InputField));
			inputs.dropdownInputPrefab = InputPrefab<TMP_UIDropdownInput>(typeof(TMP_Dropdown));
			inputs.intInputPrefab = InputPrefab<UIIntSliderInput>(typeof(Slider));
			inputs.floatInputPrefab = InputPrefab<UIFloatSliderInput>(typeof(Slider));
			inputs.buttonPrefab = InputPrefab<UIButtonInput>(typeof(Button));

			UITests.Machine("options");
			EngineLoop.RunFrames(3);
			UIBoxComponent shown = Maki.Handler.GetComponentInChildren<UIBoxComponent>();
			Assert.True(shown.IsOpen);
			shown.GetComponentInChildren<Toggle>().isOn = true;
			shown.GetComponentInChildren<TMP_InputField>().text = "Ann";
			// Dropdown value 1 is the second entry, Hard, and is stored as difficulty 1.
			shown.GetComponentInChildren<TMP_Dropdown>().value = 1;
			shown.GetComponentInChildren<UIIntSliderInput>().GetComponent<Slider>().value = 3;
			shown.GetComponentInChildren<UIFloatSliderInput>().GetComponent<Slider>().value = 0.3f;
			// A frame after the controls change, the log node after the dialogue has still not
			// run, so changing the values alone does not end the dialogue.
			EngineLoop.RunFrame();
			Assert.DoesNotContain("accepted", TestGame.Log);

			UIButtonInput accept = shown.GetComponentInChildren<UIButtonInput>();
			// Enter, down and up, in that order, act as a click on the accept button.
			PointerEventData click = new PointerEventData(EventSystem.current);
			accept.OnPointerEnter(click);
			accept.OnPointerDown(click);
			accept.OnPointerUp(click);
			// Two frames let the dialogue end and the log node run.
			EngineLoop.RunFrames(2);

			Assert.Contains("accepted", TestGame.Log);
			Assert.True(Maki.Game.Variables.GetBool("subtitles"));
			Assert.Equal("Ann", Maki.Game.Variables.GetString("name"));
			Assert.Equal(1, Maki.Game.Variables.GetInt("difficulty"));
			Assert.Equal(3, Maki.Game.TextSpeed);
			Assert.Equal(0.3f, Maki.Audio.MusicVolume, 3);
		}
	}
}
