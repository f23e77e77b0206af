using UnityEngine;

/// <summary>
/// A thrown grenade or launched rocket: the thrower's team, and whether it breaks blocks.
/// </summary>
public class Grenade : MonoBehaviour
{
	public string ID;
	public bool ChunkExplos;
}
