using UnityEngine;

/// <summary>
/// The dust of a hit block.
/// </summary>
public class Dust : MonoBehaviour
{
	public void SimpleDust()
	{
		GetComponent<ParticleSystem>().Play();
	}
}
