/*
 * Runs an options panel whose settings sit in static fields, so their values outlast any one
 * instance of the panel. The panel is shown by scaling it to one and hidden by scaling it to zero
 * rather than by deactivating it. InitOptions copies the statics into the slider and toggles, and
 * DetectAndSetToggles then writes the ON/OFF labels from the toggles' isOn state. Hiding the panel
 * saves the settings through a LogIn coroutine and a disk save. The texture and region selectors
 * cycle through fixed lists and wrap at both ends.
 */
using UnityEngine;
using UnityEngine.UI;

public class Options : MonoBehaviour {

    public GameObject OptionsButton;
    public GameObject ApplyChangesText;

    public Slider OptionsLookSensevitySlider;
    public Toggle ShadowsToggle;
    public Toggle CloudsToggle;
    public Toggle SoundToggle;

    public Text OptionsLookSensevitySliderValue;
    public Text OptionsSoundMusicTextValue;
    public Text ShadowsOnOffText;
    public Text CloudsOnOffText;

    public Text NameTextureOfMap;
    public Text RegionValueText;

    public Texture[] AllTextures;
    public GameObject SceneObject;

    /// <summary>
    /// Index into AllTextures. InitChunkTexture indexes with it unchecked, so it must stay within 0
    /// to Length - 1.
    /// </summary>
    public static int SelectedTexture;

    public static bool SoundOn = true;
    public static float MouseSensevity = 7f;
    public static bool ShadowsOn;
    public static bool CloudsOn;

    /// <summary>
    /// Set in Start, so it refers to the most recently started panel.
    /// </summary>
    public static Options Instance
    {
        get;
        private set;
    }

    void Start()
    {
        Instance = this;

        // Zero scale hides the panel while the object stays active.
        transform.localScale = new Vector3(0f, 0f, 0f);
        InitOptions();
        ApplyChangesText.SetActive(false);
    }

    public void InitOptions()
    {

        // Pushes the stored static values into the UI controls.
        OptionsLookSensevitySlider.value = MouseSensevity;
        OptionsLookSensevitySliderValue.text = MouseSensevity.ToString();

        InitChunkTexture();


        Debug.Log("Shadows" + " " + Options.ShadowsOn);
        Debug.Log("Sound" + " " + Options.SoundOn);

        if (ShadowsOn)
        {
            ShadowsToggle.isOn = true;
        }
        else if (!ShadowsOn)
        {
            ShadowsToggle.isOn = false;
        }

        if (CloudsOn)
        {
            CloudsToggle.isOn = true;
        }
        else if (!CloudsOn)
        {
            CloudsToggle.isOn = false;
        }

        if (!SoundOn)
        {
            // Sound is applied globally through AudioListener.volume, not only through the toggle.
            AudioListener.volume = 0f;
            SoundToggle.isOn = false;
        }
        else if (SoundOn)
        {
            AudioListener.volume = 1f;
            SoundToggle.isOn = true;
        }

        // Runs last because the labels are read from the toggles' isOn, which is set just above.
        DetectAndSetToggles();
    }

    public void ChangeSensetive()
    {
        MouseSensevity = OptionsLookSensevitySlider.value;
        OptionsLookSensevitySliderValue.text = OptionsLookSensevitySlider.value.ToString();
    }

    public void SoundOnOff()
    {
        // The flag and the volume change here, but the label follows the toggle's isOn, not
        // SoundOn.
        if (SoundOn)
        {
            AudioListener.volume = 0f;
            SoundOn = false;
            DetectAndSetToggles();
        }
        else if (!SoundOn)
        {
            AudioListener.volume = 1f;
            SoundOn = true;
            DetectAndSetToggles();
        }
    }

    public void ShadowsOnOff()
    {
        if (ShadowsOn)
        {
            ShadowsOn = false;
            DetectAndSetToggles();
        }
        else if (!ShadowsOn)
        {
            ShadowsOn = true;
            DetectAndSetToggles();
        }
    }

    public void CloudsOnOff()
    {
        if (CloudsOn)
        {
            CloudsOn = false;
            DetectAndSetToggles();
        }
        else if (!CloudsOn)
        {
            CloudsOn = true;
            DetectAndSetToggles();
        }
    }

    public void DetectAndSetToggles()
    {
        if (SoundToggle.isOn)
        {
            OptionsSoundMusicTextValue.text = "ON";
        }
        else OptionsSoundMusicTextValue.text = "OFF";
        if (CloudsToggle.isOn)
        {
            CloudsOnOffText.text = "ON";
        }
        else CloudsOnOffText.text = "OFF";
        if (ShadowsToggle.isOn)
        {
            ShadowsOnOffText.text = "ON";
        }
        else ShadowsOnOffText.text = "OFF";
    }

    public void ShowOptionsWindow()
    {
        InitOptions();

        // The panel opens only when the shop's PLAYER category is selected and the statistic and
        // get-more-coins panels are both scaled to zero. Otherwise the controls and the region
        // text are still refreshed but the panel stays hidden.
        if (LobbyShop.ShopInterface.SelectedCategory == ShopCategory.PLAYER)
        {
            if (MainPanel.Instance.StatisticPanel.transform.localScale.x == 0f)
            {
                if (LobbyShop.Instance.GetMoreCoinsWindow.transform.localScale.x == 0f)
                {
                    if (PLobby.Instance)
                    {
                        PLobby.Instance.ServersOrStorePanel.SetActive(false);
                        PLobby.Instance.BackButton.SetActive(true);
                    }

                    transform.localScale = new Vector3(1f, 1f, 1f);
                    // Reapplies the language now that the panel is visible.
                    MenuLang.Instance.SetLang();
                }
            }
        }

        RegionValueText.text = GameInfo.Region;
    }

    public void HideOptionsWindow()
    {
        if (PLobby.Instance)
        {
            PLobby.Instance.ServersOrStorePanel.SetActive(true);
            PLobby.Instance.BackButton.SetActive(false);
        }
        transform.localScale = new Vector3(0f, 0f, 0f);
        // Settings go out through the coroutine, and then LogIn writes its data to disk.
        SaveAllData();
        LogIn.Instance.SaveToDisk();
    }

    public void SaveAllData()
    {
        Debug.Log("Shadows" + " " + Options.ShadowsOn);
        Debug.Log("Sound" + " " + Options.SoundOn);

        StartCoroutine(LogIn.Instance.SetOptionsData());
    }

    public void SwitchTextureChunkForw()
    {
        // Wraps forward: with three textures, index 2 becomes 0.
        if (SelectedTexture >= AllTextures.Length -1)
        {
            SelectedTexture = 0;
        } else SelectedTexture++;

        InitChunkTexture();
    }

    public void SwitchTextureChunkBack()
    {
        // Wraps backward: index 0 becomes the last texture.
        if (SelectedTexture <= 0)
        {
            SelectedTexture = AllTextures.Length - 1;
        }
        else SelectedTexture--;

        InitChunkTexture();
    }

    public void SwitchRegionBack()
    {
        // The backward order is AUTO, ASIA, AU, EU, JP, US. US has no branch, so it falls to the
        // else and becomes AUTO, as does any unrecognised value.
        if (GameInfo.Region == "AUTO")
        {
            GameInfo.Region = "ASIA";
        }
        else if (GameInfo.Region == "JP")
        {
            GameInfo.Region = "US";
        }
        else if (GameInfo.Region == "EU")
        {
            GameInfo.Region = "JP";
        }
        else if (GameInfo.Region == "AU")
        {
            GameInfo.Region = "EU";
        }
        else if (GameInfo.Region == "ASIA")
        {
            GameInfo.Region = "AU";
        }
        else
        {
            GameInfo.Region = "AUTO";
        }
        RegionValueText.text = GameInfo.Region;
        // Shows a notice that the region change takes effect later.
        ApplyChangesText.SetActive(true);
        LogIn.Instance.SaveToDisk();
    }

    public void SwitchRegionForw()
    {
        // The forward order is AUTO, US, JP, EU, AU, ASIA, then back to AUTO. Any unrecognised
        // value also resets to AUTO.
        if (GameInfo.Region == "AUTO")
        {
            GameInfo.Region = "US";
        }
        else if (GameInfo.Region == "US")
        {
            GameInfo.Region = "JP";
        }
        else if (GameInfo.Region == "JP")
        {
            GameInfo.Region = "EU";
        }
        else if (GameInfo.Region == "EU")
        {
            GameInfo.Region = "AU";
        }
        else if (GameInfo.Region == "AU")
        {
            GameInfo.Region = "ASIA";
        }
        else
        {
            GameInfo.Region = "AUTO";
        }
        RegionValueText.text = GameInfo.Region;
        ApplyChangesText.SetActive(true);
        LogIn.Instance.SaveToDisk();
    }

    public void InitChunkTexture()
    {
        // Shows the texture asset's name and stores the texture on GameInfo.
        NameTextureOfMap.text = AllTextures[SelectedTexture].name;
        GameInfo.Instance.ChunkTexture = AllTextures[SelectedTexture];
        // Writes to sharedMaterial, so every renderer using that material shows the new texture.
        SceneObject.GetComponent<MeshRenderer>().sharedMaterial.mainTexture = GameInfo.Instance.ChunkTexture;
    }
}
