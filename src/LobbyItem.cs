using System;

/// <summary>
/// One weapon or skin of the lobby shop.
/// </summary>
[Serializable]
public class LobbyItem
{
    public bool Selected;
    public bool Byed;
    public int Price;
    public ushort Ammo;
    public ushort TotalAmmo;
}
