using UnityEngine;

/// <summary>
/// The player's progress and settings, saved with PlayerPrefs so a restart keeps them.
/// </summary>
public class PlayerInfo
{
	private static readonly PlayerInfo instance;
	
	/// <summary>
	/// Hat states, saved under "hat_{id}".
	/// </summary>
	private const int HAT_LOCKED = 0;
	private const int HAT_UNLOCKED = 1;
	private const int HAT_EQUIPED = 2;
	private int numberOfHats = 100;
	
	public int currentWorld = 1;
	public int currentLevel = -1;
	public int currentTuesdayLevel = -1;
	
	static PlayerInfo()
	{
		instance = new PlayerInfo ();
	}
	
	public static PlayerInfo Instance {
		get {
			return instance;
		}
	}
	
	public bool isHatUnlocked(int pId){
		return PlayerPrefs.GetInt("hat_"+pId, HAT_LOCKED) != HAT_LOCKED;
	}
	
	public bool isHatEquiped(int pId){
		return PlayerPrefs.GetInt("hat_"+pId, HAT_LOCKED) == HAT_EQUIPED;
	}
	
	public void buyNewHat(int pId){
		PlayerPrefs.SetInt("hat_"+pId, HAT_UNLOCKED);
	}
	
	public void equipHat(int pId){
		PlayerPrefs.SetInt("hat_"+pId, HAT_EQUIPED);
	}
	
	public void unequipHat(int pId){
		PlayerPrefs.SetInt("hat_"+pId, HAT_UNLOCKED);
	}
	
	public int getHatEquipedNumber(){
		int number = 0;
		for(int i=0; i<numberOfHats; i++){
			if(isHatEquiped(i)){
				number++;
			}
		}
		return number;
	}
	
	public int getTicket(){
		return PlayerPrefs.GetInt("tickets", 0);
	}
	
	public void spendTicket(int pNumber){
		PlayerPrefs.SetInt("tickets", getTicket() - pNumber);
	}
	
	/// <summary>
	/// "default" until the leaderboard has accepted a name.
	/// </summary>
	public string getPlayerName(){
		return PlayerPrefs.GetString("playerName", "default");
	}
	
	public void setPlayerName(string pName){
		PlayerPrefs.SetString("playerName", pName);
	}
	
	public int getTotalScore(){
		return PlayerPrefs.GetInt("totalScore", 0);
	}
	
	/// <summary>
	/// A score is sent when it is higher than the last one the leaderboard received.
	/// </summary>
	public bool mustUploadScore(int pScore){
		return pScore > PlayerPrefs.GetInt("lastScoreUploaded", 0);
	}
	
	public void setLastScoreUploaded(int pScore){
		PlayerPrefs.SetInt("lastScoreUploaded", pScore);
	}
	
	public int getAchievementValue(int pIndex){
		return PlayerPrefs.GetInt("achievement_"+pIndex, 0);
	}
	
	public void setAchievementValue(int pIndex, int pValue){
		PlayerPrefs.SetInt("achievement_"+pIndex, pValue);
	}
	
	public void setCurrentLevel(int pLevel){
		currentLevel = pLevel;
	}
	
	private string levelKey(int pLevel){
		return "world"+currentWorld+"_level"+pLevel;
	}
	
	public bool getLetterForThisLevel(int pLevel){
		return PlayerPrefs.GetInt(levelKey(pLevel)+"_letter", 0) == 1;
	}
	
	public int getMedalsForThisLevel(int pLevel){
		return PlayerPrefs.GetInt(levelKey(pLevel)+"_medals", 0);
	}
	
	/// <summary>
	/// The first level is always open; each other one opens once the level before has a medal.
	/// </summary>
	public bool isLevelUnlocked(int pLevel){
		return pLevel == 1 || getMedalsForThisLevel(pLevel-1) > 0;
	}
	
	public bool hasShownRateIt(){
		return PlayerPrefs.GetInt("rateItShown", 0) == 1;
	}
	
	public void setHasShownRateItPopupUp(){
		PlayerPrefs.SetInt("rateItShown", 1);
	}
	
	public bool isMusicOn(){
		return PlayerPrefs.GetInt("musicOn", 1) == 1;
	}
	
	public void setMusicOn(bool pOn){
		PlayerPrefs.SetInt("musicOn", pOn ? 1 : 0);
	}
	
	public bool isSoundOn(){
		return PlayerPrefs.GetInt("soundOn", 1) == 1;
	}
	
	public void setSoundOn(bool pOn){
		PlayerPrefs.SetInt("soundOn", pOn ? 1 : 0);
	}
}
