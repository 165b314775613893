// The host's part, done by the Unity engine in the game: builds a screen's objects as its scene holds
// them (blank placeholder art), wires the scripts' public fields, runs the frames and feeds the
// taps and the keyboard. Start: dotnet run --project example -- SCREEN, then commands on stdin.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

public static class ScreenHost
{
	/// <summary>
	/// Holds element names only. For any i below 100, "hat_"+i sits at index i, so a hat's id is
	/// its sprite index. The other sprites the scripts ask for follow. A name that isn't listed
	/// gives index -1, which "show" leaves out.
	/// </summary>
	static exAtlas atlas = new exAtlas { elementNames = Enumerable.Range(0, 100).Select(i => "hat_" + i)
		.Concat(new[] { "hat_locked", "worn", "rank_1", "rank_2", "rank_3", "rank_4", "background", "background_light_black",
			"level", "level_locked", "letter", "medals_0", "medals_1", "medals_2", "medals_3", "gold", "button", "bold" }).ToArray() };

	/// <summary>
	/// args[0] is the screen to build. Each line read from stdin is then one command, until the
	/// input ends.
	/// </summary>
	public static void Main(string[] args)
	{
		open(args[0]);
		string line;
		while ((line = Console.ReadLine()) != null) execute(line);
	}

	// Replaces the scene with the screen's objects (HatSelection, Highscores, LevelSelection,
	// MoreGames or Options) and runs its first frame.
	public static void open(string screen)
	{
		// The old objects are destroyed at once, not at the frame's end, so no old script runs in
		// the new screen's first frame.
		foreach (GameObject old in Object.FindObjectsOfType(typeof(GameObject))) Object.DestroyImmediate(old);
		// Camera.main finds the camera by the "MainCamera" tag. At z -50, the 100-unit raycast of
		// the popups reaches colliders with z from -50 to 50.
		GameObject camera = new GameObject("Main Camera") { tag = "MainCamera" };
		camera.transform.position = new Vector3(0, 0, -50);
		camera.AddComponent<Camera>();
		// CameraAdapter.mustDisableSound mutes this source.
		camera.AddComponent<AudioSource>();
		CameraAdapter adapter = camera.AddComponent<CameraAdapter>();
		// At z 10 the background stays behind the screen's objects, which are at z 0.
		adapter.background = sprite("Background", "background", 0, 0, null).gameObject.AddComponent<Background>();
		adapter.background.transform.position = new Vector3(0, 0, 10);
		// This is a prefab, kept out of the scene. CameraAdapter copies it for each message.
		adapter.messagePopup = popup("MessagePopup");
		GameObject music = new GameObject("MusicManager");
		music.AddComponent<AudioSource>();
		music.AddComponent<MusicManager>();
		HudButtons hud = make("HUDButton", 180, 370, null).AddComponent<HudButtons>();
		hud.ticketValue = label("tickets", 0, 0, hud.transform, "");
		GameObject scene = new GameObject(screen);
		switch (screen)
		{
			case "HatSelection":
				HatSelectionScene hats = scene.AddComponent<HatSelectionScene>();
				// The hat template is a button carrying a Hat and a worn mark 30 units below it.
				// It is made a prefab, so it only ever shows through copies.
				Button hat = button("HatMenu", 0, 0, null);
				hat.gameObject.AddComponent<Hat>().equipedMark = sprite("worn", "worn", 0, -30, hat.transform);
				hats.hatPrefab = prefab(hat.GetComponent<Hat>());
				hats.buyPopup = popup("BuyPopup", "btOk", "btCancel");
				hats.pageNumber = label("pageNumber", 0, 340, null, "");
				hats.hatEquiped = label("hatEquiped", 0, 300, null, "");
				button("btPrev", -150, 340, null);
				button("btNext", 150, 340, null);
				break;
			case "Highscores":
				HighscoresScenes scores = scene.AddComponent<HighscoresScenes>();
				scores.highScoreLines = new HighScoreLine[10];
				for (int i = 0; i < 10; i++)
				{
					HighScoreLine line = scores.highScoreLines[i] = make("line" + i, 0, 250 - 45 * i, null).AddComponent<HighScoreLine>();
					line.rankValue = label("rank" + i, -180, 0, line.transform, "");
					line.nameValue = label("name" + i, -60, 0, line.transform, "");
					line.scoreValue = label("score" + i, 150, 0, line.transform, "");
					line.boldBackground = sprite("bold" + i, "bold", 0, 0, line.transform);
					// The bold background stays hidden until makeMeBold shows it.
					line.boldBackground.renderer.enabled = false;
				}
				scores.rankValue = label("rankValue", -150, 330, null, "");
				scores.totalRankValue = label("totalRankValue", 0, 330, null, "");
				scores.rankImage = sprite("rankImage", "rank_1", 150, 330, null);
				scores.leagueName = label("leagueName", 0, 300, null, "");
				scores.namePopup = popup("NamePopup");
				button("btTop10", -180, -350, null);
				button("btPrev", -60, -350, null);
				button("btMe", 60, -350, null);
				button("btNext", 180, -350, null);
				break;
			case "LevelSelection":
				Level level = button("LevelMenu", 0, 0, null).gameObject.AddComponent<Level>();
				// Replaces the "button" tag that button() gave this object.
				level.tag = "level";
				level.number = label("number", 0, 0, level.transform, "");
				level.letter = sprite("letter", "letter", -25, 25, level.transform);
				level.medals = sprite("medals", "medals_0", 0, -30, level.transform);
				LevelSelectionScene levels = scene.AddComponent<LevelSelectionScene>();
				levels.LevelPrefab = prefab(level);
				levels.rateItPopup = popup("RateItPopup", "btRateIt", "btLater");
				break;
			case "MoreGames":
				scene.AddComponent<MoreGamesScene>();
				button("btPuzzleForge", 0, 150, null);
				button("btHungryCat", 0, 0, null);
				button("btGoblinsRush", 0, -150, null);
				break;
			case "Options":
				OptionsScenes options = scene.AddComponent<OptionsScenes>();
				options.musicButton = button("btMusic", 0, 100, null);
				options.musicButton.isToggle = true;
				options.musicButton.label = label("musicLabel", 0, 0, options.musicButton.transform, "Music on");
				options.soundButton = button("btSound", 0, 0, null);
				options.soundButton.isToggle = true;
				options.soundButton.label = label("soundLabel", 0, 0, options.soundButton.transform, "Sound on");
				button("btCredits", 0, -100, null);
				options.creditPopup = popup("CreditsPopup", "btClose");
				break;
			default:
				// An unknown name throws after the old scene was cleared, with the camera, music
				// and HUD already built.
				throw new ArgumentException("unknown screen " + screen);
		}
		// The first frame runs Awake, then Start, for every new script. CameraAdapter's Awake
		// loads the languages here.
		MonoBehaviour.runFrame();
	}

	// One command: tap NAME, tap X Y (screen pixels), type TEXT, done, wait SECONDS, show,
	// achieve ID VALUE, best ID VALUE.
	public static void execute(string command)
	{
		// Splits at the first space only: "tap btPrev" gives rest "btPrev". args splits rest
		// again, for the forms with two numbers.
		string[] words = command.Split(' ', 2);
		string rest = words.Length > 1 ? words[1] : "";
		string[] args = rest.Split(' ');
		switch (words[0])
		{
			case "tap":
				GameObject target = GameObject.Find(rest);
				// The pixel form wins when there are two words and the first one parses as a
				// number. Otherwise rest is an object's name. With the camera at (0, 0), scale 1
				// and an 800-pixel height, "tap 240 400" hits world (0, 0).
				if (args.Length == 2 && float.TryParse(args[0], NumberStyles.Float, CultureInfo.InvariantCulture, out float x))
					Input.mousePosition = new Vector3(x, float.Parse(args[1], CultureInfo.InvariantCulture), 0);
				else if (target == null) { Console.WriteLine("no object named " + rest); return; }
				else Input.mousePosition = Camera.main.WorldToScreenPoint(target.transform.position);
				// The tap lasts one frame, because runFrame clears fire1Down at its end.
				Input.fire1Down = true;
				MonoBehaviour.runFrame();
				break;
			case "type":
				// A keyboard must already be open, or opened is null.
				TouchScreenKeyboard.opened.text = rest;
				MonoBehaviour.runFrame();
				break;
			case "done":
				TouchScreenKeyboard.opened.done = true;
				MonoBehaviour.runFrame();
				break;
			case "wait":
				// Runs frames of Time.deltaTime (0.02 s) until the total reaches the given
				// seconds: "wait 2" is about 100 frames, enough for a 2-second message to close.
				for (float t = 0; t < float.Parse(rest, CultureInfo.InvariantCulture); t += Time.deltaTime) MonoBehaviour.runFrame();
				break;
			case "show":
				foreach (GameObject g in Object.FindObjectsOfType(typeof(GameObject)))
				{
					exSpriteFont text = g.GetComponent<exSpriteFont>();
					exSprite image = g.GetComponent<exSprite>();
					// A sprite counts only while its renderer is on and its name was found in the
					// atlas.
					bool shown = image != null && image.renderer.enabled && image.index >= 0;
					if (text == null && g.GetComponent<Collider>() == null && !shown) continue;
					Vector3 p = Camera.main.WorldToScreenPoint(g.transform.position);
					// Prints the screen x and y, rounded, and the world z. For HatSelection,
					// btPrev at world (-150, 340) prints as (90, 740, 0): x -150 + 240, y 340 +
					// 400.
					Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0} ({1:0}, {2:0}, {3:0})", g.name, p.x, p.y, g.transform.position.z)
						+ (text != null ? " \"" + text.text + "\"" : "") + (shown ? " [" + atlas.elementNames[image.index] + "]" : ""));
				}
				break;
			case "achieve":
				Console.WriteLine(AchievementsManager.Instance.increaseAndCheckAchievement(achievement(args[0]), int.Parse(args[1])));
				break;
			case "best":
				Console.WriteLine(AchievementsManager.Instance.checkAndReplaceAchievement(achievement(args[0]), int.Parse(args[1])));
				break;
			default:
				Console.WriteLine("unknown command " + command);
				break;
		}
	}

	// An achievement by its number or its name, e.g. 3 or LETTERS_1.
	static int achievement(string id) { return (int)Enum.Parse<AchievementsManager.ACHIEVEMENTS>(id); }

	/// <summary>
	/// The parent is set before localPosition, so x and y are offsets from the parent, or world
	/// coordinates when the parent is null.
	/// </summary>
	static GameObject make(string name, float x, float y, Transform parent)
	{
		GameObject g = new GameObject(name);
		g.transform.parent = parent;
		g.transform.localPosition = new Vector3(x, y, 0);
		return g;
	}

	static exSpriteFont label(string name, float x, float y, Transform parent, string text)
	{
		exSpriteFont label = make(name, x, y, parent).AddComponent<exSpriteFont>();
		label.text = text;
		return label;
	}

	static exSprite sprite(string name, string spriteName, float x, float y, Transform parent)
	{
		GameObject g = make(name, x, y, parent);
		// The Renderer gives the scripts a renderer.enabled flag to show or hide the sprite.
		g.AddComponent<Renderer>();
		exSprite sprite = g.AddComponent<exSprite>();
		sprite.width = sprite.height = 80;
		sprite.SetSprite(atlas, atlas.GetIndexByName(spriteName), false);
		return sprite;
	}

	// A tappable 80 x 80 button tagged "button".
	static Button button(string name, float x, float y, Transform parent)
	{
		GameObject g = sprite(name, "button", x, y, parent).gameObject;
		g.tag = "button";
		// The collider matches the 80 x 80 sprite, so a tap within 40 units of the centre, on
		// either axis, hits it.
		g.AddComponent<Collider>().size = new Vector3(80, 80, 0);
		return g.AddComponent<Button>();
	}

	static PopupConfirmation popup(string name, params string[] buttons)
	{
		PopupConfirmation popup = make(name, 0, 0, null).AddComponent<PopupConfirmation>();
		popup.title = label("title", 0, 100, popup.transform, "");
		popup.description = label("description", 0, 50, popup.transform, "");
		popup.gold = sprite("gold", "gold", 0, 0, popup.transform);
		// Spreads the buttons 100 apart, centred at y -100: one button sits at x 0, two sit at -50
		// and 50.
		for (int i = 0; i < buttons.Length; i++) button(buttons[i], 100 * i - 50 * (buttons.Length - 1), -100, popup.transform);
		return prefab(popup);
	}

	static T prefab<T>(T component) where T : Component
	{
		// The engine skips any object whose root is marked this way when it runs frames, raycasts
		// or finds objects. Only copies made with Instantiate take part.
		component.gameObject.isPrefab = true;
		return component;
	}
}
