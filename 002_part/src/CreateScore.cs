using UnityEngine;
using System;
[System.Serializable]
public class CreateScore : MonoBehaviour
{
	// Use this for initialization
	public virtual void Start ()
	{
		
	}
	
	
	public virtual void SendScore ()
	{
		
	}
	
}
