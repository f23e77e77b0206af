using UnityEngine;

/// <summary>
/// Sends the player's doings to the other players of the Photon room.
/// </summary>
public class PhotonServer : MonoBehaviour
{
	public static PhotonServer Instance { get; private set; }

	void Awake()
	{
		Instance = this;
	}

	public void SendAnimationToAllEnemies(string animation)
	{
		GetComponent<PhotonView>().RPC("PlayEnemyAnimation", PhotonTargets.Others, animation);
	}
}
