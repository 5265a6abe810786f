/*
 * Starts an empty project and checks that it initializes, runs and reports version 1.0.
 */
using UnityEngine;
using VeldaRia.Makinom;
using Xunit;

namespace VeldaRiaMakinom.Tests
{
	public class StartTests
	{
		[Fact]
		public void GameStarterInitializesTheProjectAndGameTimeFollowsTheFrames()
		{
			TestGame.Start(TestGame.Project(""));

			Assert.True(Maki.Initialized, string.Join("\n", TestGame.Log));
			Assert.Equal("1.0", Maki.LoadedVersion);
			Assert.True(Maki.Game.Running);

			float start = Maki.Game.GameTime;
			EngineLoop.RunFrames(60);
			// Sixty frames must add one second of game time, within three decimals.
			Assert.Equal(1.0f, Maki.Game.GameTime - start, 3);
		}
	}
}
