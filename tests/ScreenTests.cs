/*
 * Drives whole screens the way a player would. Game.open loads a screen on fresh preferences, and
 * Game.run sends taps, waits and typed text. The asserts then read label texts, scene objects,
 * PlayerInfo and the console log. Each highscore test starts a Leaderboard process seeded with
 * known players and kills it when its using block ends.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class HatSelectionTests
{
	/// <summary>
	/// Sorted ids of every Hat now in the scene, which shows the hats on the current page.
	/// </summary>
	static int[] hatIds() { return ((Hat[])Object.FindObjectsOfType(typeof(Hat))).Select(h => (int)h.getId()).OrderBy(id => id).ToArray(); }

	[Fact]
	public void PagesGoForwardAndBackWithinTheFourPages()
	{
		Game.open("HatSelection");
		// Prev on the first page leaves it on page 1, showing hats 0 to 24.
		Game.run("wait 2", "tap btPrev", "wait 1");
		Assert.Equal("1/4", Game.text("pageNumber"));
		Assert.Equal(Enumerable.Range(0, 25), hatIds());
		// The fourth Next tap tries to go past page 4 and stays there, on hats 75 to 99.
		Game.run("tap btNext", "wait 1", "tap btNext", "wait 1", "tap btNext", "wait 1", "tap btNext", "wait 1");
		Assert.Equal("4/4", Game.text("pageNumber"));
		Assert.Equal(Enumerable.Range(75, 25), hatIds());
		Game.run("tap btPrev", "wait 1");
		Assert.Equal("3/4", Game.text("pageNumber"));
		Assert.Equal(Enumerable.Range(50, 25), hatIds());
	}

	[Fact]
	public void OwnedHatIsPutOnAndTakenOff()
	{
		// hat_3=1 in the preferences marks hat 3 as owned before the screen opens.
		Game.open("HatSelection", "hat_3=1");
		Game.run("wait 2", "tap HatMenu3");
		Assert.Equal("1", Game.text("hatEquiped"));
		Assert.True(GameObject.Find("HatMenu3").GetComponent<Hat>().equipedMark.renderer.enabled);
		// A second tap on the equipped hat takes it off, and the counter drops back to 0.
		Game.run("tap HatMenu3");
		Assert.Equal("0", Game.text("hatEquiped"));
		Assert.False(PlayerInfo.Instance.isHatEquiped(3));
	}

	[Fact]
	public void LockedHatIsBoughtForATicketAndRefusedWithoutOne()
	{
		// One ticket buys exactly one hat.
		Game.open("HatSelection", "tickets=1");
		Game.run("wait 2", "tap HatMenu3", "tap btOk");
		Assert.True(PlayerInfo.Instance.isHatUnlocked(3));
		Assert.Equal("0", Game.text("tickets"));
		// A successful purchase closes the buy popup.
		Assert.Null(GameObject.Find("BuyPopup(Clone)"));
		// With 0 tickets left, confirming for hat 4 leaves it locked and shows the refusal text.
		Game.run("tap HatMenu4", "tap btOk");
		Assert.False(PlayerInfo.Instance.isHatUnlocked(4));
		Assert.Equal("You need more tickets", Game.text("description"));
	}
}

public class HighscoresTests
{
	[Fact]
	public void NewPlayerNamesHimselfThenSeesTheBoardAroundHim()
	{
		using (new Leaderboard("ann:500", "bob:500", "cid:400"))
		{
			Game.open("Highscores", "totalScore=450");
			// The typed name is shown as it is entered, before anything is sent.
			Game.run("type bob");
			Assert.Equal("bob", Game.text("description"));
			Game.run("done", "wait 0.1");
			// bob is already on the server, so the name is refused with a message popup.
			Assert.Equal("Username already taken", GameObject.Find("MessagePopup(Clone)").GetComponent<PopupConfirmation>().description.text);
			Game.run("type zed", "done", "wait 0.1");
			Assert.Equal("zed", PlayerInfo.Instance.getPlayerName());
			// After the name is accepted the 450 total is uploaded, so it no longer counts as
			// pending.
			Assert.False(PlayerInfo.Instance.mustUploadScore(450));
			// Tied scores share a rank: ann and bob at 500 are both 1, zed at 450 is 3 and cid at
			// 400 is 4. The last six rows stay blank.
			Assert.Equal(new[] { "1", "1", "3", "4", "", "", "", "", "", "" }, Game.texts("rank"));
			Assert.Equal(new[] { "ann", "bob", "zed", "cid" }, Game.texts("name").Take(4));
			// The player's own row, index 2, is the one drawn in bold.
			Assert.True(GameObject.Find("bold2").GetComponent<Renderer>().enabled);
			Assert.False(GameObject.Find("bold0").GetComponent<Renderer>().enabled);
			Assert.Equal("3", Game.text("rankValue"));
			Assert.Equal("4", Game.text("totalRankValue"));
			Assert.Equal("Champions league", Game.text("leagueName"));
		}
	}

	[Fact]
	public void NextOnAShortBoardStartsAtRankOne()
	{
		using (new Leaderboard("ann:500", "me:400"))
		{
			Game.open("Highscores", "playerName=me");
			// With only two players, Next starts the list at rank 1 instead of going past the end.
			Game.run("wait 0.1", "tap btNext");
			Assert.Equal(new[] { "1", "2" }, Game.texts("rank").Take(2));
		}
	}

	[Fact]
	public void WindowIsPinnedAtBothEndsOfALongBoard()
	{
		// p1 to p24 score 1001 to 1024 and me has 5, so me is rank 25, the last one.
		using (new Leaderboard(Enumerable.Range(1, 24).Select(i => "p" + i + ":" + (1000 + i)).Append("me:5").ToArray()))
		{
			Game.open("Highscores", "playerName=me");
			Game.run("wait 0.1");
			// The first view ends at the player's rank, leaving the rows after it empty.
			Assert.Equal(new[] { "21", "22", "23", "24", "25", "" }, Game.texts("rank").Take(6));
			Game.run("tap btNext");
			// Next fills all ten rows by pinning the window to the last ten ranks, 16 to 25.
			Assert.Equal(Enumerable.Range(16, 10).Select(i => i.ToString()), Game.texts("rank"));
			Game.run("tap btPrev", "tap btPrev");
			// Two Prev taps stop at the top, on ranks 1 to 10, with the highest score first.
			Assert.Equal(Enumerable.Range(1, 10).Select(i => i.ToString()), Game.texts("rank"));
			Assert.Equal("p24", Game.text("name0"));
			Assert.Equal("Gold league", Game.text("leagueName"));
		}
	}

	[Fact]
	public void FailedRequestsLeaveTheTopTenAndTheButtonsWorking()
	{
		// The server doesn't know this player, so the rank request fails: the top ten are shown.
		using (new Leaderboard("ann:500"))
		{
			// me is unknown to this server, so the rank request fails and the top ten are shown
			// instead.
			Game.open("Highscores", "playerName=me");
			Game.run("wait 0.1", "tap btMe");
			Assert.Equal("ann", Game.text("name0"));
			Assert.Equal("1", Game.text("rank0"));
		}
		// With the server gone the board never loads, and the buttons show nothing.
		Game.open("Highscores", "playerName=me");
		// No board was loaded, so every navigation tap leaves the rows empty without throwing.
		Game.run("wait 0.1", "tap btNext", "tap btMe", "tap btPrev", "tap btTop10");
		Assert.Equal("", Game.text("name0"));
	}
}

public class LevelSelectionTests
{
	[Fact]
	public void UnlockedLevelOpensItsSceneAndLockedOneDoesNothing()
	{
		// One medal on level 1 unlocks level 2 but not level 3.
		Game.open("LevelSelection", "world1_level1_medals=1");
		Game.run("wait 2", "tap Level3", "wait 0.5");
		// A tap on a locked level loads nothing, so no LoadLevel line is logged.
		Assert.DoesNotContain("LoadLevel", Game.output.ToString());
		Game.run("tap Level2", "wait 0.5");
		Assert.Contains("LoadLevel: World1Level2", Game.output.ToString());
	}

	[Fact]
	public void RateItShowsOncePastOneHundredThousandPoints()
	{
		Game.open("LevelSelection", "totalScore=100000");
		// Exactly 100000 points is not enough; the button needs more than that.
		Assert.Null(GameObject.Find("btRateIt"));
		Game.open("LevelSelection", "totalScore=100001");
		Game.run("tap btRateIt");
		Assert.Contains("OpenURL: https://play.google.com/store/apps/details?id=com.calralor.gogoblins", Game.output.ToString());
		// Once tapped, the button is removed.
		Assert.Null(GameObject.Find("btRateIt"));
		// Reopening through ScreenHost keeps the same preferences file, so the button stays hidden
		// on the next visit.
		ScreenHost.open("LevelSelection");
		Assert.Null(GameObject.Find("btRateIt"));
	}
}

public class MoreGamesTests
{
	[Fact]
	public void EachButtonLogsAndOpensItsGame()
	{
		Game.open("MoreGames");
		Game.run("tap btPuzzleForge", "tap btHungryCat", "tap btGoblinsRush", "wait 0.4");
		string output = Game.output.ToString();
		Assert.Contains("Flurry event: [More Games] Display", output);
		// Each tap logs its event and then opens its store page, on the very next line of the log.
		Assert.Contains("Flurry event: [More Games] Puzzle Forge\nOpenURL: https://play.google.com/store/apps/details?id=com.calralor.puzzleforge", output);
		Assert.Contains("Flurry event: [More Games] Hungry Cat\nOpenURL: https://play.google.com/store/apps/details?id=com.calralor.hungrycat", output);
		Assert.Contains("Flurry event: [More Games] Goblins Rush\nOpenURL: https://play.google.com/store/apps/details?id=com.partnerstudio.goblinsrush", output);
	}
}

public class OptionsTests
{
	static bool musicPlaying() { return GameObject.Find("MusicManager").GetComponent<AudioSource>().isPlaying; }

	[Fact]
	public void MusicAndSoundSwitchAndStaySwitchedOnTheNextStart()
	{
		Game.open("Options");
		Game.run("tap btMusic", "tap btSound");
		Assert.False(musicPlaying());
		// The sound switch mutes the camera's AudioSource, while the music switch stops the
		// MusicManager's AudioSource.
		Assert.True(Camera.main.GetComponent<AudioSource>().mute);
		// Reopening without Game.open keeps the saved choices, so both labels and both sources
		// start out off.
		ScreenHost.open("Options");
		Assert.Equal("Music off", Game.text("musicLabel"));
		Assert.Equal("Sound off", Game.text("soundLabel"));
		Assert.False(musicPlaying());
		Assert.True(Camera.main.GetComponent<AudioSource>().mute);
		Game.run("tap btMusic");
		Assert.Equal("Music on", Game.text("musicLabel"));
		Assert.True(musicPlaying());
	}

	[Fact]
	public void CreditsPopupOpensAndClosesByItsOwnButton()
	{
		Game.open("Options");
		Game.run("tap btCredits", "wait 0.4");
		Assert.NotNull(GameObject.Find("CreditsPopup(Clone)"));
		// After the popup is closed, taps reach the screen again: btMusic turns the music off.
		Game.run("tap btClose", "tap btMusic");
		Assert.Null(GameObject.Find("CreditsPopup(Clone)"));
		Assert.False(PlayerInfo.Instance.isMusicOn());
	}
}
