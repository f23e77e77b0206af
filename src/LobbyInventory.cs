/// <summary>
/// What the player owns and has chosen in the lobby shop: coins, one entry per weapon and per skin.
/// </summary>
public static class LobbyInventory
{
    public static int GoldCoins;
    public static int SilverCoins;

    /// <summary>
    /// One entry per weapon; Ammo and TotalAmmo are set on each entry, and Byed, Selected and Price
    /// on the skins below.
    /// </summary>
    public static LobbyItem MP5Shop = new LobbyItem();
    public static LobbyItem AK47Shop = new LobbyItem();
    public static LobbyItem M14Shop = new LobbyItem();
    public static LobbyItem UZIShop = new LobbyItem();
    public static LobbyItem ShotgunShop = new LobbyItem();
    public static LobbyItem ShotgunBlokyShop = new LobbyItem();
    public static LobbyItem SniperShop = new LobbyItem();
    public static LobbyItem MP5ModShop = new LobbyItem();
    public static LobbyItem UZIModShop = new LobbyItem();
    public static LobbyItem AK47ModShop = new LobbyItem();
    public static LobbyItem AKSUShop = new LobbyItem();
    public static LobbyItem M14ModShop = new LobbyItem();
    public static LobbyItem SWDShop = new LobbyItem();
    public static LobbyItem GlokShop = new LobbyItem();
    public static LobbyItem BerettaShop = new LobbyItem();
    public static LobbyItem DesertEagleShop = new LobbyItem();
    public static LobbyItem KnifeShop = new LobbyItem();
    public static LobbyItem KarambitShop = new LobbyItem();
    public static LobbyItem HatchetShop = new LobbyItem();
    public static LobbyItem KatanaShop = new LobbyItem();
    public static LobbyItem GrenadeShop = new LobbyItem();
    public static LobbyItem BazookaShop = new LobbyItem();

    /// <summary>
    /// Standart is the only skin owned and selected from the start; each other skin sets only a
    /// price.
    /// </summary>
    public static LobbyItem Standart = new LobbyItem { Byed = true, Selected = true };
    public static LobbyItem RiotCop = new LobbyItem { Price = 50 };
    public static LobbyItem StandartGirl = new LobbyItem { Price = 50 };
    public static LobbyItem Avanger = new LobbyItem { Price = 100 };
    public static LobbyItem Biker = new LobbyItem { Price = 100 };
    public static LobbyItem Pool = new LobbyItem { Price = 150 };
    public static LobbyItem Mortal = new LobbyItem { Price = 200 };
    public static LobbyItem Anime = new LobbyItem { Price = 250 };

    /// <summary>
    /// The static constructor runs before the class is first used, so the reloading weapons have
    /// ammo before any entry is read; entries that AddAllAmmo does not name keep the ammo a new
    /// LobbyItem starts with.
    /// </summary>
    static LobbyInventory()
    {
        AddAllAmmo();
    }

    /// <summary>
    /// A full clip for each weapon that reloads, by the capacities PlayerAnim.Reload uses, and
    /// three clips in reserve.
    /// </summary>
    public static void AddAllAmmo()
    {
        // Calling it again resets these eleven entries to a full clip and full reserve,
        // overwriting the ammo they had.
        Fill(BerettaShop, 15);
        Fill(GlokShop, 20);
        Fill(DesertEagleShop, 7);
        Fill(AK47Shop, 20);
        Fill(M14Shop, 30);
        Fill(MP5Shop, 30);
        Fill(UZIShop, 40);
        Fill(SniperShop, 5);
        Fill(BazookaShop, 1);
        Fill(ShotgunShop, 8);
        Fill(ShotgunBlokyShop, 8);
    }

    static void Fill(LobbyItem item, ushort clip)
    {
        item.Ammo = clip;
        // The cast is needed because clip * 3 is computed as int; a clip of 30 gives 90, and the
        // largest clip here, 40, gives 120.
        item.TotalAmmo = (ushort)(clip * 3);
    }
}
