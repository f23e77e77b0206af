using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// On an inventory item: selects it in NewInventory and marks it.
/// </summary>
public class DragHandler : MonoBehaviour
{
	public void SelectThisItem()
	{
		NewInventory.Instance.SelectedItem = GetComponent<Item>().NumberItem;
		GetComponent<Image>().color = Color.green;
	}

	public void ClearAllSelectedColors()
	{
		foreach (GameObject item in GameObject.FindGameObjectsWithTag("Items"))
			item.GetComponent<Image>().color = Color.white;
	}
}
