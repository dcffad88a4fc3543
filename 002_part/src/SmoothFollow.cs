using UnityEngine;
[System.Serializable]
[AddComponentMenu("Camera-Control/Smooth Follow")]
public class SmoothFollow : MonoBehaviour
{
	public Transform target;
	public GameObject truck1;
	public GameObject truck2;
	public GameObject truck3;
	public GameObject truck4;

	public float distance;
	public float height;
	public float heightDamping;
	public float rotationDamping;
	
	public SmoothFollow ()
	{
		distance = 10;
		height = 5;
		heightDamping = 2;
		rotationDamping = 1;
	}
	
	public virtual void Start ()
	{
		// Only values 1 to 4 pick a vehicle. An unset key reads as 0, so target stays null and
		// LateUpdate does nothing.
		if(PlayerPrefs.GetInt("MonsterTruck") == 1)
		{
			truck1.SetActive(true);
			target = truck1.transform;
		}
		else if(PlayerPrefs.GetInt("MonsterTruck") == 2)
		{
			truck2.SetActive(true);
			target = truck2.transform;
		}
		else if(PlayerPrefs.GetInt("MonsterTruck") == 3)
		{
			truck3.SetActive(true);
			target = truck3.transform;
		}
		else if(PlayerPrefs.GetInt("MonsterTruck") == 4)
		{
			truck4.SetActive(true);
			target = truck4.transform;
		}
	}
	
	/// <summary>
	/// This runs after the Update calls, so the camera follows the vehicle's position for this
	/// frame.
	/// </summary>
	public virtual void LateUpdate ()
	{
		if ( !target ) 
			return;		

		// Calculate the current rotation angles
		float wantedRotationAngle = target.eulerAngles.y;
		float wantedHeight = target.position.y + height;
		
		float currentRotationAngle = this.transform.eulerAngles.y;
		float currentHeight = this.transform.position.y;
		
		// Damp the rotation around the y-axis
		currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);
		
		// Damp the height
		currentHeight = Mathf.Lerp(currentHeight, wantedHeight, heightDamping * Time.deltaTime);
		
		// Convert the angle into a rotation
		Quaternion currentRotation = Quaternion.Euler(0f, currentRotationAngle, 0f);
		
		// Set the position of the camera on the x-z plane to:
		// distance meters behind the target
		this.transform.position = target.position;
		// Example: with a yaw of 0 and a distance of 10, the camera sits at target minus (0, 0,
		// 10).
		this.transform.position -= currentRotation * Vector3.forward * distance;

		// Set the height of the camera
		Vector3 position = this.transform.position;
		// The y value from the offset is discarded and the damped height is used instead.
		position.y = currentHeight;
		this.transform.position = position;
		
		// Always look at the target
		this.transform.LookAt(target);

			
	}
	
}
