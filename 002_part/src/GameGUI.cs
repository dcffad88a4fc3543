/*
 * Shows coin pickup feedback, a boost counter and the end-of-run save using Unity's immediate-mode
 * GUI. AddDollars records each pickup in GameControl and PlayerPrefs, advances the static boost
 * counters and arms a floating label. OnGUI draws that label and starts a LeanTween move and fade;
 * when the fade completes, DollarsAnimFinished may award a score-milestone bonus that reuses the
 * same label. When CollisionDetection reports a failed level, OnGUI hides the HUD and saves the
 * best score and coins once. Start must run first, since it caches the screen size and builds the
 * label rectangles.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class GameGUI : MonoBehaviour
{
    public GUIStyle MainGUI;
    private bool ShowDialog;

    [System.NonSerialized]
    static int w;

    [System.NonSerialized]
    static int h;

    private bool MainDialog;
    private bool ShowHUD = true;
    private bool once;

    /// <summary>
    /// These counters are static and Start does not reset them, so they carry over from one run to
    /// the next.
    /// </summary>
    [System.NonSerialized]
    static int DollarsCount;

    [System.NonSerialized]
    static int BoostBars;

    [System.NonSerialized]
    static int BoostBarsCount;

    [System.NonSerialized]
    static string BoostCountText = "0x";

    GameObject mainCamera;

    bool ShowDollarsPopup;

    bool DrawDollarsLabel;

    bool BonusShowed;


    string DollarsToDisplay;

    /// <summary>
    /// DollarRect is the label's start position, DollarRect2 is the copy that is drawn and tweened,
    /// and DollarRect3 is the target, higher up at 0.3 of the screen height.
    /// </summary>
    LTRect DollarRect;
    LTRect DollarRect2;
    LTRect DollarRect3;

    public AudioClip PickCoinAudio;

    public Text CoinText;

    public virtual void Start()
    {
        GameControl.ResetGameData();

        once = false;

        w = Screen.width;

        h = Screen.height;

        mainCamera = GameObject.Find("Camera");


        DollarRect = new LTRect(0.5f * w, 0.5f * h, 0.2f * w, 0.1f * w);

        DollarRect2 = new LTRect(0.5f * w, 0.5f * h, 0.2f * w, 0.1f * w);

        DollarRect3 = new LTRect(0.5f * w, (0.3f) * h, 0.2f * w, 0.1f * w);
    }

    public virtual void AddDollars(int dollars)
    {
        GameControl.GetInstance().AddScore();
        GameControl.GetInstance().AddCoins(dollars);

        

        // This running total is written on every pickup, separately from COINS_KEY, which
        // SaveCoins only updates at the end of a run.
        PlayerPrefs.SetInt("coinCounter", PlayerPrefs.GetInt("coinCounter") + dollars);
        PlayerPrefs.Save();
        print(PlayerPrefs.GetInt("coinCounter"));

        DollarsCount += dollars;

        // Any amount over 4 is dropped when the counter resets: pickups of 3 and then 3 give 6,
        // which resets to 0 and loses 2. BoostBars cycles from 0 to 6 and back to 0. The text for
        // count 7 is 7/6+1 = "2x", count 12 gives "3x", and counts 1 to 6 give "1x".
        if (DollarsCount >= 4)
        {
            DollarsCount = 0;

            if (BoostBarsCount < 594)
                ++BoostBarsCount;

            if (BoostBars < 6)
                ++BoostBars;
            else
                BoostBars = 0;

            if (BoostBarsCount > 6)
                BoostCountText = (BoostBarsCount / 6 + 1) + "x";
            else if (BoostBarsCount > 0 && BoostBarsCount <= 6)
                BoostCountText = "1x";
        }

        DollarsToDisplay = "+" + dollars + "$";


        DrawDollarsLabel = true;

        ShowDollarsPopup = true;

        BonusShowed = false;

        mainCamera.GetComponent<AudioSource>().PlayOneShot(PickCoinAudio);


       

        
    }

    public virtual void DollarsAnimFinished()
    {
        // The tween has moved DollarRect2 to the target, so it is rebuilt at the start position
        // before the next label is shown.
        DollarRect2 = new LTRect(DollarRect.rect.x, DollarRect.rect.y, DollarRect.rect.width, DollarRect.rect.height);

        DrawDollarsLabel = false;

        // A bonus sets BonusShowed, so when the bonus label's own fade calls this method again at
        // the same score, no second bonus is paid. Only AddDollars clears the flag.
        if (GameControl.score == 20 && !BonusShowed)
            BonusDollars(10);
        else if (GameControl.score == 30 && !BonusShowed)
            BonusDollars(10);
        else if (GameControl.score == 50 && !BonusShowed)
            BonusDollars(20);
        else if (GameControl.score == 70 && !BonusShowed)
            BonusDollars(25);
        else if (GameControl.score == 100 && !BonusShowed)
            BonusDollars(50);
    }

    /// <summary>
    /// Adds coins only; it neither raises the score nor touches coinCounter.
    /// </summary>
    public virtual void BonusDollars(int dollars)
    {

        BonusShowed = true;

        GameControl.GetInstance().AddCoins(dollars);

        DollarsToDisplay = "Bonus " + dollars + "$";

        DrawDollarsLabel = true;

        ShowDollarsPopup = true;

        

       

    }

    public virtual void OnGUI()
    {
        if (DrawDollarsLabel)
        {
            MainGUI.fontSize = 60;

            MainGUI.normal.textColor = Color.red;

            GUI.Label(DollarRect2.rect, DollarsToDisplay, MainGUI);

            if (ShowDollarsPopup)
            {
                // OnGUI can run several times per frame, so the flag is cleared to start the
                // tweens only once per label.
                LeanTween.move(DollarRect2, new Vector2(DollarRect3.rect.x, DollarRect3.rect.y), 1.0f).setEase(LeanTweenType.easeOutQuad);


                LeanTween.alpha(DollarRect2, 0f, 1.0f).setOnComplete(DollarsAnimFinished);

                ShowDollarsPopup = false;
            }
        }



        // Forces the GUI tint to full opacity for everything drawn after this point.
        Color backup_color = GUI.color;
        backup_color.a = 1.0F;
        GUI.color = backup_color;

        // The run ends when the level fails.
        if (CollisionDetection.isLevelFailed)
            ShowDialog = true;

        if (ShowDialog)
        {
            ShowHUD = false;

            int maxbest = PlayerPrefs.GetInt(GameControl.BEST_SCORE_KEY);

            int current = GameControl.score;

            print(GameControl.score);

            MainDialog = true;

            if (MainDialog)
            {
                string GUIstring2Draw = (string.Empty + GameControl.coins);

                string rightstring = (string.Empty + current);

                string GUIstring = (string.Empty + ((maxbest > current) ? maxbest : current));

                var GUIRect = new Rect(0.6f * w - 0.6f * w * 0.6f, 0.5f * h - 0.5f * w * 0.5f, 0.6f * w, 0.5f * w);

                int GUIwidth = (int)GUIRect.width;

                int GUIheight = (int)GUIRect.height;

                // begin the GUI group
                GUI.BeginGroup(GUIRect);


                MainGUI.normal.textColor = Color.cyan;

                MainGUI.alignment = TextAnchor.MiddleLeft;

                // The dialog stays up across many OnGUI calls, so without this flag the run's
                // coins would be added to the saved total again on every call.
                if (once == false)
                {
                    once = true;
                    PlayerPrefs.SetInt(GameControl.BEST_SCORE_KEY, Mathf.Max(maxbest, current));
                    SaveCoins();
                }

                GUI.EndGroup();
            }
        }


        if (ShowHUD)
            SetHUD();
    }

    public virtual void SaveCoins()
    {
        // Adds this run's coins to the stored total rather than replacing it.
        int temp = GameControl.coins + PlayerPrefs.GetInt(GameControl.COINS_KEY);

        PlayerPrefs.SetInt(GameControl.COINS_KEY, temp);
        PlayerPrefs.Save();
    }

    public virtual void SetHUD()
    {
        bool isBoosted = GameControl.isBoosted;


        MainGUI.fontSize = 25;


        var HUDRect = new Rect(0.01f * w, 0.01f * h, 0.15f * w, 0.15f * w);


        GUI.BeginGroup(HUDRect);


        float BarWidth = HUDRect.width;

        MainGUI.normal.textColor = Color.gray;


        MainGUI.fontSize = 40;

        MainGUI.alignment = TextAnchor.MiddleCenter;

        // Only when this setting is the string "True" does CoinText get updated, and then it shows
        // the score.
        if(PlayerPrefs.GetString("keyboardInput") == "True")
          CoinText.text = GameControl.score.ToString();

        // The score is written to PlayerPrefs and saved on every OnGUI call while the HUD is
        // shown.
        PlayerPrefs.SetInt("score", GameControl.score);
        PlayerPrefs.Save();
        GUI.EndGroup();
    }
}
