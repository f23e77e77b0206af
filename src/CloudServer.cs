/*
 * Runs the server side of a networked game over Unity's legacy RPC networking. Clients call the
 * [RPC] methods and pass their own NetworkPlayer as sender, and the server answers by calling
 * named RPCs back on that player through the attached NetworkView. Accounts, per-player game state
 * and cloud inventories are each kept as a Hashtable that BinarySaver writes to a file under
 * persistentDataPath, in the ClUser or Users folder. The file name is built from a login the
 * client sent, and the RPC handlers check that path with InsideFolder before using it. Item lists
 * travel and are stored as BinaryFormatter bytes.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Collections.Generic;

public class CloudServer : MonoBehaviour {
	// Use this for initialization
	void Start () {
	}
	
	/// <summary>
	/// Unity calls this on the server when a client connects; it only logs that player's average
	/// ping.
	/// </summary>
	private void OnPlayerConnected(NetworkPlayer player){
		Debug.LogError ("Ping player "+player+" : "+Network.GetAveragePing(player)+" ms");
	}

	/// <summary>
	/// Removing the player's buffered RPCs and destroying the objects they network-instantiated
	/// stops clients who join later from replaying calls or seeing objects from a player who has
	/// left.
	/// </summary>
	private void OnPlayerDisconnected(NetworkPlayer player){
		Debug.LogError("Player "+player+" is AWAY!");
		Network.RemoveRPCs(player);
		Network.DestroyPlayerObjects(player);
	}

	/// <summary>
	/// Despite its name, this sends the contents of every map file. Each file goes to the asking
	/// player as its own WriteMap call carrying the subfolder name, the file name and the bytes.
	/// For example, Maps/Desert/a.dat arrives as ("Desert", "a.dat", bytes).
	/// </summary>
	[RPC]
	public void GetNameOfAllMaps(NetworkPlayer sender)
	{
		Debug.LogError ("PlayerAsk all maps");
		// GetDirectories throws on a missing folder, so the folder is created first; on a fresh
		// install the call then finds nothing and sends nothing.
		if (!Directory.Exists (Application.persistentDataPath + "/Maps/")) {
			Directory.CreateDirectory (Application.persistentDataPath + "/Maps/");
		}
		string[] dirs = Directory.GetDirectories (Application.persistentDataPath + "/Maps/");
		foreach (string dir in dirs) {
			// Only files one level down, inside a map subfolder, are sent; files lying directly in
			// Maps are skipped.
			string[] files = Directory.GetFiles (dir);
			foreach (string file in files) {
				byte[] MapData = File.ReadAllBytes (file);
				FileInfo Info = new FileInfo (file);
				GetComponent<NetworkView> ().RPC ("WriteMap", sender,Info.Directory.Name,Info.Name,MapData);
			}
		}
	}

	#region INITIAL LOBBY INVENTORY

	/// <summary>
	/// Account files live in ClUser, named from the login plus "_L", so login "bob" maps to
	/// ClUser/bob_L. A bad path, an unreadable file and a wrong old password all get the same
	/// ChangePasswordFail message, so the client cannot tell which case it hit.
	/// </summary>
	[RPC]
	public void ChangePassw(NetworkPlayer sender,string Login,string OldPassw,string NewPassw)
	{
		if(!InsideFolder ("/ClUser/", Login + "_L")){GetComponent<NetworkView> ().RPC("ChangePasswordFail",sender,"Wrong username or old password");return;}
		string Password=string.Empty;
		Hashtable UserData = BinarySaver.Load (Application.persistentDataPath + "/ClUser/" + Login + "_L") as Hashtable;
		// A null result, whether from the load or from an object that is not a Hashtable, is
		// treated as an unknown user.
		if(UserData==null){GetComponent<NetworkView> ().RPC("ChangePasswordFail",sender,"Wrong username or old password");return;}
		// If the file has no PW key, Password stays empty and only an empty old password will
		// match.
		if (UserData.ContainsKey ("PW")){Password = (string)UserData ["PW"];}
		AES.Decrypt (OldPassw,"AES_KEY_PLACEHOLDER");
		AES.Decrypt (Password,"AES_KEY_PLACEHOLDER");
		if (OldPassw != Password) {
			GetComponent<NetworkView> ().RPC("ChangePasswordFail",sender,"Wrong username or old password");return;}
		GetComponent<NetworkView> ().RPC("ChangePasswordSucess",sender);
		// The rewritten account file holds only PW, so any other key the old file had is dropped.
		Hashtable Data = new Hashtable ();
		Data.Clear ();
		Data.Add ("PW",NewPassw);

		BinarySaver.Save (Data, Application.persistentDataPath + "/ClUser/" + Login + "_L");

		Debug.LogError("Change passw "+Login+" sucess");
	}
	/// <summary>
	/// Checks the login and password the same way ChangePassw does, but writes nothing. It answers
	/// with AutorizationRegisterSucess or AutorizationFaled.
	/// </summary>
	[RPC]
	public void AutorizeRegister(NetworkPlayer sender,string Login,string Passw)
	{
		if(!InsideFolder ("/ClUser/", Login + "_L")){GetComponent<NetworkView> ().RPC("AutorizationFaled",sender,"Wrong username or password");return;}
		string Password=string.Empty;
		Hashtable UserData = BinarySaver.Load (Application.persistentDataPath + "/ClUser/" + Login + "_L") as Hashtable;
		if(UserData==null){GetComponent<NetworkView> ().RPC("AutorizationFaled",sender,"Wrong username or password");return;}
		if (UserData.ContainsKey ("PW")){Password = (string)UserData ["PW"];}
		AES.Decrypt (Passw,"AES_KEY_PLACEHOLDER");
		AES.Decrypt (Password,"AES_KEY_PLACEHOLDER");
		if (Passw != Password) {
			GetComponent<NetworkView> ().RPC("AutorizationFaled",sender,"Wrong username or password");return;}
		GetComponent<NetworkView> ().RPC("AutorizationRegisterSucess",sender);
		Debug.LogError("Autorization "+Login+" sucess");
	}
	/// <summary>
	/// Registration succeeds only when loading the account file gives no Hashtable. The new file
	/// stores the password exactly as sent, and the reply is the same success RPC that a login
	/// sends.
	/// </summary>
	[RPC]
	public void RegisterNew(NetworkPlayer sender,string Login,string Passw)
	{
		// This runs before the path check so that the first registration on a fresh install has a
		// folder to write into.
		if (!Directory.Exists (Application.persistentDataPath + "/ClUser/")) {
			Directory.CreateDirectory (Application.persistentDataPath + "/ClUser/");
		}
		if(!InsideFolder ("/ClUser/", Login + "_L")){GetComponent<NetworkView> ().RPC("AutorizationFaled",sender,"Wrong username or password");return;}
		Hashtable UserData = BinarySaver.Load (Application.persistentDataPath + "/ClUser/" + Login + "_L") as Hashtable;
		// Any loaded Hashtable counts as a taken name, even one without a PW key.
		if(UserData!=null){GetComponent<NetworkView> ().RPC("AutorizationFaled",sender,"Username already used");return;}

		Hashtable Data = new Hashtable ();
		Data.Clear ();
		Data.Add ("PW",Passw);

		BinarySaver.Save (Data, Application.persistentDataPath + "/ClUser/" + Login + "_L");

		GetComponent<NetworkView> ().RPC("AutorizationRegisterSucess",sender);
	}
	#endregion

	/// <summary>
	/// The game-state file is Users/ plus the bare login, kept apart from the "_I" cloud inventory
	/// file in the same folder. A login that fails the path check gets no reply at all.
	/// </summary>
	[RPC]
	public void GetLobbyInventory(NetworkPlayer sender,string Login)
	{
		if (!InsideFolder ("/Users/", Login)) return;
		// These starting values are only placeholders: the out parameters of LoadGameOnServer
		// replace every one of them.
		List<ushort> NumItem = new List<ushort>();
		List<ushort> QuantityOfItems = new List<ushort>();
		float Life = 100f;
		float Hungry = 100f;
		int Gold = 10;
		string CloudLevel=string.Empty;
		float X = 0;
		float Y = 0;
		float Z = 0;
		Debug.LogError("Get Inventory "+Login+" Gold:"+Gold);
		// LoadGameOnServer's final out value, the stored ID string, comes back here as CloudLevel.
		LoadGameOnServer (Login, out NumItem, out QuantityOfItems, out Life, out Hungry,out X,out Y,out Z,out Gold,out CloudLevel);
		GetComponent<NetworkView> ().RPC ("GetInventoryFromServer", sender, Inventory.GetBytes (NumItem), Inventory.GetBytes (QuantityOfItems), Life, Hungry,X,Y,Z,Gold,CloudLevel);
	}

	/// <summary>
	/// Each call overwrites the whole game-state file with the values sent. Nothing from the
	/// earlier save is merged in.
	/// </summary>
	[RPC]
	public void SetLobbyInventory(NetworkPlayer sender,string Login ,byte[] NumItem ,byte[] QuantityOfItems,float Life ,float Hungry, float PlayerPosX, float PlayerPosY, float PlayerPosZ,
		int GoldCoins, string ID)
	{
		if (!InsideFolder ("/Users/", Login)) return;
		Debug.LogError("Set Inventory "+GoldCoins);
		SaveGameOnServer (Login, Inventory.GetList (NumItem), Inventory.GetList (QuantityOfItems),Life,Hungry,PlayerPosX,PlayerPosY,PlayerPosZ,GoldCoins,ID);
	}

	#region SAVE/LOAD GAME

	/// <summary>
	/// The keys written here are the ones LoadGameOnServer reads, so renaming a key means changing
	/// both methods. The method returns true whenever the save call returns without throwing.
	/// </summary>
	public bool SaveGameOnServer(string username,List<ushort> NumItem ,List<ushort> QuantityOfItems,float Life ,float Hungry,
		float PlayerPosX,float PlayerPosY,float PlayerPosZ,int GoldCoins, string ID)
	{
		if (!Directory.Exists (Application.persistentDataPath + "/Users/")) {
			Directory.CreateDirectory (Application.persistentDataPath + "/Users/");
		}
		bool success = false;
		Hashtable Data = new Hashtable ();
		Data.Clear ();
		Data.Add("Life",Life);
		Data.Add ("Hungry",Hungry);
		Data.Add ("Gold",GoldCoins);
		Data.Add("ID",ID);

		Data.Add ("PosX",PlayerPosX);
		Data.Add ("PosY",PlayerPosY);
		Data.Add ("PosZ",PlayerPosZ);

		// The item lists are stored as bytes from this class's own GetBytes, and LoadGameOnServer
		// turns them back into lists with GetList.
		Data.Add ("Bytes",GetBytes(NumItem));
		Data.Add("Bytes2",GetBytes(QuantityOfItems));

		BinarySaver.Save (Data, Application.persistentDataPath + "/Users/" + username);

		success = true;

		return success;
	}
	/// <summary>
	/// Starts from defaults of Life 100, Hungry 100, Gold 0, an empty ID and position (0, 40, 0),
	/// then replaces each value whose key is present. A file holding only Gold = 25, for example,
	/// gives Gold 25 with every other value at its default. The method returns true on every path
	/// that does not throw.
	/// </summary>
	public bool LoadGameOnServer(string username, out List<ushort> NumItem , out List<ushort> QuantityOfItems,out float Life , out float Hungry,
		out float PlayerPosX,out float PlayerPosY,out float PlayerPosZ,out int GoldCoins, out string ID)
	{
		bool success = false;
		NumItem = new List<ushort>();
		QuantityOfItems = new List<ushort>();
		Life = 100f;
		Hungry = 100f;
		GoldCoins = 0;
		ID = string.Empty;
		PlayerPosX = 0;
		PlayerPosY = 40;
		PlayerPosZ = 0;
		Hashtable Data = BinarySaver.Load (Application.persistentDataPath + "/Users/" + username) as Hashtable;
		// With no stored table, the defaults are saved at once, so the next load finds a file.
		if(Data==null){SaveGameOnServer (username, NumItem, QuantityOfItems, Life, Hungry, PlayerPosX, PlayerPosY, PlayerPosZ, GoldCoins,ID);}
		else {
			if (Data.ContainsKey ("Life")) {
				// These casts unbox, so the stored type must match exactly: a Gold saved as a
				// float would throw InvalidCastException.
				Life = (float)Data ["Life"];
			}
			if (Data.ContainsKey ("Hungry")) {
				Hungry = (float)Data ["Hungry"];
			}
			if (Data.ContainsKey ("Gold")) {
				GoldCoins = (int)Data ["Gold"];
			}
			if (Data.ContainsKey ("ID")) {
				ID = (string)Data ["ID"];
			}
			if (Data.ContainsKey ("PosX")) {
				PlayerPosX = (float)Data ["PosX"];
			}
			if (Data.ContainsKey ("PosY")) {
				PlayerPosY = (float)Data ["PosY"];
			}
			if (Data.ContainsKey ("PosZ")) {
				PlayerPosZ = (float)Data ["PosZ"];
			}
			if (Data.ContainsKey ("Bytes")) {
				NumItem = GetList ((byte[])Data ["Bytes"]);
			}
			if (Data.ContainsKey ("Bytes2")) {
				QuantityOfItems = GetList ((byte[])Data ["Bytes2"]);
			}
		}
		success = true;
		return success;
	}
	#endregion

	#region SAVE/LOAD INVENTORY ON CLOUD
	/// <summary>
	/// The whole "_I" file is replaced by a single Bytes2 entry that holds the client's bytes as
	/// received, without decoding them. No reply is sent.
	/// </summary>
	[RPC]
	public void SaveToCloudItself(NetworkPlayer sender,string username,byte[] AllItems)
	{
		if (!InsideFolder ("/Users/", username + "_I")) return;
		Debug.LogError ("Save info " + username + " to DISK");
		Directory.CreateDirectory (Application.persistentDataPath + "/Users/");

		Hashtable Data = new Hashtable ();
		Data.Clear ();
		Data.Add ("Bytes2",AllItems);

		BinarySaver.Save (Data, Application.persistentDataPath + "/Users/" + username + "_I");
	}

	/// <summary>
	/// The client's AllItems is used only when no stored table exists: it becomes the first saved
	/// inventory and nothing is sent back. Otherwise the stored bytes are returned through
	/// LoadInventoryFromCloud and AllItems is ignored. A file that lacks Bytes2 gets no reply.
	/// </summary>
	[RPC]
	public void LoadFromCloudItself(NetworkPlayer sender,string username,byte[] AllItems)
	{
		if (!InsideFolder ("/Users/", username + "_I")) return;
		Directory.CreateDirectory (Application.persistentDataPath + "/Users/");
		Hashtable Data = BinarySaver.Load (Application.persistentDataPath + "/Users/" + username + "_I") as Hashtable;
		if (Data == null) {
			Hashtable NewData = new Hashtable ();
			NewData.Clear ();
			NewData.Add ("Bytes2", AllItems);

			BinarySaver.Save (NewData, Application.persistentDataPath + "/Users/" + username + "_I");
			Debug.LogError ("No user " + username + ".Create inventory");
		}
		else {
			if (Data.ContainsKey ("Bytes2")) {
				byte[] StoredItems = (byte[])Data ["Bytes2"];
				Debug.LogError ("User " + username + " loaded inventory");
				GetComponent<NetworkView> ().RPC("LoadInventoryFromCloud",sender,StoredItems);
			}
		}
	}
	#endregion

	/// <summary>
	/// True where a user's file, named from the login a client sent, stays inside its folder
	/// under the data path: a login that climbs out of it, as "../name" does, is refused.
	/// </summary>
	static bool InsideFolder(string folder, string file)
	{
		string root = Path.GetFullPath (Application.persistentDataPath + folder);
		// For example, folder "/Users/" with file "../x" resolves to persistentDataPath/x, which
		// does not start with the Users root. Because the root keeps its trailing separator, a
		// sibling folder whose name merely begins with "Users" fails as well. The ordinal
		// comparison is case-sensitive.
		return Path.GetFullPath (root + file).StartsWith (root, System.StringComparison.Ordinal);
	}

	/// <summary>
	/// Turns a list into BinaryFormatter bytes; GetList below reverses this.
	/// </summary>
	public static byte[] GetBytes(List<ushort> str)
	{
		BinaryFormatter Formatter = new BinaryFormatter ();
		MemoryStream Stream = new MemoryStream ();
		Formatter.Serialize (Stream, str);
		return Stream.ToArray ();
	}

	public static List<ushort> GetList(byte[] bytes)
	{
		BinaryFormatter Formatter = new BinaryFormatter ();
		MemoryStream Stream = new MemoryStream (bytes);
		// Throws if the bytes do not hold a serialized List<ushort>, and the MemoryStream
		// constructor throws on null bytes.
		return (List<ushort>)Formatter.Deserialize (Stream);
	}
}
