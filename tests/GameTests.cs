/*
 * Runs the game scene, reached from the menu through Play.Game or opened directly, and checks the
 * opening alert, a penguin's walk and the turn passing, the turn clock, the pause menu and its
 * options, leaving the game, the end of the game and the water. Tests advance simulated time with
 * wait commands and compare printed object lines, values, sounds, scene changes and saved
 * preferences.
 */
using System.Linq;
using Xunit;

public class GameTests
{
	/// <summary>
	/// Indexed by play.Turn, so player 0's interface is named with Blue and player 1's with Green.
	/// </summary>
	private static readonly string[] kColors = { "Blue", "Green" };

	[Fact]
	public void TheGameOpensWithTheStartingPlayerAndTheSetupAlert()
	{
		Play play = Play.Game(new string[0]);
		play.Run("wait 0.1");
		int turn = play.Turn;
		// The player whose turn it is sits at y 6, and the other player at y 3.
		Assert.Contains("PlayerGUI" + kColors[turn] + " (-8, 6, 0)", play.Line("PlayerGUI" + kColors[turn]));
		Assert.Contains("PlayerGUI" + kColors[1 - turn] + " (-8, 3, 0)", play.Line("PlayerGUI" + kColors[1 - turn]));
		Assert.Equal("\"0\"", play.Value("PlayerGUI" + kColors[turn] + "/Points", "Text"));
		Assert.Equal("\"Penguin Setup\"", play.Value("AlertTitle", "Text"));
		Assert.Contains("place each penguin", play.Value("AlertText", "Text"));

		// a second alert during the show starts the show again, which still ends visible
		play.Run("call GUIParent DisplaySetupAlert", "wait 2");
		// Two seconds after the repeated alert, the current player's panel is enlarged to 1.1 and
		// the alert is at full size; 4.2 s later the alert panel has closed, while AlertPlay stays
		// up for another 2.1 s.
		Assert.Contains("scale (1.1, 1.1, 1)", play.Line("PlayerGUI" + kColors[turn]));
		Assert.Contains("scale (1, 1, 1)", play.Line("AlertPanel"));
		play.Run("wait 4.2");
		Assert.Contains("AlertPanel inactive", play.Line("AlertPanel"));
		Assert.DoesNotContain("inactive", play.Line("AlertPlay"));
		play.Run("wait 2.1");
		Assert.Contains("AlertPlay inactive", play.Line("AlertPlay"));
	}

	[Fact]
	public void APenguinWalksToItsTileAndTheTurnPasses()
	{
		Play play = Play.Board();
		play.Run("tap AlertPanel", "wait 3");
		int turn = play.Turn;
		play.Run("set Tile_0_0 hasPenguin false", "set Tile_0_4 hasPenguin true", "set Penguin1 onCol 4", "call Penguin1 MoveToTile Tile_0_4", "wait 0.5");
		// Half a second in, Penguin1 is at x 0.5 on its way to x 2, with the side mesh mirrored in
		// x, and the turn has not passed yet.
		Assert.Contains("audio: SoundMovementLoop", play.Lines);
		Assert.Contains("Penguin1 (0.5, 0.4, 0)", play.Line("Penguin1"));
		Assert.Contains("PenguinMeshSide (0.5, 0.4, 0) scale (-1, 1, 1)", play.Line("PenguinMeshSide"));
		Assert.Contains("walk", play.Value("PenguinMeshSide", "playing"));
		Assert.Equal(turn, play.Turn);

		play.Run("wait 1.6");
		Assert.Contains("Penguin1 (2, 0.4, 0)", play.Line("Penguin1"));
		Assert.Contains("PenguinMeshForward (2, 0.4, 0) scale (-1, 1, 1)", play.Line("PenguinMeshForward"));
		Assert.Equal("Idle", play.Value("Penguin1", "CurrentState"));
		Assert.Equal(1 - turn, play.Turn);
		// Once the walk ends, no AudioLoop object is left in the show output.
		Assert.DoesNotContain(play.Run("show"), line => line.StartsWith("AudioLoop"));
	}

	[Fact]
	public void OnItsOwnTheGameOpensWithNoPlayersNoTurnsAndNoClock()
	{
		// The fourth argument is the preferences file, here none, followed by preference entries;
		// opened without the menu there are no players, yet no error line may appear.
		Play play = new Play("Game", 1024, 768, null, "PlayerTurnLimit=30");
		play.Run("wait 2");
		Assert.Contains("PlayerGUIBlue inactive", play.Line("PlayerGUIBlue"));
		Assert.Equal("\"Penguin Setup\"", play.Value("AlertTitle", "Text"));
		play.Run("tap AlertPanel", "wait 1");
		Assert.DoesNotContain("inactive", play.Line("AlertPlay"));
		Assert.Equal("\"30\"", play.Value("PlayerTimeLimit/Text", "Text"));
		Assert.DoesNotContain(play.Lines, line => line.StartsWith("error:"));
	}

	[Fact]
	public void TheTurnClockCountsDownAndPassesTheTurnAtZero()
	{
		Play play = Play.Game(new[] { "PlayerTurnLimit=30" });
		int turn = play.Turn;
		Assert.Equal("\"30\"", play.Value("PlayerTimeLimit/Text", "Text"));
		// The clock text drops by 10 for each 10 s waited; 0.2 s past 30 s the turn has passed and
		// the clock shows 30 again.
		play.Run("wait 10");
		Assert.Equal("\"20\"", play.Value("PlayerTimeLimit/Text", "Text"));
		play.Run("wait 20.2");
		Assert.Equal(1 - turn, play.Turn);
		Assert.Equal("\"30\"", play.Value("PlayerTimeLimit/Text", "Text"));
	}

	[Fact]
	public void ThePauseMenuStopsTheGameAndItsOptionsChangeTheScreen()
	{
		Play play = Play.Board();
		play.Run("tap AlertPanel", "wait 3", "set Tile_0_0 hasPenguin false", "set Tile_0_6 hasPenguin true", "set Penguin1 onCol 6", "call Penguin1 MoveToTile Tile_0_6", "wait 0.5");
		play.Run("key Escape", "wait 1");
		Assert.Contains("PauseMenu (0, 0, -1)", play.Line("PauseMenu"));
		Assert.Equal("Paused", play.Value("GameManager", "CurrentState"));
		// The penguin's line is kept to prove that nothing moves while the game is paused.
		string standing = play.Line("Penguin1");
		play.Run("wait 1");
		Assert.Equal(standing, play.Line("Penguin1"));

		play.Run("tap ButtonOptions");
		Assert.Contains("GUICamera (40, 0, -10)", play.Line("GUICamera"));
		// ToggleTurnLimit has more than two states: one tap shows the clock, and two more taps
		// hide it again.
		play.Run("tap ToggleShowScores", "tap ToggleTurnLimit", "tap ButtonOptionsBack");
		Assert.Contains("Points inactive", play.Line("PlayerGUIBlue/Points"));
		Assert.DoesNotContain("inactive", play.Line("PlayerTimeLimit"));
		play.Run("tap ButtonOptions", "tap ToggleShowScores", "tap ToggleTurnLimit", "tap ToggleTurnLimit", "tap ButtonOptionsBack");
		Assert.DoesNotContain("inactive", play.Line("PlayerGUIBlue/Points"));
		Assert.Contains("PlayerTimeLimit inactive", play.Line("PlayerTimeLimit"));
		// ShowScores, tapped twice in all, is back on and saved as 1.
		Assert.Contains("ShowPlayerScores=1", play.SavedPrefs);

		play.Run("key Escape", "wait 1");
		Assert.Contains("PauseMenu (0, -20, -1)", play.Line("PauseMenu"));
		Assert.Equal("Playing", play.Value("GameManager", "CurrentState"));
		Assert.NotEqual(standing, play.Line("Penguin1"));
	}

	[Fact]
	public void LeavingAskedFromThePauseMenuGoesToTheMainMenuOrTheResults()
	{
		Play play = Play.Game(new string[0]);
		play.Run("tap AlertPanel", "wait 3", "tap MenuButton", "tap ButtonMainMenu");
		Assert.Contains("PauseMenuNormal inactive", play.Line("PauseMenuNormal"));
		play.Run("tap ButtonCancelExit");
		Assert.Contains("PauseMenuConfirmExit inactive", play.Line("PauseMenuConfirmExit"));
		Assert.Contains("scene: MainMenu", play.Run("tap ButtonMainMenu", "tap ButtonConfirmExit", "wait 0.1"));

		Play ending = Play.Game(new string[0]);
		Assert.Contains("scene: Scores", ending.Run("tap AlertPanel", "wait 3", "tap MenuButton", "tap ButtonEndGame", "wait 0.1"));
	}

	[Fact]
	public void TheLastPenguinRemovedEndsTheGame()
	{
		Play play = Play.Board();
		// Removing one of two penguins plays its death and removes it without ending the game;
		// removing the last one brings the Scores scene about 2.2 s later.
		play.Run("penguin 1 5 1", "wait 0.1", "call Penguin2 RemovePenguin", "wait 0.1");
		Assert.Contains("death", play.Value("Penguin2/PenguinMeshForward", "playing"));
		play.Run("wait 2.1");
		Assert.DoesNotContain("scene: Scores", play.Lines);
		Assert.DoesNotContain("Penguin2", string.Join("", play.Run("show")));
		play.Run("call Penguin1 RemovePenguin", "wait 1");
		Assert.Contains("penguinShadow inactive", play.Line("Penguin1/penguinShadow"));
		Assert.Contains("scene: Scores", play.Run("wait 1.2"));
	}

	[Fact]
	public void TheWaterScrolls()
	{
		Play play = Play.Game(new string[0]);
		play.Run("wait 1");
		Assert.Contains("offset=(0.011, 0.011)", play.Line("WaterSurface"));
	}
}
