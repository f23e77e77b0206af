using UnityEngine;

/// <summary>
/// The player's reach for building and hitting blocks, and whether he stands in a small place.
/// </summary>
public class PlayerControl : MonoBehaviour
{
	public static PlayerControl Instance { get; private set; }
	public float Range = 5f;
	public bool isInSmallPlace;

	void Awake()
	{
		Instance = this;
	}
}
