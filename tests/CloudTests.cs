/*
 * Integration tests for the cloud server. xUnit makes a new instance for each test, so each test
 * starts its own server as a separate dotnet process, on a free loopback port and with its own
 * temporary data folder. This process then joins that server as a client through the Lobby scene.
 * Requests go out as RPCs to the server with the client's Network.player first, and CloudReplies,
 * on the same object as the sending NetworkView, records each reply's name and payload. Ask waits
 * for that record to grow. Files in the data folder and lines the server prints show what the
 * server did when it sends no reply.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using Xunit;

/// <summary>The client's ends of the server's replies, as the test's own [RPC] receivers.</summary>
public class CloudReplies : MonoBehaviour
{
    /// <summary>
    /// Names of the replies in arrival order, with the reason added where one is given; Ask returns
    /// the last entry.
    /// </summary>
    public List<string> Got = new List<string>();
    public byte[] Bytes;
    /// <summary>
    /// Item ids decoded from the latest GetInventoryFromServer reply; the quantities and the other
    /// values sent with it are not kept.
    /// </summary>
    public List<ushort> Items;
    public int Gold;

    [RPC] void AutorizationRegisterSucess() { Got.Add("AutorizationRegisterSucess"); }
    [RPC] void AutorizationFaled(string why) { Got.Add("AutorizationFaled " + why); }
    [RPC] void ChangePasswordSucess() { Got.Add("ChangePasswordSucess"); }
    /// <summary>
    /// The reason is dropped, so tests compare only the reply name.
    /// </summary>
    [RPC] void ChangePasswordFail(string why) { Got.Add("ChangePasswordFail"); }
    [RPC] void LoadInventoryFromCloud(byte[] items) { Got.Add("LoadInventoryFromCloud"); Bytes = items; }
    [RPC] void WriteMap(string folder, string file, byte[] data) { Got.Add("WriteMap " + folder + "/" + file + " " + data.Length); }
    [RPC]
    void GetInventoryFromServer(byte[] items, byte[] quantities, float life, float hungry, float x, float y, float z, int gold, string level)
    {
        Got.Add("GetInventoryFromServer");
        Items = Inventory.GetList(items);
        Gold = gold;
    }
}

/// <summary>The cloud server runs as a second process (`-- Cloud`); this process is its client.</summary>
public class CloudTests : IDisposable
{
    readonly Process server;
    readonly StringBuilder serverOutput = new StringBuilder();
    readonly string serverData = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
    readonly int port;
    CloudReplies replies;
    NetworkView view;

    public CloudTests()
    {
        // Binding to port 0 lets the system choose a free port, whose number is read back before
        // the listener is released for the server to take.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        Directory.CreateDirectory(serverData);
        // Set before the ProcessStartInfo is made, whose environment starts as a copy of this
        // process's, so the server inherits the port; Dispose clears the variable again.
        Environment.SetEnvironmentVariable("CLOUD_PORT", port.ToString());
        var start = new ProcessStartInfo("dotnet", "\"" + typeof(Player).Assembly.Location + "\" Cloud")
        {
            RedirectStandardInput = true, RedirectStandardOutput = true, UseShellExecute = false
        };
        // Points the server's persistent data at this instance's folder, so the file checks look
        // only at what this test's server wrote.
        start.Environment["PERSISTENT_DATA_PATH"] = serverData;
        server = Process.Start(start);
        // Output lines arrive on another thread, hence the lock here and in ServerSaid.
        server.OutputDataReceived += (s, e) => { lock (serverOutput) serverOutput.AppendLine(e.Data); };
        server.BeginOutputReadLine();
        // No scene is loaded yet, so this only sleeps until the start line appears; if it never
        // does, the final assertion fails the constructor.
        Until(() => ServerSaid("Cloud server start sucess!"), false);
    }

    public void Dispose()
    {
        Network.Disconnect();
        // Asks the server to stop through its standard input, and kills it if it has not exited
        // within 5 s.
        server.StandardInput.WriteLine("quit");
        if (!server.WaitForExit(5000)) server.Kill();
        Environment.SetEnvironmentVariable("CLOUD_PORT", null);
    }

    bool ServerSaid(string text) { lock (serverOutput) return serverOutput.ToString().Contains(text); }

    /// <summary>Runs frames (or only waits, before the client exists) until the condition holds, 10 s at most.</summary>
    static void Until(Func<bool> condition, bool frames = true)
    {
        var clock = Stopwatch.StartNew();
        // Example: a condition met after 0.3 s of game time ends the loop after three 0.1 s
        // frames; the Assert checks the condition once more, so reaching the 10 s limit fails the
        // test.
        while (!condition() && clock.ElapsedMilliseconds < 10000)
            if (frames) TestScene.Do("wait 0.1"); else System.Threading.Thread.Sleep(50);
        Assert.True(condition());
    }

    void Connect()
    {
        TestScene.Load("Lobby");
        replies = Scenes.Make("Replies", typeof(NetworkView), typeof(CloudReplies)).GetComponent<CloudReplies>();
        view = replies.GetComponent<NetworkView>();
        Network.Connect("127.0.0.1", port);
        Until(() => Network.isClient);
    }

    /// <summary>Sends a request to the server with this end as sender, and waits for a reply.</summary>
    string Ask(string method, params object[] args)
    {
        // Counting before sending means any reply that arrives after this point ends the wait, and
        // the newest entry is returned.
        int count = replies.Got.Count;
        // Network.player goes first because the server's handlers take the sender as their first
        // argument, followed by the request's own arguments.
        view.RPC(method, RPCMode.Server, new object[] { Network.player }.Concat(args).ToArray());
        Until(() => replies.Got.Count > count);
        return replies.Got.Last();
    }

    /// <summary>A password in the form clients send it: AES with key and IV made from the key string.</summary>
    static string Encrypt(string password)
    {
        using (Aes aes = Aes.Create())
        {
            // SHA-256 gives 32 bytes, an AES-256 key, and MD5 gives 16 bytes, the AES block size
            // the IV needs; the .NET defaults of CBC mode and PKCS7 padding apply.
            aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes("AES_KEY_PLACEHOLDER"));
            aes.IV = MD5.HashData(Encoding.UTF8.GetBytes("AES_KEY_PLACEHOLDER"));
            byte[] data = Encoding.UTF8.GetBytes(password);
            return Convert.ToBase64String(aes.CreateEncryptor().TransformFinalBlock(data, 0, data.Length));
        }
    }

    [Fact]
    public void ServerLogsPlayersComingAndGoingWithPing()
    {
        Connect();
        // The server logs each connected player's ping, and the pattern requires a whole number of
        // milliseconds after it.
        Until(() => ServerSaid("Ping player 1 : "));
        Assert.Matches(@"Ping player 1 : \d+ ms", serverOutput.ToString());
        Network.Disconnect();
        // With the client gone this only sleeps until the server logs that the player left.
        Until(() => ServerSaid("Player 1 is AWAY!"), false);
    }

    [Fact]
    public void AccountsRegisterAuthorizeAndChangePassword()
    {
        Connect();
        Assert.Equal("AutorizationRegisterSucess", Ask("RegisterNew", "bob", Encrypt("secret")));
        // The account file is the login with _L appended, kept inside ClUser.
        Assert.True(File.Exists(Path.Combine(serverData, "ClUser", "bob_L")));
        Assert.Equal("AutorizationFaled Username already used", Ask("RegisterNew", "bob", Encrypt("other")));
        // A login containing a path step is refused like a bad login, and nothing is written one
        // folder up.
        Assert.Equal("AutorizationFaled Wrong username or password", Ask("RegisterNew", "../bob", Encrypt("other")));
        Assert.False(File.Exists(Path.Combine(serverData, "bob_L"))); // no file outside ClUser

        Assert.Equal("AutorizationRegisterSucess", Ask("AutorizeRegister", "bob", Encrypt("secret")));
        Assert.Equal("AutorizationFaled Wrong username or password", Ask("AutorizeRegister", "bob", Encrypt("wrong")));
        Assert.Equal("AutorizationFaled Wrong username or password", Ask("AutorizeRegister", "nobody", Encrypt("secret")));

        // The change needs the stored password as the first one; after it, only the new password
        // authorizes.
        Assert.Equal("ChangePasswordFail", Ask("ChangePassw", "bob", Encrypt("wrong"), Encrypt("new")));
        Assert.Equal("ChangePasswordSucess", Ask("ChangePassw", "bob", Encrypt("secret"), Encrypt("new")));
        Assert.Equal("AutorizationRegisterSucess", Ask("AutorizeRegister", "bob", Encrypt("new")));
        Assert.Equal("AutorizationFaled Wrong username or password", Ask("AutorizeRegister", "bob", Encrypt("secret")));
    }

    [Fact]
    public void LobbyInventoryIsStoredAndGivenBack()
    {
        Connect();
        // An unknown login gets an empty inventory, and a Users file is created for it.
        Assert.Equal("GetInventoryFromServer", Ask("GetLobbyInventory", "ann"));
        Assert.Empty(replies.Items);
        Assert.True(File.Exists(Path.Combine(serverData, "Users", "ann")));

        // SetLobbyInventory sends no reply, so the Ask sent after it on the same connection is
        // what shows the stored values.
        view.RPC("SetLobbyInventory", RPCMode.Server, Network.player, "ann", Inventory.GetBytes(new List<ushort> { 28, 124 }),
            Inventory.GetBytes(new List<ushort> { 30, 1 }), 80f, 90f, 1f, 40f, 2f, 55, "Contra");
        Assert.Equal("GetInventoryFromServer", Ask("GetLobbyInventory", "ann"));
        Assert.Equal(new ushort[] { 28, 124 }, replies.Items);
        Assert.Equal(55, replies.Gold);
    }

    [Fact]
    public void CloudItemsAreSavedAndLoaded()
    {
        Connect();
        // Loading an id that has no save creates its file, cid_I, under Users.
        view.RPC("LoadFromCloudItself", RPCMode.Server, Network.player, "cid", new byte[] { 1, 2 });
        Until(() => File.Exists(Path.Combine(serverData, "Users", "cid_I")));
        view.RPC("SaveToCloudItself", RPCMode.Server, Network.player, "cid", new byte[] { 7, 8, 9 });
        Until(() => ServerSaid("Save info cid to DISK"));
        // A path-like id is sent with other bytes; the later load still returns 7, 8, 9, and
        // nothing appears outside Users.
        view.RPC("SaveToCloudItself", RPCMode.Server, Network.player, "../cid", new byte[] { 4 });
        // Once a save exists, the bytes sent with the load request are not what comes back.
        Assert.Equal("LoadInventoryFromCloud", Ask("LoadFromCloudItself", "cid", new byte[] { 1 }));
        Assert.False(File.Exists(Path.Combine(serverData, "cid_I"))); // no file outside Users
        Assert.Equal(new byte[] { 7, 8, 9 }, replies.Bytes);
    }

    [Fact]
    public void MapsAreSentOneByOne()
    {
        Directory.CreateDirectory(Path.Combine(serverData, "Maps", "Island"));
        // The map is written before connecting so it exists when the request arrives; the reply
        // carries folder, file name and byte count.
        File.WriteAllBytes(Path.Combine(serverData, "Maps", "Island", "map1"), new byte[5]);
        Connect();
        Assert.Equal("WriteMap Island/map1 5", Ask("GetNameOfAllMaps"));
    }

    [Fact]
    public void OnlineGameReachesTheServerAndSavesThere()
    {
        // Started online as "gamer" of team "Terror", the game connects to the server on
        // CLOUD_PORT, and the server's log lines show its updates arriving.
        TestScene.Load("Game", false, "gamer", "Terror");
        Until(() => ServerSaid("UpdatePlayerPosition"));
        Until(() => ServerSaid("UpdatePlayerRange"));
        TestScene.Do("Engine SaveGameToServer");
        Until(() => ServerSaid("Set Inventory"));
        Until(() => File.Exists(Path.Combine(serverData, "Users", "gamer")));

        Connect();
        Assert.Equal("GetInventoryFromServer", Ask("GetLobbyInventory", "gamer"));
        // 33 is the block that the loadout in GameTests gives team Terror.
        Assert.Contains((ushort)33, replies.Items);
    }
}
