using UnityEngine;

/// <summary>
/// The player's options and progress, kept in PlayerPrefs.
/// </summary>
public static class PlayerStats
{
	private const string kKeyTutorialPlayed = "TutorialPlayed";
	private const string kKeyShowPlayerScores = "ShowPlayerScores";
	private const string kKeyPlayerTurnLimit = "PlayerTurnLimit";
	private const string kKeyGameSetupLevelIndex = "GameSetupLevelIndex";
	private const string kKeyAchievementsEarned = "AchievementsEarned";
	
	/// <summary>
	/// 1 once the tutorial was seen or skipped.
	/// </summary>
	public static int TutorialPlayed;
	/// <summary>
	/// Above 0 shows the scores in game.
	/// </summary>
	public static int ShowPlayerScores;
	/// <summary>
	/// Seconds per turn; 0 means no limit.
	/// </summary>
	public static int PlayerTurnLimit;
	/// <summary>
	/// The level last chosen on the game setup screen.
	/// </summary>
	public static int GameSetupLevelIndex;
	/// <summary>
	/// Bit k is set when achievement id k was earned.
	/// </summary>
	public static int AchievementsEarned;
	public static bool WasInitialized;
	
	/// <summary>
	/// Reads everything from PlayerPrefs; run when the game starts, whichever scene it starts in.
	/// </summary>
	[RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
	public static void Load()
	{
		TutorialPlayed = PlayerPrefs.GetInt(kKeyTutorialPlayed, 0);
		ShowPlayerScores = PlayerPrefs.GetInt(kKeyShowPlayerScores, 1);
		PlayerTurnLimit = PlayerPrefs.GetInt(kKeyPlayerTurnLimit, 0);
		GameSetupLevelIndex = PlayerPrefs.GetInt(kKeyGameSetupLevelIndex, 0);
		AchievementsEarned = PlayerPrefs.GetInt(kKeyAchievementsEarned, 0);
		WasInitialized = true;
	}
	
	/// <summary>
	/// Writes everything to PlayerPrefs.
	/// </summary>
	public static void Save()
	{
		PlayerPrefs.SetInt(kKeyTutorialPlayed, TutorialPlayed);
		PlayerPrefs.SetInt(kKeyShowPlayerScores, ShowPlayerScores);
		PlayerPrefs.SetInt(kKeyPlayerTurnLimit, PlayerTurnLimit);
		PlayerPrefs.SetInt(kKeyGameSetupLevelIndex, GameSetupLevelIndex);
		PlayerPrefs.SetInt(kKeyAchievementsEarned, AchievementsEarned);
		PlayerPrefs.Save();
	}
}
