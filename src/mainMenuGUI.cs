/*
 * Lays out and animates the main menu. On Start it classifies the screen's aspect ratio, then
 * places the logo, the icebergs and a bottom-right anchor by converting screen pixels to world
 * points from the menu camera position. MenuWillBecomeVisible parks the buttons far to the left,
 * shrinks the logo and arms Update. Update waits for a run of smooth frames before
 * TransitionElementsIntoScene slides the buttons in on staggered delays and grows the logo, with
 * sounds played from the animation callbacks. Button handlers set the shared MainMenuController
 * state and ask the main camera's controller to follow it. The first play request shows a tutorial
 * dialog instead, and the buttons stay disabled until the dialog is dismissed.
 */
using UnityEngine;

public class mainMenuGUI : MonoBehaviour
{
	public GameObject ButtonPlayNow;
	public GameObject ButtonOptions;
	public GameObject ButtonAchievements;
	public GameObject ButtonHelp;
	public GameObject ButtonQuit;
	public GameObject ImageLogo;
	public Transform CameraTransform;
	public GameObject FENVIBEXLogo;
	public GameObject LeftIceberg;
	public GameObject RightIceberg;
	public GameObject AngryPenguin;
	public GameObject FishyPenguin;
	
	/// <summary>
	/// Used three ways: as a pixel inset for the logo and the bottom-right anchor, as the number of
	/// one-second snow simulation steps, and as the number of consecutive smooth frames Update
	/// needs before the buttons animate in.
	/// </summary>
	private const int kCornerPixelBuffer = 10;

	// screen positioning offsets
	private Vector3 bottomRight; // of display

	public AudioSource AudioSFx;
	public AudioClip AudioButtonAppear;
	public AudioClip AudioLogoAppear;
	public AudioClip AudioButtonAppeared;
	
	public GameObject DialogTutorial;
	private Texture2D textureMenuBackground;
	
	/// <summary>
	/// Set by MenuWillBecomeVisible and cleared by Update once the transition starts, so the
	/// transition runs once per showing; numFramesOk counts consecutive frames under 0.1 s.
	/// </summary>
	private bool willNeedToTransition = false;
	private int numFramesOk = 0;
	
	private void Start() {
		// The aspect ratio must be known before SetupForDevice switches on it, and
		// PositionScreenRelativeItems must run before any transition because it fills bottomRight.
		DetermineAspectRatio();
		
		SetupForDevice();
		
		PositionScreenRelativeItems();
		
		
		// need to move the snow on the menu screen "off screen"
		GameObject snow = GameObject.Find("Snow");
		// Without an object named Snow this is skipped; otherwise the emitter is advanced by ten
		// one-second steps so its particles are already in motion when the menu first appears.
		if (snow) {
			ParticleEmitter particleController = snow.GetComponent<ParticleEmitter>();
			for (int i = 0; i < kCornerPixelBuffer; i++) {
				particleController.Simulate(1);
			}
		}
	}
	
	/// <summary>
	/// Example: 1024x768 gives 1.3333 and FourByThree; 960x640 gives 1.5 and ThreeByTwo; 1920x1080
	/// gives 1.7778, which only logs and leaves GameManager.DisplayAspectRatio as it was.
	/// </summary>
	private void DetermineAspectRatio() {
		float deviceAspectRatio = (float)Screen.width / (float)Screen.height;
		if (Mathf.Abs(deviceAspectRatio - 1.3333334f) < 0.01f) {
			GameManager.DisplayAspectRatio = GameManager.DeviceAspectRatio.FourByThree;
		}
		else if (Mathf.Abs(deviceAspectRatio - 1.5f) < 0.01f) {
			GameManager.DisplayAspectRatio = GameManager.DeviceAspectRatio.ThreeByTwo;
		}
		else {
			Debug.Log("Unable to determine aspect ratio for screen: " + Screen.width + "x" + Screen.height);
		}
	}
	
	private void Update() {
		if(willNeedToTransition) {
			
			// Any frame of 0.1 s or longer resets the count, so nine quick frames followed by a
			// 0.2 s hitch start the count again from zero.
			if(Time.deltaTime < 0.1f) {
				numFramesOk++;
				
				if(numFramesOk >= kCornerPixelBuffer) {
					willNeedToTransition = false;
					TransitionElementsIntoScene();
				}
			}
			else {
				numFramesOk = 0;
			}
		}
	}

	/// <summary>
	/// The main camera is moved to CameraTransform for the duration so that ScreenToWorldPoint
	/// works from the menu viewpoint, and its position is restored at the end; the z of each screen
	/// point is the object's depth relative to the camera.
	/// </summary>
	private void PositionScreenRelativeItems() {
		
		Vector3 originalPosition = Camera.main.transform.position;
		Camera.main.transform.position = CameraTransform.position;
		
		// The logo goes to pixel (10, 10), which is the bottom-left corner inset by the buffer.
		Vector3 logoScreenPos = new Vector3(kCornerPixelBuffer, kCornerPixelBuffer, FENVIBEXLogo.transform.position.z - Camera.main.transform.position.z);
		Vector3 logoLocationOnScreen = Camera.main.ScreenToWorldPoint(logoScreenPos);
		FENVIBEXLogo.transform.position = logoLocationOnScreen;
		
		// The left iceberg is anchored at the bottom-left pixel and then moved 2 world units
		// further left.
		Vector3 leftScreenPos = new Vector3(0, 0, LeftIceberg.transform.position.z - Camera.main.transform.position.z);
		Vector3 leftLocationOnScreen = Camera.main.ScreenToWorldPoint(leftScreenPos);	
		leftLocationOnScreen.x = leftLocationOnScreen.x - 2;
		LeftIceberg.transform.position = leftLocationOnScreen;
		
		// The right iceberg takes only its x from the bottom-right pixel, plus 2 units, and keeps
		// its own height.
		Vector3 rightScreenPos = new Vector3(Camera.main.pixelWidth, 0, RightIceberg.transform.position.z - Camera.main.transform.position.z);
		Vector3 rightLocationOnScreen = Camera.main.ScreenToWorldPoint(rightScreenPos);	
		rightLocationOnScreen.y = RightIceberg.transform.position.y;
		rightLocationOnScreen.x = rightLocationOnScreen.x + 2;
		RightIceberg.transform.position = rightLocationOnScreen;
		
		// The bottom-right pixel, inset by kCornerPixelBuffer on each axis.
		Vector3 screenPosBottomRight = new Vector3(Camera.main.pixelWidth - kCornerPixelBuffer, kCornerPixelBuffer, ButtonHelp.transform.position.z - Camera.main.transform.position.z);
		
		// find the pixel on the screen 10 in from the bottom right
		bottomRight = Camera.main.ScreenToWorldPoint(screenPosBottomRight);
		
		// we want to convert this into the container scene's local space. otherwise we will not be able to move menu elements relative to the game camera
		bottomRight = this.transform.parent.InverseTransformPoint(bottomRight);
		
		// Restores the camera so the world points computed above do not change where the camera
		// starts.
		Camera.main.transform.position = originalPosition;
	}

	private void SetupForDevice () {
		switch(GameManager.DisplayAspectRatio) {
		case GameManager.DeviceAspectRatio.FourByThree:
			break;
		case GameManager.DeviceAspectRatio.ThreeByTwo:
			break;
		}
	}

	/// <summary>
	/// A TutorialPlayed value below 1 diverts to the tutorial dialog; otherwise the state switches
	/// to GameSetup.
	/// </summary>
	public void CustomGameClicked () {
		if(PlayerStats.TutorialPlayed < 1) {
			DisplayDialog();
		}
		else {
			MainMenuController.CurrentState = MainMenuController.MenuStates.GameSetup;
			Camera.main.GetComponent<MainMenuController>().UpdateCameraForState();
		}
	}
	
	public void AchievementsClicked () {
		MainMenuController.CurrentState = MainMenuController.MenuStates.Achievements;
		Camera.main.GetComponent<MainMenuController>().UpdateCameraForState();
	}
	
	/// <summary>
	/// Enters the Loading state before asking LoadingController to load the help scene.
	/// </summary>
	public void HelpClicked () {
		MainMenuController.CurrentState = MainMenuController.MenuStates.Loading;
		Camera.main.GetComponent<MainMenuController>().UpdateCameraForState();
		LoadingController.Instance.LoadScene(LoadingController.Scene.HelpMenu);
	}
	
	public void OptionsClicked () {
		MainMenuController.CurrentState = MainMenuController.MenuStates.Options;
		Camera.main.GetComponent<MainMenuController>().UpdateCameraForState();
	}
	
	/// <summary>
	/// TutorialPlayed is set to 1 before CustomGameClicked so that the call goes to GameSetup
	/// instead of reopening the dialog.
	/// </summary>
	public void TutorialDialogSkipped () {
		// hide dialog
		AnimateScale.Do(DialogTutorial, EZAnimation.ANIM_MODE.To, new Vector3(0, 0, 0), EZAnimation.cubicOut, 1f, 0, null, AnimationDelegateTutorialDialogDismissedDone);
		// mark that we clicked on the dialog
		PlayerStats.TutorialPlayed = 1;
		// continue past dialog to game setup
		CustomGameClicked();
	}
	
	/// <summary>
	/// TutorialPlayed is not changed here, so the next play press shows the dialog again.
	/// </summary>
	public void TutorialDialogAccepted () {
		// hide dialog
		AnimateScale.Do(DialogTutorial, EZAnimation.ANIM_MODE.To, new Vector3(0, 0, 0), EZAnimation.cubicOut, 1, 0, null, AnimationDelegateTutorialDialogDismissedDone);
		// open the help menu
		HelpClicked();
	}
	
	public void QuitClicked () {
		Application.Quit();		
	}
	
	/// <summary>
	/// Buttons are placed at local x = -50 and slide back in later; the logo scale is set to zero
	/// so it can grow from nothing.
	/// </summary>
	public void MenuWillBecomeVisible () {
		
		willNeedToTransition = true;
		numFramesOk = 0;
		
		// set the menu items to start positions
		ButtonPlayNow.transform.localPosition = new Vector3(-50, -0.5f, -3);
		ButtonOptions.transform.localPosition = new Vector3(-50, -3.5f, -3);
		ButtonAchievements.transform.localPosition = new Vector3(-50, -6.0f, -3);
		ButtonHelp.transform.localPosition = new Vector3(-50, -4f, -3);
		ButtonHelp.GetComponent<UIButton>().SetSize(2.4f, 2.4f);
		ButtonQuit.transform.localPosition = new Vector3(-50, -8f, -3);
		ButtonQuit.GetComponent<UIButton>().SetSize(2.4f, 2.4f);
		
		ImageLogo.transform.localScale = new Vector3(0.0f, 0.0f, 0.0f);
	}
	
	/// <summary>
	/// Buttons line up 3.5 units left of AngryPenguin's local x and the logo 4.1 units left of it;
	/// for example, a penguin at x = 5 puts the buttons at 1.5 and the logo at 0.9. Delays are 0,
	/// 0.2, 0.4, 0.6 and 0.8 s with 0.3 s moves, so the last button stops at 1.1 s, before the logo
	/// starts at 1.3 s. Quit and Help sit 1.5 units left of bottomRight and 1 and 5 units above it.
	/// </summary>
	private void TransitionElementsIntoScene() {
		float penguinPosX = AngryPenguin.transform.localPosition.x;
		
		ImageLogo.transform.localPosition = new Vector3(penguinPosX - 4.1f, ImageLogo.transform.localPosition.y, ImageLogo.transform.localPosition.z);
				
		AnimatePosition.Do(ButtonPlayNow, EZAnimation.ANIM_MODE.To, new Vector3(penguinPosX - 3.5f, -0.5f, -3), EZAnimation.cubicOut, 0.3f, 0, AnimationDelegateButtonAppearing, AnimationDelegateButtonAppeared);
		AnimatePosition.Do(ButtonOptions, EZAnimation.ANIM_MODE.To, new Vector3(penguinPosX - 3.5f, -3.5f, -3), EZAnimation.cubicOut, 0.3f, 0.2f, AnimationDelegateButtonAppearing, AnimationDelegateButtonAppeared);
		AnimatePosition.Do(ButtonAchievements, EZAnimation.ANIM_MODE.To, new Vector3(penguinPosX - 3.5f, -6.0f, -3), EZAnimation.cubicOut, 0.3f, 0.4f, AnimationDelegateButtonAppearing, AnimationDelegateButtonAppeared);
		AnimatePosition.Do(ButtonQuit, EZAnimation.ANIM_MODE.To, new Vector3(bottomRight.x - 1.5f, bottomRight.y + 1f, bottomRight.z), EZAnimation.cubicOut, 0.3f, 0.6f, AnimationDelegateButtonAppearing, AnimationDelegateButtonAppeared);
		AnimatePosition.Do(ButtonHelp, EZAnimation.ANIM_MODE.To, new Vector3(bottomRight.x - 1.5f, bottomRight.y + 5f, bottomRight.z), EZAnimation.cubicOut, 0.3f, 0.8f, AnimationDelegateButtonAppearing, AnimationDelegateButtonAppeared);

		AnimateScale.Do(ImageLogo, EZAnimation.ANIM_MODE.To, new Vector3(1.0f, 1.0f, 1.0f), EZAnimation.elasticOut, 0.8f, 1.3f, AnimationDelegateLogoAppearing, null);
	}
	
	/// <summary>
	/// Passed as the start callback of each button move; AnimationDelegateButtonAppeared is passed
	/// as the end callback.
	/// </summary>
	private void AnimationDelegateButtonAppearing(EZAnimation anim) {
		AudioSFx.PlayOneShot(AudioButtonAppear);
	}
	
	private void AnimationDelegateButtonAppeared(EZAnimation anim) {
		AudioSFx.PlayOneShot(AudioButtonAppeared);
	}
	
	private void AnimationDelegateLogoAppearing(EZAnimation anim) {
		AudioSFx.PlayOneShot(AudioLogoAppear);
	}
	
	/// <summary>
	/// The Quit button is not among the disabled controls. The dialog is brought to local (0, 0,
	/// -5) and scaled with elastic easing.
	/// </summary>
	private void DisplayDialog() {
		// disable buttons
		ButtonPlayNow.GetComponent<UIButton>().controlIsEnabled = false;
		ButtonOptions.GetComponent<UIButton>().controlIsEnabled = false;
		ButtonAchievements.GetComponent<UIButton>().controlIsEnabled = false;
		ButtonHelp.GetComponent<UIButton>().controlIsEnabled = false;
		
		DialogTutorial.transform.localPosition = new Vector3(0, 0, -5);
		AnimateScale.Do(DialogTutorial, EZAnimation.ANIM_MODE.By, new Vector3(0, 0, 0), new Vector3(1, 1, 1), EZAnimation.elasticOut, 1f, 0, null, null);
	}
	
	/// <summary>
	/// Runs when the dialog's shrink animation ends; it moves the dialog back to y = -16 and
	/// re-enables the four buttons that DisplayDialog disabled.
	/// </summary>
	private void AnimationDelegateTutorialDialogDismissedDone(EZAnimation anim) {
		// reset the dialog position
		DialogTutorial.transform.localPosition = new Vector3(0, -16, 0);
		
		// enable buttons
		ButtonPlayNow.GetComponent<UIButton>().controlIsEnabled = true;
		ButtonOptions.GetComponent<UIButton>().controlIsEnabled = true;
		ButtonAchievements.GetComponent<UIButton>().controlIsEnabled = true;
		ButtonHelp.GetComponent<UIButton>().controlIsEnabled = true;
	}
	
	private void OpenScene (string scene) {
		Application.LoadLevel(scene);
	}
}
