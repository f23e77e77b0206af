using UnityEngine;

/// <summary>
/// A cell of the inventory panel: item is the object in it, or null.
/// </summary>
public class Slot : MonoBehaviour
{
	public GameObject item
	{
		get
		{
			if (transform.childCount > 0)
				return transform.GetChild(0).gameObject;
			return null;
		}
	}
}
