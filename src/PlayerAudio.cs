using UnityEngine;

/// <summary>
/// The player's own sounds.
/// </summary>
public class PlayerAudio : MonoBehaviour
{
	public static PlayerAudio Instance { get; private set; }
	public AudioSource HitBlockKnifeSND;

	void Awake()
	{
		Instance = this;
	}

	public void HitBlockKnife()
	{
		HitBlockKnifeSND.Play();
	}
}
