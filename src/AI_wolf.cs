using UnityEngine;

/// <summary>
/// A wolf: target is the unit it goes after.
/// </summary>
public class AI_wolf : MonoBehaviour
{
	public Unit target;
}
