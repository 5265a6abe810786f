/*
 * Each test starts a test game whose project holds one HUD asset, builds that HUD's prefab in the
 * setup callback and adds it to the project's assets. It then changes game state, runs a couple of
 * engine frames so the HUD can update, and checks what the shown HUD displays. ShownHUD looks for
 * the HUD under Maki.Handler, and TypedHUDAsset derives typed HUD XML from HUDTests.HUDAsset.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Components;
using VeldaRia.Makinom.UI;
using Xunit;

namespace VeldaRiaMakinom.Tests
{
	/// <summary>
	/// What the HUDs show: an information HUD's value bar, an interaction HUD's interaction name and
	/// a navigation bar's points.
	/// </summary>
	public class HUDContentTests
	{
		/// <summary>A HUD of the type (HUDSetting's type field) on the default layer, shown from the start, built from the named prefab.</summary>
		private static string TypedHUDAsset(string guid, string type, string prefab)
		{
			// The replaced text drops the displayWithoutUser entry and puts the type string before
			// the settings data. If HUDAsset's XML does not contain this exact text, Replace
			// returns it unchanged and no type is set.
			return HUDTests.HUDAsset(guid, prefab).Replace("<data name=\"settings\"><bool name=\"displayWithoutUser\">true</bool>",
				"<string name=\"type\">VeldaRia.Makinom.UI." + type + "</string><data name=\"settings\">");
		}

		/// <summary>The shown HUD's root, or null.</summary>
		private static HUDComponent ShownHUD()
		{
			HUDComponent hud = Maki.Handler.GetComponentInChildren<HUDComponent>();
			// A HUDComponent whose object is inactive in the hierarchy counts as not shown, so
			// hidden HUDs give null just like missing ones.
			return hud != null && hud.gameObject.activeInHierarchy ? hud : null;
		}

		/// <summary>Job 82: the information HUD's value bar fills by the global 'hp' against the max 100 and follows its changes.</summary>
		[Fact]
		public void InformationHUDValueBarFillsByTheVariableAgainstItsMax()
		{
			TestGame.Start(TestGame.Project("", HUDTests.HUDAsset("status", "Status HUD")), project =>
			{
				GameObject hud = new GameObject("Status HUD", typeof(RectTransform));
				EngineLoop.MakePrefab(hud);
				HUDComponent provider = hud.AddComponent<HUDComponent>();
				GameObject barObject = new GameObject("Bar", typeof(RectTransform));
				barObject.transform.SetParent(hud.transform, false);
				HUDSpriteValueBarComponent bar = barObject.AddComponent<HUDSpriteValueBarComponent>();
				bar.settings.valueImage = barObject.AddComponent<Image>();
				HUDValueBarContentComponent content = barObject.AddComponent<HUDValueBarContentComponent>();
				// The bar content reads its values through the HUD root's provider.
				content.contentProvider = provider;
				content.settings.valueBar = bar;
				FloatValue_FloatVariableType<GameObjectSelection> hp = new FloatValue_FloatVariableType<GameObjectSelection>();
				hp.variable.key = new StringValue<GameObjectSelection>("hp");
				// The cast assumes the default values settings are ValueHUDValueBarSettings; any
				// other type throws InvalidCastException.
				ValueHUDValueBarSettings values = (ValueHUDValueBarSettings)content.settings.values.settings;
				values.value.settings = hp;
				values.value.type = hp.GetGenericTypeName();
				values.maxValue = new FloatValue<GameObjectSelection>(100);
				project.assets.Add(hud);
			});
			Maki.Game.Variables.Set("hp", 40f);
			EngineLoop.RunFrames(2);

			// The bar's Image is the only Image in the prefab, so this finds the fill image.
			Image fill = ShownHUD().GetComponentInChildren<Image>();
			// Fill is value over max: 40 / 100 = 0.4, checked to 3 decimals; later 25 / 100 =
			// 0.25.
			Assert.Equal(0.4f, fill.fillAmount, 3);

			Maki.Game.Variables.Set("hp", 25f);
			EngineLoop.RunFrames(2);
			Assert.Equal(0.25f, fill.fillAmount, 3);
		}

		/// <summary>Job 83: the interaction HUD shows the name of the interaction in the player's range, and hides when it leaves.</summary>
		[Fact]
		public void InteractionHUDShowsTheNameOfTheInteractionInRange()
		{
			TestGame.Start(TestGame.Project("", TypedHUDAsset("interact", "InteractionHUDSetting", "Interaction HUD"),
				TestGame.Asset("VeldaRia.Makinom.SceneObjectAsset", "door", new SceneObject("Door"))),
				project => HUDTests.HUDPrefab(project, "Interaction HUD", "<name>"));
			GameObject player = new GameObject("Player");
			Maki.Game.Player.SetPlayer(player, false, false, false, false);
			GameObject controller = new GameObject("Interaction Controller");
			controller.transform.SetParent(player.transform, false);
			controller.AddComponent<InteractionController>();
			GameObject door = new GameObject("Door Object");
			door.AddComponent<InteractionMachineComponent>().settings.startSetting.isInteract = true;
			door.AddComponent<SceneObjectComponent>().settings.sceneObject.StoredAsset = Maki.Data.FindAsset<SceneObjectAsset>("door");
			BoxCollider doorCollider = door.AddComponent<BoxCollider>();
			EngineLoop.RunFrames(2);
			Assert.Null(ShownHUD());

			// SendMessage calls the trigger handlers directly, so the test needs no physics step.
			controller.SendMessage("OnTriggerEnter", doorCollider);
			EngineLoop.RunFrames(2);
			// The null-conditional makes a missing HUD fail this assertion instead of throwing
			// NullReferenceException.
			Assert.Equal("Door", ShownHUD()?.GetComponentInChildren<TextMeshProUGUI>().text);

			controller.SendMessage("OnTriggerExit", doorCollider);
			EngineLoop.RunFrames(2);
			Assert.Null(ShownHUD());
		}

		/// <summary>Job 85: the navigation bar places the east point by its angle from the player's heading, 2 pixels per degree.</summary>
		[Fact]
		public void NavigationBarPlacesThePointByItsAngleFromThePlayersHeading()
		{
			TestGame.Start(TestGame.Project("", TypedHUDAsset("compass", "NavigationBarHUDSetting", "Compass")), project =>
			{
				GameObject hud = new GameObject("Compass", typeof(RectTransform));
				EngineLoop.MakePrefab(hud);
				hud.AddComponent<HUDComponent>();
				((RectTransform)hud.transform).sizeDelta = new Vector2(360, 20);
				GameObject point = new GameObject("E", typeof(RectTransform));
				EngineLoop.MakePrefab(point);
				HUDNavigationBarComponent bar = hud.AddComponent<HUDNavigationBarComponent>();
				bar.settings.displayRange = 180;
				bar.settings.fromPlayer = true;
				UnityUINavigationBarPointSetting east = new UnityUINavigationBarPointSetting(new EastNavigationBarPoint());
				east.prefab = point;
				bar.settings.point = new UnityUINavigationBarPointSetting[] { east };
				project.assets.Add(hud);
			});
			GameObject player = new GameObject("Player");
			player.transform.eulerAngles = new Vector3(0, 30, 0);
			Maki.Game.Player.SetPlayer(player, false, false, false, false);
			EngineLoop.RunFrames(2);

			// The point is looked up by the "(Clone)" name that instantiating the prefab gives it.
			RectTransform shown = (RectTransform)ShownHUD().transform.Find("E(Clone)");
			Assert.True(shown.gameObject.activeSelf);
			// East lies at 90 degrees. With a heading of 30, the angle is 60, and 60 * 2 = 120.
			Assert.Equal(120f, shown.anchoredPosition.x, 3);

			player.transform.eulerAngles = new Vector3(0, 150, 0);
			EngineLoop.RunFrame();
			// With a heading of 150, east is 60 degrees to the left: -60 * 2 = -120.
			Assert.Equal(-120f, shown.anchoredPosition.x, 3);
		}
	}
}
