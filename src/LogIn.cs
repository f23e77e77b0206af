/*
 * Saves and loads the player's settings, skin, gold and shop items as one Hashtable file in
 * Application.persistentDataPath. Start reads the file if there is one and then has LobbyShop
 * rebuild its skin flags from MySkin. SaveToDisk writes every key again each time it runs. The
 * coroutine wrappers exist so callers can start the save with StartCoroutine.
 */
using System.Collections;
using System.IO;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Keeps the player's choices (region, options, skin, gold, shop entries) in one file.
/// </summary>
public class LogIn : MonoBehaviour
{
    public static LogIn Instance;

    static string FileName
    {
        get { return Path.Combine(Application.persistentDataPath, "UserData.dat"); }
    }

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        // When Load gives null, every value keeps its default. A key missing from the file makes
        // its cast throw, except Region, which is a string.
        Hashtable data = (Hashtable)BinarySaver.Load(FileName);
        if (data != null)
        {
            GameInfo.Region = (string)data["Region"];
            Options.MouseSensevity = (float)data["MouseSensevity"];
            Options.SoundOn = (bool)data["SoundOn"];
            Options.ShadowsOn = (bool)data["ShadowsOn"];
            Options.CloudsOn = (bool)data["CloudsOn"];
            Options.SelectedTexture = (int)data["SelectedTexture"];
            GameInfo.MySkin = (PlayerSkin)data["MySkin"];
            LobbyInventory.GoldCoins = (int)data["GoldCoins"];
            // Each LobbyItem field of LobbyInventory is stored under its field name. If a field is
            // renamed, its old entry is no longer read, and the indexer's null is written to the
            // field instead.
            foreach (FieldInfo item in Items())
                item.SetValue(null, data[item.Name]);
        }
        // This runs after the Selected flags are loaded, so the flag for MySkin is set on top of
        // them.
        LobbyShop.Instance.LoadGameSkin();
    }

    /// <summary>
    /// GetFields returns the public fields. SetValue and GetValue with a null target only work on
    /// static ones.
    /// </summary>
    static FieldInfo[] Items()
    {
        return System.Array.FindAll(typeof(LobbyInventory).GetFields(), f => f.FieldType == typeof(LobbyItem));
    }

    public void SaveToDisk()
    {
        Hashtable data = new Hashtable();
        data["Region"] = GameInfo.Region;
        data["MouseSensevity"] = Options.MouseSensevity;
        data["SoundOn"] = Options.SoundOn;
        data["ShadowsOn"] = Options.ShadowsOn;
        data["CloudsOn"] = Options.CloudsOn;
        data["SelectedTexture"] = Options.SelectedTexture;
        data["MySkin"] = GameInfo.MySkin;
        data["GoldCoins"] = LobbyInventory.GoldCoins;
        // Writes the same keys that Start reads, so the two lists must change together.
        foreach (FieldInfo item in Items())
            data[item.Name] = item.GetValue(null);
        BinarySaver.Save(data, FileName);
    }

    /// <summary>
    /// Saves at once, then yields one frame.
    /// </summary>
    public IEnumerator SetOptionsData()
    {
        SaveToDisk();
        yield return null;
    }

    public IEnumerator SetSkinUserData()
    {
        SaveToDisk();
        yield return null;
    }

    public IEnumerator SetActiveWeapoonUserData()
    {
        SaveToDisk();
        yield return null;
    }
}
