using UnityEngine;
using System;
[System.Serializable]
public class CreateScore : MonoBehaviour
{
	
	public CreateScore ()
	{
	}
	
	// Use this for initialization
	public virtual void Start ()
	{
		
	}
	
	
	public virtual void SendScore ()
	{
		
	}
	
	public virtual void Main ()
	{
	}
	
}
