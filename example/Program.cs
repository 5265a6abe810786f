using System;
using System.IO;
using UnityEngine;
using VeldaRia.Makinom.Components;
using VeldaRia.Makinom.UI;

namespace VeldaRia.Makinom.Example
{
	/// <summary>
	/// The host's part: plays Unity for the game. It loads the project file into a project asset,
	/// creates the game starter on a new game object, runs the frames through the stand-in's frame
	/// loop and quits; what the game logs goes to the console.
	/// Usage: dotnet run --project example -- &lt;project file&gt; [frames]
	/// </summary>
	public static class Program
	{
		public static int Main(string[] args)
		{
			int frames = 180;
			if(args.Length < 1 || args.Length > 2 ||
				(args.Length == 2 && (!int.TryParse(args[1], out frames) || frames < 0)))
			{
				Console.Error.WriteLine("Usage: dotnet run --project example -- <project file> [frames]");
				return 2;
			}
			if(!File.Exists(args[0]))
			{
				Console.Error.WriteLine("Project file not found: " + args[0]);
				return 2;
			}

			// Unity loads all of the game's code: the project names its UI system, which is the UI module's.
			Console.WriteLine("UI module: " + typeof(UnityUISystem).Assembly.GetName().Name);

			MakinomProjectAsset project = ScriptableObject.CreateInstance<MakinomProjectAsset>();
			project.name = Path.GetFileNameWithoutExtension(args[0]);
			project.data = File.ReadAllText(args[0]);

			// The starter wakes when its object becomes active, as in a loaded scene, so it gets the project first.
			GameObject starter = new GameObject("Game Starter");
			starter.SetActive(false);
			starter.AddComponent<GameStarter>().project = project;
			starter.SetActive(true);

			int start = Time.frameCount;
			EngineLoop.RunFrames(frames);
			int run = Time.frameCount - start;

			Console.WriteLine("Project '" + project.name + "' version " + Maki.LoadedVersion + ": " + run +
				" frames, game time " + (Maki.Instantiated ? Maki.Game.GameTime : 0) + " s");
			Application.Quit();
			return EngineLoop.ExitCode;
		}
	}
}
