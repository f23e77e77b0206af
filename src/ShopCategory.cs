/// <summary>
/// The shop category on show. PLAYER means no category is open.
/// </summary>
public enum ShopCategory
{
    PLAYER,
    Primary,
    Secondary,
    Meele,
    Explosion,
    Skin
}
