/*
 * Starts a password-protected Unity legacy network server when the scene starts. Once the server
 * is up, it network-instantiates the configured prefab at this object's position.
 */
using UnityEngine;
using System.Net.Sockets;

public class InitCloud : MonoBehaviour
{
	public GameObject CloudNetworkPrefab;
	public string ServerPassword;
	public int Port;
	public int MaxConnections;
	public bool UseNat;
	// Use this for initialization
	void Start () {
		StartServer ();

	}

	public void StartServer()
	{
		// The password has to be set before InitializeServer, so that connecting clients are
		// checked against it.
		Network.incomingPassword = ServerPassword;
		Network.InitializeServer (MaxConnections,Port,UseNat);
	}

	void OnServerInitialized()
	{
		Network.Instantiate(CloudNetworkPrefab,transform.position,transform.rotation,0);
		Debug.LogError ("Cloud server start sucess!");
	}
}
