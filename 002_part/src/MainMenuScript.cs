/*
 * Draws the main menu with Unity's immediate-mode GUI. Start runs once: it seeds first-run player
 * prefs, loads button textures from Resources into the inspector-assigned styles, and builds every
 * layout rect as a fraction of the screen size it captures. OnGUI then draws the menu on each GUI
 * event and stacks the about and loading overlays on top when the flags set by button clicks are
 * true. Layout uses LTRect so LeanTween can animate the rects, and the sound toggle pushes its
 * state into the GameControl singleton on every pass.
 */
using UnityEngine;
[System.Serializable]
public class MainMenuScript : MonoBehaviour
{
	/// <summary>
	/// Screen size is captured once in Start. All layout rects come from it, so a later resolution
	/// change does not move the buttons.
	/// </summary>
	private int w;
	private int h;
	
	public GUITexture BackgroundTexture;
	private Texture AboutTex;
	private Texture TitleTex;
	private Texture LoadingTex;
	/// <summary>
	/// Set by the Play button. After that, the loading overlay draws on every OnGUI call.
	/// </summary>
	private bool isLoading;		
	/// <summary>
	/// Turned on by the About button and off by the overlay's Back button.
	/// </summary>
	private bool showAbout = false;
	public GUIStyle MainGUI;
	public GUIStyle AboutMoreAppsStyle;	

	public GUIStyle BackButtonStyle;	
	
	public GUIStyle PlayBtnStyle;
	public Texture2D PlayBtnBackgroundStyle;
	public GUIStyle AboutBtnStyle;
	public GUIStyle RateBtnStyle;
	public GUIStyle MoreAppsStyle;
	public GUIStyle ExitBtnStyle;		
	public GUIStyle SoundBtnStyle;		
	
	private bool AnimPlayBtn=true;
	
	private LTRect AboutWindowRect;
	private LTRect LevelButton;		
	private LTRect SoundBtnRect;
	
	// ButoonForMenuPage =========================
	private LTRect TileBtnRect;
	private LTRect PlayBtnRect;
	private LTRect PlayBtnBackgroundRect;
	private LTRect ButtonBackgroundRect;
	private LTRect PlayBtnTempRect;
	private LTRect AboutBtnRect;
	private LTRect RateBtnRect;
	private LTRect MoreAppsBtnRect;
	private LTRect ExitBtnRect;
	
	private Texture SoundOn;
	private Texture SoundOff;
	private bool sound = false;
	
	public MainMenuScript ()
	{
		AnimPlayBtn = true;
	}
	
	public virtual void Start ()
	{
		// The menu page Init==========

		w = Screen.width;
		h = Screen.height;
		sound = true;
		
		// Unless the key already holds "false", the else branch sets three locked keys to "true",
		// zeroes the coins and stores "false". That way the seeding runs only once.
		if(PlayerPrefs.GetString(GameControl.FIRST_START_KEY) == "false") //for first time start of the game.
		{

		}
		else
		{
			PlayerPrefs.SetString(GameControl.HAYABUSA_BLUE_LOCKED_KEY, "true");
			PlayerPrefs.SetString(GameControl.HARLEY_DEF_LOCKED_KEY, "true");		
			PlayerPrefs.SetString(GameControl.HARLEY_RED_LOCKED_KEY, "true");		
			PlayerPrefs.SetString(GameControl.FIRST_START_KEY, "false");		
			PlayerPrefs.SetInt(GameControl.COINS_KEY, 0);
			// Writes the prefs to disk now, so the first-start flag survives even if the app is
			// quit before a normal save.
			PlayerPrefs.Save();
		}
		
		AboutTex = Resources.Load ("aboutus") as Texture;
		TitleTex = Resources.Load ("Title") as Texture;
		LoadingTex = Resources.Load ("LoadingBg") as Texture;		
		
		SoundOn = Resources.Load ("btnSound") as Texture;		
		SoundOff = Resources.Load ("btnSoundPressed") as Texture;		
		// Hover and active share the pressed texture, so a button shows its pressed image when
		// hovered or tapped.
		AboutMoreAppsStyle.normal.background = Resources.Load ("moreApps") as Texture2D;
		AboutMoreAppsStyle.hover.background = Resources.Load ("moreAppsPressed") as Texture2D;
		AboutMoreAppsStyle.active.background = Resources.Load ("moreAppsPressed") as Texture2D;
		
		BackButtonStyle.normal.background = Resources.Load ("ButtonBackOff") as Texture2D;
		BackButtonStyle.hover.background = Resources.Load ("ButtonBackOn") as Texture2D;		
		BackButtonStyle.active.background = Resources.Load ("ButtonBackOn") as Texture2D;	

		PlayBtnStyle.normal.background = Resources.Load ("btnPlay") as Texture2D;
		PlayBtnStyle.hover.background = Resources.Load ("btnPlayPressed") as Texture2D;		
		PlayBtnStyle.active.background = Resources.Load ("btnPlayPressed") as Texture2D;	
		PlayBtnBackgroundStyle = Resources.Load ("menuBack") as Texture2D;		

		AboutBtnStyle.normal.background = Resources.Load ("btnAbout") as Texture2D;
		AboutBtnStyle.hover.background = Resources.Load ("btnAboutPressed") as Texture2D;		
		AboutBtnStyle.active.background = Resources.Load ("btnAboutPressed") as Texture2D;	
		
		RateBtnStyle.normal.background = Resources.Load ("btnRate") as Texture2D;
		RateBtnStyle.hover.background = Resources.Load ("btnRatePressed") as Texture2D;		
		RateBtnStyle.active.background = Resources.Load ("btnRatePressed") as Texture2D;	
		
		MoreAppsStyle.normal.background = Resources.Load ("btnMoreApps") as Texture2D;
		MoreAppsStyle.hover.background = Resources.Load ("btnMoreAppsPressed") as Texture2D;		
		MoreAppsStyle.active.background = Resources.Load ("btnMoreAppsPressed") as Texture2D;	
		
		// Only the normal background is set here, because MapMenu replaces it with the on or off
		// texture on each pass.
		SoundBtnStyle.normal.background = Resources.Load ("btnSound") as Texture2D;
		

		ExitBtnStyle.normal.background = Resources.Load ("btnExit") as Texture2D;
		ExitBtnStyle.hover.background = Resources.Load ("btnExitPressed") as Texture2D;		
		ExitBtnStyle.active.background = Resources.Load ("btnExitPressed") as Texture2D;	
		
		AboutWindowRect	 = new LTRect(0, 0, w, h);		
		// Square buttons use the width for both sides. On a 1280x720 screen this rect sits at
		// (38.4, 540) and is 76.8 pixels on each side.
		SoundBtnRect	 = new LTRect(0.03f * w, 0.75f * h, 0.06f * w, 0.06f * w);
		
		//v2----------
		TileBtnRect	      = new LTRect(0 * w, 0.05f * h, 0.9f * w, 0.3f * h);
		// This rect and the ones below it are drawn inside the ButtonBackgroundRect group, so
		// their x and y are offsets from the group origin at (0.5w, 0.13h).
		PlayBtnRect		  = new LTRect(0.028f * w, 0.3f * h, 0.25f * w, 0.25f * w);
		PlayBtnBackgroundRect = new LTRect(0 * w, 0 * h, 0.45f * w, 0.45f * w);
		ButtonBackgroundRect = new LTRect(0.5f * w, 0.13f * h, 0.45f * w, 0.45f * w);
		PlayBtnTempRect		  = new LTRect(0.11f * w, 0.15f * h,  0.22f * w, 0.22f * w);
		
		AboutBtnRect	  = new LTRect(0.29f * w, 0.48f * h, 0.13f * w, 0.13f * w);
		RateBtnRect	  	  = new LTRect(0.33f * w, 0.585f * h, 0.1f * w, 0.1f * w);
		MoreAppsBtnRect	  = new LTRect(0.088f * w, 0.02f * h, 0.1f * w, 0.1f * w);
		// x = w - 0.16w = 0.84w with a width of 0.15w, which leaves a 0.01w right margin. At a
		// width of 1280 that gives x 1075.2 and width 192.
		ExitBtnRect		  = new LTRect(w - 0.16f * w, 0.75f * h, 0.15f * w, 0.15f * w);
		//v2-------------
		
		LeanTween.alpha ( ExitBtnRect, 0, 0 ).setEase( LeanTweenType.easeOutQuad);

		Debug.Log ("Ads Testing *************************** 4");
	}
	
	// Quits the application when the back key is pressed.
	public virtual void Update ()
	{
		if (Input.GetKeyDown(KeyCode.Escape)) 
			Application.Quit();
	}

	// Shows the main menu options.
	public virtual void OnGUI ()
	{
		// The inset is reset on each GUI call so the background texture always fills the current
		// screen.
		BackgroundTexture.pixelInset = new Rect(0f, 0f, Screen.width, Screen.height );

		// Later GUI calls draw on top, so the menu goes first and the overlays cover it.
		MapMenu();		
			
		if ( showAbout )
			ShowAboutWindow ();

		if(isLoading)
			ShowLoading ();
	}

	public virtual void  AnimatePlayButton (){
		AnimPlayBtn=true;
	}

	public virtual void  ZoomOutButton (){
		// The Play rect is scaled to the temp rect's size over one second and shifted by 10% of
		// that size. AnimatePlayButton runs when the scale finishes. At a width of 1280, the
		// target size is 281.6 and the shift is 28.16.
		LeanTween.scale( PlayBtnRect , new Vector2(PlayBtnTempRect.rect.width , PlayBtnTempRect.rect.height) , 1.0f ).setEase( LeanTweenType.easeOutQuad).setOnComplete( AnimatePlayButton);				  
		LeanTween.move( PlayBtnRect , new Vector2(PlayBtnRect.rect.x + PlayBtnTempRect.rect.width * 0.1f , PlayBtnRect.rect.y + PlayBtnTempRect.rect.height * 0.1f ) , 1.0f ).setEase( LeanTweenType.easeOutQuad);							  
	
	}

	public virtual void  MapMenu (){
		// GUI.Toggle returns the new state. The volume flag is written to GameControl on every
		// pass, not only when the state changes.
		sound = GUI.Toggle (SoundBtnRect.rect, sound, " ",SoundBtnStyle);
		if ( sound == true ) 
		{
			SoundBtnStyle.normal.background = (Texture2D)SoundOn;
			GameControl.GetInstance().VolumeOn = true;
		}
		else
		{
			SoundBtnStyle.normal.background = (Texture2D)SoundOff;
			GameControl.GetInstance().VolumeOn = false;
		}

		// Forces GUI alpha back to 1 so the buttons below draw fully opaque.
		Color c = GUI.color;
		c.a = 1.0f;
		GUI.color = c;
		GUI.BeginGroup(ButtonBackgroundRect.rect);
			GUI.DrawTexture(PlayBtnBackgroundRect.rect, PlayBtnBackgroundStyle);		
			
			if (GUI.Button (PlayBtnRect.rect, " ", PlayBtnStyle)) {
				this.audio.Play ();
				isLoading = true;
				Application.LoadLevel (1);
			}
			
			if (GUI.Button (AboutBtnRect.rect, " ", AboutBtnStyle)) {
				this.audio.Play ();
				showAbout = true;
			}

			if (GUI.Button (RateBtnRect.rect, " ", RateBtnStyle)) {
				this.audio.Play ();
			}
	
			if (GUI.Button (MoreAppsBtnRect.rect, " ", MoreAppsStyle)) {
				this.audio.Play ();
				Application.OpenURL("https://play.google.com/store/apps/developer?id=Veldefen+Technologies");
			}
		GUI.EndGroup();
	}
		


	// Display about information page.
	public virtual void  ShowAboutWindow (){
		// The group spans the whole screen, so rects inside it are in screen coordinates.
		GUI.BeginGroup(this.AboutWindowRect.rect);
			GUI.DrawTexture(this.AboutWindowRect.rect, this.AboutTex);

			if(GUI.Button(new Rect(0.7f*w, 0.8f*h, 0.25f*w , 0.05f*w) ," ", AboutMoreAppsStyle)){
				Application.OpenURL("https://play.google.com/store/apps/developer?id=ZalvoNo"); 
			}
			if( GUI.Button( new Rect(0.05f * w, 0.91f*h,0.18f*w,0.06f*w),"",BackButtonStyle))
			{
			this.audio.Play ();
				showAbout = false;
			}	
						
		GUI.EndGroup();
}
	
	// Shows the loading page.
	public virtual void  ShowLoading (){
			GUI.DrawTexture(new Rect(0f, 0f, w , h ), this.LoadingTex);
		
			MainGUI.fontSize = 76;
			MainGUI.normal.textColor = Color.white;
			
			// Centres the label. x = 0.5w - 0.15w = 0.35w and y = 0.5h - 0.05w. On a 1280x720
			// screen that gives (448, 296) with a size of 384 by 128.
			GUI.Label(new Rect(0.5f*w - (0.3f*w) * 0.5f, 0.5f*h - (0.1f*w) * 0.5f, 0.3f*w, 0.1f*w), "Loading...", this.MainGUI);
	}
}
