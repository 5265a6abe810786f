using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Components;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;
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
		/// A project file with the UI system, the one UI layer that the UI handler needs and a
		/// language (unless the assets bring their own), plus the given settings sections and assets.
		/// </summary>
		public static string Project(string sections, params string[] assets)
		{
			string assetData = string.Join("", assets);
			return "<project><string name=\"version\">1.0</string>" +
				"<data name=\"UISystemSettings\"><string name=\"type\">VeldaRia.Makinom.UI.UnityUISystem</string></data>" +
				sections +
				"<array name=\"assets\" type=\"data\">" +
				Asset("VeldaRia.Makinom.UILayerAsset", "layer", "<string name=\"name\">Default</string>") +
				(assetData.Contains("VeldaRia.Makinom.LanguageAsset") ? "" : Asset("VeldaRia.Makinom.LanguageAsset", "language", "")) +
				assetData +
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
		/// game on its first frame. The engine assets (e.g. prefabs the project names) are made and
		/// registered on the project asset before the game starts.
		/// </summary>
		public static MakinomProjectAsset Start(string projectXml, System.Action<MakinomProjectAsset> engineAssets = null)
		{
			// Unity loads all of the game's code: the project names its UI system, the UI module's.
			Assert.NotNull(typeof(UnityUISystem).Assembly);
			EngineLoop.Reset();
			// Each run of a game is a new process; the tests share one, so the game's singletons
			// are dropped as a new process would start without them.
			foreach(Type type in new Type[] { typeof(Maki), typeof(GameHandler), typeof(MachineHandler), typeof(PoolingHandler) })
			{
				type.GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
			}
			Log.Clear();
			Application.logMessageReceived += (text, stack, type) => Log.Add(text);
			MakinomProjectAsset project = ScriptableObject.CreateInstance<MakinomProjectAsset>();
			project.data = projectXml;
			if(engineAssets != null)
			{
				engineAssets(project);
			}
			GameObject starter = new GameObject("Game Starter");
			starter.SetActive(false);
			starter.AddComponent<GameStarter>().project = project;
			starter.SetActive(true);
			EngineLoop.RunFrame();
			return project;
		}

		/// <summary>
		/// A schematic asset of the project holding the nodes, built from the project's own classes;
		/// the nodes run one after another from the first.
		/// </summary>
		public static string SchematicAsset(string guid, params BaseSchematicNode[] nodes)
		{
			SchematicSettings settings = new SchematicSettings();
			for(int i = 0; i < nodes.Length - 1; i++)
			{
				nodes[i].next = i + 1;
			}
			settings.node = nodes;
			settings.startIndex = 0;
			return Asset("VeldaRia.Makinom.MakinomSchematicAsset", guid, settings);
		}

		/// <summary>A data asset of the project with settings written from the project's own class.</summary>
		public static string Asset(string type, string guid, IBaseData settings)
		{
			string xml = settings.GetData().ToXML("settings");
			int start = xml.IndexOf('>') + 1;
			int end = xml.LastIndexOf("</");
			return Asset(type, guid, end > start ? xml.Substring(start, end - start) : "");
		}

		/// <summary>
		/// Adds a machine component running the project's schematic to the object; the caller sets
		/// its start type before the next frame starts it.
		/// </summary>
		public static T Machine<T>(GameObject gameObject, string schematicGuid) where T : BaseMachineComponent
		{
			T machine = gameObject.AddComponent<T>();
			machine.assetSetting.schematicAsset = Maki.Data.FindAsset<MakinomSchematicAsset>(schematicGuid);
			return machine;
		}
	}
}
