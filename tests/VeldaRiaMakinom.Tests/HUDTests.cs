/*
 * Builds HUD prefabs and HUD assets for a test project, then checks that a HUD shown from the
 * start appears under the handler's "Default" layer object with its text, and that Block HUD nodes
 * hide it for a while. HUDPrefab is passed to TestGame.Start as the project callback, so the
 * prefab sits in the project's assets; HUDAsset finds it only by name, so both must be given the
 * same prefab name. ShownHUD is also used by the pointer tests to read whichever HUD is on screen.
 */
using TMPro;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Components;
using Xunit;

namespace VeldaRiaMakinom.Tests
{
	public class HUDTests
	{
		/// <summary>
		/// A HUD prefab kept outside the scene and registered on the project by its name: a HUD with
		/// a text content part showing the text.
		/// </summary>
		public static void HUDPrefab(MakinomProjectAsset project, string name, string text)
		{
			GameObject hud = new GameObject(name, typeof(RectTransform));
			EngineLoop.MakePrefab(hud);
			HUDComponent provider = hud.AddComponent<HUDComponent>();
			GameObject textObject = new GameObject("Text", typeof(RectTransform));
			textObject.transform.SetParent(hud.transform, false);
			TMP_UIContentComponent content = textObject.AddComponent<TMP_UIContentComponent>();
			content.text = textObject.AddComponent<TextMeshProUGUI>();
			HUDTextContentComponent hudText = textObject.AddComponent<HUDTextContentComponent>();
			// The text part is tied to the HUDComponent as its content provider, and its TMP
			// content component is the target the text is written into.
			hudText.contentProvider = provider;
			hudText.settings.mainContent = content;
			// The text may hold placeholders, such as "<description>" in the tooltip test, which
			// the HUD fills in when shown.
			hudText.settings.text.text.data.text = text;
			// The HUD asset looks the prefab up by this GameObject's name.
			project.assets.Add(hud);
		}

		/// <summary>An information HUD without users on the default layer, shown from the start, built from the named prefab.</summary>
		public static string HUDAsset(string guid, string prefab)
		{
			// displayWithoutUser lets the HUD show with no user, and the layer is referenced by
			// the GUID "layer".
			return TestGame.Asset("VeldaRia.Makinom.HUDAsset", guid,
				"<string name=\"name\">" + guid + "</string><bool name=\"autoDisplay\">true</bool>" +
				"<data name=\"settings\"><bool name=\"displayWithoutUser\">true</bool><data name=\"settings\">" +
				"<data name=\"layer\"><string name=\"guid\">layer</string></data>" +
				"<data name=\"prefab\"><string name=\"name\">" + prefab + "</string></data></data></data>");
		}

		/// <summary>The shown HUD's text, or null when no HUD is shown.</summary>
		public static string ShownHUD()
		{
			HUDComponent hud = Maki.Handler.GetComponentInChildren<HUDComponent>();
			// Reads only the first HUDComponent under the handler and the first TextMeshProUGUI
			// inside it.
			return hud != null ? hud.GetComponentInChildren<TextMeshProUGUI>().text : null;
		}

		[Fact]
		public void AutoDisplayHUDIsBuiltFromItsPrefabOnItsLayerAndShowsItsText()
		{
			TestGame.Start(TestGame.Project("", HUDAsset("status", "Status HUD")),
				project => HUDPrefab(project, "Status HUD", "Status"));
			EngineLoop.RunFrames(2);

			HUDComponent hud = Maki.Handler.GetComponentInChildren<HUDComponent>();
			Assert.NotNull(hud);
			// The HUD's parent is the layer object, so its name shows which layer the HUD was
			// placed on.
			Assert.Equal("Default", hud.transform.parent.name);
			Assert.Equal("Status", ShownHUD());
		}

		[Fact]
		public void BlockHUDNodeHidesTheHUDsUntilUnblocked()
		{
			// The wait node's "next" is rewritten to 2 so the chain runs block (node 0), wait
			// (node 1), unblock (node 2); 0.5 s is about 30 frames at 60 frames a second.
			string wait = UITests.Node("WaitNode", 0, "<data name=\"time\"><data name=\"settings\"><float name=\"value\">0.5</float></data></data>");
			TestGame.Start(TestGame.Project("", HUDAsset("status", "Status HUD"),
				UITests.Schematic("block",
					UITests.Node("BlockHUDNode", 1, "<bool name=\"block\">true</bool>"),
					wait.Replace("<int name=\"next\">0</int>", "<int name=\"next\">2</int>"),
					UITests.Node("BlockHUDNode", -1, "<bool name=\"block\">false</bool>"))),
				project => HUDPrefab(project, "Status HUD", "Status"));
			EngineLoop.RunFrames(2);
			Assert.Equal("Status", ShownHUD());

			UITests.Machine("block");
			EngineLoop.RunFrames(3);
			Assert.Null(ShownHUD());

			// After 3 + 30 = 33 frames, the 0.5 s wait has passed and the unblock node has shown
			// the HUD again.
			EngineLoop.RunFrames(30);
			Assert.Equal("Status", ShownHUD());
		}
	}
}
