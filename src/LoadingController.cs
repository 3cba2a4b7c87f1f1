using UnityEngine;

/// <summary>
/// Loads the game's scenes by name.
/// </summary>
public class LoadingController
{
	public enum Scene
	{
		MainMenu,
		HelpMenu,
		Game,
		Scores
	}
	
	private static LoadingController instance = null;
	
	/// <summary>
	/// The one controller, made on first use.
	/// </summary>
	public static LoadingController Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new LoadingController();
			}
			return instance;
		}
	}
	
	/// <summary>
	/// Loads the scene named like the enum member.
	/// </summary>
	public void LoadScene(Scene scene)
	{
		Application.LoadLevel(scene.ToString());
	}
}
