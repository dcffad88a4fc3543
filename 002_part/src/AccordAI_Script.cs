/*
 * Drives a physics traffic car through its front WheelColliders. Update feeds motor torque below a
 * speed cap and brakes above it. After a set distance it steers toward one of two lane x positions
 * through coroutines that each adjust inputSteer once per call. Start measures the lane gaps,
 * while setPosition resets the body and reactivates the car for reuse. A forward raycast brakes
 * behind named colliders, touching a collider named BodyCollider freezes vertical movement and
 * pitch, and the car deactivates once the player's bike is far enough ahead.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class AccordAI_Script : MonoBehaviour {
	
	public WheelCollider FrontLeftWheel;
	public WheelCollider FrontRightWheel;
	private float inputSteer;
	/// <summary>
	/// Motor torque for both front wheels; zeroed by Reset and on deactivation, and restored to 50
	/// by setPosition.
	/// </summary>
	private float inputTorque = 50f;
	private float startPoint;
	private float distanceCovered;
	private bool turned;
	private bool activated;
	private CarDirection carPosition = CarDirection.Normal;	
	private	RaycastHit hit;
	private GameObject bike;
	/// <summary>
	/// Cap compared against the rigidbody's velocity magnitude.
	/// </summary>
	private int SpeedLimit = 80;

	private GameObject Track;
	private Transform _transform;
	private float TrackRightPos;
	private float TrackLeftPos;
	private float TotalDistanceRight;
	private float TotalDistanceLeft;

	public virtual void Awake()
	{


		_transform = transform;
		TrackRightPos = 259.23f;
		TrackLeftPos = 241.98f;
	}

	public virtual void Start () {

		// Setting the centre of mass to -1.5 on y places it low in the body, which resists
		// rolling.
		Vector3 desiredCOM = GetComponent<Rigidbody>().centerOfMass;
		desiredCOM.y = -1.5f;		
		GetComponent<Rigidbody>().centerOfMass=desiredCOM ;
		startPoint = _transform.position.z;
		// The later distance check reads this object's position every frame.
		bike = GameObject.Find (GameControl.PlayerBike);

		// Measured once from the spawn x rather than in setPosition, so a reused car keeps its
		// first totals.
		TotalDistanceRight = Mathf.Abs (TrackRightPos - _transform.position.x);
		TotalDistanceLeft = Mathf.Abs (TrackLeftPos - _transform.position.x);
	}

	public virtual void Update () {
		// Clearing the quaternion's z component each frame holds the body level against roll.
		Quaternion currentRotation=_transform.rotation;
		currentRotation.z=0;
		_transform.rotation = currentRotation;


		// Static cars are frozen on z and receive no torque or steering from this branch.
		if (carPosition == CarDirection.Static) {
			GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionZ;
		}
		else 
		{
			// Below SpeedLimit both front wheels pull with inputTorque and the brakes release. At
			// or above it, torque drops to 0 and a brake of 10 applies, so speed hovers near the
			// cap.
			if (GetComponent<Rigidbody>().velocity.magnitude < SpeedLimit)
			{
				FrontLeftWheel.motorTorque = inputTorque;
				FrontRightWheel.motorTorque = inputTorque;
				FrontLeftWheel.brakeTorque = 0;
				FrontRightWheel.brakeTorque = 0;
			}

			else if (GetComponent<Rigidbody>().velocity.magnitude >= SpeedLimit)
			{
				FrontLeftWheel.motorTorque = 0;
				FrontRightWheel.motorTorque = 0;
				FrontLeftWheel.brakeTorque = 10;
				FrontRightWheel.brakeTorque = 10;
			}

			distanceCovered = _transform.position.z - startPoint;

			// StartCoroutine runs each NavigateTo body up to its single yield immediately, so the
			// inputSteer change takes effect in this same frame.
			if (turned == false && distanceCovered >= GameControl.distanceToCover) {

				switch (carPosition) {
				case CarDirection.Right:
					StartCoroutine(NavigateToRight ());
					break;
				case CarDirection.Left:
					StartCoroutine(NavigateToLeft ());
					break;
				case CarDirection.Normal:
					Quaternion rotation=_transform.rotation;
					rotation.y=0;
					_transform.rotation=rotation;
					FrontLeftWheel.steerAngle = 0;
					FrontRightWheel.steerAngle = 0;
					break;
				}
			} else {
				Quaternion rotation=_transform.rotation;
				rotation.y=0;
				_transform.rotation=rotation;

				FrontLeftWheel.steerAngle = 0;
				FrontRightWheel.steerAngle = 0;
			}
			// Because these lines run after the branches above, they replace the zero angles set
			// there; the final steer is always 5 times inputSteer, so 0.1 gives 0.5 degrees.
			FrontLeftWheel.steerAngle = 5 * inputSteer;
			FrontRightWheel.steerAngle = 5 * inputSteer;

			//If any other object (es. Car) comes in front of AI car, the car will brake.
			var origin = new Vector3(_transform.position.x,_transform.position.y+2,_transform.position.z+7);
			// The origin is 2 up and 7 ahead on world z, while the direction is the car's local
			// forward; hits within 50 units are drawn in the editor.
			var ray = new Ray(origin, _transform.TransformDirection(Vector3.forward));
			
			if (Physics.Raycast (origin, _transform.TransformDirection(Vector3.forward), out hit, 50)) {
				Debug.DrawLine(ray.origin, hit.point);
				// Only objects named Collider1 or Collider2 raise the brake to 50; motor torque
				// set above is left unchanged.
				if (hit.collider.gameObject.name == "Collider1" || hit.collider.gameObject.name == "Collider2") {
					FrontLeftWheel.brakeTorque = 50;
					FrontRightWheel.brakeTorque = 50;
				}
			}
		}

		// Positive when the bike is ahead on z, truncated to int.
		int DistBetPlayerAndAI = ((int)(bike.transform.position.z - _transform.position.z));

		// Deactivates with zero torque and velocity until setPosition reuses the car.
		if (DistBetPlayerAndAI >= GameControl.destroyAfterDistance) {
			inputTorque = 0;
			GetComponent<Rigidbody>().velocity = new Vector3(0,0,0);
			gameObject.SetActive (false);
		}
		
	}

	void OnCollisionEnter(Collision collision)
	{
		// Any contact with a collider named BodyCollider replaces all constraints with frozen y
		// position and x rotation; Reset clears them later.
		foreach (ContactPoint contact in collision.contacts)
		{
			if(contact.otherCollider.name.Equals("BodyCollider"))
				GetComponent<Rigidbody>().constraints = (RigidbodyConstraints.FreezePositionY|RigidbodyConstraints.FreezeRotationX);
		}
	}


	/// <summary>
	/// Reset runs first so the body starts still and upright before torque returns to 50 and the
	/// new direction and start point are taken.
	/// </summary>
	public virtual void setPosition (CarDirection position) {
		Reset ();
		inputTorque = 50;
		turned = false;
		startPoint = _transform.position.z;
		carPosition = position;
		if (!gameObject.activeSelf)
			gameObject.SetActive (true);
		activated = false;
	}

	/// <summary>
	/// Steers right at 0.1 while more than 35 percent of the gap remains, then counter-steers at
	/// -0.19 while yaw remains. Within 5 percent, with heading within 2 degrees of straight, it
	/// stops steering, clears yaw and sets turned. Example: with a gap of 10, 4 left gives 40
	/// percent and steer 0.1, while 3 left gives 30 percent and -0.19. A negative distance leaves
	/// inputSteer as it was.
	/// </summary>
	public virtual IEnumerator NavigateToRight () 
	{
		float carPos = _transform.position.x;
		float distance = TrackRightPos - carPos;
		
		int disInPer = ((int)Mathf.Abs(distance * 100 / TotalDistanceRight));
		
		if (distance >= 0) {
			if (disInPer <= 100 && disInPer > 35) {
				inputSteer = 0.1f;				
			} else if (disInPer <= 35 && disInPer >= 0) {
				if (_transform.rotation.y != 0.0f)
				{
					inputSteer = -0.19f;
					
					if (disInPer <= 5)
					{
						// eulerAngles.y is reported in the range 0 to 360, so this lower bound
						// always holds, and a slight overshoot past straight reads just under 360.
						if (_transform.eulerAngles.y >= -2)
						{
							if (_transform.eulerAngles.y <= 2 || _transform.eulerAngles.y >= 358)
							{		
								turned = true;
								inputSteer = 0;
								
								Quaternion rotation=transform.rotation;
								rotation.y=0;
								transform.rotation=rotation;
							}
						}
					}
				}
			}
		}
		
		yield return null;
		
	}
	
	/// <summary>
	/// Steers left at -0.1 down to 40 percent of the gap, then back at 0.1 while yaw remains,
	/// finishing once eulerAngles.y is at most 1.
	/// </summary>
	public virtual IEnumerator NavigateToLeft () 
	{
		float carPos = _transform.position.x;
		float distance = Mathf.Abs(TrackLeftPos - carPos);
		
		var disInPer = ((int)Mathf.Abs(distance * 100 / TotalDistanceLeft));
		
		if (distance >= 0) {

			if (disInPer <= 100 && disInPer > 65) {
				inputSteer = -0.1f;				
			} else if (disInPer <= 65 && disInPer > 40) {
				inputSteer = -0.1f;				
			} else if (disInPer <= 40 && disInPer >= 0) {
				if (_transform.rotation.y != 0.0f)
				{
					inputSteer = 0.1f;
					
					if (_transform.eulerAngles.y >= -1)
					{
						if (_transform.eulerAngles.y <= 1)
						{		
							turned = true;
							inputSteer = 0;

							Quaternion rotation=transform.rotation;
							rotation.y=0;
							transform.rotation=rotation;
						}
					}
				}
			}
		}
		
		yield return null;
		
	}

	/// <summary>
	/// Stops the body, straightens it and drops every constraint, including those set by
	/// OnCollisionEnter or the Static branch.
	/// </summary>
	public virtual void Reset () {

		inputTorque = 0;
		GetComponent<Rigidbody>().velocity = new Vector3(0,0,0);
		_transform.rotation=Quaternion.identity;
		_transform.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
	}

	/// <summary>
	/// Passing true brakes both front wheels at 30 and cuts their current torque to 40 percent, so
	/// 50 becomes 20; passing false releases the brakes and restores inputTorque.
	/// </summary>
	public virtual void setSpeed (bool steering) { 
		if (steering){
			FrontLeftWheel.brakeTorque = 30;
			FrontRightWheel.brakeTorque = 30;
			FrontLeftWheel.motorTorque = (FrontLeftWheel.motorTorque * 0.4f);
			FrontRightWheel.motorTorque = (FrontRightWheel.motorTorque * 0.4f);	
		}
		else{
			FrontLeftWheel.brakeTorque = 0;
			FrontRightWheel.brakeTorque = 0;
			FrontLeftWheel.motorTorque = inputTorque;
			FrontRightWheel.motorTorque = inputTorque;
		}
	}
}
