/*
 * Keeps the player's item stacks, health, gold and death/respawn state, and mirrors them into the
 * UI and to a save target. Start finds the scene objects, then loads saved data or builds a lobby
 * loadout, and replays it through AddInventoryItem. Every stack lives in two parallel lists,
 * NumItem for item numbers and QuantityOfItems for counts, and the Item objects in the slots under
 * the static slots panel copy those counts. Update watches Life for hits and heals, runs the death
 * countdown, and saves every 180 seconds. Saves go to the network client when connected, otherwise
 * to a local binary file.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

public class Inventory : MonoBehaviour
{
    /// <summary>
    /// Static, so every Inventory shares one slot panel, and the last Start to run sets it.
    /// </summary>
    [SerializeField]
    public static Transform slots;

    /// <summary>
    /// Set in Start, so it is null until the first Inventory has started.
    /// </summary>
    public static Inventory Instance {get; private set;}

    private UnityEngine.UI.Text NumGoldText;

    /// <summary>
    /// Life as of the previous check in Update; a difference from Life counts as a hit or a heal.
    /// It starts at 0, so the first frame takes the heal branch and fills in the health display.
    /// </summary>
    private float tempLife;
    /// <summary>
    /// Time.time of the last periodic save; Update saves again once 180 seconds have passed.
    /// </summary>
    public float GameTime;
    /// <summary>
    /// Time.time of the last death countdown step, used to step the countdown about once per
    /// second.
    /// </summary>
    public float TempDeathTimer;

    public UnityEngine.UI.Text HealthIndicator;

    /// <summary>
    /// Item numbers held; index i here goes with index i in QuantityOfItems, so adds and removals
    /// must touch both lists at the same index.
    /// </summary>
    public List<ushort> NumItem = new List<ushort>();
    public List<string> NameItem = new List<string>();
    public List<ushort> QuantityOfItems = new List<ushort>();

    /// <summary>
    /// Item numbers and counts read from the local save, kept apart until ReloadInventory replays
    /// them into the real inventory.
    /// </summary>
    public List<ushort> TempNumItem = new List<ushort>();
    public List<ushort> TempQuantityOfItems = new List<ushort>();

    public string ID = string.Empty;

    public int GoldCoins = 100;

    public float Life = 100;
    public float Hungry = 100;
    /// <summary>
    /// Seconds shown on the death panel before respawn; StartNewAfterDeath sets it back to 6.
    /// </summary>
    public float DeathTimer = 6;

    public float PlayerPositionX;
    public float PlayerPositionY;
    public float PlayerPositionZ;

    public GameObject PlayerCamera;

    public GameObject DeathPanel;
    public GameObject ButtonContinue;
    public GameObject ButtonNew;
    public GameObject RedPanel;
    public GameObject TimerGO;
    public GameObject TeamPanelGO;
    public GameObject EndGamePanel;
    public GameObject MyLobby;

    public GameObject LostConnectionPanel;

    public GameObject ComandWinPanel;

    public GameObject GoldRevenue;

    public UnityEngine.UI.Text DeadTimerText;

    public UnityEngine.Object[] AllItems;

    /// <summary>
    /// Set by ChangeItem from a block or plant name, and reset to 0 when the held stack of any item
    /// is used up.
    /// </summary>
    public ushort SelectedItem;

    private int i = 2;

    /// <summary>
    /// Publishes the singleton first so later code can reach it through Instance.
    /// </summary>
    void Start()
    {
        Instance = this;

        // UI lookups for build index 1 only. Every panel is found while still active, because
        // GameObject.Find cannot see inactive objects, and only then hidden.
        if(Application.loadedLevel == 1)
        {
            HealthIndicator = GameObject.Find("HealthIndicator").GetComponent<UnityEngine.UI.Text>();

            MyLobby = GameObject.FindGameObjectWithTag("Lobby");

            DeathPanel = GameObject.Find("DeathPanel");
            DeadTimerText = GameObject.Find("DeadTimer").GetComponent<UnityEngine.UI.Text>();

            RedPanel = GameObject.Find("RedPanel");

            ComandWinPanel = GameObject.Find("ComandWinPanel");

            TimerGO = GameObject.FindGameObjectWithTag("Time");

            TeamPanelGO = GameObject.Find("TeamPanel");

            EndGamePanel = GameObject.Find("EndGamePanel");

            LostConnectionPanel = GameObject.Find("LostConnection");

            GoldRevenue = GameObject.Find("GoldRevenue");

            GoldRevenue.SetActive(false);

            LostConnectionPanel.SetActive(false);

            DeathPanel.SetActive(false);

            RedPanel.SetActive(false);

            TimerGO.SetActive(false);

            EndGamePanel.SetActive(false);

            ComandWinPanel.SetActive(false);

            // The team panel shows only when a lobby exists and it is set to team deathmatch.
            if(MyLobby && MyLobby.GetComponent<Lobby>().TeamDeathmatch)
                TeamPanelGO.SetActive(true);
            else
                TeamPanelGO.SetActive(false);
        }

		slots = GameObject.Find ("ItemPanel").GetComponent<Transform> ();
        AllItems = Resources.LoadAll("Items");
        NumGoldText = GameObject.Find("NumGoldText").GetComponent<UnityEngine.UI.Text>();

        // Runs last because loading ends in UpdateHungryAndHealth, which writes to HealthIndicator
        // and NumGoldText.
        StartCoroutine(LoadGameFromServer());
    }

    /// <summary>
    /// Compares Life with the last value seen to react to damage, advances the death countdown, and
    /// saves on a timer.
    /// </summary>
    void Update()
    {
        // The camera shake grows with the size of the hit, for example 100 to 75 is a drop of 25,
        // which falls in the 20 to 40 band and shakes for 0.4.
        if(Life < tempLife)
        {
            if(tempLife-Life < 20)
                StartCoroutine(Camera.main.GetComponent<CameraBeauty>().ShakeCamera(0.2f));
            if(tempLife-Life >= 20 && tempLife-Life < 40)
                StartCoroutine(Camera.main.GetComponent<CameraBeauty>().ShakeCamera(0.4f));
            if(tempLife-Life >= 40)
                StartCoroutine(Camera.main.GetComponent<CameraBeauty>().ShakeCamera(0.6f));

            tempLife = Life;

            RedPanel.SetActive(true);

            // Flashes the red panel for 0.15 seconds; HideRedPannel leaves it on if the hit was
            // fatal.
            Invoke("HideRedPannel", 0.15f);

            UpdateHungryAndHealth();

            if(Life <= 0)
                Death();
        }
        if(Life > tempLife)
        {
            tempLife = Life;

            UpdateHungryAndHealth();
        }

        // While the death panel is up, DeathTimer goes down by one about every second. Once it is
        // already 0 at a step, the player respawns and the rest of this frame is skipped.
        if(DeathPanel.activeSelf == true && TempDeathTimer + 1 < Time.time)
        {
            if(DeathTimer <= 0)
            {
                DeathTimer = 0;
                StartNewAfterDeath();
                return;
            }
            else
            {
                TempDeathTimer = Time.time;
                DeathTimer -= 1;

                DeadTimerText.text = "RESPAWN IN " + DeathTimer + "...";
            }
        }

        // Every 180 seconds of play the display is refreshed and the inventory saved.
        if(GameTime + 180 < Time.time)
        {
            GameTime = Time.time;

            UpdateHungryAndHealth();

            SaveGameToServer();
        }
    }
    /// <summary>
    /// Hides the gold revenue popup 1.6 seconds after this call.
    /// </summary>
    public void RemoveGoldRevenue()
    {
        Invoke("RemoveGoldRevenueItself", 1.6f);
    }
    public void RemoveGoldRevenueItself()
    {
        GoldRevenue.SetActive(false);
    }
    /// <summary>
    /// Maps a block or plant name to its item number. Every comparison is tested, and a name that
    /// matches none leaves SelectedItem as it was.
    /// </summary>
    public void ChangeItem(string item)
    {
        if(item == "Grass")
            SelectedItem = 6;
        if(item == "Dirt")
            SelectedItem = 1;
        if(item == "Stone")
            SelectedItem = 11;
        if(item == "Sand")
            SelectedItem = 16;
        if(item == "Snow")
            SelectedItem = 21;
        if(item == "GrayBriks")
            SelectedItem = 23;
        if(item == "BlueBriks")
            SelectedItem = 28;
        if(item == "RedBriks")
            SelectedItem = 33;
        if(item == "Window")
            SelectedItem = 39;
        if(item == "Steel")
            SelectedItem = 38;
        if(item == "Ground")
            SelectedItem = 41;
        if(item == "NewGround")
            SelectedItem = 46;
        if(item == "TreeTrunk")
            SelectedItem = 51;
        if(item == "TreeBirch")
            SelectedItem = 56;
        if(item == "TreeLeaves")
            SelectedItem = 61;
        if(item == "SakuraLeaves")
            SelectedItem = 62;
        if(item == "GoldBriks")
            SelectedItem = 63;
        if(item == "Planks")
            SelectedItem = 68;
        if(item == "SimpleBriks")
            SelectedItem = 73;

        if(item == "Sunflower")
            SelectedItem = 100;
        if(item == "RedFlower")
            SelectedItem = 101;
        if(item == "RedFlower2")
            SelectedItem = 102;
        if(item == "RedMushroom")
            SelectedItem = 103;
        if(item == "BlueMushroom")
            SelectedItem = 104;
        if(item == "YelowMushroom")
            SelectedItem = 105;
        if(item == "2Mushrooms")
            SelectedItem = 106;
        if(item == "PinkFlower")
            SelectedItem = 107;
        if(item == "PinkLian")
            SelectedItem = 108;
        if(item == "Grass1")
            SelectedItem = 109;
        if(item == "GoldGrass")
            SelectedItem = 110;
        if(item == "Brick")
            SelectedItem = 111;
        if(item == "Bush")
            SelectedItem = 112;
    }

    /// <summary>
    /// A fatal hit shows the death screen before this delayed call runs, so the red panel is left
    /// on while the death panel is visible.
    /// </summary>
    public void HideRedPannel()
    {
        if(DeathPanel.activeSelf == false)
            RedPanel.SetActive(false);
    }

    /// <summary>
    /// Freezes the player: controller, camera script and camera events are turned off, the unit is
    /// flagged dead, and the Death animation plays. Update then counts down to StartNewAfterDeath.
    /// </summary>
    public void Death()
    {
        if(PlayerCamera)
            PlayerCamera.SetActive(false);

        GameObject.FindGameObjectWithTag("Player").GetComponent<CameraEventsSender>().enabled = false;

        GameObject.FindGameObjectWithTag("Player").GetComponent<Unit>().isDead = true;

        DeathPanel.SetActive(true);

        RedPanel.SetActive(true);

        PlayerAnim.Instance.gameObject.GetComponent<vp_FPController>().enabled = false;

        PlayerAnim.Instance.ClearSniperCross();

        Camera.main.GetComponent<vp_FPCamera>().enabled = false;

        Camera.main.GetComponent<Animator>().SetTrigger("Death");
    }

    public void ContinueAfterDeath()
    {

    }

    /// <summary>
    /// Tears down the match and goes back to scene 0: reconnects the camera, disconnects a client,
    /// refills lobby ammo, and destroys the lobby object so it is not carried into the next load.
    /// </summary>
    public void ExitGame()
    {
        if(PlayerCamera)
            PlayerCamera.SetActive(true);

        if(Network.isClient)
            Network.Disconnect();

        LobbyInventory.AddAllAmmo();

        if(MyLobby)
            Destroy(MyLobby);

        Camera.main.GetComponent<Animator>().SetTrigger("Reborn");
        Application.LoadLevel(0);
    }

    /// <summary>
    /// Restores life and the countdown, makes sure at least one item 124 is held, and in team
    /// deathmatch asks the network client for a respawn point. The order matters: the save has to
    /// run before Network.Disconnect, because SaveGameToServer sends over the network only while
    /// this is a client. RespawnPlayer then reconnects.
    /// </summary>
    public void StartNewAfterDeath()
    {
        Life = 100;
        DeathTimer = 6;

        if(PlayerCamera)
            PlayerCamera.SetActive(true);

        Camera.main.GetComponent<Animator>().SetTrigger("Reborn");

        if(GetQantityItems(124) <= 0)
            AddInventoryItem (124, 1);

        if(MyLobby && MyLobby.GetComponent<Lobby>().TeamDeathmatch)
        {
            // If no object tagged Network exists, this connects first and then calls FoundRespawn
            // on the Network object.
            if(!GameObject.FindGameObjectWithTag("Network"))
                Instance.gameObject.GetComponent<ConnectionInitializer>().ConnectToServer();

            GameObject.FindGameObjectWithTag("Network").GetComponent<BlokyClient>().FoundRespawn();
        }

        GameObject.FindGameObjectWithTag("Engine").GetComponent<Inventory>().SaveGameToServer();
        LobbyInventory.AddAllAmmo();

        PlayerAnim.Instance.UpdateClip();

        Network.Disconnect();
		RespawnPlayer();
	}

	/// <summary>
	/// Undoes the freeze in Death, hides both panels, and opens a new connection.
	/// </summary>
	public void RespawnPlayer()
	{
		GameObject.FindGameObjectWithTag("Player").GetComponent<CameraEventsSender>().enabled = true;

		GameObject.FindGameObjectWithTag("Player").GetComponent<Unit>().isDead = false;

		PlayerAnim.Instance.gameObject.GetComponent<vp_FPController>().enabled = true;

		Camera.main.GetComponent<vp_FPCamera>().enabled = true;

		DeathPanel.SetActive(false);

		RedPanel.SetActive(false);
		
		GetComponent<ConnectionInitializer>().ConnectToServer();
    }

    /// <summary>
    /// Clamps Life at 0 and triggers Death, except on the server. Life is shown as a whole number
    /// padded to three digits, so 7.9 shows as 007, and gold is padded to five, so 250 shows as
    /// 00250.
    /// </summary>
    public void UpdateHungryAndHealth()
    {
        if(Life <= 0)
        {
            Life = 0;

            if(!Network.isServer)
                Death();
        }

        int newLife = (int)Life;
        HealthIndicator.text = newLife.ToString("000");

        NumGoldText.text = GoldCoins.ToString("00000");
    }

    /// <summary>
    /// Returns the count of the first matching stack, or 0 when the item is not held; callers use 0
    /// to mean absent.
    /// </summary>
    public ushort GetQantityItems(ushort item)
    {
        if(NumItem.Contains(item))
        {
            for(ushort i = 0; i <= NumItem.Count-1; i++)
            {
                if(NumItem[i] == item)
                    return QuantityOfItems[i];
            }
        }
        return 0;
    }

    /// <summary>
    /// Adds to an existing stack in both the list and every slot item with that number, and returns
    /// true. A new item needs a free slot and a known prefab; the list entry is added only if
    /// AddGOToInventory succeeds, otherwise the result is false.
    /// </summary>
    public bool AddInventoryItem(ushort item, ushort Quantity)
    {
        if(NumItem.Contains(item))
        {
            for(ushort i = 0; i <= NumItem.Count-1; i++)
            {
                if(NumItem[i] == item)
                {
                    QuantityOfItems[i] += Quantity;

                    GameObject go;
                    foreach (Transform slot in slots)
                    {
                        go = slot.GetComponent<Slot>().item;
                        if (go != null && go.GetComponent<Item>().NumberItem == item)
                        {
                            slot.GetComponent<Slot>().item.gameObject.GetComponent<Item>().QuantityOfItem += Quantity;
                            slot.GetComponent<Slot>().item.gameObject.GetComponent<Item>().UpdateQuantityOfItem();
                        }
                    }
                }
            }
            return true;
        }
        else
        {
            // The new slot object gets Quantity - 1 added to its own count (30 requested adds 29),
            // while the list records the full Quantity.
            if(AddGOToInventory(item, (ushort)(Quantity-1)))
            {
                NumItem.Add(item);
                QuantityOfItems.Add(Quantity);
                return true;
            }
        }

        return false;
    }
    /// <summary>
    /// Uses the first slot with no item. The prefab is taken straight from AllItems at the index
    /// equal to the item number, so that array's order must line up with the numbers. Numbers not
    /// listed here, or no free slot, give false with nothing created.
    /// </summary>
    public bool AddGOToInventory(ushort item, ushort Quantity)
    {
        foreach (Transform slot in slots)
        {
            GameObject myItem = slot.GetComponent<Slot>().item;
            if (myItem == null)
            {
                GameObject newItem = null;

                if(item == 01)
                    newItem = Instantiate((GameObject) AllItems[01]);

                if(item == 06)
                        newItem = Instantiate((GameObject) AllItems[06]);

                if(item == 11)
                        newItem = Instantiate((GameObject) AllItems[11]);

                if(item == 16)
                        newItem = Instantiate((GameObject) AllItems[16]);

                if(item == 21)
                        newItem = Instantiate((GameObject) AllItems[21]);

                if(item == 23)
                        newItem = Instantiate((GameObject) AllItems[23]);

                if(item == 28)
                        newItem = Instantiate((GameObject) AllItems[28]);

                if(item == 33)
                        newItem = Instantiate((GameObject) AllItems[33]);

                if(item == 38)
                    newItem = Instantiate((GameObject) AllItems[38]);

                if(item == 39)
                        newItem = Instantiate((GameObject) AllItems[39]);



                if(item == 113)
                        newItem = Instantiate((GameObject) AllItems[113]);

                if(item == 114)
                        newItem = Instantiate((GameObject) AllItems[114]);

                if(item == 115)
                        newItem = Instantiate((GameObject) AllItems[115]);

                if(item == 116)
                        newItem = Instantiate((GameObject) AllItems[116]);

                if(item == 117)
                        newItem = Instantiate((GameObject) AllItems[117]);

                if(item == 118)
                        newItem = Instantiate((GameObject) AllItems[118]);

                if(item == 119)
                        newItem = Instantiate((GameObject) AllItems[119]);

                if(item == 120)
                        newItem = Instantiate((GameObject) AllItems[120]);

                if(item == 121)
                        newItem = Instantiate((GameObject) AllItems[121]);

                if(item == 122)
                        newItem = Instantiate((GameObject) AllItems[122]);

                if(item == 123)
                        newItem = Instantiate((GameObject) AllItems[123]);

                if(item == 124)
                        newItem = Instantiate((GameObject) AllItems[124]);

                if(item == 125)
                        newItem = Instantiate((GameObject) AllItems[125]);

                if(item == 126)
                        newItem = Instantiate((GameObject) AllItems[126]);

                if(item == 127)
                        newItem = Instantiate((GameObject) AllItems[127]);

                if(item == 128)
						newItem = Instantiate((GameObject) AllItems[128]);

                if(item == 129)
						newItem = Instantiate((GameObject) AllItems[129]);

                if(item == 130)
						newItem = Instantiate((GameObject) AllItems[130]);

                if(item == 131)
						newItem = Instantiate((GameObject) AllItems[131]);
                
                // The new object is parented under the slot and its scale reset to 1, since
                // SetParent keeps world scale by default.
                if(newItem != null)
                {
                    newItem.transform.SetParent(slot.gameObject.transform);
                    newItem.transform.localScale = new Vector3(1,1,1);

                    slot.GetComponent<Slot>().item.gameObject.GetComponent<Item>().QuantityOfItem += Quantity; 
                    slot.GetComponent<Slot>().item.gameObject.GetComponent<Item>().UpdateQuantityOfItem();
                    return true;
                }
                else
                    return false;
            }
        }

        return false;
    }

    /// <summary>
    /// Takes Quantity from a stack only if at least that many are held. Asking for more, or for an
    /// item not held, returns false and changes nothing. A stack that reaches 0 is removed from
    /// both lists at the same index, its slot objects are destroyed, and the selection is cleared.
    /// </summary>
    public bool ReduceInventoryItem(ushort item, ushort Quantity)
    {
        if(NumItem.Contains(item))
        {
            for(ushort i = 0; i <= NumItem.Count-1; i++)
            {
                if(NumItem[i] == item)
                {
                    if(QuantityOfItems[i] >= Quantity)
                    {
                        QuantityOfItems[i] -= Quantity;

                        GameObject go;

                        foreach (Transform slot in slots)
                        {
                            go = slot.GetComponent<Slot>().item;

                            if (go != null && go.GetComponent<Item>().NumberItem == item)
                            {
                                slot.GetComponent<Slot>().item.gameObject.GetComponent<Item>().QuantityOfItem -= Quantity;
                                slot.GetComponent<Slot>().item.gameObject.GetComponent<Item>().UpdateQuantityOfItem();
                            }
                        }

                        if(QuantityOfItems[i] <= 0)
                        {
                            QuantityOfItems.RemoveAt(i);
                            NumItem.RemoveAt(i);

                            SelectedItem = 0;

                            GameObject go2;

                            foreach (Transform slot in slots)
                            {
                                go2 = slot.GetComponent<Slot>().item;

                                if (go2 != null && go2.GetComponent<Item>().NumberItem == item)
                                {
                                    Destroy(slot.GetComponent<Slot>().item.gameObject);
                                }
                            }
                        }

                        return true;
                    }
                    else
                        return false;
                }
            }
        }
        else
            return false;

        return false;
    }

    /// <summary>
    /// Only logs the names of the items in the slots; it changes nothing.
    /// </summary>
    public void RecalculateGamePanelItems()
    {
        foreach (Transform slot in slots)
        {
            GameObject go;
            go = slot.GetComponent<Slot>().item;
            if(go != null)
            {
                Debug.Log("Item name: " + go.name);
            }
        }
    }

    /// <summary>
    /// A client sends the real lists, stats, position, gold and lobby ID to the server. Otherwise
    /// the local file for user "Bloky" is written with the real lists, life and hunger, but a fixed
    /// position of 0, 40, 0, 1000 gold and an empty ID.
    /// </summary>
    public void SaveGameToServer()
    {
        if(Network.isClient)
        {
            GameObject lobby = GameObject.FindGameObjectWithTag("Lobby");
            if(lobby)
                ID = lobby.GetComponent<Lobby>().ID;

            GameObject.FindGameObjectWithTag("Network").GetComponent<BlokyClient>().SaveInventoryToServer(NumItem, QuantityOfItems, Life, Hungry, PlayerPositionX, PlayerPositionY, PlayerPositionZ, GoldCoins, ID);
        }
        else
        {
            Debug.Log("Save game Local");
            SaveGameOnServer("Bloky", NumItem, QuantityOfItems, Life, Hungry, 0, 40, 0, 1000, string.Empty);
        }
    }
    /// <summary>
    /// A coroutine that never waits, so everything runs within the StartCoroutine call. With a
    /// lobby, gold comes from LobbyInventory and the loadout is rebuilt. Without one, the local
    /// save fills the Temp lists and the stats. Both paths end in ReloadInventory.
    /// </summary>
    public IEnumerator LoadGameFromServer()
    {
        if(MyLobby)
        {
            GoldCoins = LobbyInventory.GoldCoins;
            CheckAllInvItems();
            Debug.Log("Get Inventory from server");
        }
        else
        {
            LoadGameOnServer("Bloky", out TempNumItem, out TempQuantityOfItems, out Life, out Hungry, out PlayerPositionX, out PlayerPositionY, out PlayerPositionZ, out GoldCoins, out ID);
            Debug.Log("Get inventory from local");
        }

        ReloadInventory();

        yield break;
    }

    /// <summary>
    /// Builds a lobby loadout. Old primary guns are cleared, and one block type is topped up to 30:
    /// Block in a lobby with ID "Contra", FireBox in any other. The other type is removed
    /// completely. Then one melee weapon, grenade or bazooka, sidearm and primary gun are added, by
    /// which shop entries are selected.
    /// </summary>
    public void CheckAllInvItems()
    {
        DeleteMainGunsFromInventory();

        if(GetQantityItems (MyLobby && MyLobby.GetComponent<Lobby>().ID == "Contra" ? (ushort)ItemNames.Block : (ushort)ItemNames.FireBox) <= 30)
        {
            if(MyLobby && MyLobby.GetComponent<Lobby>().ID == "Contra")
            {
                if(GetQantityItems ((ushort)ItemNames.FireBox) > 0)
					ReduceInventoryItem ((ushort)ItemNames.FireBox, GetQantityItems ((ushort)ItemNames.FireBox));

				// Tops the stack up to exactly 30; for example, 12 held gives 18 added, and none
				// held gives 30.
				ushort tempCount = (ushort)(30 - GetQantityItems ((ushort)ItemNames.Block));

                AddInventoryItem ((ushort)ItemNames.Block, tempCount);
            }
            else
            {
                if(GetQantityItems ((ushort)ItemNames.Block) > 0)
					ReduceInventoryItem ((ushort)ItemNames.Block, GetQantityItems ((ushort)ItemNames.Block));

				ushort tempCount = (ushort)(30 - GetQantityItems ((ushort)ItemNames.FireBox));

                AddInventoryItem ((ushort)ItemNames.FireBox, tempCount);
            }
        }

        if(LobbyInventory.HatchetShop.Selected)
            AddInventoryItem (116, 1);
        else if(LobbyInventory.KatanaShop.Selected)
            AddInventoryItem (113, 1);
        else
            AddInventoryItem (125, 1);

        if(LobbyInventory.BazookaShop.Selected)
        {
            AddInventoryItem(131, 1);
            LobbyInventory.BazookaShop.Selected = true;
        }else
            AddInventoryItem(124, 1);

        if(LobbyInventory.BerettaShop.Selected)
            AddInventoryItem (121, 1);
        else if(LobbyInventory.DesertEagleShop.Selected)
            AddInventoryItem (115, 1);
        else
            AddInventoryItem (119, 1);

        // Shop entries are checked in this order and the first selected one wins; with none
        // selected, the default primary is 126.
        if(LobbyInventory.AK47Shop.Selected)
            AddInventoryItem (120, 1);
        else if(LobbyInventory.SniperShop.Selected)
                AddInventoryItem (123, 1);
        else if(LobbyInventory.ShotgunShop.Selected)
            AddInventoryItem (122, 1);
        else if(LobbyInventory.MP5Shop.Selected)
            AddInventoryItem (126, 1);
        else if(LobbyInventory.UZIShop.Selected)
            AddInventoryItem (114, 1);
        else if(LobbyInventory.M14Shop.Selected)
            AddInventoryItem (118, 1);
        else if(LobbyInventory.ShotgunBlokyShop.Selected)
            AddInventoryItem (117, 1);
        else
            AddInventoryItem (126, 1);
    }

    /// <summary>
    /// Each of these helpers removes the whole stack of each listed item number; numbers not held
    /// are skipped, since removing from an absent stack would just return false.
    /// </summary>
    public void DeleteMainGunsFromInventory()
    {
        if(GetQantityItems (120) > 0)
            ReduceInventoryItem (120, GetQantityItems (120));

        if(GetQantityItems (122) > 0)
            ReduceInventoryItem (122, GetQantityItems (122));

        if(GetQantityItems (123) > 0)
            ReduceInventoryItem (123, GetQantityItems (123));

        if(GetQantityItems (126) > 0)
            ReduceInventoryItem (126, GetQantityItems (126));

        if(GetQantityItems(117) > 0)
            ReduceInventoryItem(117, GetQantityItems(117));

        if(GetQantityItems(114) > 0)
            ReduceInventoryItem(114, GetQantityItems(114));

        if(GetQantityItems(118) > 0)
            ReduceInventoryItem(118, GetQantityItems(118));
    }

    public void DeleteSecondaryGunsFromInventory()
    {
        if(GetQantityItems(119) > 0)
            ReduceInventoryItem(119, GetQantityItems(119));

        if(GetQantityItems(121) > 0)
            ReduceInventoryItem(121, GetQantityItems(121));

        if(GetQantityItems(115) > 0)
            ReduceInventoryItem(115, GetQantityItems(115));
    }

    public void DeleteMeeleFromInventory()
    {
        if(GetQantityItems(125) > 0)
            ReduceInventoryItem(125, GetQantityItems(125));

        if(GetQantityItems(116) > 0)
            ReduceInventoryItem(116, GetQantityItems(116));

        if(GetQantityItems(113) > 0)
            ReduceInventoryItem(113, GetQantityItems(113));
    }

    public void DeleteGrenadeFromInventory()
    {
        if(GetQantityItems(124) > 0)
            ReduceInventoryItem(124, GetQantityItems(124));
    }

    /// <summary>
    /// Replays the Temp lists pair by pair through AddInventoryItem, which creates the slot objects
    /// and rebuilds NumItem and QuantityOfItems; TempQuantityOfItems must be at least as long as
    /// TempNumItem.
    /// </summary>
    public void ReloadInventory()
    {
        if(TempNumItem.Count > 0)
        {
            for(ushort i = 0; i <= TempNumItem.Count-1; i++)
            {
                Debug.Log("Quantity " + TempQuantityOfItems[i]);
                AddInventoryItem(TempNumItem[i], TempQuantityOfItems[i]);
            }
        }

        UpdateHungryAndHealth();
    }

    /// <summary>
    /// Writes one Hashtable per username under persistentDataPath/Users, creating the folder if
    /// needed. The two lists are stored as BinaryFormatter bytes under "Bytes" and "Bytes2".
    /// </summary>
    public bool SaveGameOnServer(string username, List<ushort> NumItem, List<ushort> QuantityOfItems, float Life, float Hungry, float PlayerPosX, float PlayerPosY, float PlayerPosZ, int GoldCoins, string ID)
    {
        if(!Directory.Exists(Application.persistentDataPath + "/Users/"))
            Directory.CreateDirectory(Application.persistentDataPath + "/Users/");

        Hashtable data_table = new Hashtable();
        data_table.Clear();
        data_table.Add("Life", Life);
        data_table.Add("Hungry", Hungry);
        data_table.Add("Gold", GoldCoins);
        data_table.Add("ID", ID);
        data_table.Add("PosX", PlayerPosX);
        data_table.Add("PosY", PlayerPosY);
        data_table.Add("PosZ", PlayerPosZ);
        data_table.Add("Bytes", GetBytes(NumItem));
        data_table.Add("Bytes2", GetBytes(QuantityOfItems));

        BinarySaver.Save(data_table, Application.persistentDataPath + "/Users/" + username);

        return true;
    }
    /// <summary>
    /// Sets defaults first (100 life, hunger and gold, position 0, 40, 0, empty lists). A missing
    /// or non-Hashtable file causes those defaults to be written out. Otherwise each key found
    /// overrides its default, and a missing key keeps the default. The casts unbox, so each stored
    /// value must have exactly the type it was saved with. The result is always true.
    /// </summary>
    public bool LoadGameOnServer(string username, out List<ushort> NumItem, out List<ushort> QuantityOfItems, out float Life, out float Hungry, out float PlayerPosX, out float PlayerPosY, out float PlayerPosZ, out int GoldCoins, out string ID)
    {
        NumItem = new List<ushort>();
        QuantityOfItems = new List<ushort>();
        Life = 100;
        Hungry = 100;
        GoldCoins = 100;
        ID = string.Empty;
        PlayerPosX = 0;
        PlayerPosY = 40;
        PlayerPosZ = 0;

        Hashtable data_table = BinarySaver.Load(Application.persistentDataPath + "/Users/" + username) as Hashtable;

        if (data_table == null)
            SaveGameOnServer(username, NumItem, QuantityOfItems, Life, Hungry, PlayerPosX, PlayerPosY, PlayerPosZ, GoldCoins, ID);
        else
        {
            if (data_table.ContainsKey("Life"))
                Life = (float)data_table["Life"];
            if (data_table.ContainsKey("Hungry"))
                Hungry = (float)data_table["Hungry"];
            if (data_table.ContainsKey("Gold"))
                GoldCoins = (int)data_table["Gold"];
            if (data_table.ContainsKey("ID"))
                ID = (string)data_table["ID"];
            if (data_table.ContainsKey("PosX"))
                PlayerPosX = (float)data_table["PosX"];
            if (data_table.ContainsKey("PosY"))
                PlayerPosY = (float)data_table["PosY"];
            if (data_table.ContainsKey("PosZ"))
                PlayerPosZ = (float)data_table["PosZ"];

            if (data_table.ContainsKey("Bytes"))
                NumItem = GetList((byte[])data_table["Bytes"]);
            if (data_table.ContainsKey("Bytes2"))
                QuantityOfItems = GetList((byte[])data_table["Bytes2"]);
        }
    return true;
    }

    /// <summary>
    /// Keeps only the two item lists, in a separate file, settings.fob, apart from the per-user
    /// save.
    /// </summary>
    public void SaveMyGame()
    {
        Hashtable data_table = new Hashtable();
            data_table.Clear();
            data_table.Add("Bytes", GetBytes(NumItem));
            data_table.Add("Bytes2", GetBytes(QuantityOfItems));

            BinarySaver.Save(data_table, Application.persistentDataPath + "/settings.fob");
    }
    /// <summary>
    /// Replaces NumItem and QuantityOfItems directly without touching the slot objects, so the UI
    /// does not show the loaded items. If the file is missing, the current lists are written out.
    /// </summary>
    public void LoadMyGame()
    {
        Hashtable data_table = BinarySaver.Load(Application.persistentDataPath + "/settings.fob") as Hashtable;

        if (data_table == null)
            SaveMyGame();
        else
        {
            if (data_table.ContainsKey("Bytes"))
            {
                NumItem = GetList((byte[])data_table["Bytes"]);
                if(NumItem.Count > 0)
                    Debug.Log(NumItem[0]);
            }
            if (data_table.ContainsKey("Bytes2"))
            {
                QuantityOfItems = GetList((byte[])data_table["Bytes2"]);
                if(QuantityOfItems.Count > 0)
                    Debug.Log(QuantityOfItems[0]);
            }
        }
    }

    /// <summary>
    /// Serializes the list with BinaryFormatter into a byte array for a Hashtable entry; GetList
    /// reverses this.
    /// </summary>
    public static byte[] GetBytes(List<ushort> list)
    {
        BinaryFormatter bf = new BinaryFormatter();
        MemoryStream ms = new MemoryStream();

        bf.Serialize(ms, list);

        return ms.ToArray();
    }

    /// <summary>
    /// Deserializes through UShortListBinder, so bytes naming any other type stop with a
    /// SerializationException and never reach the cast.
    /// </summary>
    public static List<ushort> GetList(byte[] bytes)
    {
        BinaryFormatter bf = new BinaryFormatter();
        bf.Binder = new UShortListBinder();
        MemoryStream ms = new MemoryStream(bytes);
        List<ushort> objs = (List<ushort>) bf.Deserialize(ms);

        return objs;
    }

    /// <summary>
    /// Resolves each type named in the stream and allows only List&lt;ushort&gt; and ushort[]. Both
    /// must be allowed because a serialized List&lt;ushort&gt; also records its internal ushort[]
    /// array.
    /// </summary>
    private sealed class UShortListBinder : SerializationBinder
    {
        public override System.Type BindToType(string assemblyName, string typeName)
        {
            System.Type type = System.Type.GetType(typeName + ", " + assemblyName);
            if(type == typeof(List<ushort>) || type == typeof(ushort[]))
                return type;
            throw new SerializationException("Unexpected type in item list: " + typeName);
        }
    }
}
