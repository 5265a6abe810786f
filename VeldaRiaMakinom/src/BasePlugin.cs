/*
 * Defines the abstract plugin contract, a version string plus eight abstract methods, and
 * NonePlugin, which implements every one of them as a no-op.
 */
using System;

namespace VeldaRia.Makinom
{
	public abstract class BasePlugin : BaseTypeData
	{
		public abstract string Version { get; }

		public abstract void OnInitialize();

        public abstract void OnNewGame();

		public abstract void OnLoadGame();

		public abstract void Tick();

		public abstract void GUITick();

		public abstract void SceneLoaded();

		public abstract void SceneNameLoaded( string sceneName );

		public abstract bool Call( string info );
    }

	[EditorSettingInfo("None", "No plugin.")]
	public class NonePlugin : BasePlugin
	{
		public override string Version => "-";

		public override void OnInitialize() { }

		public override void OnNewGame() { }

		public override void OnLoadGame() { }

		public override void Tick() { }

		public override void GUITick() { }

		public override void SceneLoaded() { }

		public override void SceneNameLoaded( string sceneName ) { }

		/// <summary>
		/// Returns false for any info string, including null, and never reads it.
		/// </summary>
		public override bool Call( string info ) { return false; }
	}
}
