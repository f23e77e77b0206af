// Stand-in for Unity's standard assets character scripts: the input controller keeps the
// direction it is given and the motor keeps its velocity.
using UnityEngine;

public class CharacterMotorMovement
{
    public Vector3 velocity;
}

public class CharacterMotor : MonoBehaviour
{
    public CharacterMotorMovement movement = new CharacterMotorMovement();

    public void SetVelocity(Vector3 velocity)
    {
        movement.velocity = velocity;
    }
}

public class FPSInputController : MonoBehaviour
{
    public Vector3 directionVector;
}
