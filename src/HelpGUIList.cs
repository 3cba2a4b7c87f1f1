using UnityEngine;

public class HelpGUIList : MonoBehaviour
{
	private const float kButtonScrollListScrollDuration = 0.2f; // time in seconds for an elastic mode ScrollList scroll
	public UIScrollList ScrollList = null;
	
	// these UI elements are changed based on platform 
	public SpriteText textPanel2 = null;
	public PackedSprite imagePanel2 = null;
		
	void Start()
	{
		SetupHelpForPlatform();
	}
	
	void Update()
	{
		// The Android back key arrives as Escape.
		if (Input.GetKeyDown(KeyCode.Menu) ||
			Input.GetKeyDown(KeyCode.Escape))
		{
			ButtonTappedMenu();
		}
	}
	

	
	/// <summary>
	/// Handles returning to the main menu
	/// </summary>
	public void ButtonTappedMenu()
	{
		// Leaving help marks the tutorial as seen and saves before the scene changes.
		PlayerStats.TutorialPlayed = 1;
		PlayerStats.Save();
		
		LoadingController.Instance.LoadScene(LoadingController.Scene.MainMenu);

	}

	public void NextItem()
	{
		int i = GetScrollListIndex();
		ScrollList.ScrollToItem(i + 1, kButtonScrollListScrollDuration);
	}
	
	public void PrevItem()
	{
		int i = GetScrollListIndex();
		ScrollList.ScrollToItem(i - 1, kButtonScrollListScrollDuration);
	}
	
	private int GetScrollListIndex()
	{
		// ScrollPosition runs 0 to 1, so with 5 panels a position of 0.5 gives index 2.
		int itemIndex = (int)(ScrollList.ScrollPosition * ScrollList.sceneItems.Length);
		
		// this accommodates the final valye in the scroll list, which is exactly one
		if (ScrollList.ScrollPosition == 1.0f)
		{
			itemIndex = ScrollList.sceneItems.Length - 1;
		}
		
		return itemIndex;
	}
	
	/// <summary>
	/// Sets up the help GUI platform.
	/// </summary>
	private void SetupHelpForPlatform()
	{
		textPanel2.Text = LocalizedStringHelper.Instance.GetLocalizedStringForCurrentLanguage(LocalizedStringHelper.LocalizedGameText.HelpMenuPanel2TouchText);
	
		imagePanel2.PlayAnim("touch");
	}
	
}
