/*
 * Drives a truck rigidbody on four wheel colliders, giving motor torque below a speed cap and
 * zeroing roll and pitch on the truck and its rear section. Once it has moved
 * GameControl.distanceToCover along z from startPoint, it steers toward a fixed lane x through
 * NavigateToRight or NavigateToLeft, which only set inputSteer for Update to apply to the front
 * wheels. A forward raycast makes it brake and copy the velocity of a hit Collider1 or Collider2.
 * Once the player's bike is destroyAfterDistance ahead, it resets and deactivates the trailer.
 * setPosition must run before Update, since it assigns the trailer and rear-section references
 * that Update and Reset read.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class TruckAI_Script : MonoBehaviour
{
	public WheelCollider FrontLeftWheel;
	public WheelCollider FrontRightWheel;
	public WheelCollider BackLeftWheel;
	public WheelCollider BackRightWheel;
	/// <summary>
	/// Front-wheel steer angle, set by the navigate methods and applied on every non-static Update.
	/// </summary>
	private float inputSteer = 0;
	private float inputTorque = 50;
	private float startPoint;
	private float distanceCovered = 0;
	private bool turned = false;
	private bool activated = false;
	/// <summary>
	/// Chooses the behaviour: Right and Left steer toward their lane, Normal keeps straight, and
	/// Static freezes z motion.
	/// </summary>
	public CarDirection carPosition = CarDirection.Right;
	private RaycastHit hit;
	private GameObject bike;
	private int SpeedLimit = 80;
	private GameObject Track;
	private float TrackPos;
	private BoxCollider collider;
	private Transform _transform;
	private float TrackRightPos;
	/// <summary>
	/// Lane x positions in world space, 16.25 units apart, set in Awake.
	/// </summary>
	private float TrackLeftPos;
	/// <summary>
	/// Side distance to each lane at the last setPosition; the navigate methods divide by these to
	/// get progress as a percentage.
	/// </summary>
	private float TotalDistanceRight = 0;
	private float TotalDistanceLeft = 0;
	private Transform TruckTrailer;
	private Vector3 TruckPos;
	/// <summary>
	/// The trailer's truck_back child, cached on the first setPosition.
	/// </summary>
	private Transform TmTruckBack;
	
	public void Awake ()
	{
		_transform = transform;
		TrackRightPos = 259.23f;
		TrackLeftPos = 242.98f;
		
	}
	
	public void Start ()
	{
		float CoM = -1.5f;
		// Lowering the centre of mass to y -1.5 makes the body harder to tip over.
		Vector3 centerOfMass = rigidbody.centerOfMass;
		centerOfMass.y = CoM;
		rigidbody.centerOfMass = centerOfMass;
		// startPoint is set here and by setPosition, so distanceCovered counts from the z position
		// at Start or at the last reuse.
		startPoint = _transform.position.z;
		
		// The bike is found by name, so GameControl.PlayerBike must match a scene object when
		// Start runs.
		bike = GameObject.Find (GameControl.PlayerBike);
	}

	public void Update ()
	{
		Quaternion currentRotation = _transform.rotation;
		// Zeroing the quaternion's z component each frame suppresses roll.
		currentRotation.z = 0;
		_transform.rotation = currentRotation;
		
		if (carPosition == CarDirection.Static) {
			// Freezing z on both the truck and truck_back holds a static truck in place along the
			// road.
			_transform.rigidbody.constraints = RigidbodyConstraints.FreezePositionZ;
			TruckTrailer.Find ("truck_back").transform.rigidbody.constraints = RigidbodyConstraints.FreezePositionZ;
		} else {
			inputTorque = 50;
			// Below the cap of 80, all four wheels get 50 torque with no brake; at or above it,
			// the wheels coast with neither torque nor brake.
			if (_transform.rigidbody.velocity.magnitude < SpeedLimit) {
				FrontLeftWheel.motorTorque = inputTorque;
				FrontRightWheel.motorTorque = inputTorque;
				BackLeftWheel.motorTorque = inputTorque;
				BackRightWheel.motorTorque = inputTorque;
				FrontLeftWheel.brakeTorque = 0;
				FrontRightWheel.brakeTorque = 0;
				BackLeftWheel.brakeTorque = 0;
				BackRightWheel.brakeTorque = 0;
			} else {
				FrontLeftWheel.motorTorque = 0;
				FrontRightWheel.motorTorque = 0;
				
				FrontLeftWheel.brakeTorque = 0;
				FrontRightWheel.brakeTorque = 0;
				
				BackLeftWheel.motorTorque = 0;
				BackRightWheel.motorTorque = 0;
				
				BackLeftWheel.brakeTorque = 0;
				BackRightWheel.brakeTorque = 0;
			}
			distanceCovered = _transform.position.z - startPoint;
			
			// Navigation runs each frame from the threshold on until a navigate method sets
			// turned; before the threshold and after the turn, the heading is forced straight.
			if (!turned && distanceCovered >= GameControl.distanceToCover) {
				rigidbody.Sleep ();
				switch (carPosition) {
				case CarDirection.Right:
					// All of the coroutine's work runs synchronously before its single yield, so
					// each frame starts a fresh pass.
					StartCoroutine (NavigateToRight ());
					break;
				case CarDirection.Left:
					NavigateToLeft ();
					break;
				case CarDirection.Normal:
					Quaternion currentRot = transform.rotation;
					currentRot.y = 0;
					transform.rotation = currentRot;
					FrontLeftWheel.steerAngle = 0;
					FrontRightWheel.steerAngle = 0;
					break;
				}
			} else {
				Quaternion currentRot = _transform.rotation;
				currentRot.y = 0;
				_transform.rotation = currentRot;
				FrontLeftWheel.steerAngle = 0;
				FrontRightWheel.steerAngle = 0;
			}
			
			Quaternion currentloc = _transform.localRotation;
			
			currentloc.x = 0;
			
			_transform.localRotation = currentloc;
			
			
			Quaternion currentlocz = _transform.localRotation;
			currentlocz.z = 0;
			
			_transform.localRotation = currentlocz;
			
			Quaternion currentlocT = TmTruckBack.localRotation;
						
			currentlocT.x = 0;
						
			TmTruckBack.localRotation = currentlocT;
						
						
			Quaternion currentloczT = TmTruckBack.localRotation;
						
			currentloczT.z = 0;
						
			TmTruckBack.localRotation = currentloczT;
			
			FrontLeftWheel.steerAngle = inputSteer;
			FrontRightWheel.steerAngle = inputSteer;
			
			Vector3 origin = new Vector3 (transform.position.x,
		                                       transform.position.y + 2,
		                                       transform.position.z + 5);
			Ray ray = new Ray (origin, transform.TransformDirection (Vector3.forward));	
			// The ray starts 2 up and 5 further along world z but points along the truck's own
			// forward, reaching 50 units.
			if (Physics.Raycast (origin, transform.TransformDirection (Vector3.forward), out hit, 50)) {
				Debug.DrawLine (ray.origin, hit.point);
				
				if (hit.collider.gameObject.name == "Collider1" || hit.collider.gameObject.name == "Collider2") {
					// Copying the hit body's velocity and braking at 150 makes the truck move with
					// the body ahead instead of closing on it.
					rigidbody.velocity = hit.rigidbody.velocity;
					TmTruckBack.rigidbody.velocity = hit.rigidbody.velocity;
					FrontLeftWheel.brakeTorque = 150;
					FrontRightWheel.brakeTorque = 150;
					BackLeftWheel.brakeTorque = 150;
					BackRightWheel.brakeTorque = 150;
				}
			}
		}
		// Truncated to whole units: with destroyAfterDistance 15, a bike 15.9 ahead gives 15 and
		// triggers the reset, while 14.9 gives 14 and does not.
		int dist = ((int)(bike.transform.position.z - _transform.position.z));
		
		if (dist >= GameControl.destroyAfterDistance) {
			Reset ();
			TruckTrailer.gameObject.SetActive (false);
		}
	}
	
	/// <summary>
	/// Prepares the truck for a new run: reactivates the trailer, resets physics, clears turned and
	/// restarts the distance count from the current z.
	/// </summary>
	public void setPosition (CarDirection position, Transform trailer)
	{
		if (TruckTrailer == null) {
			TruckTrailer = trailer;
			TmTruckBack = TruckTrailer.Find ("truck_back");
		}
		
		if (!TruckTrailer.gameObject.activeSelf)
			TruckTrailer.gameObject.SetActive (true);
		Reset ();
		turned = false;
		startPoint = _transform.position.z;
		// Example: at x 250.23 the right lane is 9 units away and the left lane 7.25.
		TotalDistanceRight = Mathf.Abs (TrackRightPos - _transform.position.x);
		TotalDistanceLeft = Mathf.Abs (TrackLeftPos - _transform.position.x);
		carPosition = position;
		activated = false;
		
		
	}
	
	public IEnumerator NavigateToRight ()
	{
		float carPos = _transform.position.x;
		float distance = TrackRightPos - carPos;
		// Percentage of the distance left: with a total of 9 and the truck at x 252.23, 7 remain,
		// giving 77, so it steers right at 0.19; at 40 or below it counter-steers at -0.19 while
		// it has any yaw.
		int disInPer = ((int) Mathf.Abs ((distance * 100) / TotalDistanceRight));
		
		print ("Car " + carPos + " Track " + TrackRightPos + " Dis " + disInPer + " TotDis " + TotalDistanceRight + " Y "
		       + _transform.eulerAngles.y + "Rot y " + _transform.rotation.y);
		
		// Past the lane, distance is negative, no branch runs and inputSteer keeps its previous
		// value.
		if (distance >= 0) {
			if (disInPer <= 100 && disInPer > 40) {
				inputSteer = 0.19f;
			} else if (disInPer <= 40 && disInPer >= 0) {
				
				if (_transform.rotation.y != 0) {
					inputSteer = -0.19f;
					// Within 5% of the lane, the turn ends once yaw is within 2 degrees of
					// straight on either side, and then the y of the truck and trailer rotations
					// is zeroed.
					if (disInPer <= 5) {
						if (_transform.eulerAngles.y >= -2) {
													
							// Just under 360 is a slight overshoot past straight.
							if (_transform.eulerAngles.y <= 2 || _transform.eulerAngles.y >= 358) {
								
								turned = true;
								inputSteer = 0;
								Quaternion rotation = transform.rotation;
								rotation.y = 0;
								transform.rotation = rotation;
								
								Quaternion trailerRotation = TruckTrailer.transform.rotation;
								trailerRotation.y = 0;
								TruckTrailer.transform.rotation = trailerRotation;
							}
						}
					}
					
				}
			}
		}
		
		
		
		yield return null;
	}
	
	public void NavigateToLeft ()
	{
		float carPos = _transform.position.x;
		// Taking the absolute distance makes the steering phase depend only on how far the truck
		// is from the lane, not on which side it is.
		float distance = Mathf.Abs (TrackLeftPos - carPos);
		int disInPer = ((int) Mathf.Abs ((distance * 100) / TotalDistanceLeft));
		if (distance >= 0) {
			// Above 50% it steers left at -0.19, then at 50% or less it steers right at 0.19 to
			// straighten.
			if (disInPer <= 100 && disInPer > 50) {
				inputSteer = -0.19f;
			} else if (disInPer <= 50 && disInPer >= 0) {
				
				if (_transform.rotation.y != 0) {
					inputSteer = 0.19f;
					if (disInPer <= 5) {
						// The turn finishes only when yaw is between 357 and 359.9, a slight left
						// heading.
						if (transform.eulerAngles.y >= 357) {
							
							if (transform.eulerAngles.y <= 359.9f) {
								turned = true;
								inputSteer = 0;
								Quaternion rotation = transform.rotation;
								rotation.y = 0;
								transform.rotation = rotation;
							}
						}
					}
				}
			}
		}
		
	}
	
	public void Reset ()
	{
		// Update sets inputTorque back to 50 on its next non-static frame.
		inputTorque = 0;
		transform.rigidbody.velocity = new Vector3 (0, 0, 0);
		TruckTrailer.Find ("truck_back").transform.rigidbody.velocity = new Vector3 (0, 0, 0);
		TruckTrailer.transform.rotation = Quaternion.identity;
		// truck_front and truck_back return to fixed local positions and identity rotations under
		// the trailer, and the cleared constraints undo a Static freeze.
		TruckTrailer.Find ("truck_front").transform.localPosition = new Vector3 (-2.399994f, -0.6020203f, 23.55796f);
		TruckTrailer.Find ("truck_back").transform.localPosition = new Vector3 (-2.399994f, -0.6100006f, 12.63f);
		
		TruckTrailer.Find ("truck_front").transform.localRotation = Quaternion.identity;
		TruckTrailer.Find ("truck_back").transform.localRotation = Quaternion.identity;
		_transform.rigidbody.constraints = RigidbodyConstraints.None;
		TruckTrailer.Find ("truck_back").transform.rigidbody.constraints = RigidbodyConstraints.None;
	}
	
	public void setSpeed (bool steering)
	{
		if (steering) {
			// While steering, the front wheels brake at 30 and keep 40% of their current torque;
			// repeated calls compound, so 50 becomes 20 and then 8.
			FrontLeftWheel.brakeTorque = 30;
			FrontRightWheel.brakeTorque = 30;
			FrontLeftWheel.motorTorque = FrontLeftWheel.motorTorque * 0.4f;
			FrontRightWheel.motorTorque = FrontRightWheel.motorTorque * 0.4f;
		} else {
			FrontLeftWheel.brakeTorque = 0;
			FrontRightWheel.brakeTorque = 0;
			// Gives the front wheels inputTorque again and releases their brake.
			FrontLeftWheel.motorTorque = inputTorque;
			FrontRightWheel.motorTorque = inputTorque;
		}
		
	}
}
