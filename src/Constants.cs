/// <summary>
/// Game-wide numbers.
/// </summary>
public class Constants
{
	/// <summary>
	/// Each level of the grid can be won with a platinum medal.
	/// </summary>
	private static int numberOfLevels = 20;
	
	/// <summary>
	/// The last rank of each league but the last one; names come from the "leagues" string array.
	/// </summary>
	private static int[] leaguesLastRank = {10, 100, 1000};
	
	public static int getNumberOfPlatinumLevels(){
		return numberOfLevels;
	}
	
	/// <summary>
	/// League of a rank, from 1 (the best) to the number of leagues.
	/// </summary>
	public static int getLeague(int pRank){
		int league = 1;
		while(league <= leaguesLastRank.Length && pRank > leaguesLastRank[league-1]){
			league++;
		}
		return league;
	}
}
