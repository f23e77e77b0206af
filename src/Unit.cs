using UnityEngine;

/// <summary>
/// A living thing of the world: the player, a wolf or a deer. A creature killed leaves
/// ResourceAddQuant of item ResourceAdd to its killer.
/// </summary>
public class Unit : MonoBehaviour
{
	public enum UnitType { Player, Wolf, Deer }

	public UnitType type;
	public float Life = 100;
	public bool isDead;
	public ushort ResourceAdd;
	public ushort ResourceAddQuant;

	public void ReceiveDamage(float damage)
	{
		Life -= damage;
		if (Life <= 0)
			isDead = true;
	}
}
