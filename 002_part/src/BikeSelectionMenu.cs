/*
 * Runs the bike selection screen: a chosen bike rides toward the camera, and once it arrives an
 * animated GUI overlay lets the player pick, unlock and play a bike. Update drives the ride in and
 * out along the z axis past four scene markers and raises flags such as StartMenuAnimation,
 * isBikeAnimFinished and NextBike. OnGUI reacts to those flags with LeanTween animations and
 * buttons. LateUpdate turns this object, used as the camera, toward target. setGameObjects swaps
 * the active bike, and SetCharacterBtnSelectors reloads the button art, title and lock state; coin
 * balance and unlock flags live in PlayerPrefs.
 */
using UnityEngine;

[System.Serializable]
public class BikeSelectionMenu : MonoBehaviour {

	// mTransform is character current class Transform 
	private Transform mTransform;
	/// <summary>
	/// Child transforms of the active bike, found by path in setGameObjects; the wheels are spun
	/// every frame in Update.
	/// </summary>
	private Transform TmCharacter;
	private Transform TmFrontWheel;
	private Transform TmRearWheel;

	// Bikes to be shown on selection menu
	private GameObject gmoHayabusBike;
	/// <summary>
	/// Scene bikes cached in Awake; only the one passed to setGameObjects is active at a time.
	/// </summary>
	private GameObject gmoHayabusBikeBlue;
	private GameObject gmoHarleyVRodDef;
	private GameObject gmoHarleyVRodRed;

	// Default GameObject Positions

	private GameObject FirstPos;
	/// <summary>
	/// Markers along z. Crossing FirstPos starts camera tracking, passing ThirdPos starts the front
	/// wheeling, SecondPos is where the bike stops, ForthPos is where a leaving bike is swapped
	/// out.
	/// </summary>
	private GameObject SecondPos;
	private GameObject ThirdPos;
	private GameObject ForthPos;

	/// <summary>
	/// Guard each wheeling animation to once per ride; both are cleared when a new bike is brought
	/// in.
	/// </summary>
	private bool FrontWheelingAnimPlayed;
	private bool RearWheelingAnimPlayed;
	private bool StartCameraRotation;
	
	/// <summary>
	/// Angle passed to RotateAround for each wheel every frame; 0 stops the wheels on arrival, and
	/// it goes back to 10 when the bike leaves.
	/// </summary>
	private int TyreRotationSpeed =10;

	// target object to be followed by camera
	public Transform target;
	
	/// <summary>
	/// Set by the select button; while true, Update rides the current bike out past ForthPos and
	/// brings in NextSelectedBike.
	/// </summary>
	private bool NextBike = false;
	private string NextSelectedBike;

	/// <summary>
	/// Screen size cached once in Start; all GUI rects are fractions of these, so a later resize is
	/// not picked up.
	/// </summary>
	private int w;
	private int h;
	public Texture CircularMenuTex;
	private Texture Frame1Tex;
	private Texture Frame2Tex;
	private Texture NearMissTxtTex;
	private Texture DollarSignTex;
	private Texture ProgressTex;
	private Texture UnlockDlgTex;

	public GUIStyle SelMenuGUI;
	public GUIStyle TitlesGUI;

	// Ui Buttons styles

	public GUIStyle Char1BtnStyle;
	public GUIStyle Char2BtnStyle;
	public GUIStyle Char3BtnStyle;
	public GUIStyle Char4BtnStyle;
	public GUIStyle SelectCharBtnStyle;
	public GUIStyle BackBtnStyle;
	public GUIStyle PlayBtnStyle;
	public GUIStyle UnlockBtnStyle;
	public GUIStyle CancelBtnStyle;

	// UI Objects Rects

	private LTRect Frame1Rect;
	private LTRect Frame2Rect;

	/// <summary>
	/// Rects that LeanTween moves; the frames are drawn from these, not from Frame1Rect or
	/// Frame2Rect, which only hold the on-screen targets.
	/// </summary>
	private LTRect Frame1HideRect;
	private LTRect Frame2HideRect;

	/// <summary>
	/// Fixed copies of the off-screen start positions, kept because the Hide rects themselves are
	/// tweened away from them.
	/// </summary>
	private LTRect FrameTemp1Rect;
	private LTRect FrameTemp2Rect;

	private LTRect BackBtnRect;
	private LTRect PlayBtnRect;

	/// <summary>
	/// Square of 0.42 of screen width; buttons 1 to 4 are placed inside it relative to its width.
	/// </summary>
	private LTRect CircleMenuRect;

	private LTRect Button1Rect;
	private LTRect Button2Rect;
	private LTRect Button3Rect;
	private LTRect Button4Rect;
	private LTRect CharGroupRect;
	private LTRect SelectCharBtnRect;
	
	/// <summary>
	/// Screen point the circular menu rotates around, the centre of CircleMenuRect.
	/// </summary>
	private Vector2 pivot;
	
	/// <summary>
	/// 0, 90, 180 or 270 degrees for buttons 1 to 4, set in SetCircleAnimation.
	/// </summary>
	private int rotAngle=0;
	
	private float rotation=90;
	private int currentButton=1;
	
	/// <summary>
	/// Gate so a new rotation tween starts only after RotationFinished reports the previous one
	/// done.
	/// </summary>
	private bool isCircularAnimFinished = true;
	
	/// <summary>
	/// Request flag from SetCircleAnimation, consumed by OnGUI when it starts the rotation tween.
	/// </summary>
	private bool moved;
	
	private bool ShowUnlockDialog;
	/// <summary>
	/// One-shot triggers set in Update or OnGUI and cleared by OnGUI as soon as it starts the
	/// matching tweens.
	/// </summary>
	private bool StartMenuAnimation;
	private bool HideAnimation;
	/// <summary>
	/// True from the moment a bike reaches SecondPos until the select button sends it away; the
	/// selection buttons are only drawn while it is true.
	/// </summary>
	private bool isBikeAnimFinished;
	/// <summary>
	/// Lets the arrival at SecondPos be handled once: set there, cleared on every frame the bike is
	/// still moving.
	/// </summary>
	private bool BikeChanged=true;

	/// <summary>
	/// Recomputed by SetCharacterBtnSelectors; hides the play button and shows the price row.
	/// </summary>
	private bool isBikeLocked;

	private string BikeTitle;
	private string DollarsToUnlock;
	/// <summary>
	/// Copies of the PlayerPrefs coin and best score values shown in the top frame.
	/// </summary>
	private int DollarsCollected;
	private int BestNearMiss;

	public AudioClip RotSound;
	public AudioClip ClickSound;
	
	/// <summary>
	/// GameObject.Find only returns active objects, so the bikes are looked up here before Start
	/// deactivates them.
	/// </summary>
	public void Awake () {
		gmoHayabusBike= GameObject.Find("HayabusaBike");
		gmoHayabusBikeBlue = GameObject.Find("HayabusaBikeBlue");
		gmoHarleyVRodDef = GameObject.Find("HarleyVRodDef");
		gmoHarleyVRodRed = GameObject.Find("HarleyVRodRed");
	}
	
	public void Start () {

		// Every bike is turned off first so that only the one activated below is visible.
		w = Screen.width;
		h = Screen.height;
		gmoHarleyVRodRed.SetActive(false);
		gmoHayabusBike.SetActive(false);
		gmoHayabusBikeBlue.SetActive(false);
		gmoHarleyVRodDef.SetActive(false);

		// PlayerPrefs.GetInt returns 0 for a missing key, so a fresh install shows 0 coins.
		DollarsCollected = PlayerPrefs.GetInt(GameControl.COINS_KEY);
		BestNearMiss = PlayerPrefs.GetInt(GameControl.BEST_SCORE_KEY);

		// The saved bike is set up and ridden in again; if the name matches none of the four, no
		// bike is activated.
		if(GameControl.PlayerBike == "HayabusaBike")
		{
			SetCharacterBtnSelectors(GameControl.PlayerBike);
			setGameObjects ("HayabusaBike");
		}
		else if(GameControl.PlayerBike == "HarleyVRodDef")
		{
			SetCharacterBtnSelectors(GameControl.PlayerBike);
			setGameObjects ("HarleyVRodDef");
		}
		else if(GameControl.PlayerBike == "HayabusaBikeBlue")
		{
			SetCharacterBtnSelectors(GameControl.PlayerBike);
			setGameObjects ("HayabusaBikeBlue");
		}
		else if(GameControl.PlayerBike == "HarleyVRodRed")
		{
			SetCharacterBtnSelectors(GameControl.PlayerBike);
			setGameObjects ("HarleyVRodRed");
		}
			
		// These must be scene objects with these exact names; Update reads their z positions every
		// frame.
		FirstPos = GameObject.Find("FirstPosition");
		SecondPos = GameObject.Find("SecondPosition");
		ThirdPos = GameObject.Find("ThirdPosition");
		ForthPos = GameObject.Find("ForthPosition");

		// Textures come from a Resources folder by name; a missing asset gives null through the as
		// cast.
		Frame1Tex = Resources.Load("Frame1") as Texture;
		Frame2Tex = Resources.Load("Frame2") as Texture;
		NearMissTxtTex = Resources.Load("NearMissText") as Texture;
		DollarSignTex = Resources.Load("DollarSign") as Texture;
		CircularMenuTex = Resources.Load("Circular_Menu") as Texture;
		UnlockDlgTex =  Resources.Load("UnlockBg") as Texture;

		// set UI Button Styles

		Char1BtnStyle.normal.background = Resources.Load("character1") as Texture2D;
		// Each circular button shows its On image for both hover and press.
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


		// Example at 1000x600: x 500, y 72, width and height 420, so pivot is (710, 282).
		CircleMenuRect = new LTRect(0.5f*w,0.12f*h,0.42f*w,0.42f*w);
		pivot = new Vector2(0.5f*w + CircleMenuRect.rect.width*0.5f,0.12f*h + CircleMenuRect.rect.height*0.5f);

		// Frames

		Frame1Rect = new LTRect(w*0.01f,h*0.03f,w*0.98f,w*0.28f);
		// Frame 2 sits directly under frame 1; at 1000x600 frame 1 spans y 18 to 298 and frame 2
		// starts at 298.
		Frame2Rect = new LTRect(w*0.01f,h*0.03f+w*0.28f,w*0.98f,w*0.28f);

		// Start positions off screen: at 1000x600 frame 1 is at y -460 and frame 2 at y 780, so
		// the start tween slides them in from above and below.
		Frame1HideRect = new LTRect(w*0.01f,-(h*0.3f+w*0.28f),w*0.98f,w*0.28f);
		Frame2HideRect = new LTRect(w*0.01f,h + h*0.3f,w*0.98f,w*0.28f);

		FrameTemp1Rect = new LTRect(w*0.01f,-(h*0.3f+w*0.28f),w*0.98f,w*0.28f);
		FrameTemp2Rect = new LTRect(w*0.01f, h + h*0.3f,w*0.98f,w*0.28f);

		// Circular Buttons

		int circularMeuWidth = (int)CircleMenuRect.rect.width;
		// All offsets use width, which equals height for this square.
		int circularMeuHeight = (int)CircleMenuRect.rect.height;

		// Buttons sit at top, left, bottom and right of the circle; at width 420 button 1 is at
		// (163.8, 25.2) with size 88.2.
		Button1Rect = new LTRect(circularMeuWidth*0.39f,circularMeuHeight*0.06f,circularMeuWidth*0.21f,circularMeuWidth*0.21f);
		Button2Rect = new LTRect(circularMeuWidth*0.065f,circularMeuWidth*0.4f,circularMeuWidth*0.21f,circularMeuWidth*0.21f);
		Button3Rect = new LTRect(circularMeuWidth*0.39f,circularMeuWidth*0.73f,circularMeuWidth*0.21f,circularMeuWidth*0.21f);
		Button4Rect = new LTRect(circularMeuWidth*0.73f,circularMeuWidth*0.4f,circularMeuWidth*0.21f,circularMeuWidth*0.21f);

		CharGroupRect = new LTRect(0.5f*w,0.12f*h,0.42f*w,0.42f*w);
		// Centre button of 0.46 of the circle, drawn in CharGroupRect, which covers the same area
		// as the circle.
		SelectCharBtnRect = new LTRect(circularMeuWidth*0.27f,circularMeuWidth*0.27f,circularMeuWidth*0.46f,circularMeuWidth*0.46f);
		
	}

	/// <summary>
	/// Loads the centre button art, title and progress image for a bike name and works out whether
	/// it is still locked. A lock flag counts only when its PlayerPrefs string is exactly "true",
	/// so a missing key means unlocked.
	/// </summary>
	public void SetCharacterBtnSelectors (string character)
	{
		// Reset first so that picking an unlocked bike clears the previous bike's lock state.
		isBikeLocked = false;

		// The first bike has no lock check and is always available.
		if(character == "HayabusaBike")
		{	
			// Set Selectcharacter button options

			SelectCharBtnStyle.normal.background = Resources.Load("CharacterBtn1") as Texture2D;
			SelectCharBtnStyle.hover.background = Resources.Load("CharacterBtn1On") as Texture2D;
			SelectCharBtnStyle.active.background = Resources.Load("CharacterBtn1On") as Texture2D;

			BikeTitle = "Suzuki Hayabusa White";

			ProgressTex = Resources.Load("Progress1") as Texture;
		}
		else if(character == "HarleyVRodDef")
		{	
			// Set unlock conditions 

			if(PlayerPrefs.GetString(GameControl.HARLEY_DEF_LOCKED_KEY) == "true")
			{
				// The prices 600, 1100 and 800 shown here must match the amounts UnlockDialog
				// checks and deducts.
				isBikeLocked = true;
				DollarsToUnlock = "600";

				SelectCharBtnStyle.normal.background = Resources.Load("Character2Locked") as Texture2D;
				SelectCharBtnStyle.hover.background = Resources.Load("Character2Locked") as Texture2D;
				SelectCharBtnStyle.active.background = Resources.Load("Character2Locked") as Texture2D;
			}
			else
			{	
				// Set bike options

				SelectCharBtnStyle.normal.background = Resources.Load("CharacterBtn2") as Texture2D;
				SelectCharBtnStyle.hover.background = Resources.Load("CharacterBtn2On") as Texture2D;
				SelectCharBtnStyle.active.background = Resources.Load("CharacterBtn2On") as Texture2D;
			}

			BikeTitle = "Harley Davidson VRod";

			ProgressTex = Resources.Load("Progress2") as Texture;
		}
		else if(character == "HayabusaBikeBlue")
		{	
			// Set unlock conditions 

			if(PlayerPrefs.GetString(GameControl.HAYABUSA_BLUE_LOCKED_KEY) == "true")
			{
				DollarsToUnlock = "1100";
				isBikeLocked = true;

				SelectCharBtnStyle.normal.background = Resources.Load("Character3Locked") as Texture2D;
				SelectCharBtnStyle.hover.background = Resources.Load("Character3Locked") as Texture2D;
				SelectCharBtnStyle.active.background = Resources.Load("Character3Locked") as Texture2D;
			}
			else
			{
				// Set bike options
				SelectCharBtnStyle.normal.background = Resources.Load("CharacterBtn3") as Texture2D;
				SelectCharBtnStyle.hover.background = Resources.Load("CharacterBtn3On") as Texture2D;
				SelectCharBtnStyle.active.background = Resources.Load("CharacterBtn3On") as Texture2D;
			}

			BikeTitle = "Suzuki Hayabusa Blue";

			ProgressTex = Resources.Load("Progress1") as Texture;
		}
		else if(character == "HarleyVRodRed")
		{
			// Set unlock conditions 

			if(PlayerPrefs.GetString(GameControl.HARLEY_RED_LOCKED_KEY) == "true")
			{
				DollarsToUnlock = "800";
				isBikeLocked = true;

				SelectCharBtnStyle.normal.background = Resources.Load("Character4Locked") as Texture2D;
				SelectCharBtnStyle.hover.background = Resources.Load("Character4Locked") as Texture2D;
				SelectCharBtnStyle.active.background = Resources.Load("Character4Locked") as Texture2D;
			}
			else
			{
				// Set bike options
				SelectCharBtnStyle.normal.background = Resources.Load("CharacterBtn4") as Texture2D;
				SelectCharBtnStyle.hover.background = Resources.Load("CharacterBtn4On") as Texture2D;
				SelectCharBtnStyle.active.background = Resources.Load("CharacterBtn4On") as Texture2D;
			}

			BikeTitle = "Harley Davidson VRod";

			ProgressTex = Resources.Load("Progress2") as Texture;
		}
	}

	/// <summary>
	/// Draws the unlock prompt over the circle and handles its two buttons; OnGUI calls it every
	/// frame while ShowUnlockDialog is true.
	/// </summary>
	public void UnlockDialog ()
	{
		// Unlock bike dialog
		GUI.matrix = Matrix4x4.identity;
		// GUI.matrix is reset first so the rotation applied to the circular menu does not turn the
		// dialog.
		LTRect CharGroupRect = new LTRect(0.5f*w,0.12f*h,0.42f*w,0.42f*w);
		GUI.BeginGroup(CharGroupRect.rect);

		int CharGroupRectWidth = (int)CharGroupRect.rect.width;
		int CharGroupRectHeight = (int)CharGroupRect.rect.height;


		// The locked art currently on the centre button is reused as the dialog background.
		UnlockDlgTex = SelectCharBtnStyle.normal.background;
		GUI.DrawTexture(new Rect(0,0,CharGroupRectWidth,CharGroupRectHeight),UnlockDlgTex);

		// Both buttons are positioned in the group's local space; at a 420 group they are 147
		// square at y 252.
		if (GUI.Button(new Rect(0.17f*CharGroupRectWidth, 0.6f*CharGroupRectHeight, 0.35f*CharGroupRectWidth,0.35f*CharGroupRectWidth),string.Empty,UnlockBtnStyle))
		{
			audio.PlayOneShot(ClickSound);
			// Deduct bike cost
			int coinBalance = PlayerPrefs.GetInt(GameControl.COINS_KEY);

			// Reads the stored balance rather than DollarsCollected. Example: 1200 coins and the
			// blue sport bike (1100) flips its flag to "false" and leaves 100; with 700 coins and
			// an 800 bike nothing matches and the balance is written back unchanged.
			if(NextSelectedBike == "HarleyVRodDef" && coinBalance >= 600)
			{
				PlayerPrefs.SetString(GameControl.HARLEY_DEF_LOCKED_KEY,"false");
				coinBalance-=600;
			}
			else if(NextSelectedBike == "HayabusaBikeBlue" && coinBalance >= 1100)
			{	
				PlayerPrefs.SetString(GameControl.HAYABUSA_BLUE_LOCKED_KEY,"false");
				coinBalance-=1100;
			}
			else if(NextSelectedBike == "HarleyVRodRed" && coinBalance >= 800)
			{
				PlayerPrefs.SetString(GameControl.HARLEY_RED_LOCKED_KEY,"false");
				coinBalance-=800;
			}

			// The balance is saved and shown whether or not a purchase happened.
			DollarsCollected = coinBalance;

			PlayerPrefs.SetInt(GameControl.COINS_KEY,coinBalance);
			PlayerPrefs.Save();

			// update character buttons

			SetCharacterBtnSelectors(NextSelectedBike);

			ShowUnlockDialog = false;
		}
		if (GUI.Button(new Rect(0.48f*CharGroupRectWidth, 0.6f*CharGroupRectHeight, 0.35f*CharGroupRectWidth,0.35f*CharGroupRectWidth),string.Empty,CancelBtnStyle))
		{
			audio.PlayOneShot(ClickSound);
			ShowUnlockDialog = false;
		}
		GUI.EndGroup();
	}
	
	/// <summary>
	/// Called several times per frame by Unity's IMGUI. Draws the two info frames, then the
	/// circular selector while a bike is parked, and runs the show, hide and rotate tweens that
	/// Update and the buttons request through flags.
	/// </summary>
	public void OnGUI (){

		// Start menu animations
		if(StartMenuAnimation)
		{
			// Clearing the flag right away keeps these tweens from being restarted on the next GUI
			// event.
			audio.Play();
			StartMenuAnimation = false;

			// Slides the frames from their off-screen Hide rects to the on-screen Frame rects with
			// an elastic ease over 1 second.
			LeanTween.move(Frame1HideRect,new Vector2(Frame1Rect.rect.x,Frame1Rect.rect.y),1f).setEase(LeanTweenType.easeOutElastic);
			LeanTween.move(Frame2HideRect,new Vector2(Frame2Rect.rect.x,Frame2Rect.rect.y),1f).setEase(LeanTweenType.easeOutElastic);

			// Circular menu animation

			LeanTween.alpha(CircleMenuRect,0,0.01f);
			// A near-instant fade to 0, then a fade to 1 after a 0.5 second delay, so the circle
			// appears after the frames start moving.
			LeanTween.alpha(Button1Rect,0,0.01f);
			LeanTween.alpha(Button2Rect,0,0.01f);
			LeanTween.alpha(Button3Rect,0,0.01f);
			LeanTween.alpha(Button4Rect,0,0.01f);

			LeanTween.alpha(CircleMenuRect,1,2f).setDelay(0.5f);
			LeanTween.alpha(Button1Rect,1,1f).setDelay(0.5f);
			LeanTween.alpha(Button2Rect,1,1f).setDelay(0.5f);
			LeanTween.alpha(Button3Rect,1,1f).setDelay(0.5f);
			LeanTween.alpha(Button4Rect,1,1f).setDelay(0.5f);
		}

		// Drawn at the tweened rects, so the frames follow the slide in and out.
		GUI.DrawTexture(Frame1HideRect.rect,Frame1Tex);
		GUI.DrawTexture(Frame2HideRect.rect,Frame2Tex);

		// Dark top Frame [ high scores and money ]

		GUI.BeginGroup(Frame1HideRect.rect);

		int Frame1Rectwidth = (int)Frame1HideRect.rect.width;
		int Frame1Rectheight = (int)Frame1HideRect.rect.height;

		// Style fields are changed in place each pass, so the last values set here also affect
		// later labels that use the same style.
		TitlesGUI.fontSize = 35;
		TitlesGUI.normal.textColor = new Color(0.015f,0.34f,0.22f);

		TitlesGUI.alignment = TextAnchor.MiddleLeft;

		GUI.Label(new Rect(0.05f*Frame1Rectwidth,0.04f*Frame1Rectwidth,0.3f*Frame1Rectwidth,0.1f*Frame1Rectwidth),"Player Score:",TitlesGUI);

		GUI.DrawTexture(new Rect(0.24f*Frame1Rectwidth,0.12f*Frame1Rectwidth,0.047f*Frame1Rectwidth,0.07f*Frame1Rectwidth),DollarSignTex);
		GUI.DrawTexture(new Rect(0.22f*Frame1Rectwidth,0.2f*Frame1Rectwidth,0.1f*Frame1Rectwidth,0.07f*Frame1Rectwidth),NearMissTxtTex);

		SelMenuGUI.normal.textColor = Color.cyan;
		SelMenuGUI.fontSize = 45;

		// Concatenating with string.Empty turns the int into text for the label.
		GUI.Label(new Rect(0.33f*Frame1Rectwidth,0.12f*Frame1Rectwidth,0.047f*Frame1Rectwidth,0.07f*Frame1Rectwidth),string.Empty + DollarsCollected,SelMenuGUI);
		GUI.Label(new Rect(0.33f*Frame1Rectwidth,0.2f*Frame1Rectwidth,0.1f*Frame1Rectwidth,0.07f*Frame1Rectwidth),string.Empty + BestNearMiss,SelMenuGUI);
		GUI.EndGroup();

		// light bottom Frame [ play ,back ,progress bar and bike name ]
		GUI.BeginGroup(Frame2HideRect.rect);

		// Button rects are rebuilt every pass from the current frame size, in the frame group's
		// local space.
		int Frame2Rectwidth = (int)Frame2HideRect.rect.width;
		int Frame2Rectheight = (int)Frame2HideRect.rect.height;


		BackBtnRect = new LTRect(Frame2Rectwidth*0.01f,Frame2Rectheight*0.74f,Frame2Rectwidth*0.12f,Frame2Rectwidth*0.05f);
		PlayBtnRect = new LTRect(Frame2Rectwidth*0.87f,Frame2Rectheight*0.74f,Frame2Rectwidth*0.12f,Frame2Rectwidth*0.05f);

		GUI.DrawTexture(new Rect(0.3f*Frame2Rectwidth,0.09f*Frame2Rectwidth,0.24f*Frame2Rectwidth,0.12f*Frame2Rectwidth),ProgressTex);

		TitlesGUI.fontStyle = FontStyle.BoldAndItalic;

		GUI.Label(new Rect(0.07f*Frame2Rectwidth,0f*Frame2Rectheight,0.4f*Frame2Rectwidth,0.1f*Frame2Rectwidth),BikeTitle,TitlesGUI);

		// The price row is only drawn for a locked bike; DollarsToUnlock may hold a stale value
		// otherwise.
		if(isBikeLocked)
		{
			TitlesGUI.fontSize = 26;
			GUI.Label(new Rect(0.05f*Frame2Rectwidth,0.04f*Frame2Rectwidth,0.4f*Frame2Rectwidth,0.1f*Frame2Rectwidth),"Requires:",TitlesGUI);

			GUI.DrawTexture(new Rect(0.1f*Frame2Rectwidth,0.12f*Frame2Rectwidth,0.047f*Frame2Rectwidth,0.07f*Frame2Rectwidth),DollarSignTex);
			GUI.Label(new Rect(0.16f*Frame1Rectwidth,0.12f*Frame1Rectwidth,0.1f*Frame2Rectwidth,0.07f*Frame2Rectwidth),string.Empty + DollarsToUnlock,SelMenuGUI);
		}

		// Scene 0 is loaded on back and scene 2 on play; both are build indices.
		if(GUI.Button(BackBtnRect.rect,string.Empty,BackBtnStyle))
		{
			audio.PlayOneShot(ClickSound);
			Application.LoadLevel(0);
		}

		// A locked bike gets no play button, so it cannot be started until unlocked.
		if(!isBikeLocked)
		if(GUI.Button(PlayBtnRect.rect,string.Empty,PlayBtnStyle))
		{
			audio.PlayOneShot(ClickSound);
			print ("play");
			Application.LoadLevel(2);
		}

		GUI.EndGroup();


		// Fades the circle out and returns the frames to their off-screen positions held in
		// FrameTemp1Rect and FrameTemp2Rect.
		if(HideAnimation)
		{
			audio.Play();
			HideAnimation = false;
			LeanTween.alpha(CircleMenuRect,0,1.01f);
			LeanTween.alpha(Button1Rect,0,1.01f);
			LeanTween.alpha(Button2Rect,0,1.01f);
			LeanTween.alpha(Button3Rect,0,1.01f);
			LeanTween.alpha(Button4Rect,0,1.01f);
			LeanTween.move(Frame1HideRect,new Vector2(FrameTemp1Rect.rect.x,FrameTemp1Rect.rect.y),1f);
			LeanTween.move(Frame2HideRect,new Vector2(FrameTemp2Rect.rect.x,FrameTemp2Rect.rect.y),1f);
		}

		// if bike animation is finished and unlock dialog is not visible
		if(isBikeAnimFinished && !ShowUnlockDialog)
		{
			// Shown only after the bike has parked, so a choice cannot be made while a bike is
			// still riding.
			GUI.BeginGroup(CharGroupRect.rect);
			
			// A locked choice opens the unlock dialog; otherwise the current bike is sent away.
			// Clearing target stops LateUpdate from tracking it during the ride out.
			if (GUI.Button(SelectCharBtnRect.rect,string.Empty,SelectCharBtnStyle))
			{
				// show unlock dialog if bike is locked
				if((NextSelectedBike == "HarleyVRodDef" && PlayerPrefs.GetString(GameControl.HARLEY_DEF_LOCKED_KEY) == "true") || 
				   (NextSelectedBike == "HayabusaBikeBlue" && PlayerPrefs.GetString(GameControl.HAYABUSA_BLUE_LOCKED_KEY) == "true") ||
				   (NextSelectedBike == "HarleyVRodRed" && PlayerPrefs.GetString(GameControl.HARLEY_RED_LOCKED_KEY) == "true"))

					ShowUnlockDialog = true;
				else
				{
					// drive current bike away and bring in the selected one
					HideAnimation = true;
					isBikeAnimFinished = false;
					target = null;
					StartCameraRotation = false;
					NextBike = true;	
				}
			}
			GUI.EndGroup();
			
			// Rotates the GUI by rotAngle around the circle centre for the menu texture and the
			// buttons that follow, so the circle turns with the selection.
			GUIUtility.RotateAroundPivot(rotAngle, pivot);
			Matrix4x4 mat = GUI.matrix;	
			GUI.DrawTexture(CircleMenuRect.rect,CircularMenuTex);
			GUI.matrix = mat;
			// Circular menu buttons
			GUI.BeginGroup(CircleMenuRect.rect);			
			// Pressing the button for the bike already chosen does nothing; a new choice updates
			// the centre button at once and queues the rotation.
			if (GUI.Button(Button1Rect.rect,string.Empty,Char1BtnStyle))
			{
				if(NextSelectedBike != "HayabusaBike" || NextSelectedBike == null)
				{
					NextSelectedBike = "HayabusaBike";
					SetCharacterBtnSelectors(NextSelectedBike);
					SetCircleAnimation(1);
					audio.PlayOneShot(RotSound);
				}
			}
			if (GUI.Button(Button2Rect.rect,string.Empty,Char2BtnStyle))
			{
				if(NextSelectedBike != "HarleyVRodDef" || NextSelectedBike == null)
				{	
					NextSelectedBike = "HarleyVRodDef";
					SetCharacterBtnSelectors(NextSelectedBike);
					SetCircleAnimation(2);
					audio.PlayOneShot(RotSound);
				}
			}
			if (GUI.Button(Button3Rect.rect,string.Empty,Char3BtnStyle))
			{
				if(NextSelectedBike != "HayabusaBikeBlue" || NextSelectedBike == null)
				{
					NextSelectedBike = "HayabusaBikeBlue";
					SetCharacterBtnSelectors(NextSelectedBike);
					SetCircleAnimation(3);
					audio.PlayOneShot(RotSound);
				}
			}
			if (GUI.Button(Button4Rect.rect,string.Empty,Char4BtnStyle))
			{
				if(NextSelectedBike != "HarleyVRodRed" || NextSelectedBike == null)
				{	
					NextSelectedBike = "HarleyVRodRed";
					SetCharacterBtnSelectors(NextSelectedBike);
					SetCircleAnimation(4);
					audio.PlayOneShot(RotSound);
				}
			}
			
			GUI.EndGroup();
		}
		// Start circular rotation animation
		if(moved && isCircularAnimFinished)
		{
			// Only one rotation tween runs at a time; a new selection made meanwhile leaves moved
			// set and is started after RotationFinished.
			isCircularAnimFinished = false;
			// Tweens the circle rect's rotation to rotAngle over 1 second with an elastic ease and
			// calls RotationFinished at the end.
			LTDescr descr = LeanTween.rotate(CircleMenuRect,rotAngle,1f);
			descr.setOnComplete(RotationFinished).setEase(LeanTweenType.easeOutElastic);
			moved = false;
		}

		// show unlock dialog
		if(ShowUnlockDialog)
			UnlockDialog();
	} 
	
	
	/// <summary>
	/// Maps buttons 1 to 4 to quarter turns; example: button 3 sets rotAngle 180. Any other value
	/// keeps the previous angle but still raises moved.
	/// </summary>
	public void SetCircleAnimation (int clickedBtn)
	{
	
		moved = true;

		switch(clickedBtn)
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
		default:
		break;
		}	

		currentButton = clickedBtn;
	}

	
	/// <summary>
	/// Tween completion callback that reopens the gate for the next rotation.
	/// </summary>
	public void RotationFinished ()
	{
		isCircularAnimFinished = true;
		rotation = 180;
	}

	/// <summary>
	/// Runs the bike's ride along z each frame: it moves forward at 8 units per second until its z
	/// drops to SecondPos, playing wheeling animations on the way. While NextBike is set it rides
	/// on to ForthPos and is then replaced.
	/// </summary>
	public void Update ()
	{	
		// front wheel rotation 
		TmFrontWheel.RotateAround(Vector3.right,TyreRotationSpeed);

		// rear wheel rotation
		TmRearWheel.RotateAround(Vector3.right,TyreRotationSpeed);

		// wheeling animation

		if(!RearWheelingAnimPlayed)
		{
			// Only the two sport bikes have wheeling clips; their speed is slowed to 0.6 for both
			// bike and rider.
			if(GameControl.PlayerBike == "HayabusaBikeBlue" || GameControl.PlayerBike == "HayabusaBike")
			{
				RearWheelingAnimPlayed = true;
				mTransform.animation.Play("RearWheeling");
				TmCharacter.animation.Play("RearWheelingUp");
				
				foreach (AnimationState s in mTransform.animation)
				{
					s.speed = 0.6f;
				}
				
				foreach (AnimationState s in TmCharacter.animation){
					
					s.speed = 0.6f;
				}
			}
		}

		// Start Camera Location
			
		if(mTransform.position.z <= FirstPos.transform.position.z)
			StartCameraRotation = true;


		// Reach Camera Location
		if(mTransform.position.z <= SecondPos.transform.position.z)
		{
			// The arrival branch runs on every later frame too, so BikeChanged makes it act once:
			// it unlocks the GUI, starts the menu animation and stops the wheels.
			if(!BikeChanged)
			{
				BikeChanged = true;
				isBikeAnimFinished = true;
				StartMenuAnimation = true;
				transform.LookAt(null);

				TyreRotationSpeed = 0;
			}
		}
		else
		{
			// While still moving BikeChanged is cleared, so the next arrival will be handled.
			mTransform.Translate(Vector3.forward*Time.deltaTime*8);
			BikeChanged = false;
		}

		// Triggered once per ride when the bike passes ThirdPos; the sport bikes play the front
		// wheeling at 0.2 speed, the other two only a rider stunt.
		if(!FrontWheelingAnimPlayed)
		{
			// start front wheeling at this position
			if(mTransform.position.z < ThirdPos.transform.position.z)
			{
				FrontWheelingAnimPlayed = true;
				if(GameControl.PlayerBike == "HayabusaBike" || GameControl.PlayerBike == "HayabusaBikeBlue")
				{
					mTransform.animation.Play("FrontWheeling");
					TmCharacter.animation.Play("FrontWheelingDown");

					foreach (AnimationState s in mTransform.animation)
					{
						s.speed = 0.2f;
					}
					
					foreach (AnimationState s in TmCharacter.animation){
						
						s.speed = 0.2f;
					}
				}
				else if(GameControl.PlayerBike == "HarleyVRodDef" || GameControl.PlayerBike == "HarleyVRodRed")
					TmCharacter.animation.Play("Stunt");
			}
		}

		// change next bike
		if(NextBike)
		{
			// The wheels spin again and the sport bikes lift the front wheel as they ride away.
			TyreRotationSpeed = 10;
			// Checks the active object's name rather than GameControl.PlayerBike, which is the
			// same bike here because setGameObjects keeps them in step.
			if(mTransform.gameObject.name == "HayabusaBike" || mTransform.gameObject.name == "HayabusaBikeBlue")
			{
				mTransform.animation.Play("RearWheeling");
				TmCharacter.animation.Play("RearWheelingUp");
				foreach (AnimationState s in mTransform.animation){
					s.speed = 0.6f;
				}
				foreach (AnimationState s in TmCharacter.animation){
					s.speed = 0.6f;
				}
			}
			
			// Go to character final

			if(mTransform.position.z > ForthPos.transform.position.z)
				mTransform.Translate(Vector3.forward*Time.deltaTime*8);
			else
			{	
				// Cleared first so this branch stops once the swap is done.
				NextBike = false;
				Vector3 startPos = mTransform.position;
				// Parks the old bike 4 units past FirstPos before hiding it, so it starts from
				// there the next time it is shown.
				startPos.z = FirstPos.transform.position.z + 4;
				mTransform.position = startPos;
				// The new bike rides in from its own current position; the reset flags let both
				// wheeling animations play again.
				mTransform.gameObject.SetActive(false);	
				// With no bike picked yet, the current one rides in again.
				setGameObjects(NextSelectedBike ?? GameControl.PlayerBike);
				FrontWheelingAnimPlayed = false;
				RearWheelingAnimPlayed = false;
			}
		}
	}

	// return Transform of selected character
	public Transform setGameObjects (string selectedGObject)
	{

		// Activates the named bike, caches its rider and wheel transforms, makes it the camera
		// target and stores the name in GameControl.PlayerBike. An unknown name changes nothing
		// and returns null.
		if(selectedGObject == "HayabusaBike")
		{
			
			GameControl.PlayerBike = "HayabusaBike";
			gmoHayabusBike.SetActive(true);
			// The sport bike models nest the wheels under hayabusa_frontwheel and
			// hayabusa_backwheel, the other two under body; Find returns null if a child is
			// renamed.
			mTransform = gmoHayabusBike.transform;	
			TmCharacter = mTransform.Find("character");
			TmFrontWheel = mTransform.Find("hayabusa_frontwheel").transform.Find("hayabusa_backwheel").transform.Find("handle").transform.Find("tyre_f");
			TmRearWheel = mTransform.Find("hayabusa_frontwheel").transform.Find("hayabusa_backwheel").transform.Find("tyre_b");
			target = mTransform;
			return gmoHayabusBike.transform;
		}
		else if (selectedGObject == "HayabusaBikeBlue")
		{

			GameControl.PlayerBike = "HayabusaBikeBlue";
			gmoHayabusBikeBlue.SetActive(true);
			mTransform = gmoHayabusBikeBlue.transform;		
			TmCharacter = mTransform.Find("character");

			TmFrontWheel = mTransform.Find("hayabusa_frontwheel").transform.Find("hayabusa_backwheel").transform.Find("handle").transform.Find("tyre_f");
			TmRearWheel = mTransform.Find("hayabusa_frontwheel").transform.Find("hayabusa_backwheel").transform.Find("tyre_b");
			target = mTransform;
			return gmoHayabusBikeBlue.transform;
		}
		else if (selectedGObject == "HarleyVRodDef")
		{

			GameControl.PlayerBike = "HarleyVRodDef";
			gmoHarleyVRodDef.SetActive(true);
			mTransform = gmoHarleyVRodDef.transform;		
			TmCharacter = mTransform.Find("character");

			TmFrontWheel = mTransform.Find("body").transform.Find("handle").transform.Find("tyre_f");
			TmRearWheel = mTransform.Find("body").transform.Find("tyre_b");
			target = mTransform;
			return gmoHarleyVRodDef.transform;
		}
		else if (selectedGObject == "HarleyVRodRed")
		{

			GameControl.PlayerBike = "HarleyVRodRed";
			gmoHarleyVRodRed.SetActive(true);
			mTransform = gmoHarleyVRodRed.transform;		
			TmCharacter = mTransform.Find("character");
			TmFrontWheel = mTransform.Find("body").transform.Find("handle").transform.Find("tyre_f");
			TmRearWheel = mTransform.Find("body").transform.Find("tyre_b");
			target = mTransform;
			return gmoHarleyVRodRed.transform;
		}
		return null;
	}


	/// <summary>
	/// Runs after Update moves the bike, so the camera aims at the bike's position for this frame.
	/// It only acts when target is set and named as one of the four bikes.
	/// </summary>
	public void LateUpdate () {

		if (!target)
			return;
		// Assigned below but not read later in this method.
		Quaternion rotation = Quaternion.identity;

		if(target.gameObject.name == "HayabusaBike" || target.gameObject.name == "HarleyVRodDef" || target.gameObject.name == "HayabusaBikeBlue" || target.gameObject.name == "HarleyVRodRed")
		{
			rotation = Quaternion.AngleAxis(350, Vector3.up);

			// Slerp covers a share of Time.deltaTime times 5 of the remaining turn each frame,
			// about 8 percent at 60 frames per second, so the camera eases toward the bike.
			Quaternion lookRotation = Quaternion.LookRotation(target.position - transform.position);		
			transform.rotation = Quaternion.Slerp(transform.rotation, lookRotation, Time.deltaTime * 5f);
			
			// Once the bike passes FirstPos the camera snaps to look 1 unit above it, replacing
			// the eased rotation for that frame.
			if(StartCameraRotation)
			{
				Vector3 pos = new Vector3(target.position.x,target.position.y + 1,target.position.z);
				this.transform.LookAt(pos);
			}
		}
	}
}
