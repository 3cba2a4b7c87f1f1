using System;
using System.Collections;
using UnityEngine;

public class InGameGUI : MonoBehaviour
{
	/// <summary>
	/// Seconds the alert stays fully visible before Update starts hiding it, measured from when the
	/// show animation completes, not from when the alert was requested.
	/// </summary>
	private const float kAnimationFloatDuration = 4.0f; // time the alert panel stays visible for
	private const float kFrameRateUpdateInterval = 0.5f; // update framerate stats interval for GUI

	// Enum to define alert types can be utilized easily
	public enum AlertTypes
	{
		PenguinSetup,
		Play
	}
			
	private enum AlertState
	{
		Invisible,
		Showing,
		Visible,
		Hiding,
	}
			
	public enum InGameMenuState
	{
		InGame_Normal,
		InGame_Alert,
		Paused,
		Loading,
		Options,
	}

	// Objects for controlling GUI position
	public GameObject SideBar;
	public GameObject MenuButton;
	public GameObject PositionPlayer1;
	public GameObject PositionPlayer2;
	public GameObject PositionPlayer3;
	public GameObject PositionPlayer4;

	// Player 1 - Blue
	public GameObject PlayerGUIBlue;
	private SpriteText pointsTxtCompBlue;

	// Player 2 - Green
	public GameObject PlayerGUIGreen;
	private SpriteText pointsTxtCompGreen;

	// Player 3 - Red
	public GameObject PlayerGUIRed;
	private SpriteText pointsTxtCompRed;

	// Player 4 - Yellow
	public GameObject PlayerGUIYellow;
	private SpriteText pointsTxtCompYellow;
		
	// Timer Panel
	public GameObject PlayerTimeLimit;
	private SpriteText timeLimitTxt;

	// Active player handling
	private PackedSprite imageCurActivePlayer = null;
	private Color inactivePlayerColor = new Color(0.5f, 0.5f, 0.5f);
	private Color activePlayerColorDark = new Color(0.8f, 0.8f, 0.8f);
	private Color activePlayerColor = new Color(1.0f, 1.0f, 1.0f);

	// Main state machine for in-game gui
	private InGameGUI.InGameMenuState currentState;
		
	// The camera for the GUI
	public GameObject GUICamera;
	// Camera target positions for transitions
	public GameObject CameraPosInGame;
	public GameObject CameraPosLoading;
	public GameObject CameraPosOptions;
		
	// Pause menu, in game
	public GameObject PauseMenu;
	public GameObject PauseMenuNormal;
	public GameObject PauseMenuConfirmExit;

	private AnimatePosition animationPauseMenu;
	private Vector3 pauseMenuHidePos = new Vector3(0f, -20f, -1f);
	private Vector3 pauseMenuVisiblePos = new Vector3(0f, 0f, -1f);

	private GameObject currentActivePlayer = null;
	private AnimateScale animationActivePlayer;
		
	// Alert 
	public GameObject AlertPanel;
	public SpriteText AlertText;
	public SpriteText AlertTitle;
	public SpriteText AlertPlay;

	private AnimateScale animationAlertPanel;
	private Vector3 alertPanelHideScale = new Vector3(0f, 0f, 0f);
	private Vector3 alertPanelVisibleScale = new Vector3(1f, 1f, 1f);
	private AlertTypes curAlertType;
	private AlertState curAlertState;
	private float curAlertDisplayStartTimestamp;
		
	public bool ShowFrameRate = false;
	public SpriteText TextFrameRate;
	private int numFrames = 0;
	private float lastUpdateTimestamp = 0;

	public OptionsGUI controllerOptionsMenu = null;
		
	private static InGameGUI instance = null;
	public static InGameGUI Instance
	{
		get
		{
			if(instance == null)
			{
				// Find the singleton instance
				GameObject goGUI = GameObject.Find("GUIParent");
				if(goGUI != null)
				{
					instance = goGUI.GetComponent<InGameGUI>();
				}
			}
			return instance;
		}
		// The setter is ignored; the instance is only found by looking up the "GUIParent" object,
		// and stays null if that object is missing.
		set {}
	}

	// Audio
	public AudioClip SoundNextPlayer;
		
	public InGameGUI.InGameMenuState CurrentState
	{
		get
		{
			return currentState;
		}
	}
		
	void Start()
	{
		if(instance == null)
		{
			// Find the singleton instance
			GameObject goGUI = GameObject.Find("GUIParent");
			// Unlike the Instance getter this does not check for null, so Start throws if
			// "GUIParent" is missing.
			instance = goGUI.GetComponent<InGameGUI>();
		}

		// Load Options if needed
		if(PlayerStats.WasInitialized == false)
		{
			// Force load
			PlayerStats.Load();
			controllerOptionsMenu.MenuWillBecomeVisible();
		}
			
		if(ShowFrameRate == false)
		{
			TextFrameRate.gameObject.SetActive(false);
		}
					
		// Get the SpriteText objects from in-game GUI hierarchy
		pointsTxtCompBlue = PlayerGUIBlue.GetComponentInChildren<SpriteText>();
		pointsTxtCompGreen = PlayerGUIGreen.GetComponentInChildren<SpriteText>();
		pointsTxtCompRed = PlayerGUIRed.GetComponentInChildren<SpriteText>();
		pointsTxtCompYellow = PlayerGUIYellow.GetComponentInChildren<SpriteText>();

		// Alert Panel
		AlertPanel.SetActive(false);
			
		// Active Player Timer
		timeLimitTxt = PlayerTimeLimit.GetComponentInChildren<SpriteText>();
		TimerFunctionalityUpdate();
			
		// Initialize any visibile state for GUI mode
		ChangeState(InGameMenuState.InGame_Normal);
	}
				
	void Update()
	{
		if (this.ShowFrameRate)
		{
			this.numFrames++;
			float timeNow = Time.realtimeSinceStartup;
			if (timeNow - this.lastUpdateTimestamp > kFrameRateUpdateInterval)
			{
				// Average over the window, not the last frame: 30 frames counted across 0.6 s
				// gives (int)(30 / 0.6) = 50. Counting starts at the first Update, so the first
				// reading can run long.
				int frameRate = (int)(this.numFrames / (timeNow - this.lastUpdateTimestamp));
				this.numFrames = 0;
				this.lastUpdateTimestamp = timeNow;
					
				this.TextFrameRate.Text = frameRate.ToString();
			}
		}

		// The auto-hide only fires from Visible, so an alert still in its show animation is never
		// cut short; the timer starts in AnimationDelegateShowAnimationComplete.
		if(currentState == InGameMenuState.InGame_Alert && 
			curAlertState == AlertState.Visible && 
			(Time.realtimeSinceStartup - curAlertDisplayStartTimestamp) >= kAnimationFloatDuration)
		{
			AlertPanelStartHideAnimation();
		}

		if(imageCurActivePlayer != null)
		{
			// scale between the two between the sine of the current time
			float colorLerp = Mathf.Abs(Mathf.Sin(Time.realtimeSinceStartup));
			imageCurActivePlayer.SetColor(Color.Lerp(activePlayerColorDark, activePlayerColor, colorLerp));
		}
					
		// Pressing keyboard escape or menu key
		if(Input.GetKeyDown(KeyCode.Menu) || Input.GetKeyDown(KeyCode.Escape))
		{
			// Escape on the options screen returns to the paused menu rather than toggling pause,
			// so options are always left through OptionsBack and saved.
			if(currentState == InGameMenuState.Options)
			{
				OptionsBack();
			}
			else
			{
				// Notify of menu, if not already paused
				MenuButtonPressed();
			}
		}
	}

	public void DismissCurrentAlert()
	{
		if(curAlertState == AlertState.Showing || curAlertState == AlertState.Visible)
		{
			AlertPanelStartHideAnimation();
		}
	}

	public void DisplaySetupAlert()
	{
		string alertTitleText = string.Empty;
		string alertDisplayText = string.Empty;
		string alertPanelSpriteSequence = string.Empty;

		// Firstly make sure any alerts animation is 'done'
		if(animationAlertPanel != null && 
			animationAlertPanel.running == true && 
			animationAlertPanel.GetSubject() == AlertPanel)
		{
			animationAlertPanel.Stop();
		}

		AlertPanel.gameObject.SetActive(true);

		alertPanelSpriteSequence = "Setup";
		alertTitleText = LocalizedStringHelper.Instance.GetLocalizedStringForCurrentLanguage(LocalizedStringHelper.LocalizedGameText.PenguinSetupAlertTitle);
		alertDisplayText = LocalizedStringHelper.Instance.GetLocalizedStringForCurrentLanguage(LocalizedStringHelper.LocalizedGameText.PenguinSetupAlertText);
					
		// Update Alert Panel Info
		AlertPanel.GetComponent<PackedSprite>().PlayAnim(alertPanelSpriteSequence);
		AlertText.Text = alertDisplayText;
		AlertTitle.Text = alertTitleText;
					
		// Title, text and sprite are already replaced above, so in every case the panel shows the
		// new content; only the animation and the visible timer depend on the current state.
		switch(curAlertState)
		{
			case AlertState.Invisible:
			{
				// Panel is hidden
				AlertPanelStartShowAnimation();
				break;
			}
			case AlertState.Showing:
			{
				// the show animation was stopped above, so it starts again from zero scale
				AlertPanelStartShowAnimation();
				break;
			}
			// A hide in progress is replaced by a fresh show from zero scale. Its completion
			// callback is expected not to run once the new animation takes the subject, otherwise
			// the panel would be switched off while Showing.
			case AlertState.Hiding:
			{
				// Panel is hiding
				AlertPanelStartShowAnimation();
				break;
			}
			case AlertState.Visible:
			{
				// uhoh it's visible and we're showing a new alert
				// reset the timestamp for time in visible state
				curAlertDisplayStartTimestamp = Time.realtimeSinceStartup;
				break;
			}
		}
					
		// Move to the alert state
		ChangeState(InGameMenuState.InGame_Alert);
	}
				
	/// <summary>
	/// Displays the play alert.
	/// </summary>
	public void DisplayPlayAlert()
	{
		// Enabled play message
		AlertPlay.gameObject.SetActive(true);
		// Two scale animations on the same object: the pop-in runs for 0.5 s, the shrink-out
		// starts after a 1.5 s delay and ends at 2.0 s, which is when the coroutine deactivates
		// the object.
		AnimateScale.Do(AlertPlay.gameObject, EZAnimation.ANIM_MODE.FromTo, new Vector3(0f,0f,0f), new Vector3(1f, 1f, 1f), 
			EZAnimation.elasticOut, 0.5f, 0.0f, null, null);
		AnimateScale.Do(AlertPlay.gameObject, EZAnimation.ANIM_MODE.FromTo, new Vector3(1f,1f,1f), new Vector3(0f, 0f, 0f), 
			EZAnimation.cubicOut, 0.5f, 1.5f, null, null);
		// Started by name so the coroutine can be addressed by that string; each call starts
		// another one, so overlapping calls each turn the message off two seconds after their own
		// start.
		StartCoroutine("PlayMessageDisableCoroutine");
	}
				
	/// <summary>
	/// Ends the game.
	/// </summary>
	public void EndGame()
	{
		// Send to loading screen
		ChangeState(InGameMenuState.Loading);
		GameManager.MenuEndGame();
	}
		
	/// <summary>
	/// Adjust options functionality (when clicking options button)
	/// </summary>
	public void InGameOptions()
	{
		// Make sure it goes to the right values
		controllerOptionsMenu.MenuWillBecomeVisible();
		ChangeState(InGameMenuState.Options);
	}

	/// <summary>
	/// Swaps parent panel to confirmation
	/// </summary>
	public void MainMenu()
	{
		PauseMenuConfirmExit.SetActive(true);
		PauseMenuNormal.SetActive(false);
	}
	
	/// <summary>
	/// Proceeds to main menu functionality
	/// </summary>
	public void MainMenuConfirmed()
	{
		ChangeState(InGameMenuState.Loading);
		GameManager.MenuMainMenu();
	}
	
	/// <summary>
	/// Cancels leaving game functionality
	/// </summary>
	public void MainMenuCancelled()
	{
		PauseMenuConfirmExit.SetActive(false);
		PauseMenuNormal.SetActive(true);
	}

	/// <summary>
	/// What should happen when the menu button is pressed?
	/// </summary>
	public void MenuButtonPressed()
	{
		// Pause is blocked while an alert or the play message is up, because the alert's hide
		// callback forces the state back to InGame_Normal and would leave the pause menu on
		// screen.
		if(currentState == InGameMenuState.InGame_Alert || AlertPlay.gameObject.activeInHierarchy == true)
		{
			return;
		}
			
		// Checks the game manager's state rather than our own, so the menu is shown only when the
		// game itself is not yet paused.
		if(GameManager.CurrentState != GameManager.GameStates.Paused)
		{
			PauseMenuNormal.SetActive(true);
			PauseMenuConfirmExit.SetActive(false);
			ChangeState(InGameMenuState.Paused);
		}
		else if(currentState == InGameMenuState.Paused)
		{
			ResumeGame();
		}
	}
		
	/// <summary>
	/// Turns this GUI off to show gameplay (options functionality)
	/// </summary>
	public void OptionsBack()
	{
		// Return back to paused menu
		controllerOptionsMenu.SaveMenu();
		// Options may have changed the turn limit, the score display or the player set, so the
		// timer, order and scores are all rebuilt before returning to the pause menu.
		TimerFunctionalityUpdate();
		RefreshPlayerOrder();
		PlayerScoreUpdateFunctionality();
		ChangeState(InGameMenuState.Paused);
	}
		
	/// <summary>
	/// Enables player scores
	/// </summary>
	public void PlayerScoreUpdateFunctionality()
	{
		// Let the game manager do this, it'll update the game each time anyway
		if(PlayerStats.ShowPlayerScores > 0)
		{
			GameManager.Instance.UpdateInGamePlayerGUI();
		}
		else
		{
			pointsTxtCompRed.Text = string.Empty;
			pointsTxtCompGreen.Text = string.Empty;
			pointsTxtCompBlue.Text = string.Empty;
			pointsTxtCompYellow.Text = string.Empty;
		}
	}
		
	/// <summary>
	/// Refreshes player order panel functionality and positioning on screen
	/// </summary>
	public void RefreshPlayerOrder()
	{
		// Player Colors
		PlayerGUIBlue.SetActive(false);
		PlayerGUIGreen.SetActive(false);
		PlayerGUIRed.SetActive(false);
		PlayerGUIYellow.SetActive(false);
			
		Player[] activePlayers = GameManager.players;
		GameObject goCurPlayerPanelPosition;
		int curActivePlayer = 0;
		// Start with the starting player
		int playerIndex = GameManager.startingPlayerIndex;

		if(activePlayers == null)
		{
			return;
		}
			
		// Looping through and activate any avaliable players
		while(curActivePlayer < activePlayers.Length)
		{
			// restart if we need another iteration of the array to make sure we set the correct starting index
			if(playerIndex >= activePlayers.Length)
			{
				playerIndex = 0;
			}
				
			// Determine which persisted player object we want to aggregate
			switch(activePlayers[playerIndex].color)
			{	
				case Player.PlayerColor.Blue:
				{
					goCurPlayerPanelPosition = this.PlayerGUIBlue;
					break;
				}
				case Player.PlayerColor.Green:
				{
					goCurPlayerPanelPosition = this.PlayerGUIGreen;
					break;
				}
				case Player.PlayerColor.Red:
				{
					goCurPlayerPanelPosition = this.PlayerGUIRed;
					break;
				}
				case Player.PlayerColor.Yellow:
				{
					goCurPlayerPanelPosition = this.PlayerGUIYellow;
					break;
				}
				default:
				{
					// NULL
					goCurPlayerPanelPosition = null;
					break;
				}
			}

			// Check for a valid reference object for this player
			if(goCurPlayerPanelPosition == null)
			{
				// restart the loop envolved
				playerIndex++;
				Debug.Log("Unable to locate player color for player in players array index: " + playerIndex);
				continue;
			}
						
			// activate panel
			goCurPlayerPanelPosition.SetActive(true);
				
			// Positioning
			switch(curActivePlayer)
			{
				case 0:
				{
					goCurPlayerPanelPosition.transform.localPosition = this.PositionPlayer1.transform.localPosition;
					break;
				}
				case 1:
				{
					goCurPlayerPanelPosition.transform.localPosition = this.PositionPlayer2.transform.localPosition;
					break;
				}
				case 2:
				{
					goCurPlayerPanelPosition.transform.localPosition = this.PositionPlayer3.transform.localPosition;
					break;
				}
				case 3:
				{
					goCurPlayerPanelPosition.transform.localPosition = this.PositionPlayer4.transform.localPosition;
					break;
				}
			}
						
			// Adjust iterators accordingly
			playerIndex++;
			curActivePlayer++;
		}
				
		// Points functionality: shown again when the option is turned back on
		pointsTxtCompBlue.gameObject.SetActive(PlayerStats.ShowPlayerScores > 0);
		pointsTxtCompGreen.gameObject.SetActive(PlayerStats.ShowPlayerScores > 0);
		pointsTxtCompRed.gameObject.SetActive(PlayerStats.ShowPlayerScores > 0);
		pointsTxtCompYellow.gameObject.SetActive(PlayerStats.ShowPlayerScores > 0);
	}
		
	/// <summary>
	/// Resumes the game.
	/// </summary>
	public void ResumeGame()
	{
		// Tell game model to start
		GameManager.MenuResumeGame();
			
		// Stop any current animation
		if(animationPauseMenu != null && animationPauseMenu.running == true && animationPauseMenu.GetSubject() == PauseMenu)
		{
			animationPauseMenu.End();
		}
		// Otherwise, move back
		animationPauseMenu = AnimatePosition.Do(PauseMenu, EZAnimation.ANIM_MODE.To, 
			pauseMenuHidePos, EZAnimation.cubicOut, 0.5f, 0.0f, null, null);
			
		// Return back to normal state
		ChangeState(InGameMenuState.InGame_Normal);
	}

	public void TimerFunctionalityUpdate()
	{
		// Zero or less means no turn limit, so the timer panel is hidden; the null check covers
		// calls made before Start has looked up the text.
		if(PlayerStats.PlayerTurnLimit > 0)
		{
			PlayerTimeLimit.SetActive(true);
			timeLimitTxt.Text = PlayerStats.PlayerTurnLimit.ToString();
		}
		else if(timeLimitTxt != null)
		{
			timeLimitTxt.Text = string.Empty;
			PlayerTimeLimit.SetActive(false);
		}
	}

	/// <summary>
	/// Updates the active player.
	/// </summary>
	/// <param name="activePlayerColor">Active player.</param>
	public void UpdateActivePlayer(Player.PlayerColor activePlayerColor)
	{
		GameObject newActivePlayer = null;
			
		switch(activePlayerColor)
		{
			case Player.PlayerColor.Blue:
			{
				newActivePlayer = PlayerGUIBlue;
				break;
			}
			case Player.PlayerColor.Green:
			{
				newActivePlayer = PlayerGUIGreen;
				break;
			}
			case Player.PlayerColor.Red:
			{
				newActivePlayer = PlayerGUIRed;
				break;
			}
			case Player.PlayerColor.Yellow:
			{
				newActivePlayer = PlayerGUIYellow;
				break;
			}
		}
		
		// Check if we're trying to update to a player that's already active
		if(newActivePlayer == currentActivePlayer) 
		{
			return;
		}
		
		// Play Sound if no animation
		if(GameManager.players[GameManager.playerTurn].controller == Player.ControllerType.human)
		{
			AudioManager.Instance.PlayAudioOneShot(SoundNextPlayer);
		}
		
		// Check if currently has animation playing, we need to complete animation
		// Force the current player to override the animation
		if(animationActivePlayer != null && 
			animationActivePlayer.GetSubject() == currentActivePlayer && 
			animationActivePlayer.running == true)
		{
			// Ending a running grow animation first snaps it to its final scale, so the shrink
			// that follows always starts from a known size.
			animationActivePlayer.End();
		}
		
		// If there are active players, Scale it back to it's default
		if(currentActivePlayer != null)
		{
			AnimateScale.Do(currentActivePlayer, EZAnimation.ANIM_MODE.To, 
				new Vector3(1f, 1f, 1f), EZAnimation.cubicOut, 0.5f, 0.0f, null, null);
		}
		
		currentActivePlayer = newActivePlayer;
		// Set the old one's color back to default
		if(imageCurActivePlayer != null)
		{
			// The previous player's image is reset to grey before the reference moves on;
			// otherwise it would keep the last pulse colour set in Update.
			imageCurActivePlayer.SetColor(inactivePlayerColor);
		}
		// Dereferenced without a check: a colour with no matching panel leaves currentActivePlayer
		// null and this throws.
		imageCurActivePlayer = currentActivePlayer.GetComponentInChildren<PackedSprite>();

		// Animate into greatness
		animationActivePlayer = AnimateScale.Do(
			currentActivePlayer, 
			EZAnimation.ANIM_MODE.To, new Vector3(1.1f, 1.1f, 1.0f), 
			EZAnimation.elasticOut, 1.5f, 
			0.0f, 
			null, null);

	}
		
	/// <summary>
	/// Updates point total text based off parameters.
	/// </summary>
	/// <param name="redPts">Red pts.</param>
	/// <param name="greenPts">Green pts.</param>
	/// <param name="bluePts">Blue pts.</param>
	/// <param name="yelPts">Yel pts.</param>
	public void UpdatePointsText(int redPts, int greenPts, int bluePts, int yelPts)
	{
		if(PlayerStats.ShowPlayerScores > 0)
		{
			pointsTxtCompRed.Text = redPts.ToString();
			pointsTxtCompGreen.Text = greenPts.ToString();
			pointsTxtCompBlue.Text = bluePts.ToString();
			pointsTxtCompYellow.Text = yelPts.ToString();
		}
		else
		{
			pointsTxtCompRed.Text = string.Empty;
			pointsTxtCompGreen.Text = string.Empty;
			pointsTxtCompBlue.Text = string.Empty;
			pointsTxtCompYellow.Text = string.Empty;
		}
	}
		
	/// <summary>
	/// Update player turn display countdown turn seconds based off parameters
	/// </summary>
	/// <param name="secondsLeft">Seconds left.</param>
	public void UpdatePlayerTurnTimer(int secondsLeft)
	{
		if(PlayerStats.PlayerTurnLimit > 0)
		{
			timeLimitTxt.Text = secondsLeft.ToString();
		}
		else
		{
			timeLimitTxt.Text = string.Empty;
		}
	}
		
	#region Alerts Panel
			
	private void AlertPanelStartShowAnimation()
	{
		this.curAlertState = AlertState.Showing;
		
		// FromTo always starts from zero scale so a repeated show animates fully, even if the
		// panel was left partly scaled.
		this.animationAlertPanel = AnimateScale.Do(this.AlertPanel, 
			EZAnimation.ANIM_MODE.FromTo, 
			this.alertPanelHideScale, 
			this.alertPanelVisibleScale,
			EZAnimation.elasticOut, 
			1.0f, 0.0f, null, 
			this.AnimationDelegateShowAnimationComplete);
	}
			
	private void AlertPanelStartHideAnimation()
	{
		this.curAlertState = AlertState.Hiding;
		
		this.animationAlertPanel = AnimateScale.Do(this.AlertPanel, 
			EZAnimation.ANIM_MODE.To, 
			this.alertPanelHideScale,
			EZAnimation.cubicOut, 
			0.5f, 0.0f, null, 
			this.AnimationDelegateHideAnimationComplete);	
	}
			
	/// <summary>
	/// Animates the delegate show animation complete.
	/// </summary>
	private void AnimationDelegateShowAnimationComplete(EZAnimation anim)
	{
		this.curAlertState = AlertState.Visible;
		this.curAlertDisplayStartTimestamp = Time.realtimeSinceStartup;
	}
				
	/// <summary>
	/// Animates the delegate hide animation complete.
	/// </summary>
	private void AnimationDelegateHideAnimationComplete(EZAnimation anim)
	{
		this.curAlertState = AlertState.Invisible;
		// Deactivated only after the shrink has finished, so the hide is still seen;
		// DisplaySetupAlert turns it back on before showing.
		this.AlertPanel.gameObject.SetActive(false);
				
		// Notify the game manager from our status
		GameManager.Instance.DismissedAlert();
		ChangeState(InGameMenuState.InGame_Normal);
	}
				
	#endregion
			
	/// <summary>
	/// Changes the state.
	/// </summary>
	void ChangeState(InGameMenuState nextState)
	{
		switch(nextState)
		{
			case InGameMenuState.InGame_Alert:
				GUICamera.transform.position = CameraPosInGame.transform.position;
				break;
			case InGameMenuState.InGame_Normal:
				GUICamera.transform.position = CameraPosInGame.transform.position;
				break;
			case InGameMenuState.Loading:
				GUICamera.transform.position = CameraPosLoading.transform.position;
				break;
			case InGameMenuState.Options:
				GUICamera.transform.position = CameraPosOptions.transform.position;
				break;
			case InGameMenuState.Paused:
				// Only pauses and slides the menu in when the game is not already paused, so
				// entering Paused back from Options keeps the menu where it is without a second
				// pause.
				if(GameManager.CurrentState != GameManager.GameStates.Paused)
				{
					GameManager.MenuPauseGame();
							
					// Stop any current animation
					if(animationPauseMenu != null && animationPauseMenu.running == true && animationPauseMenu.GetSubject() == PauseMenu)
					{
						animationPauseMenu.End();
					}
					// Otherwise, move in
					animationPauseMenu = AnimatePosition.Do(PauseMenu, EZAnimation.ANIM_MODE.To, 
						pauseMenuVisiblePos, EZAnimation.cubicOut, 0.5f, 0.0f, null, null);
				}

				// Paused uses the in-game camera position, since the pause menu is drawn on top of
				// the game view.
				GUICamera.transform.position = CameraPosInGame.transform.position;
				break;
		}
			
		// Set last, so the branches above still see the previous state.
		currentState = nextState;
	}
		
		
	private void PositionScreenRelativeUI()
	{
			
	}
			
	/// <summary>
	/// Coroutine that waits and then hides the play message.
	/// </summary>
	/// <returns></returns>
	private IEnumerator PlayMessageDisableCoroutine()
	{
		yield return new WaitForSeconds(2.0f);
		AlertPlay.gameObject.SetActive(false);
	}
		
	void SetupPlatformSpecificTransitions ()
	{
	}
			
}
