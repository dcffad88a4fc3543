using UnityEngine;

/// <summary>
/// The player's control: rides forward at GameControl.Speed units a second while input is on and
/// steers on the arrow keys. UIGameManager turns input off on pause and failure, on again on
/// resume; the "keyboardInput" pref tells GameGUI whether to update the HUD score.
/// </summary>
[System.Serializable]
public class touchscreen : MonoBehaviour {

	public static bool keyboardInput = true;
	public float SteerSpeed = 15;

	void Awake () {
		// Static, so each scene load starts with input on.
		keyboardInput = true;
	}

	void Update () {
		PlayerPrefs.SetString("keyboardInput", keyboardInput.ToString());
		if (!keyboardInput)
			return;

		float steer = 0;
		if (Input.GetKey(KeyCode.LeftArrow))
			steer -= SteerSpeed;
		if (Input.GetKey(KeyCode.RightArrow))
			steer += SteerSpeed;
		transform.Translate(new Vector3(steer, 0, GameControl.Speed) * Time.deltaTime);
	}
}
