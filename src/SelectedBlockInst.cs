/*
 * Sets CantBuild while a Player- or Enemy-tagged collider overlaps this trigger and clears it on
 * exit, exposing the last started instance as Instance.
 */
using UnityEngine;

public class SelectedBlockInst : MonoBehaviour 
{
	
	public bool CantBuild;
	public static SelectedBlockInst Instance { get; private set; }
	void Start () 
	{
		Instance = this;	
	}

	public void OnTriggerEnter(Collider other) 
	{
		if (other.tag == "Player" || other.tag == "Enemy") 
		{
			if (!CantBuild)
			{
				CantBuild = true;
			}
		}
	}
	public void OnTriggerStay(Collider other) 
	{
		if (other.tag == "Player" || other.tag == "Enemy") 
		{
			if (!CantBuild) 
			{
				CantBuild = true;
			}
		}
	}

	public void OnTriggerExit(Collider other) 
	{
		if (other.tag == "Player" || other.tag == "Enemy") 
		{
			if (CantBuild) 
			{
				// One exit clears it even if another tagged collider still overlaps; OnTriggerStay
				// sets it again.
				CantBuild = false;
			}
		}
	}
}
