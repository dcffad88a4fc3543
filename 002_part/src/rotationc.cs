using UnityEngine;
using System;
[System.Serializable]
public class rotationc : MonoBehaviour
{
	// Use this for initialization
	public virtual void Start ()
	{
	}
	
	// Update is called once per frame
	public virtual void Update ()
	{
		// The world rotation is reset every frame, so this object stays upright even when its
		// parent turns.
		this.transform.rotation = Quaternion.identity;
	}
}
