/*
 * Draws an in-game help screen with immediate-mode GUI, laid out as a four-tab toolbar over a
 * scrolling panel in the right two-thirds of the screen, plus a button that returns to the title
 * scene. Start launches a coroutine that downloads news text into txtNews, and the last tab
 * displays it. Start also shortens the last tab label on screens narrower than 900 pixels. On
 * every pass, OnGUI draws the selected tab's labels and then stores that tab's content height in
 * scrollHeight. The next pass reads that height when it sizes the scroll view.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class instructionsGUI : MonoBehaviour {

	/// <summary>
	/// Assigned to GUI.skin on every OnGUI pass. It must define the custom styles "header" and
	/// "sheader", because labels look those styles up by name.
	/// </summary>
	public GUISkin mySkin;
	
	/// <summary>
	/// Persists between OnGUI passes; BeginScrollView takes the current offset and returns the
	/// updated one.
	/// </summary>
	private Vector2 scrollPosition = new Vector2();
	/// <summary>
	/// Height of the scroll view's content rect. Each tab case writes it after drawing, so a new
	/// value only takes effect on the following pass, and a tab switch briefly uses the previous
	/// tab's height.
	/// </summary>
	private int scrollHeight = Screen.height;
	
	private string txtOverview = "";
	private string txtGamemodes = "";
	private string txtSupport = "";
	/// <summary>
	/// Starts empty and is filled only when GetNews finishes, so the support tab shows no server
	/// text until then.
	/// </summary>
	private string txtNews = "";

	/// <summary>
	/// Selected tab index from 0 to 3, matching both the order of toolbarStrings and the cases of
	/// the switch in OnGUI.
	/// </summary>
	private int toolbarInt = 0;
	private string[] toolbarStrings = new string[]{"Overview","Game Modes","Game Options","ALSAZO News & Support"};
		
	/// <summary>
	/// Starts the news download, then swaps in a shorter last label for narrow screens. The width
	/// is checked once here, while OnGUI rechecks it on every pass.
	/// </summary>
	public void Start() {
		StartCoroutine(GetNews());
		
		if( Screen.width < 900) {
			toolbarStrings = new string[]{"Overview","Game Modes","Game Options","Support"};
		}
	}

	public void OnGUI() {
		GUI.skin = mySkin;
		
		// Integer division runs before the multiply: at 1024x768 the group starts at x=341 and is
		// 672 wide and 758 tall. Every rect inside uses coordinates relative to this group.
		GUI.BeginGroup(new Rect(Screen.width/3, 10, Screen.width/3*2-10,Screen.height-10));

			// Uses the same 900-pixel threshold as Start, so the 390-wide toolbar pairs with the
			// short labels and the 520-wide one with the long labels.
			if( Screen.width < 900) {
				toolbarInt = GUI.Toolbar(new Rect(0, 0, 390, 30), toolbarInt, toolbarStrings);
			} else {
				toolbarInt = GUI.Toolbar(new Rect(0, 0, 520, 30), toolbarInt, toolbarStrings);
			}
			
			// Drawn with the same rect as the scroll view and before it, so the box forms a framed
			// background behind the scrolling content.
			GUI.Box(new Rect(0, 35, Screen.width/3*2-10,Screen.height-100),string.Empty);
			// The view is Screen.height-100 tall and sits at y=35, below the 30-high toolbar; the
			// content rect is 40 pixels narrower than the view. Vertical scrolling appears only
			// when scrollHeight exceeds the view: at 768 high the view is 668, and tab 0 sets 568,
			// so that tab does not scroll.
			scrollPosition = GUI.BeginScrollView(new Rect(0, 35, Screen.width/3*2-10,Screen.height-100),scrollPosition,
				new Rect(0, 0, Screen.width/3*2-50.0f,scrollHeight));
				
				// Each case stacks its labels with GUILayout inside the scroll view, then sets
				// scrollHeight for the next pass.
				switch (toolbarInt) {	
					case 0:	
						GUILayout.BeginVertical();
							// Passing a string as the style resolves it by name against the active
							// GUI.skin.
							GUILayout.Label("Welcome to the StuntMANIA! instructions overview.",@"header");
							// The fixed width matches the content rect (the group width minus 40),
							// so the label stays within the scrolling area.
							GUILayout.Label("StuntMANIA! is a very easy game to play and a fun challenge to master. It will thoroughly entertain you with it’s many game play modes, including the new challenge modes released in version 2.1.",GUILayout.Width(Screen.width/3*2-50));
							GUILayout.Label("What’s new in version 2.1 of StuntMANIA!pro?",@"sheader");
							GUILayout.Label("StunMANIA!pro now has 10 amazing levels to explore and preform crazy stunts in. It also has 8 awesome cars to drive, each with differing driving styles due to the nature of their design.",GUILayout.Width(Screen.width/3*2-50));
							GUILayout.Label("Version 2.1 also introduces night time driving modes for all levels and cool driving obsatcles like crates and witches hats for you to drive into, push around and use to help you achieve mega stunts!",GUILayout.Width(Screen.width/3*2-50));
							GUILayout.Label("The cars in StuntMANIA are controlled with either your keyboard or a gamepad. The controls for the keyboard are visible on the left of this screen. We have tried to make this game as compatible with as many gamepads as we could get our hands on, but recommend the Logitech range of gamepads.",GUILayout.Width(Screen.width/3*2-50));
							GUILayout.Label("Please be sure to look over the Game Options settings as they offer you a large range of tweak-ability in game visuals that may make the game look better when turned on. Please keep in mind that these settings may also dramatically decrease performance of the game if your computer is not fast enough to use them.",GUILayout.Width(Screen.width/3*2-50));
						GUILayout.EndVertical();
						// The short tabs use a fixed content height 200 pixels below the screen
						// height.
						scrollHeight = Screen.height-200;
					break;					
					case 1:
						GUILayout.BeginVertical();
							GUILayout.Label("Game Play Modes",@"header");
							GUILayout.Label("Just Go Crazy",@"sheader");
							GUILayout.Label(@"You aim here is to have fun, muck around, explore each level, try new tricks and well, just go crazy! You will also earn scores in this mode that will be saved so you can try to accumulate as high a score as possible if you like.",GUILayout.Width(Screen.width/3*2-30));
							GUILayout.Label("Timed Games",@"sheader");
							GUILayout.Label(@"You aim is to accumulate as high a score as you can in your chosen time period. You final score will be calculated by adding your bonuses, tricks and hangtimes to your spinout score, and rated against the number of seconds you played for. You have a choice of 4 time periods. 60, 120, 180 and 360 seconds.",GUILayout.Width(Screen.width/3*2-30));
							GUILayout.Label("Bubble Bonus (Challenge Game)",@"sheader");
							GUILayout.Label(@"Your aim in this challenge is to drive around and collect the 21 numbered bonuses in the correct order as quick as you can. For each bonus collected in the correct order you gain 100 points, for each incorrect bonus you lose 100 points. The placement of each bonuses is random for each game, so I hope you have a good memory!",GUILayout.Width(Screen.width/3*2-30));
							GUILayout.Label("Trick Master (Challenge Game)",@"sheader");
							GUILayout.Label(@"The aim of this challenge is to become the ultimate trick master! To pass this challenge you must perform 20 superspins, 30 hangtimes, 10 awesome hangtimes and 5 insane hangtimes. Your rank is based on how quickly you can accomplish this.",GUILayout.Width(Screen.width/3*2-30));
							GUILayout.Label("How do I earn higher scores?", @"sheader");
							GUILayout.Label(@"There are two ways of earning scores in StuntMANIA!pro. Collecting bonuses is the obvious way, but you can also perform tricks by spinning your car as fast as you can and staying airborne as long as you can. Spin my car? Yes, your spinout score will accumulate faster when your car is spinning faster, so you are encouraged to slam your car into things, jump off things and experiment a lot, but most importantly, just have fun!",GUILayout.Width(Screen.width/3*2-30));
							GUILayout.Label(@"You can also now spin your car mid-air using the SHIFT + ARROW keys while your car is off the ground!",@"sheader",GUILayout.Width(Screen.width/3*2-30));
							GUILayout.Label("Bonuses",@"header");
							GUILayout.Label("NITRO",@"sheader");
							GUILayout.Label(@"Increase your speed for a limited time to gain extra lift off ramps and jumps.",GUILayout.Width(Screen.width/3*2-50));
							GUILayout.Label("MIRROR",@"sheader");
							GUILayout.Label(@"Instantly flip your cars direction 180 degrees... great for bonus pickups!",GUILayout.Width(Screen.width/3*2-50));
							GUILayout.Label("SUPERJUMP",@"sheader");
							GUILayout.Label(@"Increase your stunt cars jump height.",GUILayout.Width(Screen.width/3*2-50));
							GUILayout.Label("TELEPORT",@"sheader");
							GUILayout.Label(@"Instantly teleport to the most difficult part of each level.",GUILayout.Width(Screen.width/3*2-50));
						GUILayout.EndVertical();
						// Content height grows as the screen narrows: at 1024x768 it is
						// 768+(1400-1024)=1144, and at exactly 1400 wide it equals Screen.height.
						scrollHeight = Screen.height + (1400-Screen.width);
					break;
				case 2:
						GUILayout.BeginVertical();
							GUILayout.Label("Steering Controls",@"header");
							GUILayout.Label(@"If you find that your vehicle is not handling quite the way you like it you can change the steering sensitivity and the steering return",GUILayout.Width(Screen.width/3*2-50));
							GUILayout.Label(@"Steering Sensitivity",@"sheader");
							GUILayout.Label(@"Increasing the steering sensitivity will make your vehicle turn sharper and faster.",GUILayout.Width(Screen.width/3*2-50));
							GUILayout.Label(@"Steering Return",@"sheader");
							GUILayout.Label(@"Increasing this option will make your vehicle straighten back up faster and snappier.",GUILayout.Width(Screen.width/3*2-50));
									
							GUILayout.Label(@"Sound & Music Controls",@"header");
							GUILayout.Label(@"Under sound settings you have a choice of hearing just music, just sound, music and sound, or no sound at all. You also have a choice of 4 different music tracks.",GUILayout.Width(Screen.width/3*2-50));
							GUILayout.Label(@"Sound Settings",@"sheader");
							GUILayout.Label(@"Allows you to change between hearing just music, just sound, music and sound or no sound at all.",GUILayout.Width(Screen.width/3*2-50));
							GUILayout.Label(@"Music Selection",@"sheader");
							GUILayout.Label(@"Gives you a choice of 4 different music tracks.",GUILayout.Width(Screen.width/3*2-50));
							GUILayout.Label(@"Master Volume",@"sheader");
							GUILayout.Label(@"Change the volume of sound in game.",GUILayout.Width(Screen.width/3*2-50));
							
							GUILayout.Label(@"Additional Sound Options",@"header");
							GUILayout.Label(@"Turn Off Car Bump Sound",@"sheader");
							GUILayout.Label(@"This will stop the bouncing sound you hear when the car goes over a bump or crashes into something.",GUILayout.Width(Screen.width/3*2-50));
							
							GUILayout.Label(@"Game Display Options",@"header");
							GUILayout.Label(@"Rear View Mirror",@"sheader");
							GUILayout.Label(@"Turning this option on will display a little window which will allow you to see behind you.",GUILayout.Width(Screen.width/3*2-50));
							GUILayout.Label(@"Speedometer",@"sheader");
							GUILayout.Label(@"Turning this option on will bring up a gauge telling you how fast you are going.",GUILayout.Width(Screen.width/3*2-50));
							GUILayout.Label(@"FPS Counter",@"sheader");
							GUILayout.Label("This will show you how many frames per second your graphics card is achieving. If it falls below 40 frames per second try turning OFF some of these options:\nReal Shadows, Camera Motionblur, Camera Glow, Rear View Mirror.",GUILayout.Width(Screen.width/3*2-50));
							GUILayout.Label(@"Include Bonuses",@"sheader");
							GUILayout.Label(@"Includes 100, 500 and 5000 point bonuses in levels for you to collect to increase your score.",GUILayout.Width(Screen.width/3*2-50));
							GUILayout.Label(@"Include Powerups",@"sheader");
							GUILayout.Label(@"Includes nitro, mirror, superjump and teleport powerups in levels to help you achieve mega stunts.",GUILayout.Width(Screen.width/3*2-50));
							GUILayout.Label(@"Include Driving Obstacles",@"sheader");
							GUILayout.Label(@"Includes obstacles like crates and witches hats in levels that you can drive into and push around.",GUILayout.Width(Screen.width/3*2-50));
							
							GUILayout.Label(@"Saving Options",@"header");
							GUILayout.Label(@"Save Scores on ALSAZO Server",@"sheader");
							GUILayout.Label(@"Turning this option on will save your scores to Quamelin’s global server, allowing you to compare your rank to other players around the world. You must have an active internet connection at the time of saving for this option to work. If this option is off, your scoreswill not be saved.",GUILayout.Width(Screen.width/3*2-50));
							
							GUILayout.Label(@"Game Visual Quality",@"header");
							GUILayout.Label(@"Use Real Shadows",@"sheader");
							GUILayout.Label(@"Calculates real-time shadows, this option can cause the game to perform slower.",GUILayout.Width(Screen.width/3*2-50));
							GUILayout.Label(@"Camera Motionblur",@"sheader");
							GUILayout.Label(@"This option adds a nice motionblur effect, turning this option on may cause the game to perform slower.",GUILayout.Width(Screen.width/3*2-50));
							GUILayout.Label(@"Camera Glow",@"sheader");
							GUILayout.Label(@"Turning this option on gives a nice glow effect, this option may also cause the game to perform slower.",GUILayout.Width(Screen.width/3*2-50));
							GUILayout.Label(@"Optimum Night Time Visuals",@"sheader");
							GUILayout.Label(@"Turning this option on will override your other visual settings to give you optimal visuals and game-play for night mode.",GUILayout.Width(Screen.width/3*2-50));
							GUILayout.Label(@"Low Quality Lights",@"sheader");
							GUILayout.Label(@"Will lower the visual quality of the lights in each level, but will improve speed performance in game.",GUILayout.Width(Screen.width/3*2-50));
							GUILayout.Label(@"Force Low Quality",@"sheader");
							GUILayout.Label(@"This option is useful for older hardware, it lowers the visual quality in game but will improve speed performance in game.",GUILayout.Width(Screen.width/3*2-50));
						GUILayout.EndVertical();
						// Uses the same width-dependent height formula as the Game Modes tab.
						scrollHeight = Screen.height + (1400-Screen.width);
					break;
				case 3:
						GUILayout.BeginVertical();
							GUILayout.Label(@"System Details",@"header");
							// SystemInfo is read on every pass, so these lines show the device's
							// live values.
							GUILayout.Label("Graphics Vendor:\t"+SystemInfo.graphicsDeviceVendor,@"sheader",GUILayout.Width(Screen.width/3*2-50));
							GUILayout.Label("Graphics Device:\t\t"+SystemInfo.graphicsDeviceName,@"sheader",GUILayout.Width(Screen.width/3*2-50));
							GUILayout.Label("Graphics Version:\t"+SystemInfo.graphicsDeviceVersion,@"sheader",GUILayout.Width(Screen.width/3*2-50));
							// graphicsMemorySize is reported in megabytes, hence the "mb" suffix.
							GUILayout.Label("Graphics Memory:\t"+SystemInfo.graphicsMemorySize+"mb",@"sheader",GUILayout.Width(Screen.width/3*2-50));
						
							GUILayout.Label("\nQuamelin Games Support Server",@"header");
							// Shows an empty label until GetNews completes, then either the
							// server's text or the connection-failure message.
							GUILayout.Label(txtNews,GUILayout.Width(Screen.width/3*2-50));
						GUILayout.EndVertical();
						scrollHeight = Screen.height-200;
					break;
				}
								
				
			// Closes the scroll view and then the group, in the reverse order of their Begin
			// calls.
			GUI.EndScrollView();
		
		GUI.EndGroup();
		
		
		// Placed outside the group, so it uses screen coordinates: at 1024x768 the button sits at
		// x=912, y=723. Clicking it loads the scene named "_Title".
		if(GUI.Button(new Rect(Screen.width-112, Screen.height-45, 100, 30), "Back To Menu")) Application.LoadLevel("_Title");
	}
	
	/// <summary>
	/// Yielding the WWW object makes Unity resume this coroutine only after the request finishes.
	/// </summary>
	public IEnumerator GetNews() {
		var www = new WWW("http://games.example/stuntmania/get_news.asp");
		yield return www;
		// A non-null error means the request failed; otherwise the response body is stored as
		// text.
		if(www.error!=null) txtNews = "Unable to connect to the Quamelin News Server";
		else txtNews = www.data.ToString();	
	}
}
