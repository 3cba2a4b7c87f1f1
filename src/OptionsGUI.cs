using UnityEngine;

/// <summary>
/// The options menu's toggles: show scores (off, on) and turn limit (none, 30 s, 60 s).
/// </summary>
public class OptionsGUI : MonoBehaviour
{
	private const int kTurnLimitStep = 30; // seconds per turn limit toggle state
	
	public UIStateToggleBtn ToggleShowScores;
	public UIStateToggleBtn ToggleTurnLimit;
	
	/// <summary>
	/// Sets the toggles from PlayerStats.
	/// </summary>
	public void MenuWillBecomeVisible()
	{
		ToggleShowScores.SetToggleState(PlayerStats.ShowPlayerScores);
		ToggleTurnLimit.SetToggleState(PlayerStats.PlayerTurnLimit / kTurnLimitStep);
	}
	
	/// <summary>
	/// Stores the toggles in PlayerStats and saves.
	/// </summary>
	public void SaveMenu()
	{
		PlayerStats.ShowPlayerScores = ToggleShowScores.StateNum;
		PlayerStats.PlayerTurnLimit = ToggleTurnLimit.StateNum * kTurnLimitStep;
		PlayerStats.Save();
	}
}
