/*
 * Holds one listed server's name, address, password, port and connection settings, and on Start
 * copies the name into its NameServer label.
 */
using UnityEngine;
using UnityEngine.UI;

public class ListServer : MonoBehaviour {
	public string Name;
	public string ServerIP;
	public string ServerPassword;
	public int LobbyPort;
	public int MaxConnections;
	public bool UseNat;

	public Text NameServer;
	public Text ServerPing;
	public Text UsersOnServer;
	// Use this for initialization
	void Start () 
	{
		NameServer.text = Name;
	}
	
}
