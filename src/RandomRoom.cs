/*
 * Holds one room's listing details and lets a list of rooms be sorted by ping.
 */
using UnityEngine;

public class RandomRoom : System.IComparable<RandomRoom> {

	public int Port = 0;
	public int NumPlayers = 0;
	public int MaxPlayers = 0;
	public int Ping = 0;
	public string NameRoom;
	public string MapName;
	public string ModeName;
	public string MasterID;
	public string Password;
	public bool NoRotation = false;

	public RandomRoom () {
	
	}
	
	void Start () {
	
	}

	public int CompareTo(RandomRoom other) {
		if (other == null){ 
			return 1; 
		}
		else{ 
			// The reversed subtraction sorts the highest ping first. For example, this 50 and
			// other 100 give 50, so this room sorts after the other.
			return other.Ping - this.Ping;
		} 
	}
}
