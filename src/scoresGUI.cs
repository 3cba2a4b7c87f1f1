/*
 * Drives the end-of-game scores screen: on start it shows one card per player in
 * GameManager.players, reads each colour's final score, picks a single winner or a set of tied
 * players, and saves player stats. Update then steps a three-state timer: a one-second wait, a
 * one-second count-up of the point labels from zero with a looping sound, and a final state in
 * which the winner's or the tied players' cards are animated. That card animation's completion
 * delegate starts the achievement dialog, which Update advances every two seconds of real time
 * until the list runs out and the dialog shrinks away. Both buttons leave the screen by loading
 * another scene.
 */
using UnityEngine;
using System.Collections.Generic;

public class scoresGUI : MonoBehaviour 
{
	/// <summary>
	/// Phases of the reveal, entered in declaration order by Update; Update has no transition out
	/// of Final.
	/// </summary>
	private enum ScoresState
	{
		WaitingStart,
		CountUp,
		Final
	}
	
	/// <summary>
	/// Horizontal spacing between card centres in world units, one third of the 20-unit player
	/// area, so four cards placed at start plus 0, 1, 2 and 3 offsets land at x = -10, -3.33, 3.33
	/// and 10.
	/// </summary>
	private const float kPlayerCardOffsetX = 20f/3f;
	private const string kAnimationNamePlayerTypePlayer    = "Human";
	private const string kAnimationNamePlayerTypeComputer   = "AI";
	private const float kMeshDefaultScale = 13.0f;
	
	/// <summary>
	/// Seconds spent in WaitingStart before counting begins; also used as the duration of the draw
	/// badge and achievement pop-in animations.
	/// </summary>
	private const float kAnimationDurationStartWait = 1.0f;
	/// <summary>
	/// Seconds the labels take to count from zero up to the final scores.
	/// </summary>
	private const float kAnimationDurationCountUp   = 1.0f;
	/// <summary>
	/// Seconds for the winner or draw card scale-up and for the achievement dialog shrink.
	/// </summary>
	private const float kAnimationDurationFinal     = 0.5f;



	/// <summary>
	/// Real-time seconds each achievement stays up before Update moves on to the next one.
	/// </summary>
	private const float kAchievementDialogDisplayDuration = 2.0f;
	
	//blue
	public GameObject PlayerParentBlue;
	
	public SpriteText LabelPlayerPointsBlue;
	public GameObject ImagePointsBlue;
	public GameObject ImagePlayerCardBlue;
	public GameObject MeshPlayerPenguinBlue;
	public GameObject ImagePenguinAIBlue;

	/// <summary>
	/// Score the blue label counts toward; in real game data it stays -1 when no blue player is
	/// present, so it ranks below zero and positive scores in the winner search.
	/// </summary>
	private int finalScoreBlue;
	
	//green
	public GameObject PlayerParentGreen;
	
	public SpriteText LabelPlayerPointsGreen;
	public GameObject ImagePointsGreen;
	public GameObject ImagePlayerCardGreen;
	public GameObject MeshPlayerPenguinGreen;
	public GameObject ImagePenguinAIGreen;

	private int finalScoreGreen;
	
	//red
	public GameObject PlayerParentRed;
	
	public SpriteText LabelPlayerPointsRed;
	public GameObject ImagePointsRed;
	public GameObject ImagePlayerCardRed;
	public GameObject MeshPlayerPenguinRed;
	public GameObject ImagePenguinAIRed;

	private int finalScoreRed;
	
	//yellow
	public GameObject PlayerParentYellow;
	
	public SpriteText LabelPlayerPointsYellow;
	public GameObject ImagePointsYellow;
	public GameObject ImagePlayerCardYellow;
	public GameObject MeshPlayerPenguinYellow;
	public GameObject ImagePenguinAIYellow;
	
	private int finalScoreYellow;
	
	public GameObject WinnerFlairParent;
	public GameObject GlowObject;
	public GameObject WinnerObject;
	public GameObject DrawObject;
	
	/// <summary>
	/// Current reveal phase; it is reset together with curStateTime on every transition, so each
	/// phase times from zero.
	/// </summary>
	private ScoresState currentState;
	private float curStateTime;
	
	/// <summary>
	/// Cards of the players sharing the top score; when it is empty the result is a single winner
	/// held in winnerParentObj, and AnimateStartFinal branches on this count.
	/// </summary>
	private List<GameObject> drawParentObjs = new List<GameObject>();
	private GameObject winnerParentObj = null;
	
	//achievements
	public GameObject AchievementDialogObj;
	public SpriteText AchievementTitle;
	public PackedSprite AchievementIcon;
	
	/// <summary>
	/// Filled in Start by DetermineNewAchievements and walked in order by ShowNextAchievement.
	/// </summary>
	private List<AchievementManager.Achievement> newAchievements = new List<AchievementManager.Achievement>();
	/// <summary>
	/// Index of the next achievement to show; ShowNextAchievement increments it after each one.
	/// </summary>
	private int curAchievementIndex = 0;
	/// <summary>
	/// Real time at which the current achievement appeared; -1 means no dialog is being timed,
	/// which keeps Update from advancing it.
	/// </summary>
	private float achievementStartTimestamp = -1;
	
	//camera
	public GameObject CameraScores;
	
	//audio
	public AudioClip SoundScoresCounting;
	/// <summary>
	/// Handle returned by PlayAudioLooping, kept so the counting loop can be stopped when CountUp
	/// ends.
	/// </summary>
	private int scoresCountingID;
	public AudioClip SoundDrawReveal;
	public AudioClip SoundWinnerReveal;
	public AudioClip SoundAchievementReveal;
	
	//layout
	private Vector3 playerAreaStart = new Vector3(-10.0f, 3.5f, -0.01f);
	/// <summary>
	/// Ends of the 20-unit row the cards are laid out on, centred on x = 0; only the real-game
	/// branch of SetupMenu reads them.
	/// </summary>
	private Vector3 playerAreaEnd   = new Vector3(10.0f, 3.5f, -0.01f);
	
	
	// Use this for initialization
	private void Start () 
	{
		// Every card starts hidden; SetupMenu then activates only the colours that appear in
		// GameManager.players, so absent colours stay off.
		PlayerParentBlue.SetActive(false);
		PlayerParentGreen.SetActive(false);
		PlayerParentRed.SetActive(false);
		PlayerParentYellow.SetActive(false);
		
		// Set up menu will determine the final scores to animate towards.
		SetupMenu();
		
		currentState = ScoresState.WaitingStart;
		curStateTime = 0.0f;
		
		// Check for earned achievements
		newAchievements.Clear();
		// Clearing first ensures the list holds only what DetermineNewAchievements adds by
		// reference.
		curAchievementIndex = 0;
		AchievementManager.Instance.DetermineNewAchievements(ref newAchievements);
		
		// Persist player stats
		PlayerStats.Save();
		
	}
	
	// Update is called once per frame
	private void Update () 
	{
		// Scaled frame time, so a zero time scale also freezes the reveal; the achievement timer
		// uses real time instead.
		curStateTime += Time.deltaTime;
		
		switch (currentState)
		{
		case ScoresState.WaitingStart:
			if (curStateTime >= kAnimationDurationStartWait)
			{
				// Moving to CountUp resets the timer and starts the looping counting sound; the
				// early return skips this frame's key check.
				currentState = ScoresState.CountUp;
				curStateTime = 0.0f;
				
				// Start counting SFX
				scoresCountingID = AudioManager.Instance.PlayAudioLooping(SoundScoresCounting);
				return;
			}
			break;
		case ScoresState.CountUp:
			
			// Fraction of the count-up done, e.g. 0.25 seconds in gives 0.25; on the frame the
			// duration passes it can exceed 1.
			float countUpPercentage = curStateTime / kAnimationDurationCountUp;
			if (countUpPercentage >= 1.0f)
			{
				// Snapping to exactly 1 makes every label show its full final score even when the
				// last frame overshot; the final animation then starts and the loop sound is
				// stopped.
				AnimateCountUp(1.0f);
				AnimateStartFinal();
				currentState = ScoresState.Final;
				curStateTime = 0.0f;
				
				// Stop counting SFX
				AudioManager.Instance.StopAudioLooping(scoresCountingID);
				return;
			}
			else
				AnimateCountUp(countUpPercentage);
			
			break;
		// In Final only the achievement dialog is timed: once one has been shown (timestamp above
		// zero) and more than two real seconds have passed, the next achievement replaces it, or
		// the dialog is dismissed when none remain.
		case ScoresState.Final:
			
			// check achievements timestamp
			if (achievementStartTimestamp > 0.0f && Time.realtimeSinceStartup - achievementStartTimestamp > kAchievementDialogDisplayDuration)
				ShowNextAchievement();
			break;
		}
		
		// Escape or Menu leaves for the main menu from any state, except on a frame where a
		// transition returned early.
		if ( Input.GetKeyDown(KeyCode.Menu) || Input.GetKeyDown(KeyCode.Escape))
			ButtonClickedMenu();

	}
	
	/// <summary>
	/// Returns to the main menu: GameManager is told first, the EZ animation pump is stopped, then
	/// the scene load begins.
	/// </summary>
	public void ButtonClickedMenu()
	{	
		GameManager.MenuMainMenu();
	
		EZAnimator.StopAnimationPump();
		
		// Load main menu
		LoadingController.Instance.LoadScene(LoadingController.Scene.MainMenu);
	}
	
	/// <summary>
	/// Resets the game state and picks a random starting player before the game scene loads.
	/// </summary>
	public void ButtonClickedPlayAgain()
	{
		
		GameManager.ResetGameState();
		GameManager.RandomizeStartingPlayerTurn();
		
		LoadingController.Instance.LoadScene(LoadingController.Scene.Game);
		
	}
	
	/// <summary>
	/// Sets each label to its score scaled by percentage and truncated toward zero, e.g. a final 41
	/// at 0.5 gives 20.5 and shows 20.
	/// </summary>
	private void AnimateCountUp(float percentage)
	{
		LabelPlayerPointsBlue.Text = ((int)Mathf.Lerp(0, finalScoreBlue, percentage)).ToString();
		LabelPlayerPointsGreen.Text = ((int)Mathf.Lerp(0, finalScoreGreen, percentage)).ToString();
		LabelPlayerPointsRed.Text = ((int)Mathf.Lerp(0, finalScoreRed, percentage)).ToString();
		LabelPlayerPointsYellow.Text = ((int)Mathf.Lerp(0, finalScoreYellow, percentage)).ToString();
	}
	
	/// <summary>
	/// Completion delegate of the winner card or of the first tied card: it starts the achievement
	/// sequence from the first entry, and does nothing when none were earned, leaving Update's
	/// timestamp at -1.
	/// </summary>
	private void AnimationDelegateEndFinal(EZAnimation anim)
	{
		if (newAchievements.Count > 0)
		{
			curAchievementIndex = 0;
			ShowNextAchievement();
		}
	}
	
	/// <summary>
	/// Completion delegate of the dialog shrink; it shows another achievement only if the index has
	/// not reached the end of the list.
	/// </summary>
	private void AnimationDelegateDialogDismissed(EZAnimation anim)
	{
		if (curAchievementIndex >= newAchievements.Count)
			return;
		
		ShowNextAchievement();
	}
	
	private void AnimateStartFinal()
	{
		// An empty draw list means SetupMenu found one top score, so winnerParentObj is set and
		// only that card is animated.
		if (drawParentObjs.Count == 0)
		{
			GameObject labelObj;
			GameObject meshObj;
			
			// winnerParentObj is matched against each colour's card in turn; anything not blue,
			// green or red falls to yellow.
			if (winnerParentObj == PlayerParentBlue)
			{
				labelObj = ImagePointsBlue;
				// The mesh's parent object is scaled rather than the mesh itself.
				meshObj = MeshPlayerPenguinBlue.transform.parent.gameObject;
			}
			else if (winnerParentObj == PlayerParentGreen)
			{
				labelObj = ImagePointsGreen;
				meshObj = MeshPlayerPenguinGreen.transform.parent.gameObject;
			}
			else if (winnerParentObj == PlayerParentRed)
			{
				labelObj = ImagePointsRed;
				meshObj = MeshPlayerPenguinRed.transform.parent.gameObject;
			}
			else
			{
				labelObj = ImagePointsYellow;
				meshObj = MeshPlayerPenguinYellow.transform.parent.gameObject;
			}
			
			// Sfx
			AudioManager.Instance.PlayAudioOneShot(SoundWinnerReveal);
			
			// Glow
			WinnerFlairParent.transform.position = labelObj.transform.position;
			
			// Animations
			AnimateScale.Do(	WinnerFlairParent, 
							EZAnimation.ANIM_MODE.FromTo, 
							new Vector3(0, 0, 1), // Default scale
							new Vector3(1, 1, 1), 
							EZAnimation.cubicOut, 
							kAnimationDurationFinal, 
							0.0f, 
							null, 
							null);
			
			// Only this animation carries AnimationDelegateEndFinal, so achievements start once
			// the card reaches 1.2 times its size after half a second.
			AnimateScale.Do(	meshObj, 
							EZAnimation.ANIM_MODE.FromTo, 
							new Vector3(1, 1, 1), // Default scale
							new Vector3(1.2f, 1.2f, 1),
							EZAnimation.cubicOut, 
							kAnimationDurationFinal, 
							0.0f, 
							null, 
							AnimationDelegateEndFinal);
		}
		else
		{
			// Marks the first tied player so that only one card animation triggers the achievement
			// sequence.
			bool first = true;
			
			GameObject playerCardObj;
			
			foreach (GameObject drawParentObj in drawParentObjs)
			{
				Vector3 labelPos = new Vector3();
				
				if (drawParentObj == PlayerParentBlue)
				{
					playerCardObj = MeshPlayerPenguinBlue.transform.parent.gameObject;
					// The draw badge sits 3 units above the player's points image.
					labelPos = new Vector3(ImagePointsBlue.transform.position.x, ImagePointsBlue.transform.position.y + 3f, ImagePointsBlue.transform.position.z);
				}
				else if (drawParentObj == PlayerParentGreen)
				{
					playerCardObj = MeshPlayerPenguinGreen.transform.parent.gameObject;
					labelPos = new Vector3(ImagePointsGreen.transform.position.x, ImagePointsGreen.transform.position.y + 3f, ImagePointsGreen.transform.position.z);
				}
				else if (drawParentObj == PlayerParentRed)
				{
					playerCardObj = MeshPlayerPenguinRed.transform.parent.gameObject;
					labelPos = new Vector3(ImagePointsRed.transform.position.x, ImagePointsRed.transform.position.y + 3f, ImagePointsRed.transform.position.z);
				}
				else
				{
					playerCardObj = MeshPlayerPenguinYellow.transform.parent.gameObject;
					labelPos = new Vector3(ImagePointsYellow.transform.position.x, ImagePointsYellow.transform.position.y + 3f, ImagePointsYellow.transform.position.z);
				}
				
				// Glow
				GameObject drawParentObjDup = (GameObject) Instantiate(DrawObject);
				drawParentObjDup.transform.position = labelPos;
				
				// Animations
				AnimateScale.Do(	drawParentObjDup, 
								EZAnimation.ANIM_MODE.FromTo, 
								new Vector3(0, 0, 0), // Default scale
								new Vector3(1, 1, 1), 
								EZAnimation.elasticOut, 
								kAnimationDurationStartWait, 
								0.0f, 
								null, 
								null);
				
				// Only the first one needs to call the delegate after it finishes animating
				if (first)
				{
					AnimateScale.Do(	playerCardObj, 
									EZAnimation.ANIM_MODE.FromTo, 
									new Vector3(1, 1, 1), // Default scale
									new Vector3(1.1f, 1.1f, 1),
									EZAnimation.cubicOut, 
									kAnimationDurationFinal, 
									0.0f, 
									null, 
									AnimationDelegateEndFinal);
				}
				else
				{
					AnimateScale.Do(	playerCardObj, 
									EZAnimation.ANIM_MODE.FromTo, 
									new Vector3(1, 1, 1), // Default scale
									new Vector3(1.1f, 1.1f, 1),
									EZAnimation.cubicOut, 
									kAnimationDurationFinal, 
									0.0f, 
									null, 
									null);
				}
				first = false;
			}
			
			// Sfx
			AudioManager.Instance.PlayAudioOneShot(SoundDrawReveal);
		}
	}
	
	/// <summary>
	/// Shrinks the dialog to zero over half a second after a 1.5 second delay, then
	/// AnimationDelegateDialogDismissed runs.
	/// </summary>
	private void DismissAchievementDialog()
	{
		
		AnimateScale.Do(	AchievementDialogObj, 
						EZAnimation.ANIM_MODE.To, 
						new Vector3(0, 0, 0),
						EZAnimation.cubicOut, 
						kAnimationDurationFinal, 
						1.5f, 
						null, 
						AnimationDelegateDialogDismissed);
	}
	
	/// <summary>
	/// Fills the four final scores, shows one card per player in turn order from
	/// GameManager.startingPlayerIndex, and records either the winner or the tied players for
	/// AnimateStartFinal.
	/// </summary>
	private void SetupMenu()
	{	
		//get final scores
		finalScoreYellow = 0;
		finalScoreRed = 0;
		finalScoreBlue = 0;
		finalScoreGreen = 0;
		// With no players in GameManager, fixed scores 20, 30, 41 and 40 are used and four players
		// are generated and written into GameManager.players: IDs 0 to 3 coloured blue, green, red
		// and yellow, with odd IDs human and even IDs computer.
		if (GameManager.players == null)
		{
			finalScoreBlue = 20;
			finalScoreGreen = 30;
			finalScoreRed = 41;
			finalScoreYellow = 40;
			
			List<Player> testPlayers = new List<Player>();
			for (int i = 0; i < 4; i++)
			{
				Player player = new Player();
				player.ID = i;
				switch(i)
				{
				case 0:
					player.color = Player.PlayerColor.Blue;
					break;
				case 1:
					player.color = Player.PlayerColor.Green;
					break;
				case 2:
					player.color = Player.PlayerColor.Red;
					break;
				case 3:
					player.color = Player.PlayerColor.Yellow;
					break;
				}
				if (i % 2 == 1)
					player.controller = Player.ControllerType.human;
				else
					player.controller = Player.ControllerType.computer;
				testPlayers.Add(player);
			}
			GameManager.players = testPlayers.ToArray();
			
			// Determine who is rendered
			int numPlayers = GameManager.players.Length;
			int startingPlayerIndex = GameManager.startingPlayerIndex;
			
			Player[] players = GameManager.players;
			GameObject[] parents = new GameObject[numPlayers];
			GameObject[] pengMeshes = new GameObject[numPlayers];
			GameObject[] aiImages = new GameObject[numPlayers];
			
			// Cards are visited in turn order, starting at startingPlayerIndex and wrapping to 0,
			// e.g. with 4 players and a start of 2 the order is 2, 3, 0, 1.
			for (int playerNum = 0; playerNum < numPlayers; ++playerNum)
			{
				if (startingPlayerIndex >= numPlayers)
					startingPlayerIndex = 0;
				
				switch (players[startingPlayerIndex].color)
				{
				case Player.PlayerColor.Blue:
					parents[playerNum] = PlayerParentBlue;
					pengMeshes[playerNum] = MeshPlayerPenguinBlue;
					aiImages[playerNum] = ImagePenguinAIBlue;
					break;
				case Player.PlayerColor.Green:
					parents[playerNum] = PlayerParentGreen;
					pengMeshes[playerNum] = MeshPlayerPenguinGreen;
					aiImages[playerNum] = ImagePenguinAIGreen;
					break;
				case Player.PlayerColor.Red:
					parents[playerNum] = PlayerParentRed;
					pengMeshes[playerNum] = MeshPlayerPenguinRed;
					aiImages[playerNum] = ImagePenguinAIRed;
					break;
				case Player.PlayerColor.Yellow:
					parents[playerNum] = PlayerParentYellow;
					pengMeshes[playerNum] = MeshPlayerPenguinYellow;
					aiImages[playerNum] = ImagePenguinAIYellow;
					break;
				default:
					parents[playerNum] = null;
					break;
				}
				parents[playerNum].SetActive(true);
				
				// Computer players show the AI image instead of the penguin mesh; human players
				// show the reverse.
				if (players[startingPlayerIndex].controller == Player.ControllerType.computer)
				{
					pengMeshes[playerNum].SetActive(false);
					aiImages[playerNum].SetActive(true);
				}
				else
				{
					pengMeshes[playerNum].SetActive(true);
					aiImages[playerNum].SetActive(false);
				}
				
				++startingPlayerIndex;
			}
		}
		else
		{
			// Colours nobody plays keep -1, so they sort below real scores and never match a top
			// score of zero or more.
			finalScoreBlue = -1;
			finalScoreGreen = -1;
			finalScoreRed = -1;
			finalScoreYellow = -1;
				
			// Get the final scores
			foreach (Player player in GameManager.players)
			{
				switch(player.color)
				{
				case Player.PlayerColor.Blue:
					finalScoreBlue = player.score;
					break;
				case Player.PlayerColor.Green:
					finalScoreGreen = player.score;
					break;
				case Player.PlayerColor.Red:
					finalScoreRed = player.score;
					break;
				case Player.PlayerColor.Yellow:
					finalScoreYellow = player.score;
					break;
				}
			}
			
			// Determine who is rendered
			int numPlayers = GameManager.players.Length;
			int startingPlayerIndex = GameManager.startingPlayerIndex;
			
			Player[] players = GameManager.players;
			GameObject[] parents = new GameObject[numPlayers];
			GameObject[] pengMeshes = new GameObject[numPlayers];
			GameObject[] aiImages = new GameObject[numPlayers];
			
			// 20 units with the default ends, so xOffset below is 10 and start.x + xOffset is the
			// row centre at x = 0.
			float playerAreaWidth = playerAreaEnd.x - playerAreaStart.x;
			
			// Same turn-order walk as above, with each card also placed along the row.
			for (int playerNum = 0; playerNum < numPlayers; ++playerNum)
			{
				if (startingPlayerIndex >= numPlayers)
					startingPlayerIndex = 0;
				
				switch (players[startingPlayerIndex].color)
				{
				case Player.PlayerColor.Blue:
					parents[playerNum] = PlayerParentBlue;
					pengMeshes[playerNum] = MeshPlayerPenguinBlue;
					aiImages[playerNum] = ImagePenguinAIBlue;
					break;
				case Player.PlayerColor.Green:
					parents[playerNum] = PlayerParentGreen;
					pengMeshes[playerNum] = MeshPlayerPenguinGreen;
					aiImages[playerNum] = ImagePenguinAIGreen;
					break;
				case Player.PlayerColor.Red:
					parents[playerNum] = PlayerParentRed;
					pengMeshes[playerNum] = MeshPlayerPenguinRed;
					aiImages[playerNum] = ImagePenguinAIRed;
					break;
				case Player.PlayerColor.Yellow:
					parents[playerNum] = PlayerParentYellow;
					pengMeshes[playerNum] = MeshPlayerPenguinYellow;
					aiImages[playerNum] = ImagePenguinAIYellow;
					break;
				default:
					parents[playerNum] = null;
					break;
				}
				
				parents[playerNum].SetActive(true);
				
				if (players[startingPlayerIndex].controller == Player.ControllerType.computer)
				{
					pengMeshes[playerNum].SetActive(false);
					aiImages[playerNum].SetActive(true);
				}
				else
				{
					pengMeshes[playerNum].SetActive(true);
					aiImages[playerNum].SetActive(false);
				}
				
				// Placement depends on player count: one card at the centre x = 0, two at -3.33
				// and 3.33, three at -6.67, 0 and 6.67, and four at -10, -3.33, 3.33 and 10, all
				// at the row's y and z.
				float xOffset = playerAreaWidth / 2f;
				
				// Lay them out
				if (parents.Length == 1)
					parents[playerNum].transform.position = new Vector3(playerAreaStart.x + xOffset, playerAreaStart.y, playerAreaStart.z);
				else if (parents.Length == 2)
				{
					if (playerNum == 0)
						parents[playerNum].transform.position = new Vector3(playerAreaStart.x + xOffset - kPlayerCardOffsetX/2f, playerAreaStart.y, playerAreaStart.z);
					else
						parents[playerNum].transform.position = new Vector3(playerAreaStart.x + xOffset + kPlayerCardOffsetX/2f, playerAreaStart.y, playerAreaStart.z);
				} 
				else if (parents.Length == 3)
				{
					if (playerNum == 0)
						parents[playerNum].transform.position = new Vector3(playerAreaStart.x + xOffset - kPlayerCardOffsetX, playerAreaStart.y, playerAreaStart.z);
					else if (playerNum == 1)
						parents[playerNum].transform.position = new Vector3(playerAreaStart.x + xOffset, playerAreaStart.y, playerAreaStart.z);
					else
						parents[playerNum].transform.position = new Vector3(playerAreaStart.x + xOffset + kPlayerCardOffsetX, playerAreaStart.y, playerAreaStart.z);
				}
				else if (parents.Length == 4)
				{
					if (playerNum == 0)
						parents[playerNum].transform.position = new Vector3(playerAreaStart.x, playerAreaStart.y, playerAreaStart.z);
					else if (playerNum == 1)
						parents[playerNum].transform.position = new Vector3(playerAreaStart.x + kPlayerCardOffsetX, playerAreaStart.y, playerAreaStart.z);
					else if (playerNum == 2)
						parents[playerNum].transform.position = new Vector3(playerAreaStart.x + kPlayerCardOffsetX*2f, playerAreaStart.y, playerAreaStart.z);
					else
						parents[playerNum].transform.position = new Vector3(playerAreaStart.x + kPlayerCardOffsetX*3f, playerAreaStart.y, playerAreaStart.z);
				}
				
				++startingPlayerIndex;
			}
		}

		
		//determine winner
		List<int> finalScores = new List<int>();
		// The four scores are sorted highest first, so a tie for the top is simply the first two
		// entries being equal, e.g. 41, 40, 30, 20 gives a single winner while 40, 40, 30, 20
		// gives a draw.
		finalScores.Add(finalScoreBlue);
		finalScores.Add(finalScoreGreen);
		finalScores.Add(finalScoreRed);
		finalScores.Add(finalScoreYellow);
		finalScores.Sort();
		finalScores.Reverse();
		
		// Cleared here so AnimateStartFinal sees only the players tied in this result.
		drawParentObjs.Clear();
		if (finalScores[0] == finalScores[1]) //tie
		{
			int drawVal = finalScores[0];

			// One card is added per entry equal to the top score, and each pass takes the first
			// colour in blue, green, red, yellow order with that score not yet listed; with blue
			// and red both on 40, pass 0 adds blue, pass 1 adds red, and pass 2 stops at 30.
			for (int i = 0; i < finalScores.Count && finalScores[i] == drawVal; i++)
			{
				if (drawVal == finalScoreBlue && !drawParentObjs.Contains(PlayerParentBlue))
					drawParentObjs.Add(PlayerParentBlue);
				else if (drawVal == finalScoreGreen && !drawParentObjs.Contains(PlayerParentGreen))
					drawParentObjs.Add(PlayerParentGreen);
				else if (drawVal == finalScoreRed && !drawParentObjs.Contains(PlayerParentRed))
					drawParentObjs.Add(PlayerParentRed);
				else if (drawVal == finalScoreYellow && !drawParentObjs.Contains(PlayerParentYellow))
					drawParentObjs.Add(PlayerParentYellow);
			}
		}
		else
		{
			// Without a tie the highest score belongs to exactly one colour, so the first match in
			// the if-chain is the winner.
			int winningScore = Mathf.Max(new int[4] {finalScoreBlue, finalScoreGreen, finalScoreRed, finalScoreYellow});
			
			if (winningScore == finalScoreBlue)
				winnerParentObj = PlayerParentBlue;
			else if (winningScore == finalScoreGreen)
				winnerParentObj = PlayerParentGreen;
			else if (winningScore == finalScoreRed)
				winnerParentObj = PlayerParentRed;
			else
				winnerParentObj = PlayerParentYellow;
		}
	}
	
	/// <summary>
	/// Shows the achievement at curAchievementIndex and advances the index; once the list is used
	/// up it clears the timestamp so Update stops timing, and shrinks the dialog instead.
	/// </summary>
	private void ShowNextAchievement()
	{
		if (curAchievementIndex >= newAchievements.Count)
		{
			achievementStartTimestamp = -1;
			DismissAchievementDialog();
			return;
		}
		
		AchievementManager.Achievement currentAchievement = newAchievements[curAchievementIndex];
			
		// hourglass reveal
		AchievementDialogObj.SetActive(true);
		
		// set up final data
		AchievementTitle.Text = currentAchievement.title;
		
		// The icon animation is chosen by using the achievement's id as an index.
		AchievementIcon.PlayAnim((int)currentAchievement.id);
		
		// animate
		AnimateScale.Do(	AchievementDialogObj, 
						EZAnimation.ANIM_MODE.FromTo, 
						new Vector3(0, 0, 0), // default scale
						new Vector3(1, 1, 1),
						EZAnimation.bounceOut, 
						kAnimationDurationStartWait, 
						0.0f, 
						null,
						null);
			
		// Real time is used so the two-second display is unaffected by the game's time scale.
		achievementStartTimestamp = Time.realtimeSinceStartup;
		
		curAchievementIndex++;
		
		// Sfx
		AudioManager.Instance.PlayAudioOneShot(SoundAchievementReveal);
	}
}
