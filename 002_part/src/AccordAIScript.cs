/*
 * Drives a non-physics traffic car forward along its own facing and, once it has gone a set
 * distance, eases it into the lane at one of two fixed x positions by writing its yaw each frame.
 * setPosition rearms the car for a new run. It reactivates the car, clears the turn and reward
 * flags, and measures the lateral gap to each lane; the NavigateTo methods divide by that gap, so
 * setPosition must run before a lane change starts. Update also blinks the turn indicators,
 * deactivates the car once the player is far enough ahead, and pays the player once per run for
 * passing close alongside.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class AccordAIScript : MonoBehaviour {

	private Transform mTransform;
	/// <summary>
	/// z position where the current run began; progress toward GameControl.distanceToCover is
	/// measured from here.
	/// </summary>
	private float startPoint;
	private float distanceCovered;
	/// <summary>
	/// Set when a lane change finishes; from then on Update holds yaw cleared and stops lighting
	/// the side indicator.
	/// </summary>
	private bool turned;

	public CarDirection carPosition = CarDirection.Right;
	private	RaycastHit hit;
	private GameObject PlayerCar;
	private float TrackRightPos;
	private float TrackLeftPos;
	private float TotalDistanceRight;
	private float TotalDistanceLeft;
	/// <summary>
	/// Yaw in degrees applied on the next NavigateTo call; each call computes the value the
	/// following call uses, so the applied angle trails the car's progress by one frame.
	/// </summary>
	private float rotationValue = 0.5f;

	/// <summary>
	/// Limits the close-pass reward to one payment between setPosition calls.
	/// </summary>
	private  bool SpeedAdded;

	private Transform TmRightIndicator;
	private Transform TmLeftIndicator;
	private float LastNotedTime;
	/// <summary>
	/// Current blink phase; true means the indicators were last switched on.
	/// </summary>
	private bool Indicators;
	private GameGUI GUIScript;
	
	public AudioClip coinsSound;
	
	public virtual void Awake () {

		mTransform = transform;
		// Lane centres on the x axis that lane changes steer toward.
		TrackRightPos = 259.23f;
		TrackLeftPos = 241.98f;
		TmRightIndicator = mTransform.Find ("RightIndicator");
		TmLeftIndicator = mTransform.Find ("LeftIndicator");
		TmRightIndicator.renderer.enabled = false;
		TmLeftIndicator.renderer.enabled = false;

		// Saved indices 0 to 3 map to player car object names; any other value leaves PlayerCar
		// unset.
		if (PlayerPrefs.GetInt ("playercar") == 0) 
			PlayerCar = GameObject.Find ("Nissan R34");
		else if (PlayerPrefs.GetInt ("playercar") == 1) 
			PlayerCar = GameObject.Find ("McLaren MP4");
		else if (PlayerPrefs.GetInt ("playercar") == 2) 
			PlayerCar = GameObject.Find ("Ferrari360");
		else if (PlayerPrefs.GetInt ("playercar") == 3) 
			PlayerCar = GameObject.Find ("Mini Cooper");
	}

	public virtual void Start () {

		startPoint = mTransform.position.z;
		LastNotedTime = Time.time;
		coinsSound = Resources.Load ("coin") as AudioClip;
		// The GameGUI found here receives the reward money paid in Update.
		GUIScript = (GameGUI)GameObject.Find ("Controller").GetComponent ("GameGUI");
		
	}

	public virtual void Update () {

		float elapsedTime = Time.time - LastNotedTime;
		// Rounded to tenths, so a gap from 0.45 s on counts as 0.5 or more and flips the
		// indicators, giving roughly a half-second blink.
		elapsedTime = Mathf.Round (elapsedTime * 10) / 10;
		if (elapsedTime >= 0.5f) {
			LastNotedTime = Time.time;
			// Static cars blink both indicators; Right or Left cars blink only that side, and only
			// until turned; Normal cars light neither.
			if (Indicators) {
				if (carPosition == CarDirection.Static) {
					TmRightIndicator.renderer.enabled = false;
					TmLeftIndicator.renderer.enabled = false;
				} else if (carPosition == CarDirection.Right) {
					TmRightIndicator.renderer.enabled = false;
				} else if (carPosition == CarDirection.Left) {
					TmLeftIndicator.renderer.enabled = false;
				}
				Indicators = false;
			} else {
				if (carPosition == CarDirection.Static) {
					TmRightIndicator.renderer.enabled = true;
					TmLeftIndicator.renderer.enabled = true;
				} else if (!turned && carPosition == CarDirection.Right) {
					TmRightIndicator.renderer.enabled = true;
				} else if (!turned && carPosition == CarDirection.Left) {
					TmLeftIndicator.renderer.enabled = true;
				}
				Indicators = true;
			}
		}

		// Static cars do not move; others advance 30 units per second along their local forward
		// axis, so the yaw written by NavigateTo is what carries them sideways.
		if (carPosition == CarDirection.Static) {
		} else {
			
			//Car Movement Control
			mTransform.Translate (Vector3.forward * Time.deltaTime * 30);

			//Animations Speed: RotateTire
			mTransform.animation.Play ("TyresRotation");
			
			// Every animation state is held at normal speed while the tyre clip plays.
			foreach (AnimationState state in mTransform.animation)
			{
				state.speed =1;
			}
			//Rotation Control
			distanceCovered = mTransform.position.z - startPoint;

			// Before the distance is reached, and after the turn completes, the else branch clears
			// the quaternion's y component each frame so the car runs straight; Normal cars get
			// the same clearing in the switch.
			if (turned == false && distanceCovered >= GameControl.distanceToCover) {
				switch (carPosition) {
				case CarDirection.Right:
					NavigateToRight ();
					break;
				case CarDirection.Left:
					NavigateToLeft ();
					break;
				case CarDirection.Normal:
					Quaternion rotation=mTransform.rotation;
					rotation.y=0;
					mTransform.rotation=rotation;					
					break;
				}
			} else {
				Quaternion rotation=mTransform.rotation;
				rotation.y=0;
				mTransform.rotation=rotation;			

			}


		}
		// Positive when the player is ahead on z; truncation to int makes any gap under 1 unit
		// read 0.
		int DistBetPlayerAndAI = ((int)(PlayerCar.transform.position.z - mTransform.position.z));

		// Once the player is destroyAfterDistance or more ahead, the car is straightened and
		// deactivated until setPosition reuses it.
		if (DistBetPlayerAndAI >= GameControl.destroyAfterDistance) {
			Reset ();
			mTransform.gameObject.SetActive (false);
		}
		
		// Truncated lateral gap; a closer pass pays more: 3 to 5 gives 30, 6 to 8 gives 20, 9 to
		// 12 gives 10, and 2 or less or over 12 gives nothing.
		int DisBetPlayerAndAIOnXAxis = ((int)Mathf.Abs (PlayerCar.transform.position.x - mTransform.position.x));
		
		// Pays only while the player is level on z, meaning the gap truncates to 0, then calls
		// SetSpeedLimits(5) and plays the coin clip.
		if (SpeedAdded == false && DisBetPlayerAndAIOnXAxis > 2 && DisBetPlayerAndAIOnXAxis <= 5 && DistBetPlayerAndAI < 1 && DistBetPlayerAndAI >= 0) {
			SpeedAdded = true;
			GUIScript.AddDollars(30);
			GameControl.SetSpeedLimits(5);
			audio.PlayOneShot(coinsSound);
		} 
		else if (SpeedAdded == false && DisBetPlayerAndAIOnXAxis > 5 && DisBetPlayerAndAIOnXAxis <= 8 && DistBetPlayerAndAI < 1 && DistBetPlayerAndAI >= 0) {
			SpeedAdded = true;
			GUIScript.AddDollars (20);
			GameControl.SetSpeedLimits (5);
			audio.PlayOneShot (coinsSound);
			
		} else if (SpeedAdded == false && DisBetPlayerAndAIOnXAxis > 8 && DisBetPlayerAndAIOnXAxis <= 12 && DistBetPlayerAndAI <  1 && DistBetPlayerAndAI >= 0) {
			SpeedAdded = true;
			GUIScript.AddDollars (10);
			GameControl.SetSpeedLimits (5);
			audio.PlayOneShot (coinsSound);
		}
	}

	/// <summary>
	/// The lane totals are set only here, from x at call time; for example, the right lane at
	/// 259.23 with the car at 249.23 gives TotalDistanceRight 10.
	/// </summary>
	public virtual void setPosition (CarDirection position) {
		if (!mTransform.gameObject.activeSelf)
			mTransform.gameObject.SetActive (true);
		turned = false;
		startPoint = mTransform.position.z;
		
		SpeedAdded = false;
		LastNotedTime = Time.time;
		Indicators = false;
		TmRightIndicator.renderer.enabled = false;
		TmLeftIndicator.renderer.enabled = false;
		
		
		carPosition = position;	
		TotalDistanceRight = Mathf.Abs (TrackRightPos - mTransform.position.x);
		TotalDistanceLeft = Mathf.Abs (TrackLeftPos - mTransform.position.x);
	}

	/// <summary>
	/// Worked example: with a gap of 10 and 7 still left, disInPer is 70 and the next yaw is 3.0.
	/// Yaw peaks at 5.0 at halfway and falls toward both ends. When the truncated percentage drops
	/// to 1 or less, turned is set.
	/// </summary>
	public virtual void NavigateToRight () {
		float carPos = mTransform.position.x;
		float distance = TrackRightPos - carPos;
		
		int disInPer = ((int)Mathf.Abs(distance * 100 / TotalDistanceRight));

		Quaternion rotation = mTransform.rotation;
		
		Vector3 Euler = rotation.eulerAngles;
		
		Euler.y=rotationValue;
		
		rotation.eulerAngles=Euler;
		mTransform.rotation=rotation;
		
		if (disInPer > 1) {

			if (disInPer > 50)
			{
				rotationValue=((100 - disInPer))  * 0.1f;
			}
			
			else if (disInPer <= 50)
			{
				rotationValue=(disInPer) * 0.1f;
			}
			
		} else {
			turned = true;
		}
		
	}
	
	
	/// <summary>
	/// Mirrors NavigateToRight with negative yaw; taking the absolute gap makes the percentage fall
	/// the same way from either side.
	/// </summary>
	public virtual void NavigateToLeft () {

		float carPos = mTransform.position.x;
		float distance = Mathf.Abs(TrackLeftPos - carPos);

		int disInPer = ((int)Mathf.Abs(distance * 100 / TotalDistanceLeft));

		Quaternion rotation = mTransform.rotation;
		
		Vector3 Euler = rotation.eulerAngles;
		
		Euler.y=-rotationValue;
		
		rotation.eulerAngles=Euler;
		mTransform.rotation=rotation;
		
		if (disInPer > 1) {

			if (disInPer > 50)
			{
				rotationValue=((100 - disInPer)) * 0.1f;
			}
			
			else if (disInPer <= 50)
			{
				rotationValue=(disInPer)  * 0.1f;
			}
			
		}else {
			turned = true;
		}
	}
	
	/// <summary>
	/// Only straightens the car; the flags and start point are left for setPosition to reset.
	/// </summary>
	public virtual void Reset () {

		mTransform.rotation=Quaternion.identity;
	}
}
