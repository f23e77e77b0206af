/*
 * Plays shot sounds through this object's own AudioSource, reached via the static Instance set in
 * Start, so callers must wait until Start runs.
 */
using UnityEngine;

[RequireComponent (typeof (AudioSource))]
public class SFXSoundManager : MonoBehaviour 
{
	public AudioSource SFXSource;
	public static SFXSoundManager Instance { get; private set; }

	public AudioSource DeathSND;
	public AudioSource JumpDamageSND;
	public AudioSource ShootDamageSND;

	public AudioClip BodyShoot;
	public AudioClip[] ChunkShoot;

	void Start () 
	{
		Instance = this;
		SFXSource = GetComponent<AudioSource>();
	}

	public void ChunkShootSND()
	{
		{
			// Integer Random.Range excludes its upper bound, so any ChunkShoot clip can be picked.
			SFXSource.clip = ChunkShoot[Random.Range(0,ChunkShoot.Length)];
			SFXSource.Play ();

		}
	}
	public void BodyShootSND()
	{
		
			SFXSource.clip = BodyShoot;
			SFXSource.Play ();
		
	}

}
