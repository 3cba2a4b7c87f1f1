using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the host as a user would: a fresh world on the first scene, a PlayerPrefs file of its
/// own in a temporary folder, typed commands and what the host prints back.
/// </summary>
public class Play
{
	public readonly List<string> Lines = new List<string>();
	public readonly string PrefsFile;
	private readonly Session session;

	public Play(string scene = "MainMenu", int width = 1024, int height = 768, string prefsFile = null, params string[] prefs)
	{
		PrefsFile = prefsFile ?? Path.Combine(Path.GetTempPath(), "penguins-" + Path.GetRandomFileName());
		if (prefs.Length > 0)
		{
			File.WriteAllLines(PrefsFile, prefs);
		}
		// the game's statics outlive a scene: start them as a new run of the program would
		PlayerStats.TutorialPlayed = PlayerStats.ShowPlayerScores = PlayerStats.PlayerTurnLimit = PlayerStats.GameSetupLevelIndex = PlayerStats.AchievementsEarned = 0;
		PlayerStats.WasInitialized = false;
		GameManager.players = null;
		GameManager.startingPlayerIndex = 0;
		session = new Session(Lines.Add, scene, width, height, PrefsFile);
	}

	public bool Quit
	{
		get { return session.Quit; }
	}

	/// <summary>Runs the commands and returns what they printed.</summary>
	public List<string> Run(params string[] commands)
	{
		int from = Lines.Count;
		foreach (string command in commands)
		{
			session.Execute(command);
		}
		return Lines.Skip(from).ToList();
	}

	/// <summary>The object's own line of show.</summary>
	public string Line(string name)
	{
		return Run("show " + name)[0];
	}

	/// <summary>A shown member's value: NAME=VALUE on the object's line.</summary>
	public string Value(string name, string member)
	{
		return Regex.Match(Line(name), "[ |]" + member + "=(\"[^\"]*\"|\\([^)]*\\)|[^ ]+)").Groups[1].Value;
	}

	public int Turn
	{
		get { return int.Parse(Value("GameManager", "playerTurn")); }
	}

	public string SavedPrefs
	{
		get { return File.ReadAllText(PrefsFile); }
	}

	/// <summary>From the main menu, tutorial seen, with these saved prefs: game setup, the setup
	/// commands (the default seats are Blue human, Green computer), then Play.</summary>
	public static Play Game(string[] prefs, params string[] setup)
	{
		Play play = new Play("MainMenu", 1024, 768, null, new[] { "TutorialPlayed=1" }.Concat(prefs).ToArray());
		play.Run("wait 0.1", "tap ButtonPlayNow");
		play.Run(setup);
		Assert.Contains("scene: Game", play.Run("tap ButtonPlay", "wait 0.1"));
		return play;
	}

	/// <summary>A game's board: tiles 0 0, 0 2 … 0 6 and 1 1 … 1 5 with their fish, and Penguin1 of
	/// player 0 on 0 0.</summary>
	public static Play Board(params string[] prefs)
	{
		Play play = Game(prefs);
		play.Run("tile 0 0 1", "tile 0 2 2", "tile 0 4 3", "tile 0 6 1", "tile 1 1 1", "tile 1 3 2", "tile 1 5 1", "penguin 0 0 0");
		return play;
	}
}
