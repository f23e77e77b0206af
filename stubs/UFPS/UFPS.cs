// Stand-in for the UFPS first-person package: its controller, camera and input keep the values
// the project sets; a jump started says so.
using UnityEngine;

public class vp_Activity
{
    public string EventName;
    public vp_Activity(string name) { EventName = name; }

    public bool TryStart(bool startIfAllowed = true)
    {
        Debug.Log(EventName + " starts");
        return true;
    }
}

public class vp_FPPlayerEventHandler
{
    public vp_Activity Jump = new vp_Activity("Jump");
}

public class vp_FPController : MonoBehaviour
{
    public bool MotorFreeFly;
    public float PhysicsGravityModifier = 0.2f;
}

public class vp_FPCamera : MonoBehaviour
{
}

public class vp_FPInput : MonoBehaviour
{
    public Vector2 MouseLookSensitivity = new Vector2(5f, 5f);
    public vp_FPPlayerEventHandler FPPlayer = new vp_FPPlayerEventHandler();
}
