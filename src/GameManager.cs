using UnityEngine;

/// <summary>
/// Runs a game: the players, whose turn it is, the turn clock, pausing and the game's end.
/// </summary>
public class GameManager : MonoBehaviour
{
	public enum DeviceAspectRatio
	{
		FourByThree,
		ThreeByTwo
	}
	
	public enum GameStates
	{
		Playing,
		Paused
	}
	
	public static DeviceAspectRatio DisplayAspectRatio;
	
	/// <summary>
	/// The seated players; playerTurn and startingPlayerIndex index into it.
	/// </summary>
	public static Player[] players;
	public static int playerTurn;
	public static int startingPlayerIndex;
	
	public static GameStates CurrentState;
	
	/// <summary>
	/// This scene's game manager.
	/// </summary>
	public static GameManager Instance;
	
	private bool hasStarted = false;
	private float turnStartTime;
	
	private void Awake()
	{
		Instance = this;
	}
	
	private void Update()
	{
		// the opening waits for every script of the scene to have started
		if (!hasStarted)
		{
			hasStarted = true;
			InGameGUI.Instance.RefreshPlayerOrder();
			UpdateInGamePlayerGUI();
			InGameGUI.Instance.DisplaySetupAlert();
			turnStartTime = Time.time;
		}
		
		if (CurrentState == GameStates.Playing && PlayerStats.PlayerTurnLimit > 0 && players != null)
		{
			float secondsLeft = PlayerStats.PlayerTurnLimit - (Time.time - turnStartTime);
			InGameGUI.Instance.UpdatePlayerTurnTimer(Mathf.CeilToInt(secondsLeft));
			if (secondsLeft <= 0)
			{
				PassTurn();
			}
		}
	}
	
	/// <summary>
	/// Shows the scores and the player whose turn it is; a scene with no players shows none.
	/// </summary>
	public void UpdateInGamePlayerGUI()
	{
		if (players == null)
		{
			return;
		}
		int red = 0;
		int green = 0;
		int blue = 0;
		int yellow = 0;
		foreach (Player player in players)
		{
			switch (player.color)
			{
			case Player.PlayerColor.Red:
				red = player.score;
				break;
			case Player.PlayerColor.Green:
				green = player.score;
				break;
			case Player.PlayerColor.Blue:
				blue = player.score;
				break;
			case Player.PlayerColor.Yellow:
				yellow = player.score;
				break;
			}
		}
		InGameGUI.Instance.UpdatePointsText(red, green, blue, yellow);
		InGameGUI.Instance.UpdateActivePlayer(players[playerTurn].color);
	}
	
	/// <summary>
	/// The setup alert was dismissed: show the play message.
	/// </summary>
	public void DismissedAlert()
	{
		InGameGUI.Instance.DisplayPlayAlert();
	}
	
	/// <summary>
	/// A move ended: the turn passes to the next player.
	/// </summary>
	public static void SelectedPenguinDoneMoving()
	{
		Instance.PassTurn();
	}
	
	/// <summary>
	/// Ends the game once the only penguins left are dying ones.
	/// </summary>
	public static void PenguinDoneDying()
	{
		foreach (penguinMethods penguin in Object.FindObjectsOfType<penguinMethods>())
		{
			if (penguin.CurrentState != penguinMethods.PenguinStates.Dying)
			{
				return;
			}
		}
		MenuEndGame();
	}
	
	/// <summary>
	/// Pauses the game.
	/// </summary>
	public static void MenuPauseGame()
	{
		CurrentState = GameStates.Paused;
		Time.timeScale = 0;
	}
	
	/// <summary>
	/// Resumes the game.
	/// </summary>
	public static void MenuResumeGame()
	{
		CurrentState = GameStates.Playing;
		Time.timeScale = 1;
	}
	
	/// <summary>
	/// Ends the game and goes to the scores.
	/// </summary>
	public static void MenuEndGame()
	{
		Time.timeScale = 1;
		CurrentState = GameStates.Playing;
		LoadingController.Instance.LoadScene(LoadingController.Scene.Scores);
	}
	
	/// <summary>
	/// Leaves the game for the main menu.
	/// </summary>
	public static void MenuMainMenu()
	{
		Time.timeScale = 1;
		CurrentState = GameStates.Playing;
		LoadingController.Instance.LoadScene(LoadingController.Scene.MainMenu);
	}
	
	/// <summary>
	/// Clears the scores and gives the turn to the starting player.
	/// </summary>
	public static void ResetGameState()
	{
		foreach (Player player in players)
		{
			player.score = 0;
		}
		playerTurn = startingPlayerIndex;
		CurrentState = GameStates.Playing;
		Time.timeScale = 1;
	}
	
	/// <summary>
	/// Picks a random starting player, whose turn it is.
	/// </summary>
	public static void RandomizeStartingPlayerTurn()
	{
		startingPlayerIndex = Random.Range(0, players.Length);
		playerTurn = startingPlayerIndex;
	}
	
	private void PassTurn()
	{
		playerTurn = (playerTurn + 1) % players.Length;
		turnStartTime = Time.time;
		UpdateInGamePlayerGUI();
	}
}
