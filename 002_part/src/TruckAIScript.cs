/*
 * Moves a non-physics truck forward at 58 units per second along its own facing and, after a set
 * distance, eases it into the lane at x 258 or 241 by writing its yaw directly. setPosition rearms
 * the truck for each run and measures the lateral gap to both lanes; the NavigateTo methods divide
 * by that gap, so setPosition must run before a lane change. Update also blinks the indicators for
 * the chosen direction, deactivates the truck once the player is far enough ahead, and rewards a
 * close pass once per run with money, a speed-limit change and a coin sound.
 */
using System;
using UnityEngine;

[Serializable]
public class TruckAIScript : MonoBehaviour {
	
	
	private Transform mTransform;
	/// <summary>
	/// z position at the last setPosition or Start; the lane change begins once the truck is
	/// GameControl.distanceToCover past it.
	/// </summary>
	private float startPoint;
	private float distanceCovered;
	/// <summary>
	/// True after a lane change ends; it stops further NavigateTo calls and the side indicator
	/// blink.
	/// </summary>
	private bool turned;
	private bool activated;
	
	public 	CarDirection carPosition = CarDirection.Right;
	private	RaycastHit hit;
	private GameObject PlayerCar;
	private float TrackRightPos;
	private float TrackLeftPos;
	private float TotalDistanceRight;
	private float TotalDistanceLeft;
	private  	int TyreRotationSpeed = 10;
	/// <summary>
	/// Yaw for the next NavigateTo call; each call computes its successor, so the applied angle
	/// lags one frame.
	/// </summary>
	private float rotationValue = 0.5f;
	
	/// <summary>
	/// Allows a single close-pass reward per run; cleared by setPosition.
	/// </summary>
	private  bool SpeedAdded;
	private  Transform TmRightIndicator;
	private  Transform TmLeftIndicator;
	private  float LastNotedTime;
	/// <summary>
	/// Blink phase; true means the indicators were last lit.
	/// </summary>
	private  bool Indicators;
	private  GameGUI GUIScript;
	
	public AudioClip coinsSound;
	
	public virtual void Awake () {
		mTransform = transform;
		// Lane centres on x that the truck steers toward.
		TrackRightPos = 258;
		TrackLeftPos = 241;
		TmRightIndicator = mTransform.Find ("RightIndicator");
		TmLeftIndicator = mTransform.Find ("LeftIndicator");
		TmRightIndicator.renderer.enabled = false;
		TmLeftIndicator.renderer.enabled = false;
	}
	
	public virtual void Start () {
		// Indices 0 to 3 select the player car by scene name; other values leave PlayerCar unset.
		if (PlayerPrefs.GetInt ("playercar") == 0) 
			PlayerCar = GameObject.Find ("Nissan R34");
		else if (PlayerPrefs.GetInt ("playercar") == 1) 
			PlayerCar = GameObject.Find ("McLaren MP4");
		else if (PlayerPrefs.GetInt ("playercar") == 2) 
			PlayerCar = GameObject.Find ("Ferrari360");
		else if (PlayerPrefs.GetInt ("playercar") == 3) 
			PlayerCar = GameObject.Find ("Mini Cooper");
		startPoint = mTransform.position.z;
		LastNotedTime = Time.time;
		coinsSound = (AudioClip)Resources.Load ("coin");
		// Reward money from the close-pass check goes to this GameGUI.
		GUIScript = (GameGUI)GameObject.Find ("Controller").GetComponent ("GameGUI");
		
	}
	
	public virtual void Update () {

		var elapsedTime = Time.time - LastNotedTime;
		// Rounded to tenths, so a gap from 0.45 s on counts as 0.5 or more, giving about a
		// half-second blink.
		elapsedTime = Mathf.Round (elapsedTime * 10) / 10;
		if (elapsedTime >= 0.5f) {
			LastNotedTime = Time.time;
			// Static trucks flash both sides, Right or Left trucks flash only that side and only
			// before turned, and Normal trucks flash neither.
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
		
		// Static trucks stay put; others move along local forward, so the yaw from NavigateTo
		// produces the sideways drift.
		if (carPosition == CarDirection.Static) {
		} else {

			
			//Car Movement Control
			mTransform.Translate (Vector3.forward * Time.deltaTime * 58);
			
			//Animations Speed: RotateTire
			mTransform.animation.Play ("TyresRotation");
			
			foreach (AnimationState state in mTransform.animation)
			{
				state.speed =1;
			}
			//Rotation Control
			distanceCovered = mTransform.position.z - startPoint;
			
			// Until the distance is reached, and after turned is set, the else branch clears the
			// quaternion's y component every frame to keep the truck straight.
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
		
		// Positive when the player leads on z; gaps under 1 unit truncate to 0.
		int DistBetPlayerAndAI = ((int)(PlayerCar.transform.position.z - mTransform.position.z));
		
		// Straightens and hides the truck once the player is destroyAfterDistance ahead.
		if (DistBetPlayerAndAI>= GameControl.destroyAfterDistance) {
			Reset ();
			mTransform.gameObject.SetActive (false);
		}
		
		// Truncated x gap; bands 3 to 5, 6 to 8 and 9 to 12 pay 30, 20 and 10, and anything else
		// pays nothing.
		int DisBetPlayerAndAIOnXAxis = ((int)Mathf.Abs (PlayerCar.transform.position.x - mTransform.position.x));
		
		// Pays only while the player is level on z, and only once per run because SpeedAdded is
		// set first.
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
			
		} else if (SpeedAdded == false && DisBetPlayerAndAIOnXAxis > 8 && DisBetPlayerAndAIOnXAxis <= 12 && DistBetPlayerAndAI < 1 && DistBetPlayerAndAI >= 0) {
			SpeedAdded = true;
			GUIScript.AddDollars (10);
			GameControl.SetSpeedLimits (5);
			audio.PlayOneShot (coinsSound);
		}
	}
	
	/// <summary>
	/// Reactivates a pooled truck and recomputes both lane gaps from its x at call time.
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
	/// Applies the rotationValue from the previous call as yaw, then derives the next one from the
	/// share of the gap still left.
	/// </summary>
	public virtual void NavigateToRight () {
		float carPos = mTransform.position.x;
		float distance = TrackRightPos - carPos;
		
		int disInPer = ((int)Mathf.Abs(distance * 100 / TotalDistanceRight));

		Quaternion rotation = mTransform.rotation;
		
		/*****Now calculating Euler angles from the change in quaternions******/
		Vector3 Euler = rotation.eulerAngles;
		Euler.y = rotationValue;
		
		/**Now converting Euler angles back to the quaternion*****/
		rotation.eulerAngles=Euler;
		mTransform.rotation=rotation;
		
		// Worked example: a 10 unit gap with 7 left gives disInPer 70 and a next yaw of 3.0.
		// Exactly half peaks at 5.0. Once the truncated percentage is 1 or less, the turn ends.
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
	/// Mirrors NavigateToRight with negative yaw; the absolute gap keeps the percentage falling
	/// from either side.
	/// </summary>
	public virtual void NavigateToLeft () {
		float carPos = mTransform.position.x;
		float distance = Mathf.Abs(TrackLeftPos - carPos);
		
		int disInPer = ((int)Mathf.Abs(distance * 100 / TotalDistanceLeft));

		Quaternion rotation = mTransform.rotation;
		
		/*****Now calculating Euler angles from the change in quaternions******/
		Vector3 Euler = rotation.eulerAngles;
		Euler.y = -rotationValue;
		
		/**Now converting Euler angles back to the quaternion*****/
		rotation.eulerAngles=Euler;
		mTransform.rotation=rotation;
		
		// Uses the same bell-shaped ramp as the right turn, with yaw at most 5 degrees at halfway.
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
	/// Resets only rotation; flags and start point wait for setPosition.
	/// </summary>
	public virtual void Reset () {

		mTransform.rotation=Quaternion.identity;
	}
}
