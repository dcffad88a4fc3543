/*
 * A short-lived popup that drifts upward and fades out one frame at a time, then destroys itself
 * two seconds after Start.
 */
using UnityEngine;
[System.Serializable]
public class Popup : MonoBehaviour
{
	private float life;
	private float BirthTime;
	
	public Popup ()
	{
		life = 2;
	}
	
	// Use this for initialization
	public virtual void Start ()
	{
		BirthTime = Time.time;
	}
	
	// Update is called once per frame
	public virtual void Update ()
	{
		// Destroy takes effect at the end of the frame, so the drift and fade below still run once
		// more.
		if ( (Time.time - BirthTime) > life )
			UnityEngine.Object.Destroy(this.gameObject);
		
		// Animate Popup ---------------
		
		Vector3 position = this.transform.position;
		position.y += 0.02f;
		this.transform.position = position;
		
		Color color = this.GetComponent<Renderer>().material.color;
		color.a -= 0.02f;
		this.GetComponent<Renderer>().material.color = color;
	}
}
