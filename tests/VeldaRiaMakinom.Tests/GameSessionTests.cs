using UnityEngine;
using VeldaRia.Makinom;
using Xunit;

namespace VeldaRiaMakinom.Tests
{
	public class GameSessionTests
	{
		/// <summary>
		/// A new game sets the project's initial variables again; pausing stops game time and
		/// blocks control until the game is unpaused.
		/// </summary>
		[Fact]
		public void NewGameSetsInitialVariablesAndPauseStopsGameTime()
		{
			SimpleVariableSetter<GameObjectSelection> initial = new SimpleVariableSetter<GameObjectSelection>();
			SimpleChangeVariable<GameObjectSelection> hp = new SimpleChangeVariable<GameObjectSelection>();
			hp.key = new StringValue<GameObjectSelection>("hp");
			hp.type = VariableType.Int;
			hp.floatValue = new FloatValue<GameObjectSelection>(10);
			initial.variable = new SimpleChangeVariable<GameObjectSelection>[] { hp };
			string xml = initial.GetData().ToXML("initialVariables");
			// The setter's XML root is renamed to a data element named "initialVariables", so it
			// nests inside GameSettings like the other settings.
			TestGame.Start(TestGame.Project("<data name=\"GameSettings\">" +
				xml.Replace("<initialVariables>", "<data name=\"initialVariables\">").Replace("</initialVariables>", "</data>") + "</data>"));

			Assert.True(Maki.Game.Running);
			Assert.Equal(10, Maki.Game.Variables.GetInt("hp"));
			// This changes the value away from 10, so the assertion after NewGame shows the
			// initial variables being set again.
			Maki.Game.Variables.Set("hp", 3);
			Maki.Game.NewGame(true, false);
			Assert.Equal(10, Maki.Game.Variables.GetInt("hp"));

			EngineLoop.RunFrames(30);
			float time = Maki.Game.GameTime;
			Maki.Game.PauseGame(true, true, false);
			EngineLoop.RunFrames(30);
			Assert.True(Maki.Game.Paused);
			Assert.True(Maki.Control.Blocked);
			Assert.Equal(time, Maki.Game.GameTime);

			Maki.Game.PauseGame(false, true, false);
			EngineLoop.RunFrames(30);
			Assert.False(Maki.Control.Blocked);
			// 30 frames after unpausing are expected to add 0.5 s of game time, that is 1/60 s per
			// frame, compared to 3 decimals.
			Assert.Equal(time + 0.5f, Maki.Game.GameTime, 3);
		}
	}
}
