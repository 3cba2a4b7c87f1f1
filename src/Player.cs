using UnityEngine;

/// <summary>
/// One seat of the game: its colour, who controls it and its score.
/// </summary>
public class Player
{
	public enum PlayerColor
	{
		Blue,
		Green,
		Red,
		Yellow
	}
	
	public enum ControllerType
	{
		computer,
		human
	}
	
	/// <summary>
	/// The index of this player in GameManager.players.
	/// </summary>
	public int ID;
	public PlayerColor color;
	public ControllerType controller;
	public int score;
}
