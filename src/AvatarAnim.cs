using UnityEngine;

/// <summary>
/// The model of another player: its team (ID), whether it is dead or cannot be hurt, its hurt
/// animation and its ragdoll.
/// </summary>
public class AvatarAnim : MonoBehaviour
{
	public bool DeathState;
	public bool Immortal;
	public string ID;

	public void GetDamage(string s)
	{
		GetComponent<Animator>().SetTrigger("Damage");
	}

	/// <summary>
	/// The animator stops and the bones fall under physics.
	/// </summary>
	public void ActivateRagdoll()
	{
		GetComponent<Animator>().enabled = false;
		foreach (Rigidbody bone in GetComponentsInChildren<Rigidbody>())
			bone.isKinematic = false;
	}
}
