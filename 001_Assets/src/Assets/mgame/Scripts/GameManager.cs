/*
 * Holds the game's shared state in static fields and runs as a persistent object that loads saved
 * options from PlayerPrefs, plays the background music and draws the options screen. Awake sets
 * the static instance, keeps this object and its music Transform alive across level loads, and
 * reads each stored option. Start then applies the volume, selects the music track and loads the
 * "_Title" level. OnGUI draws the options panel whenever opt_gameoptions is true and writes the
 * edited values back to PlayerPrefs on "Save & Close", while sound and music choices are saved as
 * soon as they change. The light and shadow scripts read the opt_ fields once in their Start, so a
 * change made on the options screen reaches them only when they start again.
 */
using UnityEngine;

[System.Serializable]
public class GameManager : MonoBehaviour {
  public static bool MELVOTIX = true;

#region globals
  public static string version = "2.0";
  public static bool pausing = false;
  public static int highscore = 0;
  public static int rotScore = 0;
  public static int bonScore = 0;
  public static int bubbleScore = 0;
  public static int bubbleCount = 0;
  public static float genScore = 0;
  public static bool colliding = false;
  public static bool jumping = false;
  public static bool resetting = false;
  public static bool mirroring = false;
  public static bool teleporting = false;
  public static bool teleportingCam = false;  
  public static string gameMode = "crazy";
  public static float gameTime = 60;
  public static float gameTimer = 0;
  public static float countdowntogo = 3;
  public static bool isAdvertising = true;
  public static bool gameRunning = false;
  public static float speedoRPM = 0;
  public static int camcolliding = 0;
  
  public static float opt_sensitivity = 2.5f;
  public static float opt_gravity = 4f;
  public static bool  opt_fps = false;
  public static bool  opt_saving = true;
  /// <summary>
  /// Selected music track, from 1 to 4; the options arrows wrap within that range and
  /// music_track_change maps each value to Track1 through Track4.
  /// </summary>
  public static int   opt_music = 1;
  /// <summary>
  /// Sound mode: 0 is off, 1 is effects only, 2 is music only and 3 is music and effects; can_sfx
  /// and can_music decode it.
  /// </summary>
  public static int   opt_sound = 3;
  /// <summary>
  /// Master volume from 0 to 1; music_volume never sets the music louder than this.
  /// </summary>
  public static float opt_volume = 1;
  public static bool  opt_mirror = false;
  public static bool  opt_speedo = true;
  public static bool  opt_realshadows = false;
  public static bool  opt_environmentshadows = false;
  public static bool  opt_motionblur = true;
  public static bool  opt_bloom = false;
  public static bool  opt_gameadd = true;
  public static bool  opt_bumpsound = true;
  public static bool  opt_gamebonus = true;
  public static bool  opt_gamepowerups = true;
  public static bool  opt_forcelights = false;
  public static bool  opt_lowspec = true;
  public static bool  opt_bonuslights = true;
  public static bool  opt_nighttimeoptimum = true;
  /// <summary>
  /// Read from PlayerPrefs in Awake; when it is non-zero and opt_nighttimeoptimum is on,
  /// carShadowController turns car shadows off.
  /// </summary>
  public static int   opt_nighttime = 0;
  
  public static bool  opt_caroptions = false;
  public static bool  opt_gameoptions = false;
  
  public static float turnSense = 3;
  public static float turnRestore = 3;
  
  public static float nitro = 1;
  public static float nitroTime = 50;
  public static bool nitroEnabled = false;
  public static bool mirrorEnabled = false;
  public static bool superjumpEnabled = false;
  public static bool teleportEnabled = false;
  public static bool gravityEnabled = false;
  
  public static int teleports = 3;
  public static int wheelsoff = 0;
  public static int hangTime = 0;
  public static int hangTimeA = 0;
  public static int hangTimeI = 0;
  
  public static int filterHS = 1;
  public static int filterGS = 1;
  public static int filterC = 1;
  public static int filterL = 1;
  public static int filterNumber = 0;

  public static int car_choice=1;
  public static int env_choice=1;
  public static Quaternion car_spin = Quaternion.identity;

  public static int bon100 = 0;
  public static int bon500 = 0;
  public static int bon5000 = 0;
  public static int superSpin = 0;

  public static string last_trig = "";
  public static bool  can_start = false;

  public static bool flying = false;

  public GUISkin mySkin;
  /// <summary>
  /// Set in Awake to the most recently awakened GameManager; setSound routes its music calls
  /// through it.
  /// </summary>
  public static GameManager instance;
  /// <summary>
  /// Transform whose audio component plays the background music; Awake keeps it alive across level
  /// loads so the music continues between scenes.
  /// </summary>
  public Transform audioclip;

  /// <summary>
  /// Clips for music choices 1 to 4, picked by music_track_change.
  /// </summary>
  public AudioClip Track1;
  public AudioClip Track2;
  public AudioClip Track3;
  public AudioClip Track4;

#endregion


  /// <summary>
  /// Runs before Start, so the options are in place when Start applies the volume and the music
  /// track. Booleans are stored as 0/1 ints: keys read with a default of 1 come out true when never
  /// saved, and the rest come out false.
  /// </summary>
  public void Awake() {
    instance = this;
    DontDestroyOnLoad(this);
    DontDestroyOnLoad(audioclip);

    // Keys read with a default keep the field's current value when nothing is saved; filterHS and
    // filterGS have no default, so they read as 0 when absent even though the fields start at 1.
    gameMode = PlayerPrefs.GetString("gameMode",gameMode);
    filterHS = PlayerPrefs.GetInt("filterHS");
    filterGS = PlayerPrefs.GetInt("filterGS");
    filterC = PlayerPrefs.GetInt("filterC",0);
    filterL = PlayerPrefs.GetInt("filterL",0);
    car_choice = PlayerPrefs.GetInt("car_choice",car_choice);
    env_choice = PlayerPrefs.GetInt("env_choice",env_choice);

    // Options
    opt_sensitivity = PlayerPrefs.GetFloat("opt_sensitivity",opt_sensitivity);
    opt_gravity = PlayerPrefs.GetFloat("opt_gravity",opt_gravity);
    if (PlayerPrefs.GetInt("opt_fps") == 0) opt_fps = false; else opt_fps = true;
    // opt_saving, opt_gameadd and opt_gamepowerups are set to false on every launch instead of
    // being read; the options screen shows powerups and server saving only as "(pro only)" labels
    // with no toggle.
    opt_saving = false;
    opt_sound = PlayerPrefs.GetInt("opt_sound",opt_sound);
    opt_volume = PlayerPrefs.GetFloat("opt_volume",opt_volume);
    opt_music  = PlayerPrefs.GetInt("opt_music", opt_music);
    if (PlayerPrefs.GetInt("opt_bumpsound",1) == 0) opt_bumpsound = false; else opt_bumpsound = true;
    if (PlayerPrefs.GetInt("opt_mirror") == 0) opt_mirror = false; else opt_mirror = true;
    if (PlayerPrefs.GetInt("opt_speedo",1) == 0) opt_speedo = false; else opt_speedo = true;
    if (PlayerPrefs.GetInt("opt_bloom") == 0) opt_bloom = false; else opt_bloom = true;
    opt_gameadd = false;
    if (PlayerPrefs.GetInt("opt_gamebonus",1) == 0) opt_gamebonus = false; else opt_gamebonus = true;
    opt_gamepowerups = false;
    if (PlayerPrefs.GetInt("opt_forcelights") == 0) opt_forcelights = false; else opt_forcelights = true;
    if (PlayerPrefs.GetInt("opt_lowspec",1) == 0) opt_lowspec = false; else opt_lowspec = true;
    if (PlayerPrefs.GetInt("opt_bonuslights",1) == 0) opt_bonuslights = false; else opt_bonuslights = true;
    if (PlayerPrefs.GetInt("opt_motionblur",1) == 0) opt_motionblur = false; else opt_motionblur = true;
    if (PlayerPrefs.GetInt("opt_realshadows") == 0) opt_realshadows = false; else opt_realshadows = true;
    if (PlayerPrefs.GetInt("opt_environmentshadows") == 0) opt_environmentshadows = false; else opt_environmentshadows = true;
    opt_nighttime = PlayerPrefs.GetInt("opt_nighttime",opt_nighttime);
    if (PlayerPrefs.GetInt("opt_nighttimeoptimum",1) == 0) opt_nighttimeoptimum = false; else opt_nighttimeoptimum = true;

}

  /// <summary>
  /// Applies the loaded volume, assigns the selected track and starts it if the sound mode allows
  /// music, then loads the title level; the music keeps playing there because Awake marked its
  /// object to survive loads.
  /// </summary>
  public void Start() {
    audioclip.audio.volume = opt_volume;
    music_track_change();
    Application.LoadLevel("_Title");
  }

#region Options GUI
  /// <summary>
  /// Draws the options screen only while opt_gameoptions is true. The layout is written for a fixed
  /// 800x600 area: smaller screens get a scale matrix and larger ones a centred 800x600 group.
  /// </summary>
  public void OnGUI()
  {
    if (opt_gameoptions) {
      GUI.skin = mySkin;
      GUI.Box(new Rect(0,0,Screen.width,Screen.height),"","opt_background");
#region variables
      int scrW = 800;
      int scrH = 600;
      float scaleW = 1.0f;
      float scaleH = 1.0f;
      // All hard-coded for 800x600 now, don't use the screen
      // width or height for anything!
      if (Screen.width<800 || Screen.height<600) {
        if (Screen.width<800) {
          scrW=640;
          scaleW = (640/800f);
        }
        if (Screen.height<600) {
          scrH=480;
          scaleH = (480/600f);
        }
        // Apply a scaling matrix
        Vector3 pivot = new Vector3(0,0,0);
        Quaternion rot = Quaternion.Euler(0,0,0);
        Vector3 scale = new Vector3(scaleW,scaleH,1);
        Matrix4x4 mat = Matrix4x4.TRS(pivot,rot,scale);
        GUI.matrix = mat;
      }
      // Centres the 800x600 area, so on a 1024x768 screen the group starts at (112, 84). The
      // matching EndGroup below uses the same test, which keeps Begin and End paired.
      if (Screen.width>799 && Screen.height>599)
        GUI.BeginGroup(new Rect(Screen.width/2 - 400, Screen.height/2 - 300,800,600));
#endregion variables


#region options_vertical
      // The main panel is 800x560, leaving the bottom strip for the Save & Close button at y =
      // 570.
      GUILayout.BeginVertical("Box",GUILayout.Width(800),GUILayout.Height(560));

      GUILayout.Label("StuntMANIA Game Options","labeloptions");

      GUILayout.BeginHorizontal();
#region controls_options_column
      // First of three 255-pixel columns, holding steering and then music and sound.
      GUILayout.BeginVertical(GUILayout.Width(255));
      GUILayout.BeginVertical("Box");
      GUILayout.Label("Steering Controls","labeloptions");
      GUILayout.BeginVertical("Box");
      GUILayout.Label("Steering Sensitivity","labelC");
      GUILayout.BeginHorizontal();
      GUILayout.Label("Low");
      // Slider range is 0.2 to 6; the value is persisted only when Save & Close is pressed.
      opt_sensitivity = GUILayout.HorizontalSlider(opt_sensitivity,0.2f,6f,GUILayout.Width(120));
      GUILayout.Label("High","labelR");
      GUILayout.EndHorizontal();
      GUILayout.EndVertical();
      GUILayout.BeginVertical("Box");
      GUILayout.Label("Steering Return","labelC");
      GUILayout.BeginHorizontal();
      GUILayout.Label("Slow");
      opt_gravity = GUILayout.HorizontalSlider(opt_gravity,0.1f,8f,GUILayout.Width(110));
      GUILayout.Label("Fast","labelR");
      GUILayout.EndHorizontal();
      GUILayout.EndVertical();
      GUILayout.EndVertical();

      GUILayout.BeginVertical("Box");
      GUILayout.Label("Music & Sound Controls","labeloptions");
      GUILayout.BeginVertical("Box");
      GUILayout.Label("Sound Settings","labelC");
      GUILayout.BeginHorizontal();
      // The left arrow steps the sound mode down, wrapping from 0 to 3; unlike most options it is
      // saved at once, and setSound starts or stops the music right away.
      if (GUILayout.Button (" ","Left_Arrow",GUILayout.Width(12),GUILayout.Height(20)))
      {
        opt_sound--;
        if (opt_sound<0) opt_sound=3;
        PlayerPrefs.SetInt("opt_sound",opt_sound);
        setSound();
      }
      switch (opt_sound) {
        case 0:
          GUILayout.Label("Sound Off","labelC"); break;
        case 1:
          GUILayout.Label("Just SFX","labelC"); break;
        case 2:
          GUILayout.Label("Just Music","labelC"); break;
        case 3:
          GUILayout.Label("Music & SFX","labelC"); break;
      }
      if (GUILayout.Button (" ","Right_Arrow",GUILayout.Width(12),GUILayout.Height(20)))
      {
        opt_sound++;
        if (opt_sound>3) opt_sound=0;
        PlayerPrefs.SetInt("opt_sound",opt_sound);
        setSound();
      }
      GUILayout.EndHorizontal();
      GUILayout.EndVertical();
      GUILayout.BeginVertical("Box");
      GUILayout.Label("Music Selection","labelC");
      GUILayout.BeginHorizontal();
      // The track choice wraps from 1 to 4 in both directions and is saved at once;
      // music_track_change swaps the clip and starts playback if music is allowed.
      if (GUILayout.Button (" ","Left_Arrow",GUILayout.Width(12),GUILayout.Height(20)))
      {
        opt_music--;
        if (opt_music<1) opt_music=4;
        PlayerPrefs.SetInt("opt_music",opt_music);
        music_track_change();
      }
      switch (opt_music) {
        case 1:
          GUILayout.Label("Track #1","labelC"); break;
        case 2:
          GUILayout.Label("Track #2","labelC"); break;
        case 3:
          GUILayout.Label("Track #3","labelC"); break;
        case 4:
          GUILayout.Label("Track #4","labelC"); break;
      }
      if (GUILayout.Button (" ","Right_Arrow",GUILayout.Width(12),GUILayout.Height(20)))
      {
        opt_music++;
        if (opt_music>4) opt_music=1;
        PlayerPrefs.SetInt("opt_music",opt_music);
        music_track_change();
      }
      GUILayout.EndHorizontal();
      GUILayout.EndVertical();
      GUILayout.BeginVertical("Box");
      GUILayout.Label("Master Volume","labelC");
      GUILayout.BeginHorizontal();
      GUILayout.Label("Low");
      opt_volume = GUILayout.HorizontalSlider(opt_volume,0f,1f,GUILayout.Width(120));
      // Applied to the music source on every GUI pass so the slider is heard while dragging; the
      // stored value changes only on Save & Close.
      audioclip.audio.volume = opt_volume;
      GUILayout.Label("High","labelR");
      GUILayout.EndHorizontal();
      GUILayout.EndVertical();
      GUILayout.BeginVertical("Box");
      GUILayout.BeginHorizontal();
      opt_bumpsound = GUILayout.Toggle(opt_bumpsound,"Turn Off Car Bump Sound");
      GUILayout.EndHorizontal();
      GUILayout.EndVertical();
      GUILayout.EndVertical();
      GUILayout.EndVertical();
#endregion controls_options_column
      GUILayout.BeginVertical(GUILayout.Width(255));
#region disp_column_one
      GUILayout.BeginVertical("Box");
      GUILayout.Label("Game Display Options","labeloptions");

      GUILayout.BeginVertical("box");
      GUILayout.Label("Car Options","labelC");
      opt_mirror = GUILayout.Toggle(opt_mirror,"Rear View Mirror");
      opt_speedo = GUILayout.Toggle(opt_speedo,"Speedometer");
      GUILayout.EndVertical();

      GUILayout.BeginVertical("box");
      GUILayout.Label("Frames Per Second Counter","labelC");
      opt_fps = GUILayout.Toggle(opt_fps,"FPS Counter");
      GUILayout.EndVertical();

      GUILayout.BeginVertical("box");
      GUILayout.Label("Turn on lights in Bonuses","labelC");
      opt_bonuslights = GUILayout.Toggle(opt_bonuslights,"Bonus Lights");
      GUILayout.EndVertical();

      GUILayout.BeginVertical("box");
      GUILayout.Label("General Stuff","labelC");
      opt_gamebonus = GUILayout.Toggle(opt_gamebonus,"Include Bonuses");
      GUILayout.Label("Include Powerups (pro only)");
      GUILayout.Label("Include Driving Obstacles (pro only)");
      GUILayout.EndVertical();
      GUILayout.EndVertical();
#endregion disp_column_one

#region savings_box
      GUILayout.BeginVertical("Box");
      GUILayout.Label("Saving Options","labeloptions");
      GUILayout.BeginVertical("Box");
      GUILayout.BeginHorizontal();
      GUILayout.Label("Save HighScores on S3 Server (pro only)");
      GUILayout.EndHorizontal();
      GUILayout.EndVertical();
      GUILayout.EndVertical();
      GUILayout.EndVertical();
#endregion savings_box
#region disp_quality_column
      GUILayout.BeginVertical(GUILayout.Width(255));


      GUILayout.BeginVertical("Box");
      GUILayout.Label("Game Visual Quality","labeloptions");

      GUILayout.BeginVertical("box");
      GUILayout.Label("Real shadows may greatly reduce performance","labelC");
      opt_realshadows = GUILayout.Toggle(opt_realshadows,"Use Real Shadows");
      // The environment-shadows toggle appears only with real shadows on; its value is kept while
      // hidden, and carShadowController ignores it unless real shadows are on.
      if (opt_realshadows)
        opt_environmentshadows = GUILayout.Toggle(opt_environmentshadows,"Environment Casts Shadows");
      else
        GUILayout.Label("No Environment Shadows",GUILayout.MaxHeight(15));
      GUILayout.EndVertical();

      GUILayout.BeginVertical("box");
      GUILayout.Label("Camera Motionblur may greatly reduce performance","labelC");
      opt_motionblur = GUILayout.Toggle(opt_motionblur,"Camera Motionblur");
      GUILayout.EndVertical();
    
      GUILayout.BeginVertical("box");
      GUILayout.Label("Camera glow may greatly reduce performance","labelC");
      opt_bloom = GUILayout.Toggle(opt_bloom,"Camera Glow");
      GUILayout.EndVertical();

      GUILayout.BeginVertical("box");
      GUILayout.Label("Use optimum visual settings for Night Time driving","labelC");
      opt_nighttimeoptimum = GUILayout.Toggle(opt_nighttimeoptimum,"Optimum Night Time Visuals");
      GUILayout.EndVertical();

      GUILayout.BeginVertical("box");
      GUILayout.Label("Low quality lights will improve performance, but lower visual quality.","labelC");
      opt_forcelights = GUILayout.Toggle(opt_forcelights,"Low Quality Lights");
      GUILayout.EndVertical();
      GUILayout.BeginVertical("box");
      GUILayout.Label("Turn this on if you are running older hardware (eMac/P4)","labelC");
      opt_lowspec = GUILayout.Toggle(opt_lowspec,"Force Low Quality");
      GUILayout.EndVertical();
      GUILayout.EndVertical();
      GUILayout.EndVertical();
#endregion disp_quality_column
      GUILayout.EndHorizontal();
      GUILayout.EndVertical();
      
      
      // Button coordinates are in the 800x600 layout space, inside the group or scale matrix set
      // up above. Sound and music are not written here because their arrows already saved them.
      if(GUI.Button(new Rect(700,570,100,30), "Save & Close"))
      {
        PlayerPrefs.SetFloat("opt_sensitivity", opt_sensitivity);
        PlayerPrefs.SetFloat("opt_gravity", opt_gravity);
        PlayerPrefs.SetFloat("opt_volume", opt_volume);
        PlayerPrefs.SetInt("opt_environmentshadows",((opt_environmentshadows==false) ? 0 : 1));
        PlayerPrefs.SetInt("opt_realshadows",((opt_realshadows==false) ? 0 : 1));
        PlayerPrefs.SetInt("opt_motionblur",((opt_motionblur==false) ? 0 : 1));
        PlayerPrefs.SetInt("opt_bloom",((opt_bloom==false) ? 0 : 1));
        PlayerPrefs.SetInt("opt_fps",((opt_fps==false) ? 0 : 1));
        PlayerPrefs.SetInt("opt_gamebonus",((opt_gamebonus==false) ? 0 : 1));
        PlayerPrefs.SetInt("opt_bonuslights",((opt_bonuslights==false) ? 0 : 1));
        PlayerPrefs.SetInt("opt_forcelights",((opt_forcelights==false) ? 0 : 1));
        PlayerPrefs.SetInt("opt_lowspec",((opt_lowspec==false) ? 0 : 1));
        PlayerPrefs.SetInt("opt_nighttimeoptimum",((opt_nighttimeoptimum==false) ? 0 : 1));
        PlayerPrefs.SetInt("opt_speedo",((opt_speedo==false) ? 0 : 1));
        PlayerPrefs.SetInt("opt_mirror",((opt_mirror==false) ? 0 : 1));
        PlayerPrefs.SetInt("opt_bumpsound",((opt_bumpsound==false) ? 0 : 1));
        
        // Closing also resumes play: this panel stops drawing, time runs at normal speed again and
        // the pausing flag is cleared.
        opt_gameoptions=false;
        Time.timeScale = 1;
        pausing = false;
      }

      if (Screen.width>799 && Screen.height>599) GUI.EndGroup();
    }
#endregion options_vertical

  }
#endregion close

#region music & sound controls world
  /// <summary>
  /// Takes any value convertible to float and caps it at opt_volume; with opt_volume 0.6, v = 0.3
  /// sets 0.3 and v = 0.9 sets 0.6.
  /// </summary>
  public void music_volume(object v) {
    if((System.Convert.ToSingle(v)<=opt_volume))
      audioclip.audio.volume = System.Convert.ToSingle(v);
    else
      audioclip.audio.volume = opt_volume;
  }

  public void music_stop() {
     if (audioclip.audio.isPlaying) audioclip.audio.Stop();
  }
  
  /// <summary>
  /// Plays only when the sound mode includes music (2 or 3) and nothing is already playing, so
  /// repeated calls do not restart the track.
  /// </summary>
  public void music_start() {
    if (can_music() && !audioclip.audio.isPlaying) audioclip.audio.Play();
  }

  /// <summary>
  /// A value outside 1 to 4 leaves the current clip in place, and music_start still runs.
  /// </summary>
  public void music_track_change() {
    switch (opt_music) {
      case 1:
        audioclip.audio.clip=Track1;break;
      case 2:
        audioclip.audio.clip=Track2;break;
      case 3:
        audioclip.audio.clip=Track3;break;
      case 4:
        audioclip.audio.clip=Track4;break;
    }
    music_start();
  }
  
  public void OnApplicationQuit() {
    audioclip.audio.Stop();
  }
  
  /// <summary>
  /// Modes 0 and 1 exclude music, so they stop it; modes 2 and 3 start it if it is not already
  /// playing.
  /// </summary>
  public void setSound() {
    if (opt_sound<2) instance.music_stop();
    else instance.music_start();
  }
  
  /// <summary>
  /// True for modes 1 and 3, the two that include sound effects.
  /// </summary>
  public bool can_sfx() {
    if (opt_sound==1 || opt_sound==3) return true; else return false;
  }
  
  /// <summary>
  /// True for modes 2 and 3, the two that include music.
  /// </summary>
  public bool can_music() {
    if (opt_sound>1) return true; else return false;
  }
#endregion music & sound controls world

} // Finish GameManager
