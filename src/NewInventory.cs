/*
 * Keeps a player's inventory as two parallel lists of item numbers and counts, and mirrors them
 * into UI slot objects under the "ItemPanel" transform. Start must run first: it sets the static
 * Instance, finds the slot container and loads the item prefabs that AddGOToInventory picks by
 * item number. AddInventoryItem and ReduceInventoryItem change the list counts and every matching
 * slot's Item count together, and a count reaching zero removes the entries and destroys the slot
 * object. CheckAllInvItems and the Delete methods build or clear loadouts on top of these calls,
 * while ChangeItem sets SelectedItem and retextures the block held in hand.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class NewInventory : MonoBehaviour 
{
	/// <summary>
	/// Filled in Start from Resources "Items" and indexed directly by item number, so item 23
	/// instantiates AllItems[23]; supporting item 140 needs at least 141 loaded assets in that
	/// order.
	/// </summary>
	public Object[] AllItems;
	public GameObject SelectBuildItemPanel;
	public GameObject SelectBuildItemButton;
	public GameObject GoldCoinsPanel;
	/// <summary>
	/// Assigned in Start; every child is read with GetComponent&lt;Slot&gt;() without a null check,
	/// so each child needs a Slot component.
	/// </summary>
	[SerializeField]public static Transform slots;
	/// <summary>
	/// Block number chosen by ChangeItem and used as an index into Engine.Instance.lBlocks;
	/// ReduceInventoryItem resets it to 0 whenever an item runs out.
	/// </summary>
	public ushort SelectedItem;
	/// <summary>
	/// NumItem and QuantityOfItems are parallel: the count for NumItem[i] is QuantityOfItems[i], so
	/// every add or remove touches both at the same index.
	/// </summary>
	public List <ushort> NumItem = new List<ushort>();
	public List <ushort> QuantityOfItems = new List<ushort>();
	public Text SilverCoinsText;
	public Text GoldCoinsText;
	
	private float XOffset = 1;
	
	/// <summary>
	/// Set in Start, so it stays null for any caller that runs before this component starts.
	/// </summary>
	public static NewInventory Instance 
	{ 
		get; 
		private set;
	}
	// Use this for initialization
	void Start () 
	{
		Instance = this;
		slots = GameObject.Find("ItemPanel").GetComponent <Transform>();
		AllItems = Resources.LoadAll("Items");
		// Hides the build item panel at start; it is only shown again through
		// OpenSelectBuildItemPanel.
		CloseSelectBuildItemPanel();
		// Outside Builder mode the button that opens the build panel is hidden.
		if(GameInfo.GameMode != "Builder")
		{
			SelectBuildItemButton.SetActive(false);
		}
	}
	/// <summary>
	/// Linear search over NumItem returning the count at the matching index; an item that was never
	/// added, or was removed on reaching zero, gives 0.
	/// </summary>
	public ushort GetQantityItems(ushort item)
	{
		if(NumItem.Contains(item))
		{
			// Reached only when Contains found the item, so Count is at least 1 and Count - 1 does
			// not underflow.
			for(ushort i = 0; i <= NumItem.Count - 1;i++)
			{
				if(NumItem[i] == item)
				{
					return QuantityOfItems[i];
				}
			}
		}
		return 0;
	}
	
	/// <summary>
	/// An item already held has Quantity added to its list count and to each slot holding it, and
	/// the method returns true. A new item first needs a slot object, and the lists grow only if
	/// one was created, so lists and slots stay in step.
	/// </summary>
	public bool AddInventoryItem(ushort item, ushort Quantity)
	{
		if(NumItem.Contains(item))
		{
			for(ushort i = 0; i <= NumItem.Count - 1;i++)
			{
				if(NumItem[i] == item)
				{
					// Compound assignment on ushort wraps past 65535 instead of failing.
					QuantityOfItems[i] += Quantity;
					
					// The loop goes on after the match, but NumItem holds each number once because
					// new entries are only added when Contains is false.
					foreach(Transform child in slots)
					{
						GameObject slotItem;
						slotItem = child.GetComponent<Slot>().item;
						if(slotItem != null && slotItem.GetComponent<Item>().NumberItem == item)
						{
							child.GetComponent<Slot>().item.gameObject.GetComponent<Item>().QuantityOfItem += Quantity;
							child.GetComponent<Slot>().item.gameObject.GetComponent<Item>().UpdateQuantityOfItem();
						}
					}
				}
			}
			return true;
		}
		else
		{
			// Quantity - 1 is added to the new slot object's own count, so the slot shows Quantity
			// only if the prefab starts at 1; with Quantity 0 the ushort cast wraps to 65535.
			if(AddGOToInventory(item, (ushort)(Quantity - 1)))
			{
				NumItem.Add(item);
				QuantityOfItems.Add (Quantity);
				return true;
			}
		}
		// Reached when AddGOToInventory found no empty slot or the item number has no prefab
		// branch.
		return false;
	}
	
	/// <summary>
	/// Takes the first child whose Slot.item is null, instantiates the prefab for a supported item
	/// number, parents it to that slot and adds Quantity to its Item count. It returns false when
	/// every slot is full or the number is not one of the listed ones.
	/// </summary>
	public bool AddGOToInventory(ushort item, ushort Quantity)
	{
		foreach(Transform child in slots)
		{
			GameObject slotItem;
			slotItem = child.GetComponent<Slot>().item;
			if(slotItem == null)
			{
				GameObject NewItem = null;
				// Each branch loads AllItems at the same index as the item number; any other
				// number leaves NewItem null.
				if(item == 1)
				{ 
					Object rSource = AllItems[1];
					NewItem = (GameObject)Instantiate (rSource);
				}
				
				if(item == 6)
				{ 
					Object rSource = AllItems[6];
					NewItem = (GameObject)Instantiate (rSource);
				}
				
				if(item == 11)
				{
					Object rSource = AllItems[11];
					NewItem = (GameObject)Instantiate (rSource);
				}	
				
				if(item == 16)
				{
					Object rSource = AllItems[16];
					NewItem = (GameObject)Instantiate (rSource);
				}
				
				if(item == 21)
				{
					Object rSource = AllItems[21];
					NewItem = (GameObject)Instantiate (rSource);
				}	

				if(item == 23)
				{
					Object rSource = AllItems[23];
					NewItem = (GameObject)Instantiate (rSource);
				}
				if(item == 28)
				{
					Object rSource = AllItems[28];
					NewItem = (GameObject)Instantiate (rSource);
				}	
				
				if (item == 33)
				{
					Object rSource = AllItems[33];
					NewItem = (GameObject)Instantiate (rSource);
				}
				
				if (item == 38)
				{
					Object rSource = AllItems[38];
					NewItem = (GameObject)Instantiate (rSource);
				}
				
				if (item == 39)
				{
					Object rSource = AllItems[39];
					NewItem = (GameObject)Instantiate (rSource);
				}

				if (item == 113)
				{
					Object rSource = AllItems[113];
					NewItem = (GameObject)Instantiate (rSource);
				}
				if (item == 114)
				{
					Object rSource = AllItems[114];
					NewItem = (GameObject)Instantiate (rSource);
				}
				
				if (item == 115)
				{
					Object rSource = AllItems[115];
					NewItem = (GameObject)Instantiate (rSource);
				}
				
				if (item == 116)
				{
					Object rSource = AllItems[116];
					NewItem = (GameObject)Instantiate (rSource);
				}
				
				if (item == 117)
				{
					Object rSource = AllItems[117];
					NewItem = (GameObject)Instantiate (rSource);
				}
				if (item == 118)
				{
					Object rSource = AllItems[118];
					NewItem = (GameObject)Instantiate (rSource);
				}
				
				if (item == 119)
				{
					Object rSource = AllItems[119];
					NewItem = (GameObject)Instantiate (rSource);
				}
				
				if (item == 120)
				{
					Object rSource = AllItems[120];
					NewItem = (GameObject)Instantiate (rSource);
				}
				
				if (item == 121)
				{
					Object rSource = AllItems[121];
					NewItem = (GameObject)Instantiate (rSource);
				}
				
				if (item == 122)
				{
					Object rSource = AllItems[122];
					NewItem = (GameObject)Instantiate (rSource);
				}
				
				if (item == 123)
				{
					Object rSource = AllItems[123];
					NewItem = (GameObject)Instantiate (rSource);
				}

				if (item == 124)
				{
					Object rSource = AllItems[124];
					NewItem = (GameObject)Instantiate (rSource);
				}
				if (item == 125)
				{
					Object rSource = AllItems[125];
					NewItem = (GameObject)Instantiate (rSource);
				}
				
				if (item == 126)
				{
					Object rSource = AllItems[126];
					NewItem = (GameObject)Instantiate (rSource);
				}
				
				if (item == 127)
				{
					Object rSource = AllItems[127];
					NewItem = (GameObject)Instantiate (rSource);
				}
				
				if (item == 128)
				{
					Object rSource = AllItems[128];
					NewItem = (GameObject)Instantiate (rSource);
				}
				if (item == 129)
				{
					Object rSource = AllItems[129];
					NewItem = (GameObject)Instantiate (rSource);
				}
				
				if (item == 130)
				{
					Object rSource = AllItems[130];
					NewItem = (GameObject)Instantiate (rSource);
				}
				
				if (item == 131)
				{
					Object rSource = AllItems[131];
					NewItem = (GameObject)Instantiate (rSource);
				}
				
				if (item == 132)
				{
					Object rSource = AllItems[132];
					NewItem = (GameObject)Instantiate (rSource);
				}
				if (item == 133)
				{
					Object rSource = AllItems[133];
					NewItem = (GameObject)Instantiate (rSource);
				}
				
				if (item == 134)
				{
					Object rSource = AllItems[134];
					NewItem = (GameObject)Instantiate (rSource);
				}
				
				if (item == 135)
				{
					Object rSource = AllItems[135];
					NewItem = (GameObject)Instantiate (rSource);
				}
				
				if (item == 136)
				{
					Object rSource = AllItems[136];
					NewItem = (GameObject)Instantiate (rSource);
				}
				
				if (item == 137)
				{
					Object rSource = AllItems[137];
					NewItem = (GameObject)Instantiate (rSource);
				}
				if (item == 138)
				{
					Object rSource = AllItems[138];
					NewItem = (GameObject)Instantiate (rSource);
				}
				
				if (item == 139)
				{
					Object rSource = AllItems[139];
					NewItem = (GameObject)Instantiate (rSource);
				}
				
				if (item == 140)
				{
					Object rSource = AllItems[140];
					NewItem = (GameObject)Instantiate (rSource);
				}
				// Parenting must come before the Slot.item reads below, which expect the object
				// just placed in this slot.
				if (NewItem != null)
				{
					NewItem.transform.SetParent(child.gameObject.transform);
					// SetParent keeps world scale by default, so under a scaled UI parent the
					// local scale would change; it is reset to 1.
					NewItem.transform.localScale = new Vector3(1, 1, 1);
					child.GetComponent<Slot>().item.gameObject.GetComponent<Item>().QuantityOfItem += Quantity;
					child.GetComponent<Slot>().item.gameObject.GetComponent<Item>().UpdateQuantityOfItem();
					return true;
				}
				// An unsupported item number fails at the first empty slot without trying the
				// others.
				return false;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Fails and changes nothing when the item is not held or Quantity exceeds the count; for
	/// example, holding 30 Block, reducing by 31 returns false. Otherwise both the list and
	/// matching slots drop by Quantity, and reducing by 30 leaves 0, which removes the entries,
	/// destroys the slot object and resets SelectedItem.
	/// </summary>
	public bool ReduceInventoryItem(ushort item, ushort Quantity) 
	{
		if(NumItem.Contains(item))
		{
			for(ushort i = 0; i <= NumItem.Count - 1;i++)
			{
				if(NumItem[i] == item)
				{
					// Checking before subtracting keeps the ushort count from wrapping below zero.
					if(QuantityOfItems[i] >= Quantity)
					{
						QuantityOfItems[i] -= Quantity;
						
						foreach(Transform child in slots)
						{
							GameObject slotItem;
							slotItem = child.GetComponent<Slot>().item;
							if(slotItem != null && slotItem.GetComponent<Item>().NumberItem == item)
							{
								child.GetComponent<Slot>().item.gameObject.GetComponent<Item>().QuantityOfItem -= Quantity;
								child.GetComponent<Slot>().item.gameObject.GetComponent<Item>().UpdateQuantityOfItem();
							}
						}
						
						// For a ushort, <= 0 only matches exactly 0.
						if(QuantityOfItems[i] <= 0)
						{
							// Both RemoveAt calls use the same index to keep the lists aligned;
							// the return right after means the shifted indices are never read by
							// this loop.
							QuantityOfItems.RemoveAt(i);
							NumItem.RemoveAt(i);
							SelectedItem = 0;
							foreach(Transform child in slots)
							{
								GameObject slotItem;
								slotItem = child.GetComponent<Slot>().item;
								if(slotItem != null && slotItem.GetComponent<Item>().NumberItem == item)
								{
									// Unity's Destroy takes effect at the end of the current
									// frame, not at this call.
									Destroy(child.GetComponent<Slot>().item.gameObject);
								}						
							}
						}
						return true;
					}
					return false;
				}
			}
		}else
		{
			return false;
		}
		return false;
	}
	
	/// <summary>
	/// Searches every object tagged "Items" in the scene and selects the first whose NumberItem
	/// matches; each tagged object needs Item and DragHandler components.
	/// </summary>
	public bool SwitchInventoryItem(ushort Item)
	{
		GameObject[] itemsInInv = GameObject.FindGameObjectsWithTag("Items");
		foreach(GameObject itemInInv in itemsInInv)
		{
			if(itemInInv.GetComponent<Item>().NumberItem == Item)
			{
				itemInInv.GetComponent<DragHandler>().ClearAllSelectedColors();
				itemInInv.GetComponent<DragHandler>().SelectThisItem();
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Each reduction passes the full held count, so Block, FireBox and every item in the four
	/// groups are removed from the lists and slots.
	/// </summary>
	public void RemoveNotNeedInvItems()
	{
		if(GetQantityItems((ushort)ItemNames.Block) > 0)
		{
			ReduceInventoryItem((ushort)ItemNames.Block, GetQantityItems((ushort)ItemNames.Block));
		}
		if(GetQantityItems((ushort)ItemNames.FireBox) > 0)
		{
			ReduceInventoryItem((ushort)ItemNames.FireBox, GetQantityItems((ushort)ItemNames.FireBox));
		}
		DeleteMainGunsFromInventory();
		DeleteSecondaryGunsFromInventory();
		DeleteMeeleFromInventory();
		DeleteExplosFromInventory();
	}
	
	/// <summary>
	/// Outside zombie modes it adds fixed amounts on top of whatever is held: 30 Block for Contra
	/// (10 in Infection) or 30 FireBox for others. In zombie modes it tops up to a target instead,
	/// then the loadout part adds one item per weapon group.
	/// </summary>
	public void CheckAllInvItems()
	{
		if(!GameInfo.Zombie)
		{
			if(GameInfo.PlayerID == "Contra")
			{
				if(GameInfo.GameMode != "Infection")
				{
					AddInventoryItem((ushort)ItemNames.Block, 30);
				}else
				{
					AddInventoryItem((ushort)ItemNames.Block, 10);
				}
			}else
			{
				AddInventoryItem((ushort)ItemNames.FireBox, 30);
			}
			
			//for Zombie modes
		}else
		{			
			if(GameInfo.GameMode == "Invasion")
			{
				if(GameInfo.PlayerID == "Contra")
				{
					int HeldQuantity = GetQantityItems((ushort)ItemNames.Block);
					// Tops Block up to 15: holding 4 gives 15 - 4 = 11, ending at 15. Holding more
					// than 15 makes the difference negative, and the ushort cast turns it into a
					// large number (for 20 held, 65531).
					ushort FullPack = (ushort)(15 - (short)HeldQuantity);
					AddInventoryItem((ushort)ItemNames.Block, FullPack);
				}else
				{
					int HeldQuantity = GetQantityItems((ushort)ItemNames.FireBox);
					ushort FullPack = (ushort)(45 - (short)HeldQuantity);
					AddInventoryItem((ushort)ItemNames.FireBox, FullPack);
					
					// Items 136 and 137 are given only when absent, with counts 1 and 3.
					if(GetQantityItems(136) <= 0)
					{
						AddInventoryItem(136, 1);
					}
					if(GetQantityItems(137) <= 0)
					{
						AddInventoryItem(137, 3);
					}
				}
			}else
			{
				if(GameInfo.PlayerID == "Contra")
				{
					int HeldQuantity = GetQantityItems((ushort)ItemNames.Block);
					// Same top-up as Invasion but to 10 for Block and 30 for FireBox.
					ushort FullPack = (ushort)(10 - (short)HeldQuantity);
					AddInventoryItem((ushort)ItemNames.Block, FullPack);
				}else
				{
					int HeldQuantity = GetQantityItems((ushort)ItemNames.FireBox);
					ushort FullPack = (ushort)(30 - (short)HeldQuantity);
					AddInventoryItem((ushort)ItemNames.FireBox, FullPack);
					
					if(GetQantityItems(136) <= 0)
					{
						AddInventoryItem(136, 1);
					}
					if(GetQantityItems(137) <= 0)
					{
						AddInventoryItem(137, 3);
					}
				}
			}
		}
		
		
		// Only non-zombie modes other than Builder get a loadout: one melee, one explosive, one
		// secondary and one primary, each chain picking the first shop selection that is not
		// already held. A held selection falls through to the next branch, so with HatchetShop
		// selected and 116 already held, the default 125 can still be added.
		if(GameInfo.GameMode != "Builder" && !GameInfo.Zombie)
		{
			if(LobbyInventory.HatchetShop.Selected == true && GetQantityItems(116) <= 0)
			{
				AddInventoryItem(116, 1);
			}else
				if(LobbyInventory.KatanaShop.Selected == true && GetQantityItems(113) <= 0)
				{
					AddInventoryItem (113, 1);
				}else
					if(LobbyInventory.KarambitShop.Selected == true && GetQantityItems (140) <= 0)
					{
						AddInventoryItem(140, 1);
					}else
						if(GetQantityItems(125) <= 0)
						{
							AddInventoryItem(125, 1);
						}
			
			
			// Explosive: 131 when its shop entry is selected, otherwise default 124.
			if(LobbyInventory.BazookaShop.Selected == true && GetQantityItems(131) <= 0)
			{
				AddInventoryItem(131, 1);
				LobbyInventory.BazookaShop.Selected = true;
			}else
				if(GetQantityItems(124) <= 0)
				{
					AddInventoryItem(124, 1);
				}
			
			
			// Secondary: 121, then 115, otherwise default 119.
			if(LobbyInventory.BerettaShop.Selected == true && GetQantityItems(121) <= 0)
			{
				AddInventoryItem(121, 1);
			}else
				if(LobbyInventory.DesertEagleShop.Selected == true && GetQantityItems(115) <= 0)
				{
					AddInventoryItem(115, 1);
				}else
					if(GetQantityItems(119) <= 0)
					{
						AddInventoryItem (119, 1);
					}
			
			
			// Primary: the shop selections in this order, otherwise default 126.
			if(LobbyInventory.AK47Shop.Selected == true && GetQantityItems(120) <= 0)
			{
				AddInventoryItem(120, 1);
			}else
				if(LobbyInventory.AK47ModShop.Selected == true && GetQantityItems(132) <= 0)
				{
					AddInventoryItem(132, 1);
				}else
					if(LobbyInventory.AKSUShop.Selected == true && GetQantityItems(138) <= 0)
					{
						AddInventoryItem(138, 1);
					}else
						if(LobbyInventory.SWDShop.Selected == true && GetQantityItems(139) <= 0)
						{
							AddInventoryItem(139, 1);
						}else
							if(LobbyInventory.SniperShop.Selected == true && GetQantityItems(123) <= 0)
							{
								AddInventoryItem(123, 1);
							}else
								if(LobbyInventory.ShotgunShop.Selected == true && GetQantityItems(122) <= 0)
								{
									AddInventoryItem(122, 1);
								}else
									if(LobbyInventory.MP5Shop.Selected == true && GetQantityItems(126) <= 0)
									{
										AddInventoryItem(126, 1);
									}else
										if(LobbyInventory.MP5ModShop.Selected == true && GetQantityItems(134) <= 0)
										{
											AddInventoryItem(134, 1);
										}else
											if(LobbyInventory.UZIShop.Selected == true && GetQantityItems(114) <= 0)
											{
												AddInventoryItem(114, 1);
											}else
												if(LobbyInventory.UZIModShop.Selected == true && GetQantityItems(135) <= 0)
												{
													AddInventoryItem(135, 1);
												}else
													if(LobbyInventory.M14Shop.Selected == true && GetQantityItems(118) <= 0)
													{
														AddInventoryItem(118, 1);
													}else
														if(LobbyInventory.M14ModShop.Selected == true && GetQantityItems(133) <= 0)
														{
															AddInventoryItem(133, 1);
														}else
															if(LobbyInventory.ShotgunBlokyShop.Selected == true && GetQantityItems(117) <= 0)
															{
																AddInventoryItem(117, 1);
															}else
																if(GetQantityItems(126) <= 0)
																{
																	AddInventoryItem(126, 1);
																}
			
		}else
			if(GameInfo.GameMode == "Builder" && GetQantityItems(125) <= 0)
			{
				AddInventoryItem(125, 1);
			}
	}
	
	/// <summary>
	/// Removes every held primary-group item; 136 and 137 are included, so
	/// DeleteExplosFromInventory later finds 137 at zero and does nothing for it.
	/// </summary>
	public void DeleteMainGunsFromInventory()
	{
		if(GetQantityItems(120) > 0)
		{
			ReduceInventoryItem(120, GetQantityItems(120));
		}
		if(GetQantityItems(122) > 0)
		{
			ReduceInventoryItem(122, GetQantityItems(122));
		}
		if(GetQantityItems(123) > 0)
		{
			ReduceInventoryItem(123, GetQantityItems(123));
		}
		if(GetQantityItems(126) > 0)
		{
			ReduceInventoryItem(126, GetQantityItems(126));
		}
		if(GetQantityItems(117) > 0)
		{
			ReduceInventoryItem(117, GetQantityItems(117));
		}
		if(GetQantityItems(114) > 0)
		{
			ReduceInventoryItem(114, GetQantityItems(114));
		}
		if(GetQantityItems(118) > 0)
		{
			ReduceInventoryItem(118, GetQantityItems(118));
		}
		if(GetQantityItems(132) > 0)
		{
			ReduceInventoryItem(132, GetQantityItems(132));
		}
		if(GetQantityItems(133) > 0)
		{
			ReduceInventoryItem(133, GetQantityItems(133));
		}
		if(GetQantityItems(134) > 0)
		{
			ReduceInventoryItem(134, GetQantityItems(134));
		}
		if(GetQantityItems(135) > 0)
		{
			ReduceInventoryItem(135, GetQantityItems(135));
		}
		if(GetQantityItems(136) > 0)
		{
			ReduceInventoryItem(136, GetQantityItems(136));
		}
		if(GetQantityItems(137) > 0)
		{
			ReduceInventoryItem(137, GetQantityItems(137));
		}
		if(GetQantityItems(138) > 0)
		{
			ReduceInventoryItem(138, GetQantityItems(138));
		}
		if(GetQantityItems(139) > 0)
		{
			ReduceInventoryItem(139, GetQantityItems(139));
		}
	}
	public void DeleteSecondaryGunsFromInventory()
	{
		if(GetQantityItems(119) > 0)
		{
			ReduceInventoryItem(119, GetQantityItems(119));
		}
		if(GetQantityItems(121) > 0)
		{
			ReduceInventoryItem(121, GetQantityItems(121));
		}
		if(GetQantityItems(115) > 0)
		{
			ReduceInventoryItem(115, GetQantityItems(115));
		}
	}
	public void DeleteMeeleFromInventory()
	{
		if(GetQantityItems(125) > 0)
		{
			ReduceInventoryItem(125, GetQantityItems(125));
		}
		if(GetQantityItems(116) > 0)
		{
			ReduceInventoryItem(116, GetQantityItems(116));
		}
		if(GetQantityItems(113) > 0)
		{
			ReduceInventoryItem(113, GetQantityItems(113));
		}
		if(GetQantityItems(140) > 0)
		{
			ReduceInventoryItem(140, GetQantityItems(140));
		}
	}
	
	public void DeleteExplosFromInventory()
	{
		if(GetQantityItems(124) > 0)
		{
			ReduceInventoryItem(124, GetQantityItems(124));
		}
		if(GetQantityItems(131) > 0)
		{
			ReduceInventoryItem(131, GetQantityItems(131));
		}
		if(GetQantityItems(137) > 0)
		{
			ReduceInventoryItem(137, GetQantityItems(137));
		}
	}
	
	/// <summary>
	/// The "00000" format pads to five digits, so 42 shows "00042" and larger values show all their
	/// digits. Gold is written only while its panel is active; silver whenever the Text reference
	/// is set.
	/// </summary>
	public void UpdateGoldSilverCoins()
	{
		if(GoldCoinsPanel.activeSelf)
		{
			GoldCoinsText.text = LobbyInventory.GoldCoins.ToString("00000");
		}
		if(SilverCoinsText)
		{
			SilverCoinsText.text = LobbyInventory.SilverCoins.ToString("00000");
		}
	}
	
	public void OpenSelectBuildItemPanel()
	{
		SelectBuildItemPanel.SetActive(true);
	}
	public void CloseSelectBuildItemPanel()
	{
		SelectBuildItemPanel.SetActive(false);
	}
	
	/// <summary>
	/// Runs through Invoke from ChangeItem: it shows the red block for the Terror team or the blue
	/// one otherwise, sets reach to 25, sends the "EmptyHand" animation to the other players and
	/// shows the empty-hand object.
	/// </summary>
	public void GetBlockInHand()
	{
		if(GameInfo.PlayerID == "Terror")
		{
			PlayerAnim.Instance.BlockRed.SetActive (true);
		}else
		{
			PlayerAnim.Instance.BlockBlue.SetActive (true);
		}
		PlayerControl.Instance.Range = 25f;
		PhotonServer.Instance.SendAnimationToAllEnemies("EmptyHand");
		PlayerAnim.Instance.EmptyHandGO.gameObject.SetActive(true);
		PlayerAnim.Instance.UpdateClip();
	}
	/// <summary>
	/// When a weapon is out, meaning the empty-hand object is inactive, and the player holds
	/// FireBox or Block, it schedules the block in hand and puts the weapon away. It then maps the
	/// name to a block number, leaving SelectedItem unchanged for an unknown name, and retextures
	/// whichever block is active.
	/// </summary>
	public void ChangeItem(string item)
	{
		if(!PlayerAnim.Instance.EmptyHandGO.activeSelf)
		{
			if(Instance.GetQantityItems((ushort)ItemNames.FireBox) > 0 || Instance.GetQantityItems((ushort)ItemNames.Block) > 0)
			{
				if(GameInfo.GameMode == "Builder" && Brush.Instance)
				{
					Brush.Instance.ShowBrushPanel(false);
				}
				// Invoke finds the method by its name string, so renaming GetBlockInHand stops
				// this call without a compile error. The 0.8 s delay also means the texture step
				// below only updates a block that is already active when this call runs.
				Invoke ("GetBlockInHand", 0.8f);
				PlayerAnim.Instance.SaveAmmo();
				PlayerAnim.Instance.HideSelectedWeapoons();
				PlayerAnim.Instance.DisableSelectedWeapoon();
			}
		}
		if(item == "Grass")
		{
			SelectedItem = 6;
		}else 
		if(item == "Dirt")
		{
			SelectedItem = 1;
		}else
		if(item == "Stone")
		{
			SelectedItem = 11;
		}else
		if(item == "Sand")
		{
			SelectedItem = 16;
		}else
		if(item == "Snow")
		{
			SelectedItem = 21;
		}else
		if(item == "GrayBriks")
		{
			SelectedItem = 23;
		}else
		if(item == "BlueBriks")
		{
			SelectedItem = 28;
		}else
		if(item == "RedBriks")
		{
			SelectedItem = 33;
		}else
		if(item == "Window")
		{
			SelectedItem = 39;
		}
		// This if and the next two are not part of the else chain, so each is tested even after an
		// earlier name matched.
		if(item == "Steel")
		{
			SelectedItem = 38;
		}
		if(item == "Ground")
		{
			SelectedItem = 41;
		}
		if(item == "NewGround")
		{
			SelectedItem = 46;
		}
		
		
		
		if(item == "TreeTrunk")
		{
			SelectedItem = 51;
		}else
		if(item == "TreeBirch")
		{
			SelectedItem = 56;
		}else
		if(item == "TreeLeaves")
		{
			SelectedItem = 61;
		}else
		if(item == "SakuraLeaves")
		{
			SelectedItem = 62;
		}else
		if(item == "GoldBriks")
		{
			SelectedItem = 63;
		}else
		if(item == "Planks")
		{
			SelectedItem = 68;
		}else
		if(item == "SimpleBriks")
		{
			SelectedItem = 73;
		}else
		if(item == "Lava")
		{
			SelectedItem = 78;
		}else
		if(item == "Sunflower")
		{
			SelectedItem = 100;
		}
		// Starts a new else chain, separate from the one ending at Sunflower.
		if(item == "RedFlower")
		{
			SelectedItem = 101;
		}else
		if(item == "RedFlower2")
		{
			SelectedItem = 102;
		}else
		if(item == "RedMushroom")
		{
			SelectedItem = 103;
		}else
		if(item == "BlueMushroom")
		{
			SelectedItem = 104;
		}else
		if(item == "YelowMushroom")
		{
			SelectedItem = 105;
		}else
		if(item == "2Mushrooms")
		{
			SelectedItem = 106;
		}else
		if(item == "PinkFlower")
		{
			SelectedItem = 107;
		}else
		if(item == "PinkLian")
		{
			SelectedItem = 108;
		}else
		if(item == "Grass1")
		{
			SelectedItem = 109;
		}else
		if(item == "GoldGrass")
		{
			SelectedItem = 110;
		}else
		if(item == "Brick")
		{
			SelectedItem = 111;
		}else
		if(item == "Bush")
		{
			SelectedItem = 112;
		}
		
		// Numbers of 100 and up read texture entry 2, the rest entry 0. The offset is entry *
		// TextureUnit, with one TextureUnit added to y for red and two for blue. If TextureUnit
		// were 0.0625 and the entry (3, 5), red gets (0.1875, 0.375) and blue (0.1875, 0.4375).
		if(PlayerAnim.Instance.BlockRed.activeSelf)
		{
			if(SelectedItem >= 100)
			{
				// Renderer.material gives this renderer its own material copy, so the offset
				// change does not reach other objects sharing the original.
				PlayerAnim.Instance.BlockRed.GetComponent<SkinnedMeshRenderer>().material.SetTextureOffset ("_MainTex", new Vector2(Engine.Instance.lBlocks[SelectedItem].GetComponent<Voxel>().VTexture[2].x * Engine.TextureUnit, 
																	  	  Engine.Instance.lBlocks[SelectedItem].GetComponent<Voxel>().VTexture[2].y * Engine.TextureUnit + Engine.TextureUnit));
			}else
			PlayerAnim.Instance.BlockRed.GetComponent<SkinnedMeshRenderer>().material.SetTextureOffset ("_MainTex", new Vector2(Engine.Instance.lBlocks[SelectedItem].GetComponent<Voxel>().VTexture[0].x * Engine.TextureUnit, 
																	  	   Engine.Instance.lBlocks[SelectedItem].GetComponent<Voxel>().VTexture[0].y * Engine.TextureUnit + Engine.TextureUnit));
		}else
		if(PlayerAnim.Instance.BlockBlue.activeSelf)
		{
			if(SelectedItem >= 100)
			{
				PlayerAnim.Instance.BlockBlue.GetComponent<SkinnedMeshRenderer>().material.SetTextureOffset ("_MainTex", new Vector2(Engine.Instance.lBlocks[SelectedItem].GetComponent<Voxel>().VTexture[2].x * Engine.TextureUnit, 
																	  	  Engine.Instance.lBlocks[SelectedItem].GetComponent<Voxel>().VTexture[2].y * Engine.TextureUnit + (2 * Engine.TextureUnit)));
			}else
			PlayerAnim.Instance.BlockBlue.GetComponent<SkinnedMeshRenderer>().material.SetTextureOffset ("_MainTex", new Vector2(Engine.Instance.lBlocks[SelectedItem].GetComponent<Voxel>().VTexture[0].x * Engine.TextureUnit, 
																	   Engine.Instance.lBlocks[SelectedItem].GetComponent<Voxel>().VTexture[0].y * Engine.TextureUnit + (2 * Engine.TextureUnit)));
		}
	}
}
