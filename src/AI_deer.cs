using UnityEngine;

/// <summary>
/// A deer: target is the unit it runs from.
/// </summary>
public class AI_deer : MonoBehaviour
{
	public Unit target;
}
