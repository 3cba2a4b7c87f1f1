// The engine's part: what the engine's scene files and prefabs would hold for each scene, built
// when Application.LoadLevel names it. Empty public fields of a script are filled with objects
// named after them; the links the scripts look up otherwise are made by hand.
using System.Reflection;
using UnityEngine;

/// <summary>
/// Every builder makes its top objects with no parent; Tile and Penguin are public so that pieces
/// can be placed one at a time after a scene has been built.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// The index into this array picks both a seat's position and the field names built from the
	/// colour, such as "TypeButtonBlue" or "PlayerGUIRed", so each name must match a public field
	/// of the script exactly.
	/// </summary>
	private static readonly string[] kSeatColors = { "Blue", "Green", "Red", "Yellow" };
	/// <summary>
	/// Numbers the penguins Penguin1, Penguin2 and so on in the order they are placed.
	/// </summary>
	private static int penguinCount;

	public static void Build(string scene)
	{
		// Reset before each build, so the first penguin of every scene is Penguin1 again.
		penguinCount = 0;
		switch (scene)
		{
		case "MainMenu":
			MainMenu();
			break;
		case "HelpMenu":
			HelpMenu();
			break;
		case "Game":
			Game();
			break;
		case "Scores":
			Scores();
			break;
		default:
			// An unknown scene name throws, so the load that asked for it fails instead of leaving
			// an empty scene.
			throw new System.Collections.Generic.KeyNotFoundException("no scene " + scene);
		}
	}

	private static GameObject Obj(string name, GameObject parent, float x = 0, float y = 0, float z = 0)
	{
		GameObject gameObject = new GameObject(name);
		// A null parent gives a null transform and leaves the object at the root; the position set
		// next is then its world position, otherwise it is relative to the parent.
		gameObject.transform.parent = parent?.transform;
		gameObject.transform.localPosition = new Vector3(x, y, z);
		return gameObject;
	}

	/// <summary>
	/// Only the component is returned; callers reach the new object through its gameObject.
	/// </summary>
	private static T Add<T>(string name, GameObject parent, float x = 0, float y = 0, float z = 0) where T : Component
	{
		return Obj(name, parent, x, y, z).AddComponent<T>();
	}

	/// <summary>The control calls the script's method when tapped.</summary>
	private static T Wire<T>(T control, MonoBehaviour script, string method) where T : UIButton
	{
		// The method to call is stored only as a name, together with the script it belongs to.
		control.scriptWithMethodToInvoke = script;
		control.methodToInvoke = method;
		return control;
	}

	private static UIButton Button(string name, GameObject parent, MonoBehaviour script, string method, float x = 0, float y = 0)
	{
		return Wire(Add<UIButton>(name, parent, x, y), script, method);
	}

	private static UIStateToggleBtn Toggle(string name, GameObject parent, int states, int state, MonoBehaviour script = null, string method = "")
	{
		// The toggles in the options menu pass no script and an empty method name.
		UIStateToggleBtn toggle = Wire(Add<UIStateToggleBtn>(name, parent), script, method);
		// The state count is set before the state, so the starting state is chosen among that many
		// states, e.g. ToggleTurnLimit has 3 states and starts at 0.
		toggle.stateCount = states;
		toggle.SetToggleState(state);
		return toggle;
	}

	/// <summary>A child of parent named after the script's field, put in that field as the field's type.</summary>
	private static GameObject Part(MonoBehaviour script, string field, GameObject parent, float x = 0, float y = 0, float z = 0)
	{
		// GetField with no flags finds only public fields; a name with no such field leaves info
		// null, and the next use of info throws a NullReferenceException.
		FieldInfo info = script.GetType().GetField(field);
		GameObject part = Obj(field, parent, x, y, z);
		System.Type type = info.FieldType;
		// A GameObject field gets the new object, a Transform field gets the transform it already
		// has, and any other type gets a new component of that type added, e.g. a SpriteText field
		// gets a SpriteText on the new object.
		info.SetValue(script, type == typeof(GameObject) ? part : type == typeof(Transform) ? part.transform : (object)part.AddComponent(type));
		// The object is returned rather than the stored value, so callers can hang further
		// children under it, scale it or switch it off.
		return part;
	}

	/// <summary>Fills the script's empty public fields: objects named after them, as children of the script's object.</summary>
	private static void Fill(MonoBehaviour script)
	{
		foreach (FieldInfo field in script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			// Fields already set, by Part or by hand earlier in a builder, are kept, so Fill must
			// run after the hand-made links; value-type fields are never null and are skipped here
			// too.
			if (field.GetValue(script) != null)
			{
				continue;
			}
			if (field.FieldType == typeof(Material))
			{
				// Materials and clips are made as named assets, not as objects in the scene.
				field.SetValue(script, new Material(field.Name));
			}
			else if (field.FieldType == typeof(AudioClip))
			{
				field.SetValue(script, new AudioClip(field.Name));
			}
			else if (field.FieldType == typeof(GameObject) || typeof(Component).IsAssignableFrom(field.FieldType))
			{
				Part(script, field.Name, script.gameObject);
			}
		}
	}

	private static Animation Clips(GameObject gameObject, float length, params string[] names)
	{
		// Every clip gets the same length and is added under its own name, so animation[name]
		// finds it.
		Animation animation = gameObject.AddComponent<Animation>();
		foreach (string name in names)
		{
			animation.AddClip(new AnimationClip { name = name, length = length }, name);
		}
		return animation;
	}

	private static void Water()
	{
		waterAnimation water = Add<waterAnimation>("Water", null, 0, -2, 0);
		water.waterSurface = Obj("WaterSurface", water.gameObject);
		// The surface is linked and given its textured material before Fill, so Fill only makes
		// the remaining fields.
		water.waterSurface.AddComponent<Renderer>().material = new Material("Water") { mainTexture = new Texture2D { name = "Water" } };
		Fill(water);
	}

	private static OptionsGUI Options(float x)
	{
		// Sits at x 40, where the CameraPosOptions places of the main menu and the game are set.
		OptionsGUI options = Add<OptionsGUI>("OptionsMenu", null, x, 0, 0);
		// ToggleShowScores has 2 states and starts at 1.
		options.ToggleShowScores = Toggle("ToggleShowScores", options.gameObject, 2, 1);
		options.ToggleTurnLimit = Toggle("ToggleTurnLimit", options.gameObject, 3, 0);
		return options;
	}

	private static void MainMenu()
	{
		// The controller rides on the camera, which starts at z -10 like CameraPosMainMenu.
		MainMenuController controller = Add<MainMenuController>("MainCamera", null, 0, 0, -10);
		controller.gameObject.AddComponent<Camera>();
		GameObject places = Obj("CameraPlaces", null);
		// Each camera place is a menu's position moved back to z -10: GameSetup at y -40 matches
		// GameSetupGUI at y -40, and Options at x 40 matches Options(40).
		Part(controller, "CameraPosMainMenu", places, 0, 0, -10);
		Part(controller, "CameraPosGameSetup", places, 0, -40, -10);
		Part(controller, "CameraPosOptions", places, 40, 0, -10);
		Part(controller, "CameraPosAchievements", places, -40, 0, -10);
		Part(controller, "CameraPosLoading", places, 0, 40, -10);
		controller.OptionsMenu = Options(40);

		mainMenuGUI menu = Add<mainMenuGUI>("MainMenuGUI", Obj("MenuContainer", null));
		controller.MenuGUI = menu;
		// The menu is given the main menu's camera place, the one built above.
		menu.CameraTransform = controller.CameraPosMainMenu.transform;
		menu.ButtonPlayNow = Button("ButtonPlayNow", menu.gameObject, menu, "CustomGameClicked").gameObject;
		menu.ButtonOptions = Button("ButtonOptions", menu.gameObject, menu, "OptionsClicked").gameObject;
		menu.ButtonAchievements = Button("ButtonAchievements", menu.gameObject, menu, "AchievementsClicked").gameObject;
		menu.ButtonHelp = Button("ButtonHelp", menu.gameObject, menu, "HelpClicked").gameObject;
		menu.ButtonQuit = Button("ButtonQuit", menu.gameObject, menu, "QuitClicked").gameObject;
		menu.AngryPenguin = Obj("AngryPenguin", menu.gameObject, 4, -3, 0);
		// The tutorial dialog is hidden by a zero scale rather than switched off, so it stays
		// active while its buttons are built under it.
		Part(menu, "DialogTutorial", menu.gameObject, 0, -16, 0).transform.localScale = Vector3.zero;
		Button("ButtonTutorialSkip", menu.DialogTutorial, menu, "TutorialDialogSkipped", -2, -2);
		Button("ButtonTutorialAccept", menu.DialogTutorial, menu, "TutorialDialogAccepted", 2, -2);
		Fill(menu);
		Add<ParticleEmitter>("Snow", null);

		gameSetupGUI setup = Add<gameSetupGUI>("GameSetupGUI", null, 0, -40, 0);
		setup.ButtonPlay = Button("ButtonPlay", setup.gameObject, setup, "PlayClicked", 8, -6);
		GameSetupLevelViewer viewer = Add<GameSetupLevelViewer>("LevelViewer", setup.gameObject, 0, 2, 0);
		setup.LevelViewer = viewer;
		// The viewer gets a link back to the setup screen that owns it.
		viewer.parent = setup;
		Animation pageTurns = Clips(viewer.gameObject, 0.5f, "GameSetupLevelNext", "GameSetupLevelPrev");
		// Both page turns last 0.5 s and end with an AnimationDone event at 0.5 s.
		pageTurns["GameSetupLevelNext"].clip.AddEvent(new AnimationEvent { time = 0.5f, functionName = "AnimationDone" });
		pageTurns["GameSetupLevelPrev"].clip.AddEvent(new AnimationEvent { time = 0.5f, functionName = "AnimationDone" });
		Button("ButtonLevelNext", setup.gameObject, viewer, "LevelNext", 6, 2);
		Button("ButtonLevelPrev", setup.gameObject, viewer, "LevelPrev", -6, 2);
		viewer.ButtonLocked = Button("ButtonLocked", viewer.gameObject, viewer, "LevelLockedButtonPressed").gameObject;
		GameObject dialog = Part(viewer, "LevelLockedDialogObject", viewer.gameObject);
		// The dialog starts switched off; a tap on its button is refused while it is inactive.
		dialog.SetActive(false);
		Button("ButtonLockedOK", dialog, viewer, "DialogOKButtonPressed", 0, -2);
		Part(viewer, "ImageAchievement", dialog);
		Part(viewer, "TextAchievementName", dialog);
		Part(viewer, "TextAchievementDescription", dialog);
		// Fill runs before the page renderers, so the materials it makes for empty Material fields
		// already exist when they are read.
		Fill(viewer);
		Add<Renderer>("PageCurrent", viewer.gameObject).material = viewer.MaterialLevelCurrent;
		Add<Renderer>("PageNext", viewer.gameObject).material = viewer.MaterialLevelNext;
		// The starting toggle state of each seat, in the order of kSeatColors: Blue 1, Green 0,
		// Red 2, Yellow 2.
		int[] seatStates = { 1, 0, 2, 2 };
		for (int i = 0; i < kSeatColors.Length; i++)
		{
			// Seats sit at x -6, -2, 2 and 6 on y -4.
			GameSetupTypeButton seat = Add<GameSetupTypeButton>("Seat" + kSeatColors[i], setup.gameObject, -6 + 4 * i, -4, 0);
			// Reflection reaches the four fields TypeButtonBlue through TypeButtonYellow by name.
			typeof(gameSetupGUI).GetField("TypeButton" + kSeatColors[i]).SetValue(setup, seat);
			// The toggle, the penguin mesh and the AI image share ObjectParent as their parent.
			GameObject animated = Part(seat, "ObjectParent", seat.gameObject);
			seat.button = Toggle("ButtonType" + kSeatColors[i], animated, 3, seatStates[i], seat, "TypeChanged");
			// The seat's penguin gets a 2 s "idle" clip, and its skinned body is a child of it.
			Clips(Part(seat, "MeshPenguin", animated), 2, "idle");
			Add<SkinnedMeshRenderer>("Body", seat.MeshPenguin);
			Part(seat, "ImageAI", animated);
			Fill(seat);
		}
		Water();
	}

	private static void HelpMenu()
	{
		HelpGUIList help = Add<HelpGUIList>("HelpGUI", null);
		GameObject list = Part(help, "ScrollList", help.gameObject);
		// Five panels are laid out 20 apart on x (0, 20, 40, 60, 80) under the scroll list.
		help.ScrollList.sceneItems = new GameObject[5];
		for (int i = 0; i < 5; i++)
		{
			help.ScrollList.sceneItems[i] = Obj("Panel" + (i + 1), list, 20 * i, 0, 0);
		}
		// Only the second panel (index 1) gets the text and image fields.
		Part(help, "textPanel2", help.ScrollList.sceneItems[1]);
		Part(help, "imagePanel2", help.ScrollList.sceneItems[1]);
		Button("ButtonNext", help.gameObject, help, "NextItem", 8, -6);
		Button("ButtonPrev", help.gameObject, help, "PrevItem", -8, -6);
		Button("ButtonMenu", help.gameObject, help, "ButtonTappedMenu", 8, 6);
	}

	private static void Game()
	{
		InGameGUI gui = Add<InGameGUI>("GUIParent", null);
		for (int i = 0; i < kSeatColors.Length; i++)
		{
			// Player places sit at x -8 on y 6, 3, 0 and -3.
			Part(gui, "PositionPlayer" + (i + 1), gui.gameObject, -8, 6 - 3 * i, 0);
			GameObject panel = Part(gui, "PlayerGUI" + kSeatColors[i], gui.gameObject);
			Add<SpriteText>("Points", panel);
			Add<PackedSprite>("Image", panel);
		}
		// The turn timer's text is a child of PlayerTimeLimit at (8, 6).
		Add<SpriteText>("Text", Part(gui, "PlayerTimeLimit", gui.gameObject, 8, 6, 0));
		gui.MenuButton = Button("MenuButton", gui.gameObject, gui, "MenuButtonPressed", 8, -6).gameObject;
		// The camera places use the same offsets as the main menu, so options are at x 40 in both
		// scenes.
		Part(gui, "CameraPosInGame", gui.gameObject, 0, 0, -10);
		Part(gui, "CameraPosLoading", gui.gameObject, 0, 40, -10);
		Part(gui, "CameraPosOptions", gui.gameObject, 40, 0, -10);

		// The pause menu sits at y -20, one unit toward the camera.
		Part(gui, "PauseMenu", gui.gameObject, 0, -20, -1);
		Part(gui, "PauseMenuNormal", gui.PauseMenu);
		Button("ButtonResume", gui.PauseMenuNormal, gui, "ResumeGame", 0, 3);
		Button("ButtonOptions", gui.PauseMenuNormal, gui, "InGameOptions", 0, 1);
		Button("ButtonMainMenu", gui.PauseMenuNormal, gui, "MainMenu", 0, -1);
		Button("ButtonEndGame", gui.PauseMenuNormal, gui, "EndGame", 0, -3);
		// The exit confirmation starts switched off.
		Part(gui, "PauseMenuConfirmExit", gui.PauseMenu).SetActive(false);
		Button("ButtonConfirmExit", gui.PauseMenuConfirmExit, gui, "MainMenuConfirmed", -2, 0);
		Button("ButtonCancelExit", gui.PauseMenuConfirmExit, gui, "MainMenuCancelled", 2, 0);

		GameObject alert = Part(gui, "AlertPanel", gui.gameObject);
		alert.AddComponent<PackedSprite>();
		// The alert panel is itself tappable, and a tap dismisses the current alert.
		Wire(alert.AddComponent<UIButton>(), gui, "DismissCurrentAlert");
		Part(gui, "AlertTitle", alert, 0, 2, 0);
		Part(gui, "AlertText", alert);
		// AlertPlay starts switched off.
		Part(gui, "AlertPlay", gui.gameObject).SetActive(false);

		gui.controllerOptionsMenu = Options(40);
		Button("ButtonOptionsBack", gui.controllerOptionsMenu.gameObject, gui, "OptionsBack", 0, -4);
		// Fill runs after every hand-made link so as not to replace them.
		Fill(gui);
		Add<GameManager>("GameManager", null);
		Water();
	}

	private static void Scores()
	{
		scoresGUI scores = Add<scoresGUI>("ScoresGUI", null);
		for (int i = 0; i < kSeatColors.Length; i++)
		{
			string color = kSeatColors[i];
			// The cards sit at x = -10 + 20/3·i, which gives -10, -3.333, 3.333 and 10, on y 3.5.
			GameObject card = Part(scores, "PlayerParent" + color, scores.gameObject, -10 + 20f / 3f * i, 3.5f, 0);
			Part(scores, "LabelPlayerPoints" + color, card, 0, -3, 0);
			Part(scores, "ImagePoints" + color, card, 0, -3, 0);
			GameObject image = Part(scores, "ImagePlayerCard" + color, card);
			Clips(Part(scores, "MeshPlayerPenguin" + color, image), 2, "idle");
			Part(scores, "ImagePenguinAI" + color, image);
		}
		// A scale of (0, 0, 1) flattens the flair to nothing in x and y, while its children are
		// still built under it.
		Part(scores, "WinnerFlairParent", scores.gameObject).transform.localScale = new Vector3(0, 0, 1);
		Part(scores, "GlowObject", scores.WinnerFlairParent);
		Part(scores, "WinnerObject", scores.WinnerFlairParent);
		// DrawObject is kept 20 units up.
		Part(scores, "DrawObject", scores.gameObject, 0, 20, 0);
		// The achievement dialog starts switched off.
		Part(scores, "AchievementDialogObj", scores.gameObject, 0, -2, -2).SetActive(false);
		Part(scores, "AchievementTitle", scores.AchievementDialogObj, 0, 1, 0);
		Part(scores, "AchievementIcon", scores.AchievementDialogObj, -3, 0, 0);
		Button("ButtonMenu", scores.gameObject, scores, "ButtonClickedMenu", -6, -6);
		Button("ButtonPlayAgain", scores.gameObject, scores, "ButtonClickedPlayAgain", 6, -6);
		Fill(scores);
	}

	/// <summary>A tile as its prefab would be placed: Tile_ROW_COL at x = COL * 0.5, z = ROW * 0.866.</summary>
	public static void Tile(int row, int col, int fish)
	{
		// Columns step by 2 within a row, so neighbours in a row are 1.0 apart; the diagonal
		// neighbour (row+1, col+1) is dx 0.5 and dz 0.866 away, also a distance of 1. For example,
		// row 2, col 3 gives Tile_2_3 at x 1.5, z 1.732.
		tileMethods tile = Add<tileMethods>("Tile_" + row + "_" + col, null, col * 0.5f, 0, row * 0.866f);
		tile.row = row;
		tile.col = col;
		tile.numberOfFish = fish;
		tile.BlueColorHighlight = new Color(0, 0, 1);
		tile.GreenColorHighlight = new Color(0, 1, 0);
		tile.RedColorHighlight = new Color(1, 0, 0);
		// Yellow is full red plus full green.
		tile.YellowColorHighlight = new Color(1, 1, 0);
		Fill(tile);
		// tileMesh and tileNormalMat are read after Fill, which makes them when they are empty.
		tile.tileMesh.AddComponent<TileSprite>();
		tile.tileMesh.AddComponent<Renderer>().material = tile.tileNormalMat;
		Animation clips = Clips(tile.tileMesh, 1, "Tile_Float", "Tile_Sink", "Tile_Whale");
		// Sink and whale end with AnimationDone at 1 s; Tile_Float has no event.
		clips["Tile_Sink"].clip.AddEvent(new AnimationEvent { time = 1, functionName = "AnimationDone" });
		clips["Tile_Whale"].clip.AddEvent(new AnimationEvent { time = 1, functionName = "AnimationDone" });
	}

	/// <summary>A penguin as its prefab would be placed, standing on its tile, owned by player index PLAYER.</summary>
	public static void Penguin(int row, int col, int player)
	{
		// The tile must already be placed; otherwise GetTileForPos gives null and GetComponent on
		// it throws a NullReferenceException.
		tileMethods tile = HelperMethods.GetTileForPos(row, col).GetComponent<tileMethods>();
		// Marking the tile occupied makes GetLegalMovesWithDistance stop before it.
		tile.hasPenguin = true;
		penguinCount++;
		penguinMethods penguin = Add<penguinMethods>("Penguin" + penguinCount, null);
		// The penguin stands above the tile's world position, raised by kHexObjectYOffset.
		penguin.transform.position = tile.transform.position + new Vector3(0, penguinMethods.kHexObjectYOffset, 0);
		penguin.onRow = row;
		penguin.onCol = col;
		penguin.ownedBy = player;
		foreach (string mesh in new[] { "PenguinMeshForward", "PenguinMeshSide", "PenguinMeshBack" })
		{
			// Each of the three meshes gets all eleven named clips, each 1 s long.
			Clips(Part(penguin, mesh, penguin.gameObject), 1, penguinMethods.kAnimationNameIdle, penguinMethods.kAnimationNameIdleHop,
				penguinMethods.kAnimationNameIdleImpatient, penguinMethods.kAnimationNameIdleAngry, penguinMethods.kAnimationNameIdleBeak,
				penguinMethods.kAnimationNameSelectIdle, penguinMethods.kAnimationNameSelectStart, penguinMethods.kAnimationNameWalk,
				penguinMethods.kAnimationNameDeath, penguinMethods.kAnimationNameBlinkFront, penguinMethods.kAnimationNameBlinkSide);
		}
		// Nested as side mesh, then s_mover, then s_eye_open, and forward mesh, then f_mover, then
		// f_eye_lowerlid.
		Obj("s_eye_open", Obj("s_mover", penguin.PenguinMeshSide));
		Obj("f_eye_lowerlid", Obj("f_mover", penguin.PenguinMeshForward));
		Fill(penguin);
	}
}
