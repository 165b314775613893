/// <summary>
/// One achievement: its target, its reward and the progress saved in PlayerInfo.
/// </summary>
public class Achievements
{
	public int index;
	public int currentValue;
	public int thresholdValue;
	public int goldReward;
	public bool isHidden;
	
	public Achievements(int pIndex, int pThresholdValue, int pGoldReward, bool pIsHidden)
	{
		index = pIndex;
		thresholdValue = pThresholdValue;
		goldReward = pGoldReward;
		isHidden = pIsHidden;
		currentValue = PlayerInfo.Instance.getAchievementValue(pIndex);
	}
	
	public bool isAchieved(){
		return currentValue >= thresholdValue;
	}
}
