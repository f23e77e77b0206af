using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The game's client of the server, on the object tagged Network with a NetworkView: each call
/// sends one RPC to the server, this player first.
/// </summary>
public class BlokyClient : MonoBehaviour
{
	void Awake()
	{
		Engine.BlokyNetwork = this;
	}

	public void SendDamageToEnemy(string enemy, float damage, string weapon)
	{
		GetComponent<NetworkView>().RPC("SendDamageToEnemy", RPCMode.Server, Network.player, enemy, damage, weapon);
	}

	/// <summary>
	/// Stores the inventory on the server under the lobby's login.
	/// </summary>
	public void SaveInventoryToServer(List<ushort> NumItem, List<ushort> QuantityOfItems, float Life, float Hungry, float PlayerPosX, float PlayerPosY, float PlayerPosZ, int GoldCoins, string ID)
	{
		string login = GameObject.FindGameObjectWithTag("Lobby").GetComponent<Lobby>().LogIn;
		GetComponent<NetworkView>().RPC("SetLobbyInventory", RPCMode.Server, Network.player, login, Inventory.GetBytes(NumItem), Inventory.GetBytes(QuantityOfItems),
			Life, Hungry, PlayerPosX, PlayerPosY, PlayerPosZ, GoldCoins, ID);
	}

	public void FoundRespawn()
	{
		GetComponent<NetworkView>().RPC("FoundRespawn", RPCMode.Server, Network.player);
	}

	public void SendMyAnimationToServer(string animation)
	{
		GetComponent<NetworkView>().RPC("SendMyAnimationToServer", RPCMode.Server, Network.player, animation);
	}

	public void SendCoordinatesThrowGrenadeToServer(Vector3 position, Quaternion rotation, Vector3 force)
	{
		GetComponent<NetworkView>().RPC("SendCoordinatesThrowGrenadeToServer", RPCMode.Server, Network.player, position, rotation, force);
	}

	/// <summary>
	/// The chunk index follows from the position, so the position alone is sent.
	/// </summary>
	public static void UpdatePlayerPosition(Index index, Vector3 position, string animation)
	{
		Engine.BlokyNetwork.GetComponent<NetworkView>().RPC("UpdatePlayerPosition", RPCMode.Server, Network.player, position, animation);
	}

	public static void UpdatePlayerRange(int range)
	{
		Engine.BlokyNetwork.GetComponent<NetworkView>().RPC("UpdatePlayerRange", RPCMode.Server, Network.player, range);
	}
}
