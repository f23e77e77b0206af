using UnityEngine;

/// <summary>
/// On the Engine object: connects the game to the server the scene's LobbyServer names.
/// </summary>
public class ConnectionInitializer : MonoBehaviour
{
	/// <summary>
	/// Makes the Network object (a NetworkView and the BlokyClient) if there is none, then
	/// connects.
	/// </summary>
	public void ConnectToServer()
	{
		if (!GameObject.FindGameObjectWithTag("Network"))
			new GameObject("Network", typeof(NetworkView), typeof(BlokyClient)).tag = "Network";
		LobbyServer server = GameObject.Find("LobbyServer").GetComponent<LobbyServer>();
		Network.Connect(server.ServerIP, server.Port, server.ServerPassword);
	}

	void OnFailedToConnect(NetworkConnectionError error)
	{
		Debug.Log("Could not connect to server: " + error);
	}
}
