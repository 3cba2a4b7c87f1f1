/*
 * Checks the Scores scene two ways through the Play harness: opened on its own, where the made-up
 * players count up and Red wins, and reached by ending a real game, where the tied seats, the
 * achievement dialog and the Play Again and Menu buttons are checked. Every assertion reads the
 * printed show lines, the heard audio or the saved prefs file.
 */
using Xunit;

public class ScoresTests
{
	[Fact]
	public void OnItsOwnTheMadeUpPlayersCountUpAndRedWins()
	{
		// Starting from AchievementsEarned=8 lets the later check on 10 show that the scene added
		// to the stored value.
		Play play = new Play("Scores", 1024, 768, null, "AchievementsEarned=8");
		play.Run("wait 1.5");
		Assert.Equal("\"15\"", play.Value("LabelPlayerPointsGreen", "Text"));
		play.Run("wait 1");
		Assert.Equal("\"20\"", play.Value("LabelPlayerPointsBlue", "Text"));
		Assert.Equal("\"30\"", play.Value("LabelPlayerPointsGreen", "Text"));
		Assert.Equal("\"41\"", play.Value("LabelPlayerPointsRed", "Text"));
		Assert.Equal("\"40\"", play.Value("LabelPlayerPointsYellow", "Text"));
		Assert.Contains("WinnerFlairParent (3.333, 0.5, 0) scale (1, 1, 1)", play.Line("WinnerFlairParent"));
		Assert.Contains("scale (1.2, 1.2, 1)", play.Line("ImagePlayerCardRed"));
		Assert.Contains("audio: SoundWinnerReveal", play.Lines);
		Assert.Contains("AchievementsEarned=10", play.SavedPrefs);
	}

	[Fact]
	public void AfterAGameTheTiedPlayersAndTheNewAchievementShowThenPlayAgainOrMenu()
	{
		Play play = Play.Game(new string[0]);
		play.Run("tap AlertPanel", "wait 3");
		// The turn gives the seat that moved first; colors maps seat 0 to Blue and 1 to Green, the
		// default seats, so each card's position is checked for that seat.
		int first = play.Turn;
		play.Run("tap MenuButton", "tap ButtonEndGame", "wait 0.1");
		string[] colors = { "Blue", "Green" };
		Assert.Contains("PlayerParent" + colors[first] + " (-3.333, 3.5", play.Line("PlayerParent" + colors[first]));
		Assert.Contains("PlayerParent" + colors[1 - first] + " (3.333, 3.5", play.Line("PlayerParent" + colors[1 - first]));
		Assert.Contains("PlayerParentRed inactive", play.Line("PlayerParentRed"));
		Assert.Contains("ImagePenguinAIGreen (", play.Line("ImagePenguinAIGreen"));
		Assert.Contains("AchievementsEarned=2", play.SavedPrefs);

		play.Run("wait 3.6");
		Assert.Contains("audio: SoundDrawReveal", play.Lines);
		// Two DrawObject clones are expected, one for each player of the draw.
		Assert.Equal(2, play.Run("show").FindAll(l => l.StartsWith("DrawObject(Clone)")).Count);
		Assert.Equal("\"Level 1 Complete\"", play.Value("AchievementTitle", "Text"));
		Assert.Contains("scale (1, 1, 1)", play.Line("AchievementDialogObj"));
		play.Run("wait 4.5");
		Assert.Contains("scale (0, 0, 0)", play.Line("AchievementDialogObj"));

		Assert.Contains("scene: Game", play.Run("tap ButtonPlayAgain", "wait 0.1"));
		play.Run("wait 0.1");
		// Play Again starts on the starting player index that GameManager keeps.
		Assert.Equal(GameManager.startingPlayerIndex, play.Turn);
		// leaving while the scores count ends the counting loop
		Assert.Contains("audio: SoundScoresCounting", play.Run("tap AlertPanel", "wait 3", "tap MenuButton", "tap ButtonEndGame", "wait 1.2"));
		Assert.Contains("scene: MainMenu", play.Run("tap ButtonMenu", "wait 0.1"));
		// No audio may still loop after returning to the menu.
		Assert.DoesNotContain(play.Run("show"), line => line.Contains("isPlaying=true loop=true"));
	}
}
