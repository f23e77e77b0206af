/*
 * Keeps the lobby's choices in static fields, which live across scenes, and on the instance, which
 * DontDestroyOnLoad keeps, the chunk texture, weapon sprites and skin materials; Awake also sets
 * Lang from the system language.
 */
using UnityEngine;

/// <summary>
/// What the lobby hands to the game: mode, team, skin, language, region. It outlives the change
/// of scene.
/// </summary>
public class GameInfo : MonoBehaviour
{
    public static string GameMode;
    public static string PlayerID;
    public static bool Zombie;
    public static string Lang = "EN";
    public static PlayerSkin MySkin;
    public static string Region = "AUTO";
    public static int WatchedRewards;

    public Texture ChunkTexture;
    public Sprite[] WeapoonImages;
    public Material[] ContraSkins;  // by PlayerSkin
    public Material[] TerrorSkins;  // by PlayerSkin

    public static GameInfo Instance;

    void Awake()
    {
        Instance = this;
        DontDestroyOnLoad(gameObject);
        // Russian gives RU, Ukrainian UA and any other language EN, replacing whatever Lang held
        // before.
        if (Application.systemLanguage == SystemLanguage.Russian)
            Lang = "RU";
        else if (Application.systemLanguage == SystemLanguage.Ukrainian)
            Lang = "UA";
        else
            Lang = "EN";
    }

    public Sprite GetWeapoonImage(string Weapoon, out string AmmoTypeSprite)
    {
        AmmoTypeSprite = string.Empty;
        foreach (Sprite image in WeapoonImages)
        {
            if (image.name == Weapoon)
                return image;
        }
        return null;
    }

    public Material GetPlayerSkinMaterial(string Team, PlayerSkin Skin)
    {
        // Only the exact string "Terror" picks the terror skins; any other team, null included,
        // gets a contra skin, indexed by the skin's enum value.
        if (Team == "Terror")
            return TerrorSkins[(int)Skin];
        return ContraSkins[(int)Skin];
    }
}
