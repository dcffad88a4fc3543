using UnityEngine;

/// <summary>
/// On the player: a crash into any other collider fails the level, which UIGameManager shows.
/// </summary>
[System.Serializable]
public class CollisionDetection : MonoBehaviour {

	public static bool isLevelFailed;

	void Awake () {
		// Static, so each scene load, a restart among them, starts unfailed.
		isLevelFailed = false;
	}

	void OnCollisionEnter (Collision collision) {
		isLevelFailed = true;
	}
}
