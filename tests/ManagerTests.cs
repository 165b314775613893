/*
 * Checks the achievement, language, player-data and league helpers inside the running game. Each
 * test opens a screen with Game.open on a fresh temporary preferences file, so nothing saved leaks
 * between tests. It then drives commands or calls the singletons directly and asserts on stored
 * values, label texts, popups in the scene and the captured console output.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class AchievementsManagerTests
{
	/// <summary>
	/// Counts the live confirmation popups; the achievement tests use this to see a completion
	/// notice.
	/// </summary>
	static int notices() { return Object.FindObjectsOfType(typeof(PopupConfirmation)).Length; }

	[Fact]
	public void IncreaseAddsUpClampsAndNotifiesOnce()
	{
		Game.open("MoreGames");
		Game.run("achieve TILT 150");
		// 150 is still under the TILT target, so no notice is counted yet.
		Assert.Equal(0, notices());
		Game.run("achieve TILT 100");
		Assert.Equal("Tilt", Game.text("description"));
		// 150 + 100 = 250 is clamped to the target of 200, and reaching it is what brought up the
		// notice showing "Tilt".
		Assert.Equal(200, PlayerInfo.Instance.getAchievementValue((int)AchievementsManager.ACHIEVEMENTS.TILT));
		Game.run("wait 3", "achieve TILT 5");
		// After three seconds the notice is gone, and adding to a completed achievement raises no
		// new one.
		Assert.Equal(0, notices());
		// From the first "False" on, the log holds a single "True" for the one call that completed
		// the achievement.
		Assert.Equal("False\nTrue\nFalse\n", Game.output.ToString().Substring(Game.output.ToString().IndexOf("False")));
	}

	[Fact]
	public void BestKeepsTheHighestValueAndClampsToTheTarget()
	{
		int id = (int)AchievementsManager.ACHIEVEMENTS.MVP_BIG_PTS_2;
		Game.open("MoreGames");
		Game.run("best MVP_BIG_PTS_2 5000", "best MVP_BIG_PTS_2 4000");
		// 4000 is lower than the kept 5000, so it is ignored.
		Assert.Equal(5000, PlayerInfo.Instance.getAchievementValue(id));
		Game.run("best MVP_BIG_PTS_2 20000");
		// 20000 passes the target and is stored as 18000, with exactly one notice.
		Assert.Equal(18000, PlayerInfo.Instance.getAchievementValue(id));
		Assert.Equal(1, notices());
		Game.run("best MVP_BIG_PTS_2 30000");
		// A fourth call of 30000 adds only another "False", so completion is reported once.
		Assert.Equal("False\nFalse\nTrue\nFalse\n", Game.output.ToString().Substring(Game.output.ToString().IndexOf("False")));
	}
}

public class LanguageManagerTests
{
	[Fact]
	public void SystemLanguageLoadsOverEnglish()
	{
		string french = Path.Combine(AppContext.BaseDirectory, "Resources", "Languages", "French.xml");
		// The French file holds only music_off, so any other key must come from English.
		File.WriteAllText(french, "<resources><string name=\"music_off\">Musique coupée</string></resources>");
		Application.systemLanguage = SystemLanguage.French;
		try
		{
			// With musicOn=0 the label shows the off text, which is the one key the French file
			// holds.
			Game.open("Options", "musicOn=0");
			Assert.Equal("Musique coupée", Game.text("musicLabel"));
			Assert.Equal("Sound on", LanguageManager.Instance.getString("sound_on"));
		}
		finally
		{
			// The file and language are restored even if an assert fails, because every test
			// shares the resources folder and the engine.
			File.Delete(french);
			Application.systemLanguage = SystemLanguage.English;
		}
	}

	[Fact]
	public void MissingKeyArrayOrIndexFallsBack()
	{
		Game.open("MoreGames");
		// An unknown key comes back as itself, and an unknown array comes back as its own name
		// with a length of 0.
		Assert.Equal("no_such_key", LanguageManager.Instance.getString("no_such_key"));
		Assert.Equal("no_such_array", LanguageManager.Instance.getStringArray("no_such_array", 0));
		Assert.Equal(0, LanguageManager.Instance.getArrayLength("no_such_array"));
		Assert.Equal("Bronze league", LanguageManager.Instance.getStringArray("leagues", 3));
		// Index 4 is past the end of leagues and returns a fixed message instead of throwing.
		Assert.Equal("Key Not Found", LanguageManager.Instance.getStringArray("leagues", 4));
	}
}

public class PlayerInfoTests
{
	[Fact]
	public void SavedValuesSurviveARestart()
	{
		Game.open("MoreGames");
		PlayerInfo player = PlayerInfo.Instance;
		Assert.Equal("default", player.getPlayerName());
		player.setPlayerName("zed");
		player.buyNewHat(7);
		player.equipHat(7);
		player.setSoundOn(false);
		player.setLastScoreUploaded(450);
		string restarted = Path.GetTempFileName();
		// The reads below happen after PLAYER_PREFS is switched to a copy of the file written so
		// far.
		File.Copy(Environment.GetEnvironmentVariable("PLAYER_PREFS"), restarted, true);
		Environment.SetEnvironmentVariable("PLAYER_PREFS", restarted);
		Assert.Equal("zed", player.getPlayerName());
		// Only hat 7 is equipped, so the count is 1, and music was never set, so it stays on.
		Assert.Equal(1, player.getHatEquipedNumber());
		Assert.False(player.isSoundOn());
		Assert.True(player.isMusicOn());
		// An upload is needed only above the last uploaded score: 450 is not, 451 is.
		Assert.False(player.mustUploadScore(450));
		Assert.True(player.mustUploadScore(451));
	}
}

public class ConstantsTests
{
	[Fact]
	public void LeaguesGoFromOneToTheLastNamedLeague()
	{
		Game.open("MoreGames");
		// Scores 1 to 10 fall in league 1, and 11 starts league 2.
		Assert.Equal(1, Constants.getLeague(1));
		Assert.Equal(1, Constants.getLeague(10));
		Assert.Equal(2, Constants.getLeague(11));
		Assert.Equal(3, Constants.getLeague(1000));
		// Even the largest int maps to no league past the last entry of the leagues array.
		Assert.Equal(LanguageManager.Instance.getArrayLength("leagues"), Constants.getLeague(int.MaxValue));
	}
}
