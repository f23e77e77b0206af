// Stand-in for the Cloud server's scene file.
using System;
using UnityEngine;

public static partial class Scenes
{
    public static void Cloud()
    {
        var init = Make("InitCloud", typeof(InitCloud)).GetComponent<InitCloud>();
        init.Port = CloudPort();
        init.MaxConnections = 32;
        init.CloudNetworkPrefab = Prefab("CloudNetwork", typeof(NetworkView), typeof(CloudServer));
    }

    /// <summary>The cloud server's port: CLOUD_PORT, else 25000.</summary>
    public static int CloudPort()
    {
        int port;
        return int.TryParse(Environment.GetEnvironmentVariable("CLOUD_PORT"), out port) ? port : 25000;
    }
}
