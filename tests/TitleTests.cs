/*
 * Exercises the title screen's scripts. Each test starts from Scene.Fresh and builds the objects a
 * script reads. It drives the script with SendMessage clicks, Host frame steps and Host GUI
 * helpers, then asserts on GameManager statics, PlayerPrefs, the loaded level name and the GUI
 * text drawn. Click adds a button named after its type and sends it a mouse message. Set fills
 * public fields by reflection, and Online runs one check with the HTTP proxy on a running
 * StudioServer and one after the server is stopped. GameManager's statics outlive a destroyed
 * manager, so some tests reset them by hand to act as a new run of the game.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class TitleTests {
	static T Add<T>(GameObject go) where T : Component { return go.AddComponent<T>(); }

	/// <summary>
	/// GetField with a bare name finds only public fields, so a misspelt or private name makes it
	/// return null and SetValue throws NullReferenceException.
	/// </summary>
	static void Set(object target, string field, object value) { target.GetType().GetField(field).SetValue(target, value); }

	// A title button as the scene holds it, clicked.
	static T Click<T>(string message = "OnMouseUp") where T : MonoBehaviour {
		// The object takes the component type's name, such as Start_Button. OnMouseUp is the
		// default message, and callers pass OnMouseDown for the scripts that react to a press.
		T button = Scene.Add<T>(typeof(T).Name);
		button.SendMessage(message);
		return button;
	}

	// The game's web requests go to the studio server stand-in, then (the server stopped) to a closed port.
	static void Online(Action reachable, Action unreachable) {
		// The old proxy value is restored in the finally block even when an assertion in either
		// action throws, so no later test inherits the proxy.
		string saved = Environment.GetEnvironmentVariable("http_proxy");
		try {
			// Start(0) returns a value that becomes the port of the proxy URL, so the game's
			// requests reach the running server.
			Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + StudioServer.Start(0));
			reachable();
			// The proxy address is left as it is, so requests in the second action go to a port
			// with nothing listening.
			StudioServer.Stop();
			unreachable();
		} finally {
			// Stop is repeated here so a failure inside reachable still shuts the server down; on
			// the normal path it runs twice.
			StudioServer.Stop();
			Environment.SetEnvironmentVariable("http_proxy", saved);
		}
	}

	[Fact]
	public void Boot() {
		Scene.Fresh();
		// The prefs are written before Scene.Manager creates the manager, which is what lets it
		// load them: opt_music 3 must select Track3, and opt_fps 1 reads back as true.
		PlayerPrefs.SetInt("opt_music", 3);
		PlayerPrefs.SetFloat("opt_volume", 0.5f);
		PlayerPrefs.SetInt("opt_fps", 1);
		PlayerPrefs.SetInt("car_choice", 4);
		GameManager manager = Scene.Manager();
		AudioSource music = manager.audioclip.audio;
		Assert.Equal("_Title", Application.loadedLevelName);
		Assert.True(manager && music && GameManager.instance == manager); // kept through the load
		Assert.Same(manager.Track3, music.clip);
		Assert.True(music.isPlaying);
		Assert.Equal(0.5f, music.volume);
		Assert.True(GameManager.opt_fps);
		Assert.Equal(4, GameManager.car_choice);
		// What no pref holds keeps its default.
		Assert.Equal("crazy", GameManager.gameMode);
		Assert.True(GameManager.opt_speedo && GameManager.opt_motionblur && GameManager.opt_bumpsound && GameManager.opt_gamebonus
			&& GameManager.opt_lowspec && GameManager.opt_bonuslights && GameManager.opt_nighttimeoptimum);
		// Sound set to "Just SFX": the track stays silent.
		Scene.Fresh();
		// The pref is set after Fresh but before the manager exists, the same order as above.
		PlayerPrefs.SetInt("opt_sound", 1);
		Assert.False(Scene.Manager().audioclip.audio.isPlaying);
	}

	[Fact]
	public void OptionsScreen() {
		Scene.Fresh();
		GameManager manager = Scene.Manager();
		AudioSource music = manager.audioclip.audio;
		// Opening the options screen sets opt_gameoptions, which the other title buttons check.
		Click<options>();
		Assert.True(GameManager.opt_gameoptions);
		Click<Start_Button>(); // the menu waits while the screen is open
		Assert.Equal("_Title", Application.loadedLevelName);
		Host.ClickButton("Right_Arrow"); // sound: Music & SFX -> Sound Off
		Host.Frame();
		Assert.Equal(0, GameManager.opt_sound);
		Assert.False(music.isPlaying);
		Host.ClickButton("Left_Arrow"); // and back
		Host.Frame();
		Assert.Equal(3, GameManager.opt_sound);
		Assert.True(music.isPlaying);
		// The index 1 picks the second arrow of that name, the music row; moving left from Track 1
		// wraps round to Track 4.
		Host.ClickButton("Left_Arrow", 1); // music: Track #1 -> Track #4
		Host.Frame();
		Assert.Equal(4, GameManager.opt_music);
		Assert.Same(manager.Track4, music.clip);
		Host.ClickButton("Right_Arrow", 1); // Track #4 -> Track #1
		Host.Frame();
		Assert.Same(manager.Track1, music.clip);
		// Back to Track 4, which is the value saved and then checked after the restart below.
		Host.ClickButton("Left_Arrow", 1);
		// The slider at index 2 is the one that sets the music volume, as the 0.3 checks show.
		Host.SetSlider(2, 0.3f);
		// Each toggle flips its option from its current value: FPS off to on, low quality on to
		// off, shadows off to on.
		Host.FlipToggle("FPS Counter");
		Host.FlipToggle("Force Low Quality");
		Host.FlipToggle("Use Real Shadows");
		Host.Frame();
		Assert.Equal(0.3f, music.volume);
		Assert.True(GameManager.opt_fps && !GameManager.opt_lowspec);
		Assert.Contains("Environment Casts Shadows", Host.guiTexts); // shown once real shadows are on
		// Pausing state is set first, so the checks after Save & Close show that closing both
		// unpauses and resets the time scale to 1.
		Time.timeScale = 0;
		GameManager.pausing = true;
		Host.ClickButton("Save & Close");
		Host.Frame();
		Assert.False(GameManager.opt_gameoptions || GameManager.pausing);
		Assert.Equal(1f, Time.timeScale);
		// One more frame is needed before the button is gone from guiTexts, since the closing
		// frame still drew it.
		Host.Frame();
		Assert.DoesNotContain("Save & Close", Host.guiTexts);
		// A new run of the game: a new GameManager, the options back at their defaults, the prefs kept.
		UnityEngine.Object.DestroyImmediate(music.gameObject);
		UnityEngine.Object.DestroyImmediate(manager.gameObject);
		// The statics are put back to their defaults by hand, so the checks below can pass only if
		// the new manager reloads the saved prefs.
		GameManager.opt_volume = 1f;
		GameManager.opt_music = 1;
		GameManager.opt_fps = GameManager.opt_realshadows = false;
		GameManager.opt_lowspec = true;
		manager = Scene.Manager();
		Assert.Same(manager.Track4, manager.audioclip.audio.clip);
		Assert.Equal(0.3f, manager.audioclip.audio.volume);
		Assert.True(GameManager.opt_fps && GameManager.opt_realshadows);
		Assert.False(GameManager.opt_lowspec);
	}

	[Fact]
	public void TitleMenu() {
		Scene.Fresh();
		Scene.Manager();
		GameManager.opt_gameoptions = true; // the options screen is open: these do nothing
		Click<Instructions>();
		Click<scores>();
		Click<quitscreen>();
		Assert.Equal("_Title", Application.loadedLevelName);
		GameManager.opt_gameoptions = false;
		// These are leftovers from an earlier game. Start must reset them: scores to 0, teleports
		// to 3, nitro to 1, mode to crazy and flying to false.
		GameManager.rotScore = GameManager.bon500 = 900;
		GameManager.teleports = 0;
		GameManager.nitro = 0.1f;
		GameManager.gameMode = "1to21";
		GameManager.flying = true;
		Click<Start_Button>();
		Assert.Equal("_Level1", Application.loadedLevelName);
		Assert.Equal(0, GameManager.rotScore + GameManager.bon500);
		Assert.Equal(3, GameManager.teleports);
		Assert.Equal(1f, GameManager.nitro);
		Assert.Equal("crazy", GameManager.gameMode);
		Assert.True(GameManager.gameRunning && !GameManager.flying);
		// With opt_nighttime 1, Start loads the night version of the level instead.
		GameManager.opt_nighttime = 1;
		Click<Start_Button>();
		Assert.Equal("_Level1_Night", Application.loadedLevelName);
		// With opt_gameoptions now false, the same buttons that did nothing above load their
		// screens.
		Click<Instructions>();
		Assert.Equal("_Instructions", Application.loadedLevelName);
		Click<scores>();
		Assert.Equal("_Scores", Application.loadedLevelName);
		Click<quitscreen>();
		Assert.Equal("_Quit", Application.loadedLevelName);
		Click<BackToMenu>();
		Assert.Equal("_Title", Application.loadedLevelName);
		// QuitButtonTwo reacts to a press and quit to a release. The flag is cleared in between so
		// the second check covers quit alone.
		Click<QuitButtonTwo>("OnMouseDown");
		Assert.True(Host.quitRequested);
		Host.quitRequested = false;
		Click<quit>();
		Assert.True(Host.quitRequested);
	}

	/// <summary>
	/// The seven main title items. All of them must slide off when a sub-menu opens and come back
	/// when it closes.
	/// </summary>
	static readonly string[] s_MainItems = { "menuChallenge", "menuTimed", "menuCrazy", "menuInst", "menuAbout", "menuQuit", "menuOpt" };

	// Out on the menu item slides the main items off and the sub-items (hidden by Awake) in; In on the sub-menu's back item undoes it.
	static void Slide<TOut, TIn>(string item, params string[] subItems) where TOut : MonoBehaviour where TIn : MonoBehaviour {
		Scene.Fresh();
		// Every item starts at x 0.5. A sub-item found at -2 after the first frame therefore shows
		// that Awake moved it.
		foreach (string name in s_MainItems.Concat(subItems)) new GameObject(name).transform.localPosition = new Vector3(0.5f, 0.2f, 0f);
		// The Out script sits on the main item that opens the sub-menu. The In script sits on the
		// last sub-item, which is the back item.
		MonoBehaviour slideOut = GameObject.Find(item).AddComponent<TOut>(), slideIn = GameObject.Find(subItems.Last()).AddComponent<TIn>();
		// Each public Transform field is filled with the object of the same name, or with null
		// when no such object exists.
		foreach (MonoBehaviour script in new[] { slideOut, slideIn })
			foreach (var f in script.GetType().GetFields().Where(f => f.FieldType == typeof(Transform)))
				f.SetValue(script, GameObject.Find(f.Name)?.transform);
		Host.Frame();
		Func<string, float> x = name => GameObject.Find(name).transform.localPosition.x;
		Assert.All(subItems, name => Assert.Equal(-2f, x(name)));
		slideOut.SendMessage("OnMouseUp");
		Host.Frame();
		Assert.True(GameManager.flying);
		slideIn.SendMessage("OnMouseUp"); // one slide at a time
		// After 0.2 s the sub-items have still not moved, so the In click sent during the Out
		// slide was ignored while flying was set.
		Host.RunSeconds(0.2f);
		Assert.All(subItems, name => Assert.Equal(-2f, x(name)));
		Host.RunSeconds(2f);
		Assert.False(GameManager.flying);
		// Once the slide ends, the main items are at or past -1 and the sub-items sit exactly at
		// 0.5.
		Assert.All(s_MainItems, name => Assert.True(x(name) <= -1f));
		Assert.All(subItems, name => Assert.Equal(0.5f, x(name)));
		slideIn.SendMessage("OnMouseUp");
		Host.RunSeconds(2f);
		Assert.False(GameManager.flying);
		Assert.All(s_MainItems, name => Assert.Equal(0.5f, x(name)));
		Assert.All(subItems, name => Assert.True(x(name) <= -1f));
	}

	[Fact]
	public void SubMenus() {
		Slide<menu_Timed_Change_Out, menu_Timed_Change_In>("menuTimed", "menuTimed60", "menuTimed120", "menuTimed180", "menuTimed360", "menuTimedBack");
		Slide<menu_Challenge_Change_Out, menu_Challenge_Change_In>("menuChallenge", "menuChallenge1to50", "menuChallengeTrick", "menuChallengeBack");
	}

	// The title's car, place and time pickers, each a pair of arrows, and the six cars with their skybox cube.
	[Fact]
	public void Pickers() {
		Scene.Fresh();
		Scene.Manager();
		// The arrays have 11 entries so that index i matches the pickers' 1-based fields
		// (car1..car6, env1..env10, cube1..cube10); index 0 is never used.
		Texture2D[] pictures = Enumerable.Range(0, 11).Select(i => new Texture2D { name = "picture" + i }).ToArray();
		Texture2D[] backs = Enumerable.Range(0, 11).Select(i => new Texture2D { name = "back" + i }).ToArray();
		Material[] skies = Enumerable.Range(0, 11).Select(i => new Material((Shader)null) { name = "sky" + i }).ToArray();
		var cars = new GameObject[7];
		var cubes = new Renderer[7];
		// There are six cars, and each one has a child cube with swapCubeMap holding the ten sky
		// materials.
		for (int c = 1; c <= 6; c++) {
			cars[c] = new GameObject("car" + c, typeof(menu_carSpin));
			var cube = new GameObject("cube", typeof(MeshRenderer), typeof(swapCubeMap));
			cube.transform.parent = cars[c].transform;
			for (int i = 1; i <= 10; i++) Set(cube.GetComponent<swapCubeMap>(), "cube" + i, skies[i]);
			cubes[c] = cube.renderer;
		}
		GUITexture carPicture = Scene.Add<GUITexture>("car_pic"), envPicture = Scene.Add<GUITexture>("env_pic");
		GUITexture background = Scene.Add<GUITexture>("background"), timePicture = Scene.Add<GUITexture>("time_pic");
		Func<string, MonoBehaviour> arrow = name => {
			GameObject go = new GameObject(name, typeof(GUITexture));
			// The name prefix picks the picker type, so car_left and car_right both get
			// change_car.
			MonoBehaviour picker = name.StartsWith("car") ? Add<change_car>(go) : name.StartsWith("env") ? Add<change_env>(go) : Add<change_time>(go);
			for (int i = 1; i <= 10; i++) {
				if (picker is change_car && i <= 6) Set(picker, "car" + i, pictures[i]);
				if (picker is change_env) {
					Set(picker, "env" + i, pictures[i]);
					Set(picker, "back" + i, backs[i]);
				}
				// Both the car and env pickers need the car objects, the env picker so it can swap
				// the shown car's skybox. change_time gets none.
				if (!(picker is change_time) && i <= 6) Set(picker, "carGO" + i, cars[i]);
			}
			// change_time has just two pictures: car1 is day and car2 is night, as the checks at
			// the end show.
			if (picker is change_time) {
				Set(picker, "car1", pictures[1]);
				Set(picker, "car2", pictures[2]);
			}
			// change_env writes to env_gui. change_car and change_time both use a field named
			// car_gui, each getting its own GUITexture.
			Set(picker, picker is change_env ? "env_gui" : "car_gui", picker is change_car ? carPicture : picker is change_env ? envPicture : timePicture);
			if (picker is change_env) Set(picker, "back_gui", background);
			return picker;
		};
		MonoBehaviour carLeft = arrow("car_left"), carRight = arrow("car_right"), envLeft = arrow("env_left"), envRight = arrow("env_right");
		MonoBehaviour timeLeft = arrow("time_left"), timeRight = arrow("time_right");
		Host.Frame();
		// After the first frame only car 1 is active, the default choice when no pref is saved.
		Assert.Equal(new[] { 1 }, Enumerable.Range(1, 6).Where(c => cars[c].active));
		Assert.Same(pictures[1], carPicture.texture);
		Assert.Same(skies[1], cubes[1].material);
		Assert.Same(pictures[1], envPicture.texture);
		Assert.Same(backs[1], background.texture);
		Assert.Same(pictures[1], timePicture.texture);
		Host.RunSeconds(1f); // the shown car turns at 25 degrees a second
		// One frame adds 0.5 degrees, as the check after the car swap shows. So 25 degrees for the
		// second plus 0.5 from the first frame gives 25.5.
		Assert.Equal(25.5, GameManager.car_spin.eulerAngles.y, 0.01);
		Assert.Equal(GameManager.car_spin.eulerAngles.y, cars[1].transform.eulerAngles.y, 3);
		envLeft.SendMessage("OnMouseUp"); // 1 -> 10, the shown car's skybox too
		Assert.Equal(10, PlayerPrefs.GetInt("env_choice"));
		Assert.Same(pictures[10], envPicture.texture);
		Assert.Same(backs[10], background.texture);
		Assert.Same(skies[10], cubes[1].material);
		Assert.NotSame(skies[10], cubes[6].material); // the hidden cars are left as they were
		carLeft.SendMessage("OnMouseUp"); // 1 -> 6, and swap on it
		Assert.Equal(new[] { 6 }, Enumerable.Range(1, 6).Where(c => cars[c].active));
		Assert.Equal(6, PlayerPrefs.GetInt("car_choice"));
		Assert.Same(pictures[6], carPicture.texture);
		Assert.Same(skies[10], cubes[6].material);
		float spin = GameManager.car_spin.eulerAngles.y;
		Host.Frame(); // the new car takes up the kept angle
		// The new car is one frame's 0.5 degrees past the kept angle, while the now hidden car 1
		// stays at that angle.
		Assert.Equal(spin + 0.5f, cars[6].transform.eulerAngles.y, 3);
		Assert.Equal(spin, cars[1].transform.eulerAngles.y, 3);
		// Both right arrows wrap, 6 to 1 and 10 to 1, and car 1's cube gets sky 1 back.
		carRight.SendMessage("OnMouseUp");
		envRight.SendMessage("OnMouseUp");
		Assert.Equal(1, GameManager.car_choice);
		Assert.Equal(1, GameManager.env_choice);
		Assert.Same(skies[1], cubes[1].material);
		timeLeft.SendMessage("OnMouseUp"); // day -> night
		Assert.Equal(1, PlayerPrefs.GetInt("opt_nighttime"));
		Assert.Same(pictures[2], timePicture.texture);
		timeRight.SendMessage("OnMouseUp");
		Assert.Equal(0, GameManager.opt_nighttime);
		Assert.Same(pictures[1], timePicture.texture);
	}

	[Fact]
	public void WebLinks() {
		Scene.Fresh();
		// LoadWebsite reacts to a press and opens the studio page.
		Click<LoadWebsite>("OnMouseDown");
		Assert.Equal("http://games.studio.example/", Host.openedURL);
		// Builds a version text carrying LoadWebsiteLogin and runs two frames so its web request
		// can finish.
		Func<string, GUIText> login = shown => {
			Scene.Fresh();
			GUIText text = Scene.Add<GUIText>("version");
			text.text = shown;
			Add<LoadWebsiteLogin>(text.gameObject);
			Host.Frames(2);
			return text;
		};
		// With the server up, an empty text turns into the new-version message. With it down, a
		// shown message is cleared to empty.
		Online(() => Assert.Equal("New version available - Click here to download", login("").text),
			() => Assert.Equal("", login("New version available - Click here to download").text));
		Click<LoadWebsiteLogin>("OnMouseDown");
		Assert.Equal("http://games.studio.example/login.aspx", Host.openedURL);
	}

	[Fact]
	public void InstructionsScreen() {
		// news.txt beside the test binaries holds the text the news tab must show when the server
		// answers.
		string news = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "news.txt"));
		Action<int> open = width => {
			Scene.Fresh();
			// The two runs also use two screen widths, 1024 with the server up and 800 with it
			// down.
			Screen.width = width;
			Scene.Add<instructionsGUI>("GUI");
			Host.Frames(2);
			Host.PickTab(3);
			Host.Frame();
		};
		Online(() => {
			open(1024);
			Assert.Contains(news, Host.guiTexts);
			Assert.Contains("ALSAZO News & Support", Host.guiTexts);
			Assert.Contains("Graphics Device:\t\t" + SystemInfo.graphicsDeviceName, Host.guiTexts);
		}, () => {
			open(800);
			// Without the server the tab shows a connection error, and the heading is shorter.
			Assert.Contains("Unable to connect to the Quamelin News Server", Host.guiTexts);
			Assert.Contains("Support", Host.guiTexts);
		});
		// The screen left open by the second run still answers the Back To Menu button.
		Host.ClickButton("Back To Menu");
		Host.Frame();
		Assert.Equal("_Title", Application.loadedLevelName);
	}

	[Fact]
	public void IntroMovie() {
		Func<PlayIntroMovie> intro = () => {
			Scene.Fresh();
			GUITexture demo = Scene.Add<GUITexture>("demo");
			demo.gameObject.active = false;
			PlayIntroMovie movie = Scene.Add<PlayIntroMovie>("Movie");
			movie.guiTexture.texture = new MovieTexture();
			// The 3 s sound plus the 1 s delay put the moment the demo appears between 3 and 4 s.
			// It is still hidden at 3.5 s and shown by 4.5 s.
			movie.audio.clip = Scene.Clip(3f);
			movie.levelLoadDelay = 1f;
			movie.levelToLoad = "_Title";
			movie.demo = demo;
			Host.Frame();
			return movie;
		};
		PlayIntroMovie m = intro();
		Assert.True(((MovieTexture)m.guiTexture.texture).isPlaying && m.audio.isPlaying);
		Host.RunSeconds(3.5f); // the sound is over, the delay not yet
		Assert.False(m.demo.gameObject.active);
		Assert.DoesNotContain("Lets Go!", Host.guiTexts);
		Host.RunSeconds(1f);
		Assert.True(m.demo.gameObject.active);
		Host.ClickButton("Northwind Studio Website");
		Host.Frame();
		Assert.Equal("http://northwind-studio.example/", Host.openedURL);
		Host.ClickButton("Lets Go!");
		Host.Frame();
		Assert.Equal("_Title", Application.loadedLevelName);
		// A click skips the movie.
		m = intro();
		// Pressing mouse 0 at once stops the sound and shows the demo with its button, without
		// waiting for the delay.
		Host.Press("mouse 0");
		Host.Frame();
		Assert.True(m.demo.gameObject.active);
		Assert.False(m.audio.isPlaying);
		Assert.Contains("Lets Go!", Host.guiTexts);
	}

	[Fact]
	public void TitleEffects() {
		Scene.Fresh();
		GUIText watched = Scene.Add<GUIText>("field");
		// Blink and its GUIText share one object. useOther switches the cursor character between
		// the two forms checked below.
		Func<bool, Blink> cursor = other => {
			Blink blink = Scene.Add<Blink>("cursor");
			Add<GUIText>(blink.gameObject);
			blink.textToWatch = watched;
			blink.color1 = Color.black;
			blink.color2 = Color.white;
			blink.useOther = other;
			return blink;
		};
		Blink bar = cursor(false), i = cursor(true);
		// The red channel is 0.5 after 0.5 s, so a fade from black to white takes one second.
		Host.RunSeconds(0.5f);
		Assert.Equal(0.5, bar.guiText.material.color.r, 0.01);
		Host.RunSeconds(0.7f); // past color2, fading back
		// At 1.2 s the colour has passed white at 1.0 and faded back for 0.2 s, so red is about
		// 0.8.
		Assert.Equal(0.8, bar.guiText.material.color.r, 0.05);
		// A key press that changes the watched text freezes the colour, so 0.5 s later it is
		// unchanged.
		Host.Press("a");
		watched.text = "a";
		Host.Frame();
		Host.Release("a");
		Color stopped = bar.guiText.material.color;
		Host.RunSeconds(0.5f);
		Assert.Equal(stopped, bar.guiText.material.color);
		// flash shows red at once for the given 0.3 s, and the cursor is white again by 0.4 s.
		bar.SendMessage("flash", 0.3f);
		Assert.Equal(Color.red, bar.guiText.material.color);
		Host.RunSeconds(0.4f);
		Assert.Equal(Color.white, bar.guiText.material.color);
		// Emptying the watched text brings the cursor character back: a bar without useOther, an i
		// with it.
		watched.text = "";
		Host.Frame();
		Assert.Equal("|", bar.guiText.text);
		Assert.Equal("i", i.guiText.text);
		Host.Frames(5);
		Assert.NotEqual(Color.white, bar.guiText.material.color); // blinking again
		// ButtonStates: the hover texture.
		ButtonStates button = Scene.Add<ButtonStates>("button");
		Add<GUITexture>(button.gameObject);
		button.normal = new Texture2D();
		button.over = new Texture2D();
		button.SendMessage("OnMouseEnter");
		Assert.Same(button.over, button.guiTexture.texture);
		button.SendMessage("OnMouseExit");
		Assert.Same(button.normal, button.guiTexture.texture);
	}

	[Fact]
	public void LoginFields() {
		Scene.Fresh();
		Texture2D on = new Texture2D(), off = new Texture2D();
		GUITexture userBox = Scene.Add<GUITexture>("user_box"), passBox = Scene.Add<GUITexture>("pass_box");
		GUIText userText = Scene.Add<GUIText>("user_text"), passText = Scene.Add<GUIText>("pass_text");
		userText.text = "Click here to enter your username";
		passText.text = "Click here to enter your password";
		// SetFocus sits on the username box and is given the text to clear. SetFocusAndType sits
		// on the password text itself.
		SetFocus user = Add<SetFocus>(userBox.gameObject);
		user.who = "username";
		user.textbox = userText.transform;
		user.textbox_mine = userBox.transform;
		user.textbox_other = passBox.transform;
		user.text_box_on = on;
		user.text_box_off = off;
		SetFocusAndType pass = Add<SetFocusAndType>(passText.gameObject);
		pass.who = "password";
		pass.textbox_mine = passBox.transform;
		pass.textbox_other = userBox.transform;
		pass.text_box_on = on;
		pass.text_box_off = off;
		Host.Frame();
		// Focusing a field clears its prompt, gives Typing to that field alone and swaps the on
		// and off textures of the two boxes.
		userBox.SendMessage("OnMouseDown");
		Assert.True(Typing.CanIType("username") && !Typing.CanIType("password"));
		Assert.Equal("", userText.text);
		Assert.Equal("Click here to enter your password", passText.text);
		Assert.Same(on, userBox.texture);
		Assert.Same(off, passBox.texture);
		// Text typed into the username field. It must survive focus moving away and back.
		userText.text = "stunt";
		passText.SendMessage("OnMouseDown");
		Assert.True(Typing.CanIType("password") && !Typing.CanIType("username"));
		Assert.Equal("", passText.text);
		Assert.Same(on, passBox.texture);
		Assert.Same(off, userBox.texture);
		userBox.SendMessage("OnMouseDown"); // typed text stays
		Assert.Equal("stunt", userText.text);
	}

	[Fact]
	public void MusicAndSounds() {
		Scene.Fresh();
		PlayerPrefs.SetFloat("opt_volume", 0.6f);
		GameManager manager = Scene.Manager();
		AudioSource music = manager.audioclip.audio;
		// gameTimer.playSound, as a level's gameTimer takes it (kept disabled here: the level itself is job 11).
		GameObject level = new GameObject("gameTimer", typeof(AudioSource));
		gameTimer timer = Add<gameTimer>(level);
		// The timer stays disabled so only playSound runs, with the timer GUI and pause fields it
		// needs filled in.
		timer.enabled = false;
		timer.timer = Scene.Add<GUIText>("timer");
		timer.pause_gui = Scene.Add<GUITexture>("pause").transform;
		Host.Frame();
		// playSound lowers the music to 0.22 while the sound plays and returns it to opt_volume,
		// 0.6, after the 1 s clip.
		level.SendMessage("playSound", Scene.Clip(1f));
		Assert.True(level.audio.isPlaying);
		Assert.Equal(0.22f, music.volume);
		Host.RunSeconds(1.1f);
		Assert.Equal(0.6f, music.volume);
		GameManager.opt_volume = 0.1f; // never above the master volume
		level.SendMessage("playSound", Scene.Clip(1f));
		Assert.Equal(0.1f, music.volume);
		// can_sfx and can_music by the sound setting (Sound Off, Just SFX, Just Music, Music & SFX).
		for (int sound = 0; sound < 4; sound++) {
			GameManager.opt_sound = sound;
			Assert.Equal(sound == 1 || sound == 3, manager.can_sfx());
			Assert.Equal(sound >= 2, manager.can_music());
		}
		// With Just SFX, music_start leaves the music silent, even right after music_stop.
		GameManager.opt_sound = 1;
		manager.music_stop();
		manager.music_start();
		Assert.False(music.isPlaying);
		GameManager.opt_sound = 2;
		manager.music_start();
		Assert.True(music.isPlaying);
		// Quitting the application stops the music.
		Application.Quit();
		Assert.False(music.isPlaying);
	}
}
