using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using VeldaRia.Makinom;
using Xunit;

namespace VeldaRiaMakinom.Tests
{
	/// <summary>
	/// Save games through the project's save game handler and its default file handler, which
	/// writes the slots to Application.persistentDataPath.
	/// </summary>
	public class SaveGameTests
	{
		/// <summary>Compresses the save data as Base64, which is no longer readable as XML.</summary>
		private class Base64Compression : ICompressionHandler
		{
			public string CompressString(string text)
			{
				return System.Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(text));
			}

			public string DecompressString(string text)
			{
				return System.Text.Encoding.UTF8.GetString(System.Convert.FromBase64String(text));
			}
		}

		// job 64: save game, autosave, retry; the player comes back where it was saved
		[Theory]
		[InlineData(0, "savegame0")]
		[InlineData(-2, "savegameAUTO0")]
		[InlineData(-1, null)]
		public void SavedVariableIsRestoredByLoadingTheSlot(int slot, string fileName)
		{
			MakinomProjectAsset project = TestGame.Start(TestGame.Project(
				"<data name=\"GameControlsSettings\"><data name=\"player\"><data name=\"prefab\">" +
				"<string name=\"name\">Hero</string></data></data></data>",
				TestGame.Asset("VeldaRia.Makinom.LanguageAsset", "english", "")));
			GameObject hero = new GameObject("Hero");
			EngineLoop.MakePrefab(hero);
			project.assets.Add(hero);
			Maki.Game.Player.Spawn(new Vector3(2, 0, 2), true, new Vector3(0, 90, 0), false, Vector3.one);
			string savedScene = SceneManager.GetActiveScene().name;
			SceneManager.RegisterScene(savedScene);
			SceneManager.RegisterScene("Elsewhere");
			string path = fileName != null ? Path.Combine(Application.persistentDataPath, fileName) : null;
			if(path != null)
			{
				File.Delete(path);
			}
			Maki.Game.Variables.Set("gold", 5);
			Maki.Game.Scene.SetScenePosition("Elsewhere", new SceneTargetInstance("Elsewhere", 3));

			Maki.SaveGame.Save(slot);
			Maki.Game.Variables.Set("gold", 1);
			Maki.Game.Player.GameObject.transform.position = new Vector3(9, 0, 9);
			Assert.True(Maki.SaveGame.FileExists(slot));
			if(path != null)
			{
				Assert.Contains("gold", File.ReadAllText(path));
			}
			SceneManager.LoadScene("Elsewhere");
			EngineLoop.RunFrame();
			Maki.SaveGame.Load(slot);
			EngineLoop.RunFrames(3);

			Assert.Equal(5, Maki.Game.Variables.GetInt("gold"));
			Assert.Equal(3, Maki.Game.Scene.GetScenePosition("Elsewhere").spawnID);
			Assert.Equal(savedScene, SceneManager.GetActiveScene().name);
			Assert.NotNull(Maki.Game.Player.GameObject);
			Assert.Equal(new Vector3(2, 0, 2), Maki.Game.Player.GameObject.transform.position);
			Assert.Equal(90, Maki.Game.Player.GameObject.transform.eulerAngles.y, 3);
			Assert.False(Maki.SaveGame.IsLoading);
			Assert.True(Maki.Game.Running);
			if(path != null)
			{
				File.Delete(path);
			}
		}

		/// <summary>
		/// With a compression set, the slot file holds the compressed data and loading the slot
		/// decompresses it, restoring the saved variable.
		/// </summary>
		[Fact]
		public void CompressedSlotIsRestoredByLoadingIt()
		{
			TestGame.Start(TestGame.Project(""));
			SceneManager.RegisterScene(SceneManager.GetActiveScene().name);
			string path = Path.Combine(Application.persistentDataPath, "savegame0");
			File.Delete(path);
			Maki.SaveGame.SetCompression(new Base64Compression());
			Maki.Game.Variables.Set("gold", 5);

			Maki.SaveGame.Save(0);
			Maki.Game.Variables.Set("gold", 1);
			Assert.DoesNotContain("gold", File.ReadAllText(path));
			Maki.SaveGame.Load(0);
			EngineLoop.RunFrames(3);

			Assert.Equal(5, Maki.Game.Variables.GetInt("gold"));
			File.Delete(path);
		}
	}
}
