using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The game setup screen: the seats, the level and the Play button.
/// </summary>
public class gameSetupGUI : MonoBehaviour
{
	public UIButton ButtonPlay;
	public GameSetupLevelViewer LevelViewer;
	
	// the seats, in seat order
	public GameSetupTypeButton TypeButtonBlue;
	public GameSetupTypeButton TypeButtonGreen;
	public GameSetupTypeButton TypeButtonRed;
	public GameSetupTypeButton TypeButtonYellow;
	
	/// <summary>
	/// A locked level cannot be played.
	/// </summary>
	public void SetCurrentLevelIsLocked(bool locked)
	{
		ButtonPlay.controlIsEnabled = !locked;
	}
	
	/// <summary>
	/// Seats the players and starts a game on the chosen level; needs two players or more.
	/// </summary>
	public void PlayClicked()
	{
		GameSetupTypeButton[] seats = new GameSetupTypeButton[] { TypeButtonBlue, TypeButtonGreen, TypeButtonRed, TypeButtonYellow };
		List<Player> players = new List<Player>();
		for (int i = 0; i < seats.Length; i++)
		{
			// state 0 is the computer, 1 a human and 2 an empty seat
			int state = seats[i].button.StateNum;
			if (state == 0 || state == 1)
			{
				Player player = new Player();
				player.ID = players.Count;
				player.color = (Player.PlayerColor)i;
				player.controller = (state == 0) ? Player.ControllerType.computer : Player.ControllerType.human;
				players.Add(player);
			}
		}
		
		if (players.Count < 2)
		{
			return;
		}
		
		GameManager.players = players.ToArray();
		PlayerStats.GameSetupLevelIndex = LevelViewer.GetCurrentLevelIndex();
		PlayerStats.Save();
		GameManager.ResetGameState();
		GameManager.RandomizeStartingPlayerTurn();
		
		MainMenuController.CurrentState = MainMenuController.MenuStates.Loading;
		Camera.main.GetComponent<MainMenuController>().UpdateCameraForState();
		LoadingController.Instance.LoadScene(LoadingController.Scene.Game);
	}
}
