/*
 * Drives the in-game menus: the pause menu, the level-failed screen and the restart and exit
 * paths. Update toggles pause on Escape, and it shows the failed screen once when
 * CollisionDetection.isLevelFailed turns true. Pausing hides the HUD, pauses audio, turns off
 * touchscreen.keyboardInput and stops game time half a second later, and resuming reverses all of
 * it. Restart and exit each show an interstitial ad, then wait five real seconds before loading a
 * scene and restoring time and audio.
 */
using UnityEngine;
using System.Collections;
public class UIGameManager : MonoBehaviour {

    public GameObject PauseMenu;
    public GameObject btn_Pause;
    public GameObject LevelFailedMenu;
    public UnityEngine.UI.Text LevelFailedText;
	public GameObject levelCompleteMenu;
	public GameObject Speed;
	public GameObject Coin;
    public GameObject LoadingBar;
    public AudioClip ClickedSound;
	public static bool Ads = true;	
	
	/// <summary>
	/// Lets the failure block run only once per scene load, because Start sets it back to true.
	/// </summary>
	bool  once =true;

	void Start () {
		
		once=true;

        PauseMenu.SetActive(false);
        LevelFailedMenu.SetActive(false);
        levelCompleteMenu.SetActive(false);
        LoadingBar.SetActive(false);
		AdsManager.ShowBanner ();
		
		
    }


	void Update () {
		
		
		// Escape is ignored while the failed screen is open, since neither branch matches then.
		if(Input.GetKeyUp(KeyCode.Escape) && !PauseMenu.active && !LevelFailedMenu.active)
		{

			OnPause();
		}
		else if(Input.GetKeyUp(KeyCode.Escape) && PauseMenu.active && !LevelFailedMenu.active)
		{
			
			OnResume();
		}

		if(CollisionDetection.isLevelFailed && once){
			
			once=false;
			AudioListener.pause= true;
			Speed.SetActive (false);
			Coin.SetActive (false);
			btn_Pause.SetActive (false);
			LevelFailedMenu.SetActive(true);
			// Shows the score saved in PlayerPrefs under "score", not a value held here.
			LevelFailedText.text = PlayerPrefs.GetInt("score").ToString();
			touchscreen.keyboardInput=false;
		}
	}
	
	public void OnPause()
	{
        audio.PlayOneShot(ClickedSound);

		Speed.SetActive (false);
		Coin.SetActive (false);
		btn_Pause.SetActive (false);
		PauseMenu.SetActive(true);

        AudioListener.pause = true;
		touchscreen.keyboardInput=false;
		
		// Invoke counts scaled time, and timeScale is still 1, so the game keeps running for 0.5 s
		// before stop sets it to 0.
		Invoke("stop",0.5f);
		
	}
	void stop()
	{
		Time.timeScale = 0;
	}
	public void OnResume()
	{
        audio.PlayOneShot(ClickedSound);
		
		// A resume within the half second would otherwise still stop time.
		CancelInvoke("stop");
		Time.timeScale = 1;
		Speed.SetActive (true);
		Coin.SetActive (true);
		btn_Pause.SetActive (true);
		PauseMenu.SetActive(false);

        AudioListener.pause = false;
		touchscreen.keyboardInput=true;	  
		
		
		
	}
	
	public void OnRestart()
	{
		AdsManager.ShowAdmobInterstitial ();
		LoadingBar.SetActive(true);
		// Starts the coroutine by name with 5 as its delay, and the loading bar stays visible
		// until the scene reloads.
		StartCoroutine("showAdCoroutine",5f);
	}
	public void failedOnRestart()
	{
		AdsManager.ShowUnityInterstitial ();
		LoadingBar.SetActive(true);
		StartCoroutine("showAdCoroutine",5f);
		
	}
	
	
	public IEnumerator showAdCoroutine(float delay)
	{
		// Waits in real time, as a pause may have stopped game time.
		float end = Time.realtimeSinceStartup + delay;
		while (Time.realtimeSinceStartup < end)
			yield return null;
		print ("showad call");
		audio.PlayOneShot(ClickedSound);
		Application.LoadLevel(Application.loadedLevelName);
		// timeScale and the listener's pause are static and survive the scene load, so this undoes
		// a pause or a failure that set them.
		Time.timeScale = 1;		
		AudioListener.pause = false;
	}
	
	
	public void OnLevels()
	{
        audio.PlayOneShot(ClickedSound);
        // Loads the scene at build index 2.
        Application.LoadLevel(2);
		Time.timeScale = 1;
		AudioListener.pause = false;
	}
	
	public void OnExit()
	{
		AdsManager.ShowAdmobInterstitial ();
		LoadingBar.SetActive(true);
		// Same five-second wait as a restart, but it then loads scene 0.
		StartCoroutine("startScene",5f);
	}
	public void failedOnExit()
	{
		AdsManager.ShowUnityInterstitial ();
		LoadingBar.SetActive(true);
		StartCoroutine("startScene",5f);
	}
	IEnumerator startScene(float delay)
	{
		float end = Time.realtimeSinceStartup + delay;
		while (Time.realtimeSinceStartup < end)
			yield return null;
		print ("main menu scene");
		audio.PlayOneShot(ClickedSound);
		Application.LoadLevel(0);
		// Undoes a pause here too, or the next scenes stand still and silent.
		Time.timeScale = 1;
		AudioListener.pause = false;
	}
	
	
}
