using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// An item in an inventory slot: its id and how many are held, shown in its text.
/// </summary>
public class Item : MonoBehaviour
{
	public ushort NumberItem;
	public ushort QuantityOfItem;

	public void UpdateQuantityOfItem()
	{
		GetComponentInChildren<Text>().text = QuantityOfItem.ToString();
	}
}
