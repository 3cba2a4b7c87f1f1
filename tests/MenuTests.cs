/*
 * Drives the menu scenes from start-up: the main menu's entrance and aspect ratio, the tutorial
 * dialog and the help panels, the options and achievements screens, level and seat choice in
 * setup, quitting, and keeping saved preferences across a restart. A Play is built from a scene
 * name, a screen size, an optional preferences file and preference entries, and each assertion
 * reads printed lines, member values or the saved preferences text.
 */
using System.Linq;
using Xunit;

public class MenuTests
{
	[Fact]
	public void StartsAtTheMainMenuWhoseButtonsSlideIn()
	{
		Play play = new Play("MainMenu", 960, 640);
		Assert.Equal("scene: MainMenu", play.Lines[0]);
		play.Run("wait 0.2");
		// At 0.2 s the button is still far off to the left at x -50, and the logo has no size yet.
		Assert.Contains("ButtonPlayNow (-50, -0.5, -3)", play.Line("ButtonPlayNow"));
		Assert.Contains("scale (0, 0, 0)", play.Line("ImageLogo"));
		// 960 by 640 is 3:2, so the ratio resolves to ThreeByTwo; the 800 by 800 screen below
		// matches no ratio and is logged.
		Assert.Equal(GameManager.DeviceAspectRatio.ThreeByTwo, GameManager.DisplayAspectRatio);

		play.Run("wait 2.5");
		// the angry penguin stands at x = 4; the buttons line up 3.5 to its left
		Assert.Contains("ButtonPlayNow (0.5, -0.5, -3)", play.Line("ButtonPlayNow"));
		Assert.Contains("ButtonAchievements (0.5, -6, -3)", play.Line("ButtonAchievements"));
		Assert.Contains("scale (1, 1, 1)", play.Line("ImageLogo"));
		Assert.Contains("audio: AudioLogoAppear", play.Lines);

		Assert.Contains("log: Unable to determine aspect ratio for screen: 800x800", new Play("MainMenu", 800, 800).Run("wait 0.1"));
	}

	[Fact]
	public void PlayShowsTheTutorialOnceThenGoesStraightToSetup()
	{
		Play play = new Play();
		play.Run("wait 0.5", "tap ButtonPlayNow", "wait 1.5");
		Assert.Contains("scale (1, 1, 1)", play.Line("DialogTutorial"));
		// While the tutorial dialog is up the options button is disabled, so tapping it leaves the
		// camera in MainMenu.
		Assert.Equal("false", play.Value("ButtonOptions", "controlIsEnabled"));
		play.Run("tap ButtonOptions");
		Assert.Equal("MainMenu", play.Value("MainCamera", "CurrentState"));

		play.Run("tap ButtonTutorialSkip");
		Assert.Contains("MainCamera (0, -40, -10)", play.Line("MainCamera"));
		play.Run("wait 1.2");
		Assert.Contains("DialogTutorial (0, -16, 0) scale (0, 0, 0)", play.Line("DialogTutorial"));
		Assert.Equal("true", play.Value("ButtonOptions", "controlIsEnabled"));

		// Escape returns to the main menu, and a second Play goes straight to setup with the
		// dialog kept shut, even though the tutorial was skipped.
		play.Run("key Escape", "wait 0.1", "tap ButtonPlayNow");
		Assert.Equal("GameSetup", play.Value("MainCamera", "CurrentState"));
		Assert.Contains("scale (0, 0, 0)", play.Line("DialogTutorial"));
	}

	[Fact]
	public void TutorialAcceptOpensHelp()
	{
		Play play = new Play();
		Assert.Contains("scene: HelpMenu", play.Run("wait 0.1", "tap ButtonPlayNow", "tap ButtonTutorialAccept", "wait 0.1"));
	}

	[Fact]
	public void HelpMovesOnePanelAtATimeAndReturnsToTheMenu()
	{
		Play play = new Play("HelpMenu");
		play.Run("wait 0.1");
		Assert.Contains("pick", play.Value("textPanel2", "Text"));
		Assert.Equal("\"touch\"", play.Value("imagePanel2", "CurrentAnimation"));

		play.Run("tap ButtonPrev", "wait 0.5");
		// ScrollPosition moves 0.25 per panel and is clamped: Prev at 0 stays at 0, and four Next
		// taps from 0.25 stop at 1 rather than 1.25.
		Assert.Equal("0", play.Value("ScrollList", "ScrollPosition"));
		play.Run("tap ButtonNext", "wait 0.5");
		Assert.Equal("0.25", play.Value("ScrollList", "ScrollPosition"));
		play.Run("tap ButtonNext", "wait 0.5", "tap ButtonNext", "wait 0.5", "tap ButtonNext", "wait 0.5", "tap ButtonNext", "wait 0.5");
		Assert.Equal("1", play.Value("ScrollList", "ScrollPosition"));
		play.Run("tap ButtonPrev", "wait 0.5");
		Assert.Equal("0.75", play.Value("ScrollList", "ScrollPosition"));

		Assert.Contains("scene: MainMenu", play.Run("key Escape", "wait 0.1"));
		Assert.Contains("TutorialPlayed=1", play.SavedPrefs);
	}

	[Fact]
	public void HelpOnItsOwnKeepsTheSavedStatsWhenItSaves()
	{
		Play play = new Play("HelpMenu", 1024, 768, null, "TutorialPlayed=0", "ShowPlayerScores=1", "PlayerTurnLimit=30", "GameSetupLevelIndex=3", "AchievementsEarned=14");
		play.Run("wait 0.1", "tap ButtonMenu");
		// Only TutorialPlayed changes, from 0 to 1; the other entries are written back unchanged
		// and in their order.
		Assert.Equal("TutorialPlayed=1\nShowPlayerScores=1\nPlayerTurnLimit=30\nGameSetupLevelIndex=3\nAchievementsEarned=14\n", play.SavedPrefs);
	}

	[Fact]
	public void OptionsAndAchievementsMoveTheCameraAndEscapeComesBackSavingTheOptions()
	{
		Play play = new Play();
		play.Run("wait 0.1", "tap ButtonOptions");
		Assert.Contains("MainCamera (40, 0, -10)", play.Line("MainCamera"));
		Assert.Equal("1", play.Value("ToggleShowScores", "StateNum"));
		// ShowScores starts at 1 and one tap turns it to 0; two taps on the turn limit save 60.
		play.Run("tap ToggleShowScores", "tap ToggleTurnLimit", "tap ToggleTurnLimit", "key Escape", "wait 0.1");
		Assert.Contains("MainCamera (0, 0, -10)", play.Line("MainCamera"));
		Assert.Contains("ShowPlayerScores=0", play.SavedPrefs);
		Assert.Contains("PlayerTurnLimit=60", play.SavedPrefs);

		play.Run("tap ButtonAchievements");
		Assert.Contains("MainCamera (-40, 0, -10)", play.Line("MainCamera"));
		play.Run("key Menu", "wait 0.1");
		Assert.Equal("MainMenu", play.Value("MainCamera", "CurrentState"));
	}

	[Fact]
	public void SetupStepsThroughLevelsAndALockedOneCannotBePlayed()
	{
		// level 1 is open: achievement 1 (finishing level 0) is earned
		Play play = new Play("MainMenu", 1024, 768, null, "TutorialPlayed=1", "AchievementsEarned=2");
		play.Run("wait 0.1", "tap ButtonPlayNow", "tap ButtonLevelNext", "wait 0.6");
		Assert.Equal("1", play.Run("call LevelViewer GetCurrentLevelIndex")[0]);
		Assert.Contains("ButtonLocked inactive", play.Line("LevelViewer/ButtonLocked"));
		Assert.Contains("texture=Levels/level1", play.Line("PageCurrent"));

		play.Run("tap ButtonLevelNext", "tap ButtonLevelNext", "wait 0.6");
		Assert.Equal("3", play.Run("call LevelViewer GetCurrentLevelIndex")[0]);
		// A locked level darkens its page to grey 0.2 and disables Play, so tapping Play starts no
		// game.
		Assert.Equal("false", play.Value("ButtonPlay", "controlIsEnabled"));
		Assert.Contains("color=(0.2, 0.2, 0.2, 1)", play.Line("PageCurrent"));
		Assert.DoesNotContain("scene: Game", play.Run("tap ButtonPlay", "wait 0.1"));

		// ButtonLocked opens a dialog showing an achievement's name and image, Level 3 Complete
		// and 3 for this level.
		play.Run("tap ButtonLocked", "wait 0.7");
		Assert.Equal("\"Level 3 Complete\"", play.Value("TextAchievementName", "Text"));
		Assert.Equal("\"3\"", play.Value("ImageAchievement", "CurrentAnimation"));
		play.Run("tap ButtonLockedOK", "wait 0.7");
		Assert.Contains("LevelLockedDialogObject inactive", play.Line("LevelLockedDialogObject"));

		// Prev wraps around: from 3, four steps go to 2, 1, 0 and then 14.
		play.Run("tap ButtonLevelPrev", "wait 0.6", "tap ButtonLevelPrev", "wait 0.6", "tap ButtonLevelPrev", "wait 0.6", "tap ButtonLevelPrev", "wait 0.6");
		Assert.Equal("14", play.Run("call LevelViewer GetCurrentLevelIndex")[0]);
	}

	[Fact]
	public void ASeatStepsComputerHumanEmpty()
	{
		Play play = new Play("MainMenu", 1024, 768, null, "TutorialPlayed=1");
		// One tap makes the seat a computer (AI image shown, penguin mesh hidden), a second a
		// human with the normal material, and a third empty with the empty material at StateNum 2.
		play.Run("wait 0.1", "tap ButtonPlayNow", "tap ButtonTypeRed", "wait 1");
		Assert.Contains("ImageAI (", play.Line("SeatRed/ObjectParent/ImageAI"));
		Assert.Contains("MeshPenguin inactive", play.Line("SeatRed/ObjectParent/MeshPenguin"));
		Assert.Contains("scale (1, 1, 1)", play.Line("SeatRed/ObjectParent"));
		play.Run("tap ButtonTypeRed");
		Assert.Contains("material=MaterialNormal", play.Line("SeatRed/ObjectParent/MeshPenguin/Body"));
		play.Run("tap ButtonTypeRed");
		Assert.Contains("material=MaterialEmpty", play.Line("SeatRed/ObjectParent/MeshPenguin/Body"));
		Assert.Equal("2", play.Value("ButtonTypeRed", "StateNum"));
	}

	[Fact]
	public void PlayStartsTheGameWithTheSeatsAndLevelChosen()
	{
		Play alone = new Play("MainMenu", 1024, 768, null, "TutorialPlayed=1");
		Assert.DoesNotContain("scene: Game", alone.Run("wait 0.1", "tap ButtonPlayNow", "tap ButtonTypeGreen", "tap ButtonTypeGreen", "tap ButtonPlay", "wait 0.1"));

		// The commands after the preferences run in setup before Play: level 1 is chosen and
		// saved, and one tap makes Yellow a computer seat, so the players are Blue, Green and
		// Yellow in that order with Red left out.
		Play play = Play.Game(new[] { "AchievementsEarned=2" }, "tap ButtonLevelNext", "wait 0.6", "tap ButtonTypeYellow");
		Assert.Contains("GameSetupLevelIndex=1", play.SavedPrefs);
		play.Run("wait 0.1");
		Assert.Contains("PlayerGUIRed inactive", play.Line("PlayerGUIRed"));
		Assert.DoesNotContain("inactive", play.Line("PlayerGUIYellow"));
		Assert.Equal(new[] { Player.PlayerColor.Blue, Player.PlayerColor.Green, Player.PlayerColor.Yellow }, GameManager.players.Select(p => p.color));
		Assert.Equal(Player.ControllerType.computer, GameManager.players[2].controller);
	}

	[Fact]
	public void QuitQuits()
	{
		Play play = new Play();
		Assert.Contains("quit", play.Run("wait 0.1", "tap ButtonQuit"));
		Assert.True(play.Quit);
	}

	[Fact]
	public void SavedStatsSurviveARestart()
	{
		Play first = new Play();
		first.Run("wait 0.1", "tap ButtonOptions", "tap ToggleTurnLimit", "key Escape", "wait 0.1", "tap ButtonPlayNow", "tap ButtonTutorialSkip", "tap ButtonPlay", "wait 0.1");
		first.Run("tap AlertPanel", "wait 3", "tap MenuButton", "tap ButtonEndGame", "wait 0.1");

		// The second play loads the first play's preferences file, so both turn-limit state 1 and
		// the open level 1, with no AchievementsEarned given here, come from what the first play
		// saved.
		Play again = new Play("MainMenu", 1024, 768, first.PrefsFile);
		again.Run("wait 0.1", "tap ButtonOptions");
		Assert.Equal("1", again.Value("ToggleTurnLimit", "StateNum"));
		again.Run("key Escape", "wait 0.1", "tap ButtonPlayNow", "tap ButtonLevelNext", "wait 0.6");
		Assert.Equal("GameSetup", again.Value("MainCamera", "CurrentState"));
		Assert.Contains("ButtonLocked inactive", again.Line("LevelViewer/ButtonLocked"));
	}
}
