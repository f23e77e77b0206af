using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// On an inventory item: selects it in NewInventory, marks it and takes it in hand.
/// </summary>
public class DragHandler : MonoBehaviour
{
	/// <summary>
	/// A weapon item's model replaces whatever is held; a team block item brings the block into
	/// hand as NewInventory.ChangeItem does. Any other item changes nothing in hand.
	/// </summary>
	public void SelectThisItem()
	{
		ushort item = GetComponent<Item>().NumberItem;
		NewInventory.Instance.SelectedItem = item;
		GetComponent<Image>().color = Color.green;
		PlayerAnim hand = PlayerAnim.Instance;
		GameObject model = hand.WeapoonModel(item);
		if (model)
		{
			hand.HideSelectedWeapoons();
			hand.EmptyHandGO.SetActive(false);
			hand.BlockBlue.SetActive(false);
			hand.BlockRed.SetActive(false);
			model.SetActive(true);
			hand.UpdateClip();
		}
		else if (item == (ushort)ItemNames.Block || item == (ushort)ItemNames.FireBox)
			NewInventory.Instance.ChangeItem(item == (ushort)ItemNames.Block ? "BlueBriks" : "RedBriks");
	}

	public void ClearAllSelectedColors()
	{
		foreach (GameObject item in GameObject.FindGameObjectsWithTag("Items"))
			item.GetComponent<Image>().color = Color.white;
	}
}
