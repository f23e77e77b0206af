// Stand-in for the Photon networking package: never connected, so nothing is sent to a room.
using UnityEngine;

public enum PhotonTargets { All, Others, MasterClient, AllBuffered, OthersBuffered }

public static class PhotonNetwork
{
    public static bool connected { get { return false; } }
    public static bool inRoom { get { return false; } }

    public static void GetRoomList()
    {
        Debug.Log("PhotonNetwork: not connected, no room list");
    }
}

public class PhotonView : MonoBehaviour
{
    public void RPC(string methodName, PhotonTargets target, params object[] parameters)
    {
        Debug.Log("PhotonView: RPC " + methodName + " not sent, not in a room");
    }
}
