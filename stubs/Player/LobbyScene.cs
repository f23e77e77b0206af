// Stand-in for the Lobby scene file (level 0).
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    public static void Lobby()
    {
        var canvas = Canvas();
        var server = Make("ServerEntry", canvas, typeof(RectTransform), typeof(ListServer)).GetComponent<ListServer>();
        server.Name = "Local server";
        server.ServerIP = "127.0.0.1";
        server.LobbyPort = 25000;
        server.MaxConnections = 32;
        server.NameServer = Label("NameServer", server.transform);
        server.ServerPing = Label("ServerPing", server.transform);
        server.UsersOnServer = Label("UsersOnServer", server.transform);
    }
}
