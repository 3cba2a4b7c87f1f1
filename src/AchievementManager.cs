using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The achievements: achievement k is earned by finishing a game on level index k - 1 and unlocks
/// level index k. Earned ones are kept in PlayerStats.AchievementsEarned.
/// </summary>
public class AchievementManager
{
	private const int kNumAchievements = 14;
	
	/// <summary>
	/// Level unlocks; the members must stay contiguous, ugcLevel1 + k - 1 unlocks level index k.
	/// </summary>
	public enum Unlock
	{
		ugcLevel1,
		ugcLevel2,
		ugcLevel3,
		ugcLevel4,
		ugcLevel5,
		ugcLevel6,
		ugcLevel7,
		ugcLevel8,
		ugcLevel9,
		ugcLevel10,
		ugcLevel11,
		ugcLevel12,
		ugcLevel13,
		ugcLevel14
	}
	
	/// <summary>
	/// One achievement and the unlock it gives.
	/// </summary>
	public class Achievement
	{
		public int id;
		public string title;
		public string text;
		public Unlock unlock;
	}
	
	private static AchievementManager instance = null;
	
	/// <summary>
	/// The one manager, made on first use.
	/// </summary>
	public static AchievementManager Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new AchievementManager();
			}
			return instance;
		}
	}
	
	private List<Achievement> achievements = new List<Achievement>();
	
	private AchievementManager()
	{
		for (int k = 1; k <= kNumAchievements; k++)
		{
			Achievement a = new Achievement();
			a.id = k;
			a.title = string.Format("Level {0} Complete", k);
			a.text = string.Format("Finish a game on level {0} to unlock level {1}.", k, k + 1);
			a.unlock = Unlock.ugcLevel1 + k - 1;
			achievements.Add(a);
		}
	}
	
	/// <summary>
	/// True when the achievement giving this unlock has been earned.
	/// </summary>
	public bool IsUnlockAchieved(Unlock unlock)
	{
		return (PlayerStats.AchievementsEarned & (1 << GetAchievementForUnlock(unlock).id)) != 0;
	}
	
	/// <summary>
	/// The achievement that gives this unlock.
	/// </summary>
	public Achievement GetAchievementForUnlock(Unlock unlock)
	{
		return achievements[(int)unlock];
	}
	
	/// <summary>
	/// Records the achievement earned by the game just finished on PlayerStats.GameSetupLevelIndex
	/// and adds it to the list, unless it was earned before.
	/// </summary>
	public void DetermineNewAchievements(ref List<Achievement> list)
	{
		int id = PlayerStats.GameSetupLevelIndex + 1;
		if (id > kNumAchievements || (PlayerStats.AchievementsEarned & (1 << id)) != 0)
		{
			return;
		}
		
		PlayerStats.AchievementsEarned |= 1 << id;
		list.Add(achievements[id - 1]);
	}
}
