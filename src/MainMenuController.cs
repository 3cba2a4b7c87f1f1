using UnityEngine;

/// <summary>
/// Moves the main menu's camera to the place of the current menu state.
/// </summary>
public class MainMenuController : MonoBehaviour
{
	public enum MenuStates
	{
		MainMenu,
		GameSetup,
		Options,
		Achievements,
		Loading
	}
	
	/// <summary>
	/// The menu shown; set it, then call UpdateCameraForState.
	/// </summary>
	public static MenuStates CurrentState;
	
	// camera places, one per state
	public GameObject CameraPosMainMenu;
	public GameObject CameraPosGameSetup;
	public GameObject CameraPosOptions;
	public GameObject CameraPosAchievements;
	public GameObject CameraPosLoading;
	
	public mainMenuGUI MenuGUI;
	public OptionsGUI OptionsMenu;
	
	private void Start()
	{
		CurrentState = MenuStates.MainMenu;
		UpdateCameraForState();
	}
	
	private void Update()
	{
		if (Input.GetKeyDown(KeyCode.Menu) || Input.GetKeyDown(KeyCode.Escape))
		{
			if (CurrentState == MenuStates.GameSetup || CurrentState == MenuStates.Options || CurrentState == MenuStates.Achievements)
			{
				if (CurrentState == MenuStates.Options)
				{
					OptionsMenu.SaveMenu();
				}
				CurrentState = MenuStates.MainMenu;
				UpdateCameraForState();
			}
		}
	}
	
	/// <summary>
	/// Moves the camera to the current state's place and readies the menu shown there.
	/// </summary>
	public void UpdateCameraForState()
	{
		switch (CurrentState)
		{
		case MenuStates.MainMenu:
			transform.position = CameraPosMainMenu.transform.position;
			MenuGUI.MenuWillBecomeVisible();
			break;
		case MenuStates.GameSetup:
			transform.position = CameraPosGameSetup.transform.position;
			break;
		case MenuStates.Options:
			transform.position = CameraPosOptions.transform.position;
			OptionsMenu.MenuWillBecomeVisible();
			break;
		case MenuStates.Achievements:
			transform.position = CameraPosAchievements.transform.position;
			break;
		case MenuStates.Loading:
			transform.position = CameraPosLoading.transform.position;
			break;
		}
	}
}
