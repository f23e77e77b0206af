/*
 * Keeps LobbyInventory.GoldCoins and saves every change to it.
 */
using UnityEngine;

/// <summary>
/// Pays and charges the player's gold.
/// </summary>
public class PShop : MonoBehaviour
{
    public static PShop Instance;

    void Awake()
    {
        Instance = this;
    }

    public void AddGoldCoins(int Coins)
    {
        LobbyInventory.GoldCoins += Coins;
        // The new total is written to disk at once.
        LogIn.Instance.SaveToDisk();
    }

    public void BySkinInLobby(int Price, PlayerSkin Skin)
    {
        // Gold exactly equal to the price is enough. With 300 coins and a price of 300, the
        // balance goes to 0.
        if (LobbyInventory.GoldCoins >= Price)
        {
            LobbyInventory.GoldCoins -= Price;
            // BySkinItself saves, so the deducted gold is stored too.
            LobbyShop.Instance.BySkinItself(Skin);
        }
        else
            PLobby.Instance.ShowErrorWindow("Not enough gold coins!");
    }
}
