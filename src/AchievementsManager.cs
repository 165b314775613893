/*
 * Keeps one progress record per ACHIEVEMENTS member, built once when the class is first used, each
 * with a threshold, a gold reward and a hidden flag. Callers either add to a record's current
 * value or replace it with a larger one. Every change is written through to PlayerInfo. When the
 * value reaches the threshold it is clamped to it and the main camera's CameraAdapter is asked to
 * show the achievement. Once isAchieved reports true, further updates return false and change
 * nothing.
 */
using UnityEngine;

[System.Serializable]
public class ArrayIndexes
{
	public int[] indexes;
}

public class AchievementsManager
{
	/// <summary>
	/// The achievements Array
	/// </summary>
	private Achievements[] achievementsArray;
	
	public enum ACHIEVEMENTS {
		PERFECT_1,
		PERFECT_50,
		PERFECT_ALL,
		
		LETTERS_1,
		
		MEETING,
		
		TILT,
		
		MVP_BIG_PTS_1,
		MVP_BIG_PTS_2,
		
		EAT_FRUITS,
		EAT_FRUITS_2,
		
		MANY_GOBELINS,
		SO_MANY_GOBELINS,
		
		BIG_POINTS_1,
		BIG_POINTS_2,
		
		TUESDAY_LEVEL,
		CARNAGE_MANAGER,
		CLONE_SUPER,
		ONE_SHOT,
		SUPER_TWIN,
		GOBLIN_FURY
	};
	
	/// <summary>
	/// The singleton instance.
	/// </summary>
	private static readonly AchievementsManager instance;
	
	/// <summary>
	/// Initializes the <see cref="AchievementsManager"/> class.
	/// </summary>
	static AchievementsManager()
	{
		instance = new AchievementsManager ();
	}
	
	/// <summary>
	/// Private constructor. Creates all the achievements with their
	/// threshold values and gold rewards.
	/// </summary>
	private AchievementsManager()
	{
		// The array length equals the enum member count, so every enum value cast to int is a
		// valid index. A new enum member needs its own initAchievement call, or its slot stays
		// null.
		achievementsArray = new Achievements[System.Enum.GetNames(typeof(ACHIEVEMENTS)).Length];
		
		// Initialize all of them.
		initAchievement((int) ACHIEVEMENTS.PERFECT_1, 1, 200, false);
		initAchievement((int) ACHIEVEMENTS.PERFECT_50, 10, 500, false);
		// This threshold is read from Constants when the singleton is built, not on each check.
		initAchievement((int) ACHIEVEMENTS.PERFECT_ALL, Constants.getNumberOfPlatinumLevels(), 1000, false);
		
		initAchievement((int) ACHIEVEMENTS.LETTERS_1, 1, 100, false);
		
		initAchievement((int) ACHIEVEMENTS.MEETING, 111, 100, false);
		
		initAchievement((int) ACHIEVEMENTS.TILT, 200, 100, false);
		
		initAchievement((int) ACHIEVEMENTS.MVP_BIG_PTS_1, 10000, 100, false);
		initAchievement((int) ACHIEVEMENTS.MVP_BIG_PTS_2, 18000, 200, false);
		
		initAchievement((int) ACHIEVEMENTS.EAT_FRUITS, 500, 200, false);
		initAchievement((int) ACHIEVEMENTS.EAT_FRUITS_2, 10000, 500, false);
		
		initAchievement((int) ACHIEVEMENTS.MANY_GOBELINS, 1000, 100, false);
		initAchievement((int) ACHIEVEMENTS.SO_MANY_GOBELINS, 5000, 200, false);
		
		initAchievement((int) ACHIEVEMENTS.BIG_POINTS_1, 1000000, 500, false);
		initAchievement((int) ACHIEVEMENTS.BIG_POINTS_2, 1500000, 1000, false);
		
		initAchievement((int) ACHIEVEMENTS.TUESDAY_LEVEL, 1, 100, true);
		initAchievement((int) ACHIEVEMENTS.CARNAGE_MANAGER, 35000, 200, false);
		initAchievement ((int)ACHIEVEMENTS.CLONE_SUPER, 1, 100, false);
		initAchievement ((int)ACHIEVEMENTS.ONE_SHOT, 1, 200, false);
		initAchievement ((int)ACHIEVEMENTS.SUPER_TWIN, 1, 200, false);
		initAchievement ((int)ACHIEVEMENTS.GOBLIN_FURY, 5, 200, false);
	}
	
	private void initAchievement(int pIndex, int pThresholdValue, int pGoldReward, bool pIsHidden)
	{
		// The slot index is also handed to the record, so the array position and the record's own
		// index match.
		achievementsArray[pIndex] = new Achievements(pIndex, pThresholdValue, pGoldReward, pIsHidden);
	}

	/// <summary>
	/// Gets the singleton instance.
	/// </summary>
	/// <value>The instance.</value>
	public static AchievementsManager Instance {
		get {
			return instance;
		}
	}
			
	public Achievements getAchievement(int pId)
	{
		// There is no bounds check, so an id outside the enum range throws
		// IndexOutOfRangeException.
		return achievementsArray[pId];
	}
	
	public int getGold(int pId)
	{
		return achievementsArray [pId].goldReward;
	}
	
	public bool increaseAndCheckAchievement(int pid, int pValue)
	{
		return increaseAndCheckAchievement (getAchievement (pid), pid, pValue);
	}
	
	public bool checkAndReplaceAchievement(int pid, int pValue)
	{
		return checkAndReplaceAchievement( getAchievement(pid), pid, pValue);
	}
	
	public void createAchievement(int pId)
	{
		// This needs a camera tagged MainCamera that carries a CameraAdapter component.
		Camera.main.GetComponent<CameraAdapter> ().createNewAchievement(achievementsArray[pId]);
	}
	
	public bool checkAndReplaceAchievement(Achievements pAchievement, int pIndex, int pValue)
	{
		if(pAchievement.isAchieved())
			return false;
		
		// Only a strictly larger value is kept. For example, with currentValue 300 and pValue 250,
		// the method returns false and stores nothing.
		if(pValue > pAchievement.currentValue)
		{
			pAchievement.currentValue = pValue;
			PlayerInfo.Instance.setAchievementValue(pIndex, pAchievement.currentValue);
			
			// Example with TILT (threshold 200) and pValue 230: 230 is stored first, then clamped
			// to 200 and stored again, the popup is created, and the method returns true.
			if(pAchievement.currentValue >= pAchievement.thresholdValue)
			{
				pAchievement.currentValue = pAchievement.thresholdValue;
				PlayerInfo.Instance.setAchievementValue(pIndex, pAchievement.currentValue);
				
				createAchievement(pIndex);
				return true;
			}
			return false;
		}
		return false;
	}
	
	public bool increaseAndCheckAchievement(Achievements pAchievement, int pIndex, int pValue)
	{
		if(pAchievement.isAchieved())
			return false;
		
		// Values accumulate across calls. For example, EAT_FRUITS at 450 plus 80 saves 530, and
		// the step below then clamps it to 500.
		pAchievement.currentValue += pValue;
		
		PlayerInfo.Instance.setAchievementValue(pIndex, pAchievement.currentValue);
		
		if(pAchievement.currentValue >= pAchievement.thresholdValue)
		{
			pAchievement.currentValue = pAchievement.thresholdValue;
			
			PlayerInfo.Instance.setAchievementValue(pIndex, pAchievement.currentValue);
			
			createAchievement(pIndex);
			return true;
		}
		
		return false;
	}
}
