using UnityEngine;

/// <summary>
/// Holds lobby server address, password and port as inspector fields.
/// </summary>
public class LobbyServer : MonoBehaviour {
	public string ServerIP;
	public string ServerPassword;


	public int Port;

	// Use this for initialization
	void Start () {
	
	}

}
