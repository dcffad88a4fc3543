/*
 * Moves and turns a visible wheel to match its WheelCollider each frame, spins it from the
 * collider's rpm, and spawns SlipPrefab where sideways slip exceeds 2.
 */
using UnityEngine;

[System.Serializable]
public class WheelAlignment_Script : MonoBehaviour {
	// Adjust the wheel collider you wish this object to follow
	public WheelCollider CorrespondingCollider;
	public GameObject SlipPrefab;
	private float RotationValue = 0.0f;
	
	public void Update () {
		RaycastHit hit = new RaycastHit();
		Vector3 ColliderCenterPoint = CorrespondingCollider.transform.TransformPoint( CorrespondingCollider.center );
		
		// A hit within suspension travel plus radius puts the wheel centre one radius above the
		// ground; otherwise the wheel hangs at full suspension extension.
		if ( Physics.Raycast( ColliderCenterPoint, -CorrespondingCollider.transform.up, out hit, CorrespondingCollider.suspensionDistance + CorrespondingCollider.radius ) )
		{
			transform.position = hit.point + (CorrespondingCollider.transform.up * CorrespondingCollider.radius);
		}//end if
		else
		{
			transform.position = ColliderCenterPoint - (CorrespondingCollider.transform.up * CorrespondingCollider.suspensionDistance);
		}//end else
		
		transform.rotation = CorrespondingCollider.transform.rotation * Quaternion.Euler(RotationValue, CorrespondingCollider.steerAngle, 0.0f );
		
		// rpm times 6 gives degrees per second: at 100 rpm and a 0.02 s frame, the wheel turns 12
		// degrees.
		RotationValue += CorrespondingCollider.rpm * (360/60) * Time.deltaTime; 
		
		WheelHit wheelHit = new WheelHit();
		CorrespondingCollider.GetGroundHit( out wheelHit );
		// One prefab is spawned on every frame that the slip stays above 2.
		if ( Mathf.Abs( wheelHit.sidewaysSlip ) > 2.0f	
		    && SlipPrefab)
			Instantiate( SlipPrefab, wheelHit.point, Quaternion.identity );
	}//end Update
}//end class
