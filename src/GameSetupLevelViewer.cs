using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// This class handles the logic for the viewer the user sees on the game setup
/// screen.
/// </summary>
public class GameSetupLevelViewer : MonoBehaviour 
{	
	// parent
	public gameSetupGUI parent = null;
	
	// these objects/graphics control the level viewer on the setup screen
	public GameObject ButtonLocked = null;
	
	public Color lockedColor = new Color(0.2f, 0.2f, 0.2f, 1.0f);
	public Color unlockedColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);
	
	public Material MaterialLevelCurrent = null;
	public Material MaterialLevelNext = null;
	
	// achievement dialog popup objects
	public GameObject LevelLockedDialogObject = null;
	public PackedSprite ImageAchievement = null;
	public SpriteText TextAchievementName = null;
	public SpriteText TextAchievementDescription = null;
	
	// this class manages all the levels and their thumbnails
	private List<Level> allLevels 	   = new List<Level>();
	private List<Level> lockedLevels   = new List<Level>();
	private List<Level> openLevels	   = new List<Level>();
	
	// the number of levels we are trying to load
	private const int kNumLevels = 15;
	
	/// <summary>
	/// These will be set in an animation.  Do not mess with them.
	/// </summary>
	private int curIndex = 0;
	private int nextIndex = 0;
	
	/// <summary>
	/// For initialization.
	/// </summary>
	void Start () 
	{
		// The order matters: the lists must be filled before the lock status is read, and
		// AnimationDone copies MaterialLevelNext's color onto the current material, so the colors
		// set in DetermineLevelLockedStatus carry over.
		LoadLevelTextures();
		DetermineLevelLockedStatus();
		AnimationDone();
	}
	
	/// <summary>
	/// This event is fired at the end of both the LevelPrev and LevelNext
	/// animations.  This makes certain everything is in its correct
	/// state when we change the texture via animation on the mesh.
	/// </summary>
	public void AnimationDone()
	{
		// the next becomes the current
		curIndex = nextIndex;

		// set the main material to have the texture resource from what is now the current index
		ResourceLoader.Instance.ApplyTextureResourceToMaterial(allLevels[curIndex].resourceName, MaterialLevelCurrent);
		
		// ensure that both materials have the 'locked' color from the hackish page curl shader
		MaterialLevelCurrent.color = MaterialLevelNext.color;
		
		// let the main menu know if this is locked or not
		parent.SetCurrentLevelIsLocked(ButtonLocked.activeInHierarchy);
	}
	
	/// <summary>
	/// Rebuilds the open and locked lists from the current achievements; allLevels keeps the order
	/// set at load time.
	/// </summary>
	public void DetermineLevelLockedStatus()
	{
		openLevels.Clear();
		lockedLevels.Clear();
		
		AchievementManager am = AchievementManager.Instance;
		
		foreach (Level lvl in allLevels)
		{
			// level 0 is always open
			if (lvl.gameLevelIndex == 0)
			{
				openLevels.Add(lvl);
			}
			else if (am.IsUnlockAchieved((AchievementManager.Unlock.ugcLevel1 + lvl.gameLevelIndex - 1)))
			{
				openLevels.Add(lvl);
			}
			else
			{
				lockedLevels.Add(lvl);
			}
		}

		// determine the index based on PlayerStat; if this lvl is not unlocked, show the lock
		int lvl_choice = PlayerStats.GameSetupLevelIndex;
		
		Level l = null;
		for (int i = 0; i < allLevels.Count; i++)
		{
			l = allLevels[i];
			if (l.gameLevelIndex == lvl_choice)
			{
				curIndex = i;
				nextIndex = i;
				
				// Both materials get the same tint so the page transition shows no color change.
				if (openLevels.Contains(l))
				{
					ButtonLocked.SetActive(false);
					MaterialLevelCurrent.color = unlockedColor;
					MaterialLevelNext.color = unlockedColor;
				}
				else
				{
					ButtonLocked.SetActive(true);
					MaterialLevelCurrent.color = lockedColor;
					MaterialLevelNext.color = lockedColor;
				}
				
				break;
			}
		}
		
		// let the main menu know what the lock status is
		parent.SetCurrentLevelIsLocked(ButtonLocked.activeInHierarchy);
	}
	
	/// <summary>
	/// Handles the logic for closing the level lock popup.
	/// </summary>
	public void DialogOKButtonPressed()
	{
		AnimateScale.Do(
			LevelLockedDialogObject,
			EZAnimation.ANIM_MODE.FromTo,
			new Vector3(1.0f, 1.0f, 1.0f),
			new Vector3(0.0f, 0.0f, 0.0f),
			EZAnimation.cubicInOut,
			0.5f,
			0.1f,
			null,
			null);
		
		// Shrinks back toward the lock button; the object is deactivated only when this move ends.
		AnimatePosition.Do(
			LevelLockedDialogObject,
			EZAnimation.ANIM_MODE.FromTo,
			LevelLockedDialogObject.transform.localPosition,
			ButtonLocked.transform.localPosition,
			EZAnimation.cubicInOut,
			0.5f,
			0.0f,
			null,
			AnimationDelegateLockedDialogClosed);
	}
	
	/// <summary>
	/// Gets the current level's index.  They are radically unordered
	/// so it's important to keep track.
	/// </summary>
	public int GetCurrentLevelIndex()
	{
		// allLevels is sorted open-first, so position and game level number differ.
		return allLevels[curIndex].gameLevelIndex;
	}
	
	/// <summary>
	/// Moves the viewer on to the next level, wrapping around at the end.
	/// </summary>
	public void LevelNext()
	{
		// Finishing an interrupted transition first makes curIndex hold the level that was being
		// moved to, so rapid taps step one level each instead of skipping or repeating.
		if (GetComponent<Animation>().isPlaying)
		{
			GetComponent<Animation>().Stop();
			AnimationDone();
		}
		
		// Wraps from the last entry back to 0; with one level nextIndex stays equal to curIndex.
		if (curIndex == allLevels.Count - 1)
		{
			nextIndex = 0;
		}
		else
		{
			nextIndex = curIndex + 1;	
		}
		
		ResourceLoader.Instance.ApplyTextureResourceToMaterial(allLevels[nextIndex].resourceName, MaterialLevelNext);

		// The lock button reflects the level being moved to, and AnimationDone later reads its
		// active state as the lock status of the new current level.
		if (openLevels.Contains(allLevels[nextIndex]))
		{
			ButtonLocked.SetActive(false);
			MaterialLevelNext.color = unlockedColor;
		}
		else
		{
			ButtonLocked.SetActive(true);
			MaterialLevelNext.color = lockedColor;
		}

		GetComponent<Animation>().Play("GameSetupLevelNext");
	}
	
	/// <summary>
	/// Moves the viewer back to the previous level, wrapping around at the start.
	/// </summary>
	public void LevelPrev()
	{
		
		if (GetComponent<Animation>().isPlaying)
		{
			GetComponent<Animation>().Stop();
			AnimationDone();
		}
		
		// Wraps from the first entry to the last.
		if (curIndex == 0)
		{
			nextIndex = allLevels.Count - 1;
		}
		else
		{
			nextIndex = curIndex - 1;	
		}
		
		ResourceLoader.Instance.ApplyTextureResourceToMaterial(allLevels[nextIndex].resourceName, MaterialLevelNext);
		
		if (openLevels.Contains(allLevels[nextIndex]))
		{
			ButtonLocked.SetActive(false);
			MaterialLevelNext.color = unlockedColor;
		}
		else
		{
			ButtonLocked.SetActive(true);
			MaterialLevelNext.color = lockedColor;
		}
		
		GetComponent<Animation>().Play("GameSetupLevelPrev");
	}
	
	/// <summary>
	/// Handles a request to see the achievement info for a locked level
	/// </summary>
	public void LevelLockedButtonPressed()
	{
		LevelLockedDialogObject.SetActive(true);
		
		Level l = allLevels[nextIndex];
		
		// Level 0 has no unlock entry, and the mapping below would step one before ugcLevel1.
		if (l.gameLevelIndex <= 0)
		{
			Debug.Log ("We have a bad level selected for locked: " + l.resourceName);
			return;
		}
		
		// Level N maps to the unlock N-1 steps after ugcLevel1, so level 1 uses ugcLevel1 and
		// level 14 uses ugcLevel1 + 13; the enum values must stay contiguous in that order.
		AchievementManager.Unlock unlockId = (AchievementManager.Unlock.ugcLevel1 + (l.gameLevelIndex - 1));
		AchievementManager.Achievement ach = AchievementManager.Instance.GetAchievementForUnlock(unlockId);
		
		ImageAchievement.PlayAnim((int)ach.id);
		TextAchievementName.Text = ach.title;
		TextAchievementDescription.Text = ach.text;
		
		AnimateScale.Do(
			LevelLockedDialogObject, 
			EZAnimation.ANIM_MODE.FromTo, new Vector3(0.0f, 0.0f, 0.0f), new Vector3(1.0f, 1.0f, 1.0f), 
			EZAnimation.cubicInOut, 0.5f, 0.1f, 
			null, null);
		
		// The dialog grows out of the lock button's position while scaling from zero.
		AnimatePosition.Do(
			LevelLockedDialogObject, 
			EZAnimation.ANIM_MODE.FromTo, ButtonLocked.transform.localPosition, new Vector3(-7.6f, -4.7f, -6.0f), 
			EZAnimation.cubicInOut, 0.5f, 0.0f, 
			null, null);
	}
	
	/// <summary>
	/// Animation delegate.  Runs at the end of the dialog closing.
	/// </summary>
	private void AnimationDelegateLockedDialogClosed(EZAnimation anim)
	{
		LevelLockedDialogObject.SetActive(false);	
	}
	
	/// <summary>
	/// A private class to handle the non-sequence of my loaded levels.
	/// </summary>
	private class Level
	{
		public string resourceName;
		public int gameLevelIndex;
	}
	
	/// <summary>
	/// This method loads all the level textures so we can use them
	/// in the texture transitions.
	/// </summary>
	private void LoadLevelTextures()
	{
		// load all 15
		bool isGood = true;
		int i = 0;
		string path = string.Empty;
		
		while (isGood)
		{
			if (i >= kNumLevels)
			{
				break;	
			}
			
			// The resource path is "Levels/level" plus the number, e.g. "Levels/level7".
			path = string.Format("Levels/level{0}", i);
			
			Level l = new Level();
			l.gameLevelIndex = i;
			l.resourceName = path;
			
			// banking on #0 always being unlocked
			if (i == 0)
			{
				openLevels.Add(l);
			}
			else if (AchievementManager.Instance.IsUnlockAchieved((AchievementManager.Unlock.ugcLevel1 + i - 1)))
			{
				openLevels.Add(l);
			}
			else
			{
				lockedLevels.Add(l);
			}

			i++;
		}
		
		// for the 15 level mode, add in order; open to locked
		foreach (Level lvl in openLevels)
		{
			allLevels.Add(lvl);	
		}
		
		foreach (Level lvl in lockedLevels)
		{
			allLevels.Add(lvl);
		}
	}
}
