/*
 * Runs a bike selection screen. One of four bike models rides in along the z axis and stops. Then
 * an IMGUI overlay slides in with the saved coin and best near-miss totals, the chosen bike's
 * title and progress art, and a rotating ring of four bike buttons. Update moves the bike past z
 * thresholds read from four marker objects and raises flags (isBikeAnimFinished,
 * StartMenuAnimation) that OnGUI acts on; OnGUI raises flags (HideAnimation, NextBike,
 * ShowUnlockDialog) that Update and later GUI passes act on. Picking an unlocked bike sends the
 * current one off before the new model is swapped in, a locked one opens a dialog that spends
 * saved coins to unlock it, and LateUpdate keeps this script's own object aimed at the shown bike.
 */
using UnityEngine;

public class BikeAnimation : MonoBehaviour {

	// Animation 
	private Transform mTransform;
	/// <summary>
	/// mTransform is the bike currently shown; TmCharacter and the two wheel transforms are
	/// children of it, re-resolved by setGameObjects whenever the bike changes.
	/// </summary>
	private Transform TmCharacter;
	private Transform TmFrontWheel;
	private Transform TmRearWheel;
	
	public GUIStyle SelMenuGUI;
	public GUIStyle TitlesGUI;
	
	// Bikes
	private GameObject gmoHayabusBike;
	/// <summary>
	/// All four bikes are looked up by name in Awake and stay in the scene; only the one passed to
	/// setGameObjects is active at a time.
	/// </summary>
	private GameObject gmoHayabusBikeBlue;
	private GameObject gmoHarleyVRodDef;
	private GameObject gmoHarleyVRodRed;
	
	// Camera and Bike animations
    private bool FrontWheelingAnimPlayed = false;
    /// <summary>
    /// Each wheeling flag lets its animation start once per ride-in; Update clears both after a
    /// bike swap so the next bike plays them again.
    /// </summary>
    private bool RearWheelingAnimPlayed = false;
    private bool StartCameraRotation = false;
    /// <summary>
    /// Degrees each wheel turns per frame, not scaled by frame time; 0 holds the wheels still while
    /// the bike is parked, 10 spins them while it rides.
    /// </summary>
    private int TyreRotationSpeed = 10;
	
	// Boxes
    private GameObject FirstPos;
    /// <summary>
    /// Marker objects whose z positions gate the ride: FirstPos starts camera tracking, SecondPos
    /// is the stop point, ThirdPos triggers front wheeling, ForthPos is where a leaving bike is
    /// swapped out.
    /// </summary>
    private GameObject SecondPos;
    private GameObject ThirdPos;
    private GameObject ForthPos;

    private bool isheyzapads = true;
    /// <summary>
    /// Bike that LateUpdate aims at; null pauses that aiming, which happens while a bike is
    /// leaving.
    /// </summary>
    public Transform target;
    /// <summary>
    /// Set by the centre select button; while true, Update drives the current bike off toward
    /// ForthPos.
    /// </summary>
    private bool NextBike;
    /// <summary>
    /// Stays null until a ring button is clicked, so code that reads it must handle null.
    /// </summary>
    private string NextSelectedBike;

    /// <summary>
    /// Screen size captured once in Start; every GUI rect is a fraction of it, so layout is not
    /// recomputed if the resolution changes later.
    /// </summary>
    private int w;
    private int h;

	// Textures
	public Texture CircularMenuTex;
	private Texture Frame1Tex;
	private Texture Frame2Tex;
	private Texture NearMissTxtTex;
	private Texture DollarSignTex;
	private Texture ProgressTex;
	private Texture UnlockDlgTex;
 	
	// Styles
	public GUIStyle Char1BtnStyle;
	public GUIStyle Char2BtnStyle;
	public GUIStyle Char3BtnStyle;
	public GUIStyle Char4BtnStyle;
	public GUIStyle SelectCharBtnStyle;
	public GUIStyle BackBtnStyle;
	public GUIStyle PlayBtnStyle;
	public GUIStyle UnlockBtnStyle;
	public GUIStyle CancelBtnStyle;
	
	// LT Rects
 	private LTRect Frame1Rect;
 	private LTRect Frame2Rect;
	/// <summary>
	/// The Hide rects are the ones actually drawn and tweened; Frame1Rect and Frame2Rect only
	/// supply the on-screen coordinates they move to.
	/// </summary>
	private LTRect Frame1HideRect;
 	private LTRect Frame2HideRect;
 	/// <summary>
 	/// Copies of the off-screen start coordinates, kept because the Hide rects themselves move away
 	/// from them and the hide tween needs somewhere to return to.
 	/// </summary>
 	private LTRect FrameTemp1Rect;
 	private LTRect FrameTemp2Rect;
 	private LTRect BackBtnRect;
 	private LTRect PlayBtnRect;
 	private LTRect CircleMenuRect;
 	private LTRect Button1Rect;
 	private LTRect Button2Rect;
 	private LTRect Button3Rect;
 	private LTRect Button4Rect;
 	private LTRect CharGroupRect;
 	private LTRect SelectCharBtnRect;
 	
 	// Pivot and rotation variables
 	private Vector2 pivot;
 	/// <summary>
 	/// Ring angle in degrees set by SetCircleAnimation: 0, 90, 180 or 270.
 	/// </summary>
 	private int rotAngle;
 	private float rotation = 90;
 	
 	// current selected btn
 	private int currentButton = 1;
 	
 	// internal flags
 	private bool isCircularAnimFinished = true;
 	/// <summary>
 	/// moved asks for a ring rotation and isCircularAnimFinished blocks a new one until the last
 	/// tween reports completion, so a click during a spin waits rather than being lost.
 	/// </summary>
 	private bool moved = false;
 	private bool ShowUnlockDialog;
 	private bool StartMenuAnimation;
 	private bool HideAnimation;
 	
 	// Bike animation has finished 
 	private bool isBikeAnimFinished;
 	
 	// Has the bike changed
 	private bool BikeChanged = true;
 	
 	// Is selected bike locked
 	private bool isBikeLocked = false;
 	/// <summary>
 	/// Text and price shown in the footer, both set by SetCharacterBtnSelectors; DollarsToUnlock is
 	/// only drawn while isBikeLocked is true.
 	/// </summary>
 	private string BikeTitle;
 	
 	// variable to hold player's dollars & money to unlock bike
 	private string DollarsToUnlock;
 	/// <summary>
 	/// DollarsCollected is a display copy of the saved coin count, refreshed in Start and after an
 	/// unlock attempt.
 	/// </summary>
 	private int DollarsCollected;
 	private int BestNearMiss;

 	// sound effects
 	public AudioClip RotSound;
 	public AudioClip ClickSound;

	// Variable initializers when game starts
	public void Awake () 
	{
		// Done in Awake because GameObject.Find cannot locate inactive objects, and Start
		// deactivates all four bikes.
		gmoHayabusBike = GameObject.Find("HayabusaBike");
		gmoHayabusBikeBlue = GameObject.Find("HayabusaBikeBlue");
		gmoHarleyVRodDef = GameObject.Find("HarleyVRodDef");
		gmoHarleyVRodRed = GameObject.Find("HarleyVRodRed");
	}


  
    // Use this for initialization
    public void Start() {
        
        // Start order matters: the bikes are hidden before setGameObjects re-activates only the
        // saved one, and the marker lookups and texture loads finish before Update or OnGUI first
        // read them.
        w = Screen.width;
        h = Screen.height;

		// disable bikes initially
		gmoHarleyVRodRed.SetActive(false);
        gmoHayabusBike.SetActive(false);
        gmoHayabusBikeBlue.SetActive(false);
        gmoHarleyVRodDef.SetActive(false);
		
		if(isheyzapads)
			isheyzapads = false;
		
		// get collect dollar value
		DollarsCollected = PlayerPrefs.GetInt(GameControl.COINS_KEY);
		// Both totals read 0 when the keys were never saved, since PlayerPrefs.GetInt defaults to
		// 0.
		BestNearMiss = PlayerPrefs.GetInt(GameControl.BEST_SCORE_KEY);
		
		// find default bike and trigger
		if(GameControl.PlayerBike == "HayabusaBike")
		{
			// A PlayerBike value other than the four known names activates no bike and leaves
			// mTransform null.
			SetCharacterBtnSelectors(GameControl.PlayerBike);
			setGameObjects("HayabusaBike");
		}
        else if(GameControl.PlayerBike == "HarleyVRodDef")
        {
			SetCharacterBtnSelectors(GameControl.PlayerBike);
			setGameObjects("HarleyVRodDef");
        }
        else if(GameControl.PlayerBike == "HayabusaBikeBlue")
        {
			SetCharacterBtnSelectors(GameControl.PlayerBike);
			setGameObjects("HayabusaBikeBlue");
        }
        else if(GameControl.PlayerBike == "HarleyVRodRed")
        {
			SetCharacterBtnSelectors(GameControl.PlayerBike);
			setGameObjects("HarleyVRodRed");
        }
		
        // These markers are active scene objects found by name; Update reads their positions every
        // frame.
        FirstPos = GameObject.Find("FirstPosition");
        SecondPos = GameObject.Find("SecondPosition");
        ThirdPos = GameObject.Find("ThirdPosition");
        ForthPos = GameObject.Find("ForthPosition");
		
		// Textures come from a Resources folder by name; a missing name yields null and that
		// texture is not drawn.
		Frame1Tex = Resources.Load("Frame1") as Texture;
		Frame2Tex = Resources.Load("Frame2") as Texture;
		NearMissTxtTex = Resources.Load("NearMissText") as Texture;
		DollarSignTex = Resources.Load("DollarSign") as Texture;
		CircularMenuTex = Resources.Load("Circular_Menu") as Texture;
		UnlockDlgTex = Resources.Load("UnlockBg") as Texture;
		
		// button styles
		Char1BtnStyle.normal.background = Resources.Load("character1") as Texture2D;
		Char1BtnStyle.hover.background = Resources.Load("character1On") as Texture2D;
		Char1BtnStyle.active.background = Resources.Load("character1On") as Texture2D;
		
		Char2BtnStyle.normal.background = Resources.Load("character2") as Texture2D;
		Char2BtnStyle.hover.background = Resources.Load("character2On") as Texture2D;
		Char2BtnStyle.active.background = Resources.Load("character2On") as Texture2D;
		
		Char3BtnStyle.normal.background = Resources.Load("character3") as Texture2D;
		Char3BtnStyle.hover.background = Resources.Load("character3On") as Texture2D;
		Char3BtnStyle.active.background = Resources.Load("character3On") as Texture2D;
		
		Char4BtnStyle.normal.background = Resources.Load("character4") as Texture2D;
		Char4BtnStyle.hover.background = Resources.Load("character4On") as Texture2D;
		Char4BtnStyle.active.background = Resources.Load("character4On") as Texture2D;
		
		BackBtnStyle.normal.background = Resources.Load("ButtonBackOff") as Texture2D;
		BackBtnStyle.hover.background = Resources.Load("ButtonBackOn") as Texture2D;
		BackBtnStyle.active.background = Resources.Load("ButtonBackOn") as Texture2D;
		
		PlayBtnStyle.normal.background = Resources.Load("ButtonPlayOff") as Texture2D;
		PlayBtnStyle.hover.background = Resources.Load("ButtonPlayOn") as Texture2D;
		PlayBtnStyle.active.background = Resources.Load("ButtonPlayOn") as Texture2D;
		
		UnlockBtnStyle.normal.background = Resources.Load("UnlockOff") as Texture2D;
		UnlockBtnStyle.hover.background = Resources.Load("UnlockOn") as Texture2D;
		UnlockBtnStyle.active.background = Resources.Load("UnlockOn") as Texture2D;
		
		CancelBtnStyle.normal.background = Resources.Load("CancelOff") as Texture2D;
		CancelBtnStyle.hover.background = Resources.Load("CancelOn") as Texture2D;
		CancelBtnStyle.active.background = Resources.Load("CancelOn") as Texture2D;
		
		// circular menu rect
		CircleMenuRect = new LTRect(0.61f*w, 0.12f*h, 0.42f*w, 0.42f*w);
		
		// Set the pivot point for where the GUI is rotated around
		pivot = new Vector2(0.61f*w + CircleMenuRect.rect.width * 0.5f, 0.12f*h + CircleMenuRect.rect.height * 0.5f);
		
		// Animation Rect positions
		Frame1Rect = new LTRect(w * 0.01f, h * 0.03f, w * 0.78f, w * 0.22f);
		// Frame2 sits just below Frame1: its y is Frame1's top (0.03h) plus Frame1's height
		// (0.22w) plus a 0.01w gap.
		Frame2Rect = new LTRect(0-w*0.01f, (h * 0.03f) + (w * 0.23f), w * 0.76f, w * 0.32f);
		
		// The hidden positions are fully off screen: Frame1 goes above the top by its height plus
		// 0.3h, and Frame2 goes below the bottom by 0.3h.
		Frame1HideRect = new LTRect(w * 0.01f, 0f-((h*0.3f) + (w * 0.22f)), w * 0.78f, w * 0.22f);
		Frame2HideRect = new LTRect(0f-(w*0.01f), h + (h * 0.3f), w * 0.76f, w * 0.32f);
		
		FrameTemp1Rect = new LTRect(w * 0.01f, 0f-((h*0.3f) + (w * 0.22f)), w * 0.78f, w * 0.22f);
		FrameTemp2Rect = new LTRect(0f-(w*0.01f), h + (h * 0.3f), w * 0.76f, w * 0.32f);
		
		// Ring buttons are placed relative to the ring group, so their rects use the ring's own
		// size, not the screen's.
		int _circleMenuWidth =(int) CircleMenuRect.rect.width;
		int _circleMenuHeight =(int) CircleMenuRect.rect.height;

		// circular menu buttons rct
		Button1Rect = new LTRect(_circleMenuWidth * 0.39f, _circleMenuHeight * 0.06f, _circleMenuWidth * 0.21f, _circleMenuWidth*0.21f);
		// The four buttons sit at the ring's top, left, bottom and right, each 0.21 of the ring's
		// width; the ring is square, so width and height fractions agree.
		Button2Rect = new LTRect(_circleMenuWidth * 0.065f, _circleMenuWidth * 0.40f, _circleMenuWidth*0.21f, _circleMenuWidth*0.21f);
		Button3Rect = new LTRect(_circleMenuWidth * 0.39f, _circleMenuWidth * 0.73f, _circleMenuWidth*0.21f, _circleMenuWidth*0.21f);
		Button4Rect = new LTRect(_circleMenuWidth * 0.73f, _circleMenuWidth*0.40f, _circleMenuWidth*0.21f, _circleMenuWidth*0.21f);
		
		// Bounds for the centre select button, drawn outside the rotated ring group so it never
		// turns with the ring.
		CharGroupRect = new LTRect(0.615f*w, 0.12f*h, 0.42f*w, 0.42f*w);
		// Centred in the group: 0.27 + 0.46 / 2 = 0.5 of the width on both axes.
		SelectCharBtnRect = new LTRect(_circleMenuWidth*0.27f, _circleMenuWidth*0.27f, _circleMenuWidth*0.46f, _circleMenuWidth*0.46f);
    }

	// function sets character button selectors
	public void SetCharacterBtnSelectors(string character)
	{
		// Cleared first, so an unlocked bike, or a name outside the four, leaves the bike counted
		// as unlocked.
		isBikeLocked = false;
		
		// The first bike has no lock key and is always selectable.
		if(character == "HayabusaBike"){
			SelectCharBtnStyle.normal.background = Resources.Load("CharacterBtn1") as Texture2D;
			SelectCharBtnStyle.hover.background = Resources.Load("CharacterBtn1On") as Texture2D;
			SelectCharBtnStyle.active.background = Resources.Load("CharacterBtn1On") as Texture2D;
			BikeTitle = "Suzuki Hayabusa White";
			ProgressTex = Resources.Load("Progress1") as Texture;
		}else if(character == "HarleyVRodDef"){
			// Only the exact string "true" counts as locked; any other value, including a missing
			// key, shows the unlocked art.
			if(PlayerPrefs.GetString(GameControl.HARLEY_DEF_LOCKED_KEY) == "true"){
				isBikeLocked = true;
				// Must stay equal to the price UnlockDialog checks and deducts for this bike, or
				// the footer shows a different cost than is charged.
				DollarsToUnlock = "600";
				SelectCharBtnStyle.normal.background = Resources.Load("Character2Locked") as Texture2D;
				SelectCharBtnStyle.hover.background = Resources.Load("Character2Locked") as Texture2D;
				SelectCharBtnStyle.active.background = Resources.Load("Character2Locked") as Texture2D;
			}else{
				SelectCharBtnStyle.normal.background = Resources.Load("CharacterBtn2") as Texture2D;
				SelectCharBtnStyle.hover.background = Resources.Load("CharacterBtn2On") as Texture2D;
				SelectCharBtnStyle.active.background = Resources.Load("CharacterBtn2On") as Texture2D;
			}
			BikeTitle = "Harley Davidson VRod";
			ProgressTex = Resources.Load("Progress2") as Texture;
		}else if(character == "HayabusaBikeBlue"){
			if(PlayerPrefs.GetString(GameControl.HAYABUSA_BLUE_LOCKED_KEY) == "true"){
				isBikeLocked = true;
				DollarsToUnlock = "1100";
				SelectCharBtnStyle.normal.background = Resources.Load("Character3Locked") as Texture2D;
				SelectCharBtnStyle.hover.background = Resources.Load("Character3Locked") as Texture2D;
				SelectCharBtnStyle.active.background = Resources.Load("Character3Locked") as Texture2D;
			}else{
				SelectCharBtnStyle.normal.background = Resources.Load("CharacterBtn3") as Texture2D;
				SelectCharBtnStyle.hover.background = Resources.Load("CharacterBtn3On") as Texture2D;
				SelectCharBtnStyle.active.background = Resources.Load("CharacterBtn3On") as Texture2D;
			}
			BikeTitle = "Suzuki Hayabusa Blue";
			ProgressTex = Resources.Load("Progress1") as Texture;
		}else if(character == "HarleyVRodRed"){
			if(PlayerPrefs.GetString(GameControl.HARLEY_RED_LOCKED_KEY) == "true"){
				isBikeLocked = true;
				DollarsToUnlock = "800";
				SelectCharBtnStyle.normal.background = Resources.Load("Character4Locked") as Texture2D;
				SelectCharBtnStyle.hover.background = Resources.Load("Character4Locked") as Texture2D;
				SelectCharBtnStyle.active.background = Resources.Load("Character4Locked") as Texture2D;
			}else{
				SelectCharBtnStyle.normal.background = Resources.Load("CharacterBtn4") as Texture2D;
				SelectCharBtnStyle.hover.background = Resources.Load("CharacterBtn4On") as Texture2D;
				SelectCharBtnStyle.active.background = Resources.Load("CharacterBtn4On") as Texture2D;
			}
			BikeTitle = "Harley Davidson VRod";
			ProgressTex = Resources.Load("Progress2") as Texture;
		}
	}

	// Function to display "Unlock Dialog"
	public void UnlockDialog()
	{
		// Resets any rotation left by the ring drawing so the dialog draws upright at its own
		// screen position.
		GUI.matrix = Matrix4x4.identity;
		
		// The dialog's square bounds are rebuilt on each GUI pass from the screen size.
		LTRect UnlockDialogRect = new LTRect(0.5f*w, 0.12f*h, 0.42f*w, 0.42f*w);
		GUI.BeginGroup(UnlockDialogRect.rect);
		
		int _DialogWidth =(int) UnlockDialogRect.rect.width;
		int _DialogHeight =(int) UnlockDialogRect.rect.height;
		
		// The dialog background is the locked art set by SetCharacterBtnSelectors for the chosen
		// bike, replacing the texture loaded in Start.
		UnlockDlgTex = SelectCharBtnStyle.normal.background;
		GUI.DrawTexture(new Rect(0, 0, _DialogWidth, _DialogHeight), UnlockDlgTex);
		
		if(GUI.Button(new Rect(0.17f*_DialogWidth, 0.6f*_DialogHeight, 0.35f*_DialogWidth, 0.35f*_DialogWidth), string.Empty, UnlockBtnStyle))
		{
			audio.PlayOneShot(ClickSound);
			
			// Reads the saved coin total rather than the display copy, so the check uses the
			// stored value.
			int _DollarsCollected = PlayerPrefs.GetInt(GameControl.COINS_KEY);
			
			// If coins fall short the branch is skipped: nothing is deducted, the bike stays
			// locked, and the dialog still closes below. Example: 700 coins buys the 600 bike and
			// leaves 100, but cannot buy the 1100 one.
			if(NextSelectedBike == "HarleyVRodDef" && _DollarsCollected >= 600)
			{
				PlayerPrefs.SetString(GameControl.HARLEY_DEF_LOCKED_KEY, "false");
				_DollarsCollected -= 600;
			}else if(NextSelectedBike == "HayabusaBikeBlue" && _DollarsCollected >= 1100){
				PlayerPrefs.SetString(GameControl.HAYABUSA_BLUE_LOCKED_KEY, "false");
				_DollarsCollected -= 1100;
			}else if(NextSelectedBike == "HarleyVRodRed" && _DollarsCollected >= 800){
				PlayerPrefs.SetString(GameControl.HARLEY_RED_LOCKED_KEY, "false");
				_DollarsCollected -= 800;
			}
			// The total is written back and saved even when nothing was bought.
			DollarsCollected = _DollarsCollected;
			PlayerPrefs.SetInt(GameControl.COINS_KEY, _DollarsCollected);
			PlayerPrefs.Save();
			
			// Re-running the selector picks up the new lock state, so a successful unlock clears
			// isBikeLocked and the Play button appears.
			SetCharacterBtnSelectors(NextSelectedBike);
			ShowUnlockDialog = false;
		}
		
		// Cancel only closes the dialog; the ring and select button return on the next GUI pass.
		if(GUI.Button(new Rect(0.48f*_DialogWidth, 0.6f*_DialogHeight, 0.35f*_DialogWidth, 0.35f*_DialogWidth), string.Empty, CancelBtnStyle))
		{
			audio.PlayOneShot(ClickSound);
			ShowUnlockDialog = false;
		}
		
		GUI.EndGroup();
	}

	// function to render gui textures
    public void OnGUI()
    {
		// animate frames onGUI
		if(StartMenuAnimation) {
			// StartMenuAnimation is raised once by Update when the bike stops and cleared here at
			// once, so these tweens start only once per arrival.
			audio.Play();
			StartMenuAnimation = false;
			 
			// Frames slide from off screen to their shown spots over one second with an elastic
			// ease.
			LeanTween.move(Frame1HideRect, new Vector3(Frame1Rect.rect.x, Frame1Rect.rect.y), 1f, new object[]{ "ease", LeanTweenType.easeOutElastic });
			LeanTween.move(Frame2HideRect, new Vector3(Frame2Rect.rect.x, Frame2Rect.rect.y), 1f, new object[]{ "ease", LeanTweenType.easeOutElastic });
			
			// Near-instant fade to zero, so the ring and buttons start transparent before the
			// delayed one-second fade-in.
			LeanTween.alpha(CircleMenuRect,0, 0.01f);
			LeanTween.alpha(Button1Rect,0, 0.01f);
			LeanTween.alpha(Button2Rect,0, 0.01f);
			LeanTween.alpha(Button3Rect,0, 0.01f);
			LeanTween.alpha(Button4Rect,0, 0.01f);
			
			// circular menu fade in effect
			LeanTween.alpha(CircleMenuRect,1,2f).setDelay(0.5f);
			LeanTween.alpha(Button1Rect,1,1f).setDelay(0.5f);
			LeanTween.alpha(Button2Rect,1,1f).setDelay(0.5f);
			LeanTween.alpha(Button3Rect,1,1f).setDelay(0.5f);
			LeanTween.alpha(Button4Rect,1,1f).setDelay(0.5f);
		}
		
		// -- Graphical User Interface Starts Here
		GUI.DrawTexture(Frame1HideRect.rect, Frame1Tex);
		// Frames are drawn at the tweened rects every pass, so they follow the slide in and out.
		GUI.DrawTexture(Frame2HideRect.rect, Frame2Tex);

		
		// GUI header group
		GUI.BeginGroup(Frame1HideRect.rect);
		// The header content is sized by the frame's width only, so it keeps its proportions with
		// the frame.
		int _groupWidth =(int) Frame1HideRect.rect.width;
		int _groupHeight =(int) Frame1HideRect.rect.height;
		
		// Style fields set here persist on the shared style, so the footer label below also uses
		// these values until they are changed again.
		TitlesGUI.fontSize = 35;
		TitlesGUI.normal.textColor = Color.white;
		TitlesGUI.alignment = TextAnchor.MiddleLeft;
		GUI.Label(new Rect(0.05f*_groupWidth, 0.04f*_groupWidth, 0.3f*_groupWidth, 0.1f*_groupWidth), "Player Score:", TitlesGUI);
		
		//coins and near miss
		GUI.DrawTexture(new Rect(0.24f * _groupWidth, 0.12f * _groupWidth, 0.047f * _groupWidth, 0.07f * _groupWidth), DollarSignTex);
		GUI.DrawTexture(new Rect(0.22f * _groupWidth, 0.2f * _groupWidth, 0.1f * _groupWidth, 0.07f * _groupWidth), NearMissTxtTex);
		
		// score texts
		SelMenuGUI.normal.textColor = Color.white;
		SelMenuGUI.fontSize = 45;
		// Values come from the fields read in Start or updated by UnlockDialog, not from
		// PlayerPrefs on each pass.
		GUI.Label(new Rect(0.33f * _groupWidth, 0.12f * _groupWidth, 0.047f * _groupWidth, 0.07f * _groupWidth), string.Empty + DollarsCollected, SelMenuGUI);
		GUI.Label(new Rect(0.33f * _groupWidth, 0.2f * _groupWidth, 0.1f *_groupWidth, 0.07f * _groupWidth), string.Empty + BestNearMiss, SelMenuGUI);
		
		GUI.EndGroup();
		
		
		
		// GUI footer group
		GUI.BeginGroup(Frame2HideRect.rect);
		// Footer layout repeats the header approach: button rects are rebuilt on each pass from
		// the footer frame's current size.
		int _groupWidth2 =(int) Frame2HideRect.rect.width;
		int _groupHeight2 =(int) Frame2HideRect.rect.height;
		
		BackBtnRect = new LTRect(_groupWidth2*0.20f, _groupHeight2*0.6f, _groupWidth2*0.14f, _groupWidth2*0.08f);
		PlayBtnRect = new LTRect(_groupWidth2*0.70f, _groupHeight2*0.6f, _groupWidth2*0.14f, _groupWidth2*0.08f);
		
		// player progress
		GUI.DrawTexture(new Rect(0.30f * _groupWidth2, 0.09f *_groupWidth2, 0.24f * _groupWidth2, 0.12f * _groupWidth2), ProgressTex);
		
		// selected character /progress title
		TitlesGUI.fontStyle = FontStyle.BoldAndItalic;
		GUI.Label(new Rect(0.07f*_groupWidth2, 0f, 0.4f*_groupWidth2, 0.1f*_groupWidth2), BikeTitle, TitlesGUI);
		
		// if not unlocked show dollar values
		if(isBikeLocked)
		{
			// Changes the shared title style, so this font size carries over to the next pass's
			// header and title.
			TitlesGUI.fontSize = 26;
			GUI.Label(new Rect(0.05f*_groupWidth2, 0.04f*_groupWidth2, 0.4f*_groupWidth2, 0.1f*_groupWidth2), "Requires:", TitlesGUI);
			
			//coins and near miss
			GUI.DrawTexture(new Rect(0.1f * _groupWidth2, 0.12f * _groupWidth2, 0.047f * _groupWidth2, 0.07f * _groupWidth2), DollarSignTex);
	
			// score texts
			GUI.Label(new Rect(0.16f * _groupWidth2, 0.12f * _groupWidth2, 0.1f * _groupWidth2, 0.07f * _groupWidth2), DollarsToUnlock, SelMenuGUI);
		}
		
		// Previous scene button
		if(GUI.Button(BackBtnRect.rect, string.Empty, BackBtnStyle))
		{
			// The click sound is queued just before the scene change replaces this scene.
			audio.PlayOneShot(ClickSound);
			Application.LoadLevel(0);
		}
		
		// Start scene button
		if(!isBikeLocked && GUI.Button(PlayBtnRect.rect, string.Empty, PlayBtnStyle))
		{
			audio.PlayOneShot(ClickSound);
			print("play");
			// Leaving the scene keeps GameControl.PlayerBike, which setGameObjects set to the bike
			// last shown.
			Application.LoadLevel(2);
		}
		
		GUI.EndGroup();
		
		// animate frames navigate to new scene
		if(HideAnimation){
			// HideAnimation is set by the centre select button and cleared at once, so the
			// fade-out and slide-out start only once.
			audio.Play();
			HideAnimation = false;
			
			// The ring and buttons fade out while the frames move back to the saved off-screen
			// coordinates.
			LeanTween.alpha(CircleMenuRect,0, 1.01f);
			// circle button fade out effect
			LeanTween.alpha(Button1Rect,0,1.01f);
			LeanTween.alpha(Button2Rect,0,1.01f);
			LeanTween.alpha(Button3Rect,0,1.01f);
			LeanTween.alpha(Button4Rect,0,1.01f);
			
			LeanTween.move(Frame1HideRect,new Vector2(FrameTemp1Rect.rect.x, FrameTemp1Rect.rect.y), 1f);
			LeanTween.move(Frame2HideRect,new Vector2(FrameTemp2Rect.rect.x, FrameTemp2Rect.rect.y), 1f);
		}
 
		// Render circular menu items
		if(isBikeAnimFinished && !ShowUnlockDialog){
			
			// The ring and select button only show after the bike has stopped and while no unlock
			// dialog is open.
			GUI.BeginGroup(CharGroupRect.rect);
			 
			// The centre button acts on the last ring choice, checking its saved lock key directly
			// rather than the isBikeLocked field.
			if(GUI.Button(SelectCharBtnRect.rect, string.Empty, SelectCharBtnStyle)){
				
				if( (NextSelectedBike == "HarleyVRodDef" && PlayerPrefs.GetString(GameControl.HARLEY_DEF_LOCKED_KEY) == "true")
					|| (NextSelectedBike == "HayabusaBikeBlue" && PlayerPrefs.GetString(GameControl.HAYABUSA_BLUE_LOCKED_KEY) == "true")
					|| (NextSelectedBike == "HarleyVRodRed" && PlayerPrefs.GetString(GameControl.HARLEY_RED_LOCKED_KEY) == "true"))
				{
					// Locked choice: open the unlock dialog and leave the current bike in place.
					ShowUnlockDialog = true;
				}else{
					// Unlocked choice: start the hide tweens and let Update send the bike off.
					HideAnimation = true;
					// so that bike animation plays again
					isBikeAnimFinished = false;
					// Clearing the target makes LateUpdate stop aiming until setGameObjects
					// assigns the next bike.
					target = null;
					// Stop Camera rotation
					StartCameraRotation = false;
					NextBike = true;
				}
			}
			
			GUI.EndGroup();
			
			// circular image st
			GUIUtility.RotateAroundPivot(rotAngle, pivot);
  
			// The matrix is saved after the rotation, so the button group below is drawn with the
			// same rotation and the buttons stay on the ring.
			Matrix4x4 _matrix = GUI.matrix;
			GUI.DrawTexture(CircleMenuRect.rect, CircularMenuTex );
			GUI.matrix = _matrix;
			
			// circular menu button group
			GUI.BeginGroup(CircleMenuRect.rect);
			
			// Clicking the bike already chosen does nothing, so the ring does not re-spin and the
			// sound does not replay.
			if (GUI.Button(Button1Rect.rect, string.Empty, Char1BtnStyle)){
				if(NextSelectedBike != "HayabusaBike" || NextSelectedBike == null){
					NextSelectedBike = "HayabusaBike";
					SetCharacterBtnSelectors(NextSelectedBike);
					SetCircleAnimation(1);
					audio.PlayOneShot(RotSound);
				}
			}
			
			if (GUI.Button(Button2Rect.rect, string.Empty, Char2BtnStyle)){
				if(NextSelectedBike != "HarleyVRodDef" || NextSelectedBike == null){
					NextSelectedBike = "HarleyVRodDef";
					SetCharacterBtnSelectors(NextSelectedBike);
					SetCircleAnimation(2);
					audio.PlayOneShot(RotSound);
				}
			}
			
			if (GUI.Button(Button3Rect.rect, string.Empty, Char3BtnStyle)){
				if(NextSelectedBike != "HayabusaBikeBlue" || NextSelectedBike == null){
					NextSelectedBike = "HayabusaBikeBlue";
					SetCharacterBtnSelectors(NextSelectedBike);
					SetCircleAnimation(3);
					audio.PlayOneShot(RotSound);
				}
			}
			
			if (GUI.Button(Button4Rect.rect, string.Empty, Char4BtnStyle)){
				if(NextSelectedBike != "HarleyVRodRed" || NextSelectedBike == null){
					NextSelectedBike = "HarleyVRodRed";
					SetCharacterBtnSelectors(NextSelectedBike);
					SetCircleAnimation(4);
					audio.PlayOneShot(RotSound);
				}
			}
			
			GUI.EndGroup();
		}
		
		// circular rotation
		if(moved && isCircularAnimFinished){
			// Starts one tween toward rotAngle and clears moved; RotationFinished re-arms the next
			// spin when the tween completes.
			isCircularAnimFinished = false;
			
			var _rotation = LeanTween.rotate(CircleMenuRect, rotAngle, 1.0f );
			_rotation.setOnComplete(RotationFinished)
			.setEase( LeanTweenType.easeOutElastic );
			
			moved = false;
		}
		
		// Render Circular Unlock Dialog
		if(ShowUnlockDialog)
			UnlockDialog();
    }
	
	// Function to set circle rotation animations
	public void SetCircleAnimation(int clickedBtn)
	{
		// Any value raises moved, but only 1 to 4 change rotAngle; other values spin to the angle
		// already held.
		moved = true;
		
		switch (clickedBtn) 
		{
		    case 1:
				rotAngle = 0;
		        break;     
		    case 2:
				rotAngle = 90;
		        break;
		    case 3:
				rotAngle = 180;
		        break;
		    case 4:
				rotAngle = 270;
		        break;
		}  
		
		// Records the last clicked button index.
		currentButton = clickedBtn;
	}
	
	// Rotation callback
	public void RotationFinished()
	{
		 // Callback for the ring rotate tween in OnGUI; setting the flag lets a queued moved
		 // request start its tween on the next GUI pass.
		 isCircularAnimFinished = true;
		 rotation = 180;
	}

	// Function to provide bike movement animation
	public void Update()
	{
		
		// Rotate Tyres
        TmFrontWheel.RotateAround(Vector3.right, TyreRotationSpeed);
        // Turns about the world x axis through the wheel's own position, by TyreRotationSpeed
        // degrees each frame.
        TmRearWheel.RotateAround(Vector3.right, TyreRotationSpeed);
		
		
		// Rear Wheeling animation
        if (!RearWheelingAnimPlayed)
        {
            // Only the two Hayabusa models have the wheeling clips; the VRod bikes skip the rear
            // wheeling on arrival.
            if (GameControl.PlayerBike == "HayabusaBikeBlue" || GameControl.PlayerBike == "HayabusaBike")
            {
                RearWheelingAnimPlayed = true;
				mTransform.animation.Play("RearWheeling");
                TmCharacter.animation.Play("RearWheelingUp");
				// Slows every clip on the bike and rider to 0.6 speed so the wheelie stretches
				// over the ride-in.
				foreach (AnimationState state in mTransform.animation) {
                     state.speed = 0.6F;
                }
				foreach (AnimationState state in TmCharacter.animation) {
                     state.speed = 0.6F;
                }
            }
        }

		// Start camera rotation
        if (mTransform.position.z <= FirstPos.transform.position.z)
			StartCameraRotation = true;

		 // Move forward until the second position is reached
        if (mTransform.position.z > SecondPos.transform.position.z)
        {
            // Translate moves along the bike's local forward at 8 units per second; the bike
            // advances until its z drops to SecondPos.
            mTransform.Translate(Vector3.forward * Time.deltaTime * 8);
            BikeChanged = false;
        }
		else{
			if(!BikeChanged)
            {
                // BikeChanged is cleared on every moving frame, so this branch fires once per
                // arrival: it shows the ring, starts the menu slide-in and stops the wheels.
                BikeChanged = true;
                isBikeAnimFinished = true;
                StartMenuAnimation = true;
                transform.LookAt(null);
				
                TyreRotationSpeed = 0;
            }
		}
        

        // Front Wheeling animation
        if (!FrontWheelingAnimPlayed){
			// Fires once when z passes below ThirdPos; Hayabusa bikes play the front wheeling
			// clips at 0.2 speed, the VRod bikes play the rider's stunt clip.
			if (mTransform.position.z < ThirdPos.transform.position.z) {
				FrontWheelingAnimPlayed = true;
				if(GameControl.PlayerBike == "HayabusaBike" || GameControl.PlayerBike == "HayabusaBikeBlue")
				{
					mTransform.animation.Play("FrontWheeling");
					TmCharacter.animation.Play("FrontWheelingDown");
					foreach (AnimationState state in mTransform.animation) 
					{
						 state.speed = 0.2f;
					}
					foreach (AnimationState state in TmCharacter.animation) 
					{
						 state.speed = 0.2f;
					}
				}else if(GameControl.PlayerBike == "HarleyVRodDef" || GameControl.PlayerBike == "HarleyVRodRed")
				{
					TmCharacter.animation.Play("Stunt");
				}
			}
		}
		
		// Start accelaration
        if (NextBike){
			
			// Runs every frame while the bike leaves: wheels spin again and the Hayabusa models
			// replay the rear wheeling.
			TyreRotationSpeed = 10;
			
			if(mTransform.gameObject.name == "HayabusaBike" || mTransform.gameObject.name == "HayabusaBikeBlue"){
				mTransform.animation.Play("RearWheeling");
				TmCharacter.animation.Play("RearWheelingUp");
				foreach (AnimationState state in mTransform.animation) {
					 state.speed = 0.6F;
				}
				foreach (AnimationState state in TmCharacter.animation) {
					 state.speed = 0.6F;
				}
			}
			
			// The bike drives on until its z reaches ForthPos.
			if (mTransform.position.z > ForthPos.transform.position.z)
				mTransform.Translate(Vector3.forward * Time.deltaTime * 8);
			else{
				NextBike = false;
				// The leaving bike is parked 4 units past FirstPos on z before it is hidden, so
				// the next time it is activated it rides in from there and passes FirstPos again.
				mTransform.position = new Vector3(mTransform.position.x, mTransform.position.y, (FirstPos.transform.position.z + 4) );
				mTransform.gameObject.SetActive(false);
				// With no bike picked yet, the current one rides in again.
				setGameObjects(NextSelectedBike ?? GameControl.PlayerBike);
				// Clearing both flags lets the next bike play its wheeling animations on its own
				// ride-in.
				FrontWheelingAnimPlayed = false;
                RearWheelingAnimPlayed = false;
			}
		}
		
	}

	// function to set game objects
	public Transform setGameObjects(string selectedGObject)
	{
		// Each branch writes the static GameControl.PlayerBike, activates that bike, caches its
		// transforms and makes it the aim target; it does not deactivate the previous bike, which
		// callers must hide first.
		if (selectedGObject == "HayabusaBike"){
			GameControl.PlayerBike = "HayabusaBike";
			gmoHayabusBike.SetActive(true);
			mTransform = gmoHayabusBike.transform;
			// The child paths differ by model: Hayabusa wheels sit under hayabusa_frontwheel and
			// hayabusa_backwheel, VRod wheels under body, and each name must exist in that model's
			// hierarchy.
			TmCharacter = mTransform.Find("character");
			TmFrontWheel = mTransform.Find("hayabusa_frontwheel").transform.Find("hayabusa_backwheel").transform.Find("handle").transform.Find("tyre_f");
			TmRearWheel = mTransform.Find("hayabusa_frontwheel").transform.Find("hayabusa_backwheel").transform.Find("tyre_b");
			
			target= mTransform;
			return gmoHayabusBike.transform;
		}else if(selectedGObject == "HayabusaBikeBlue"){
			GameControl.PlayerBike = "HayabusaBikeBlue";
			gmoHayabusBikeBlue.SetActive(true);
			mTransform = gmoHayabusBikeBlue.transform;
			TmCharacter = mTransform.Find("character");
			TmFrontWheel = mTransform.Find("hayabusa_frontwheel").transform.Find("hayabusa_backwheel").transform.Find("handle").transform.Find("tyre_f");
			TmRearWheel = mTransform.Find("hayabusa_frontwheel").transform.Find("hayabusa_backwheel").transform.Find("tyre_b");
			
			target= mTransform;
			return gmoHayabusBikeBlue.transform;
		}else if(selectedGObject == "HarleyVRodDef"){
			GameControl.PlayerBike = "HarleyVRodDef";
			gmoHarleyVRodDef.SetActive(true);
			mTransform = gmoHarleyVRodDef.transform;
			TmCharacter = mTransform.Find("character");
			TmFrontWheel = mTransform.Find("body").transform.Find("handle").transform.Find("tyre_f");
			TmRearWheel = mTransform.Find("body").transform.Find("tyre_b");
			
			target= mTransform;
			return gmoHarleyVRodDef.transform;
		}else if(selectedGObject == "HarleyVRodRed"){
			GameControl.PlayerBike = "HarleyVRodRed";
			gmoHarleyVRodRed.SetActive(true);
			mTransform = gmoHarleyVRodRed.transform;
			TmCharacter = mTransform.Find("character");
			TmFrontWheel = mTransform.Find("body").transform.Find("handle").transform.Find("tyre_f");
			TmRearWheel = mTransform.Find("body").transform.Find("tyre_b");
			
			target= mTransform;
			return gmoHarleyVRodRed.transform;
		}
		// An unknown name changes nothing and returns null.
		return null;
	}
	
    public void LateUpdate()
    {
        // Skips aiming while no bike is set, which happens between the select click and the bike
        // swap.
        if (!target)
            return;

        // Only the four bike names are followed; any other target is ignored.
        string targetName = target.gameObject.name;
        if (targetName == "HayabusaBike" || targetName == "HarleyVRodDef" || targetName == "HayabusaBikeBlue" || targetName == "HarleyVRodRed"){
			// Eases toward facing the bike's origin, covering deltaTime × 5 of the remaining turn
			// each frame.
			Quaternion lookRotation = Quaternion.LookRotation(target.position - transform.position);
        	transform.rotation = Quaternion.Slerp(transform.rotation, lookRotation, Time.deltaTime * 5f);
 	
			// Once the bike has passed FirstPos, this snaps the aim to a point 1 unit above the
			// bike, overriding the eased turn set just before.
			if(StartCameraRotation){
            	transform.LookAt(new Vector3(target.position.x, target.position.y + 1, target.position.z));
			}	
		}
 	
    }

}
