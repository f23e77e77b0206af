/*
 * Holds the lobby panels and shows error messages in ErrorWindow.
 */
using UnityEngine;
using UnityEngine.UI;

public class PLobby : MonoBehaviour
{
    public GameObject ServersOrStorePanel;
    public GameObject BackButton;
    public GameObject ErrorWindow;
    public Text ErrorText;

    public static PLobby Instance;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Used, for example, by PShop when the player lacks gold.
    /// </summary>
    public void ShowErrorWindow(string Error)
    {
        ErrorWindow.SetActive(true);
        ErrorText.text = Error;
    }
}
