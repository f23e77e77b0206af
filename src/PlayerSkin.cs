/// <summary>
/// The eight player skins, which LogIn stores in the save file.
/// </summary>
public enum PlayerSkin
{
    Soldier,
    Ranger,
    SoldierGirl,
    Sniper,
    Specnaz,
    Pool,
    Mortal,
    Anime
}
