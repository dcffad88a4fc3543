/*
 * Draws a radius-one sphere in the editor at this object and at every child transform.
 */
using UnityEngine;

[System.Serializable]
public class DrawWaypointGizmos_Script : MonoBehaviour {
	
	public void OnDrawGizmos () {
		foreach(Transform t in gameObject.GetComponentsInChildren(typeof(Transform))) {
			Gizmos.DrawSphere (t.position, 1);
	}
}
}
