/*
 * Fills the options panel captions in English, Russian or Ukrainian, depending on GameInfo.Lang.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The lobby's words in Russian and Ukrainian.
/// </summary>
public class MenuLang : MonoBehaviour
{
    public static string VideoAvailableInRU = "ВИДЕО ДОСТУПНО ЧЕРЕЗ ";
    public static string VideoAvailableInUA = "ВІДЕО ДОСТУПНЕ ЧЕРЕЗ ";
    public static string TakeGoldCoinRU = "Забрать!";
    public static string TakeGoldCoinUA = "Забрати!";

    // Options, sensitivity, sound, shadows, clouds, map texture, region.
    public Text[] Captions;
    /// <summary>
    /// Captions[i] takes entry i of each array, so the inspector order has to be the order of these
    /// seven words.
    /// </summary>
    static readonly string[] CaptionsEN = { "OPTIONS", "SENSITIVITY", "SOUND", "SHADOWS", "CLOUDS", "MAP TEXTURE", "REGION" };
    static readonly string[] CaptionsRU = { "НАСТРОЙКИ", "ЧУВСТВИТЕЛЬНОСТЬ", "ЗВУК", "ТЕНИ", "ОБЛАКА", "ТЕКСТУРА КАРТЫ", "РЕГИОН" };
    static readonly string[] CaptionsUA = { "НАЛАШТУВАННЯ", "ЧУТЛИВІСТЬ", "ЗВУК", "ТІНІ", "ХМАРИ", "ТЕКСТУРА МАПИ", "РЕГІОН" };

    public static MenuLang Instance;

    void Awake()
    {
        Instance = this;
    }

    public void SetLang()
    {
        string[] words = CaptionsEN;
        // Any Lang other than "RU" or "UA" falls back to English.
        if (GameInfo.Lang == "RU")
            words = CaptionsRU;
        else if (GameInfo.Lang == "UA")
            words = CaptionsUA;
        // A Captions array longer than seven entries runs past the word arrays and throws.
        for (int i = 0; i < Captions.Length; i++)
            Captions[i].text = words[i];
    }
}
