using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Components;
using VeldaRia.Makinom.UI;
using Xunit;

// Maki and the engine stand-in are static: tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace VeldaRiaMakinom.Tests
{
	/// <summary>
	/// Plays the host for a test, as the example does: a project file in the XML form, the game
	/// starter on a new game object, and frames run through the stand-in's loop. Collects what the
	/// game logs.
	/// </summary>
	public static class TestGame
	{
		public static readonly List<string> Log = new List<string>();

		/// <summary>
		/// A project file with the UI system and the one UI layer that the UI handler needs, plus
		/// the given settings sections and assets.
		/// </summary>
		public static string Project(string sections, params string[] assets)
		{
			return "<project><string name=\"version\">1.0</string>" +
				"<data name=\"UISystemSettings\"><string name=\"type\">VeldaRia.Makinom.UI.UnityUISystem</string></data>" +
				sections +
				"<array name=\"assets\" type=\"data\">" +
				Asset("VeldaRia.Makinom.UILayerAsset", "layer", "<string name=\"name\">Default</string>") +
				string.Join("", assets) +
				"</array></project>";
		}

		/// <summary>A data asset of the project: its class, GUID and settings.</summary>
		public static string Asset(string type, string guid, string settings)
		{
			return "<data><string name=\"type\">" + type + "</string><string name=\"guid\">" + guid +
				"</string><string name=\"name\">" + guid + "</string><data name=\"settings\">" + settings + "</data></data>";
		}

		/// <summary>
		/// Starts the game from a clean engine: the starter wakes with the project and starts a new
		/// game on its first frame.
		/// </summary>
		public static MakinomProjectAsset Start(string projectXml)
		{
			// Unity loads all of the game's code: the project names its UI system, the UI module's.
			Assert.NotNull(typeof(UnityUISystem).Assembly);
			EngineLoop.Reset();
			Log.Clear();
			Application.logMessageReceived += (text, stack, type) => Log.Add(text);
			MakinomProjectAsset project = ScriptableObject.CreateInstance<MakinomProjectAsset>();
			project.data = projectXml;
			GameObject starter = new GameObject("Game Starter");
			starter.SetActive(false);
			starter.AddComponent<GameStarter>().project = project;
			starter.SetActive(true);
			EngineLoop.RunFrame();
			return project;
		}
	}
}
