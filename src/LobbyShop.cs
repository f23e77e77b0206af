using UnityEngine;
using UnityEngine.UI;
#if UNITY_EDITOR
using UnityEditor;
#endif
using System;

public partial class LobbyShop : MonoBehaviour
{
    public static LobbyShop Instance;

    public GameObject ShopPanel;
    public GameObject CategoryButtons;
    public GameObject ShopByPanel;
    public GameObject ShopUpgradePanel;
    public GameObject SelectButton;
    public GameObject UnSelectButton;
    public GameObject NextButton;
    public GameObject PrevButton;
    public GameObject GetMoreCoinsWindow;

    public GameObject AK47ShopModel, AKSUShopModel, M14ShopModel, MP5ShopModel, UZIShopModel;
    public GameObject AK47ModShopModel, M14ModShopModel, MP5ModShopModel, UZIModShopModel;
    public GameObject SniperShopModel, SWDShopModel, ShotgunShopModel, ShotgunBlokyShopModel;
    public GameObject GrenadeShopModel, BazookaShopModel;
    public GameObject BerettaShopModel, GlokShopModel, DesertEagleShopModel;
    public GameObject KnifeShopModel, KarambitShopModel, HatchetShopModel, KatanaShopModel;

    public GameObject PlayerSkinPanel;
    public GameObject PlayerTerror;
    public GameObject PlayerContra;
    public SkinnedMeshRenderer MainMenuSkin;
    public SkinnedMeshRenderer SkinContra;
    public SkinnedMeshRenderer SkinTerror;
    public Text PlayerSkinName;
    public GameObject BySkinButton;
    public GameObject SelectSkinButton;
    public GameObject UnSelectSkinButton;
    public PlayerSkin TempSkin;

    public Text RewardedVideoInactive;
    public GameObject RewardedVideoActive;
    public Text RewardedVideoAvalTimer;
    public Text RewardedVideoAvalTimer2;
    public GameObject RewarderVideoAvalCoin;
    public GameObject RewarderVideoAvalButton;
    public GameObject RewarderVideoAvalButton2;
    public GameObject GoldRevenueGO;
    public int TimerRewardVideo;
    public float InternalTimerRewardVideo;

    Vector2 firstPressPos;

    void Awake()
    {
        Instance = this;
    }

    public void NextItemShop()//следующий предмет на витрине
    {
        if (ShopInterface.SelectedCategory == ShopCategory.Primary)
        {
            if (ShopInterface.SelectedItem == ShopItem.MP5)
            {
                ShopInterface.SelectedItem = ShopItem.Ak47;
            }
            else if (ShopInterface.SelectedItem == ShopItem.Ak47)
            {
                ShopInterface.SelectedItem = ShopItem.M14;
            }
            else if (ShopInterface.SelectedItem == ShopItem.M14)
            {
                ShopInterface.SelectedItem = ShopItem.UZI;
            }
            else if (ShopInterface.SelectedItem == ShopItem.UZI)
            {
                ShopInterface.SelectedItem = ShopItem.Shotgun;
            }
            else if (ShopInterface.SelectedItem == ShopItem.Shotgun)
            {
                ShopInterface.SelectedItem = ShopItem.ShotgunBloky;
            }
            else if (ShopInterface.SelectedItem == ShopItem.ShotgunBloky)
            {
                ShopInterface.SelectedItem = ShopItem.Sniper;
            }
            else if (ShopInterface.SelectedItem == ShopItem.Sniper)
            {
                ShopInterface.SelectedItem = ShopItem.MP5Mod;
            }
            else if (ShopInterface.SelectedItem == ShopItem.MP5Mod)
            {
                ShopInterface.SelectedItem = ShopItem.UZIMod;
            }
            else if (ShopInterface.SelectedItem == ShopItem.UZIMod)
            {
                ShopInterface.SelectedItem = ShopItem.AK47Mod;
            }
            else if (ShopInterface.SelectedItem == ShopItem.AK47Mod)
            {
                ShopInterface.SelectedItem = ShopItem.AKSU;
            }
            else if (ShopInterface.SelectedItem == ShopItem.AKSU)
            {
                ShopInterface.SelectedItem = ShopItem.M14Mod;
            }
            else if (ShopInterface.SelectedItem == ShopItem.M14Mod)
            {
                ShopInterface.SelectedItem = ShopItem.SWD;
            }
            else if (ShopInterface.SelectedItem == ShopItem.SWD)
            {
                ShopInterface.SelectedItem = ShopItem.MP5;
            }
        }

        if (ShopInterface.SelectedCategory == ShopCategory.Secondary)
        {
            if (ShopInterface.SelectedItem == ShopItem.DesertEagle)
            {
                ShopInterface.SelectedItem = ShopItem.Glok;
            }
            else if (ShopInterface.SelectedItem == ShopItem.Beretta)
            {
                ShopInterface.SelectedItem = ShopItem.DesertEagle;
            }
            else if (ShopInterface.SelectedItem == ShopItem.Glok)
            {
                ShopInterface.SelectedItem = ShopItem.Beretta;
            }
        }

        if (ShopInterface.SelectedCategory == ShopCategory.Meele)
        {
            if (ShopInterface.SelectedItem == ShopItem.Katana)
            {
                ShopInterface.SelectedItem = ShopItem.Knife;
            }
            else if (ShopInterface.SelectedItem == ShopItem.Knife)
            {
                ShopInterface.SelectedItem = ShopItem.Karambit;
            }
            else if (ShopInterface.SelectedItem == ShopItem.Karambit)
            {
                ShopInterface.SelectedItem = ShopItem.Hatchet;
            }
            else if (ShopInterface.SelectedItem == ShopItem.Hatchet)
            {
                ShopInterface.SelectedItem = ShopItem.Katana;
            }
        }

        if (ShopInterface.SelectedCategory == ShopCategory.Explosion)
        {
            if (ShopInterface.SelectedItem == ShopItem.Grenade)
            {
                ShopInterface.SelectedItem = ShopItem.Bazooka;
            }
            else if (ShopInterface.SelectedItem == ShopItem.Bazooka)
            {
                ShopInterface.SelectedItem = ShopItem.Grenade;
            }
        }
        FillWeapoonParameters();
        CalculatePriceAndAbility();
    }

    public void PrevItemShop()//предыдущий предмет на витрине
    {

        if (ShopInterface.SelectedCategory == ShopCategory.Primary)
        {
            if (ShopInterface.SelectedItem == ShopItem.Ak47)
            {
                ShopInterface.SelectedItem = ShopItem.MP5;
            }
            else if (ShopInterface.SelectedItem == ShopItem.M14)
            {
                ShopInterface.SelectedItem = ShopItem.Ak47;
            }
            else if (ShopInterface.SelectedItem == ShopItem.UZI)
            {
                ShopInterface.SelectedItem = ShopItem.M14;
            }
            else if (ShopInterface.SelectedItem == ShopItem.Shotgun)
            {
                ShopInterface.SelectedItem = ShopItem.UZI;
            }
            else if (ShopInterface.SelectedItem == ShopItem.ShotgunBloky)
            {
                ShopInterface.SelectedItem = ShopItem.Shotgun;
            }
            else if (ShopInterface.SelectedItem == ShopItem.Sniper)
            {
                ShopInterface.SelectedItem = ShopItem.ShotgunBloky;
            }
            else if (ShopInterface.SelectedItem == ShopItem.MP5Mod)
            {
                ShopInterface.SelectedItem = ShopItem.Sniper;
            }
            else if (ShopInterface.SelectedItem == ShopItem.MP5)
            {
                ShopInterface.SelectedItem = ShopItem.SWD;
            }
            else if (ShopInterface.SelectedItem == ShopItem.M14Mod)
            {
                ShopInterface.SelectedItem = ShopItem.AKSU;
            }
            else if (ShopInterface.SelectedItem == ShopItem.AKSU)
            {
                ShopInterface.SelectedItem = ShopItem.AK47Mod;
            }
            else if (ShopInterface.SelectedItem == ShopItem.AK47Mod)
            {
                ShopInterface.SelectedItem = ShopItem.UZIMod;
            }
            else if (ShopInterface.SelectedItem == ShopItem.UZIMod)
            {
                ShopInterface.SelectedItem = ShopItem.MP5Mod;
            }
            else if (ShopInterface.SelectedItem == ShopItem.SWD)
            {
                ShopInterface.SelectedItem = ShopItem.M14Mod;
            }
        }

        if (ShopInterface.SelectedCategory == ShopCategory.Secondary)
        {
            if (ShopInterface.SelectedItem == ShopItem.Glok)
            {
                ShopInterface.SelectedItem = ShopItem.DesertEagle;
            }
            else if (ShopInterface.SelectedItem == ShopItem.DesertEagle)
            {
                ShopInterface.SelectedItem = ShopItem.Beretta;
            }
            else if (ShopInterface.SelectedItem == ShopItem.Beretta)
            {
                ShopInterface.SelectedItem = ShopItem.Glok;
            }
        }

        if (ShopInterface.SelectedCategory == ShopCategory.Meele)
        {
            if (ShopInterface.SelectedItem == ShopItem.Knife)
            {
                ShopInterface.SelectedItem = ShopItem.Katana;
            }
            else if (ShopInterface.SelectedItem == ShopItem.Karambit)
            {
                ShopInterface.SelectedItem = ShopItem.Knife;
            }
            else if (ShopInterface.SelectedItem == ShopItem.Hatchet)
            {
                ShopInterface.SelectedItem = ShopItem.Karambit;
            }
            else if (ShopInterface.SelectedItem == ShopItem.Katana)
            {
                ShopInterface.SelectedItem = ShopItem.Hatchet;
            }
        }

        if (ShopInterface.SelectedCategory == ShopCategory.Explosion)
        {
            if (ShopInterface.SelectedItem == ShopItem.Grenade)
            {
                ShopInterface.SelectedItem = ShopItem.Bazooka;
            }
            else if (ShopInterface.SelectedItem == ShopItem.Bazooka)
            {
                ShopInterface.SelectedItem = ShopItem.Grenade;
            }
        }
        FillWeapoonParameters();
        CalculatePriceAndAbility();
    }
    public void ShowPrimaryWeapoons()
    {
        ShopInterface.SelectedCategory = ShopCategory.Primary;
        ShowPrevNextButtons();
        HideCategoryWeapoons();
        ShopByPanel.SetActive(true);
        ShopUpgradePanel.SetActive(true);
        ShopInterface.SelectedItem = ShopItem.MP5;
        FillWeapoonParameters();
        CalculatePriceAndAbility();
    }
    public void ShowMeele()
    {
        ShopInterface.SelectedCategory = ShopCategory.Meele;
        ShowPrevNextButtons();
        HideCategoryWeapoons();
        ShopByPanel.SetActive(true);
        ShopUpgradePanel.SetActive(true);
        ShopInterface.SelectedItem = ShopItem.Knife;
        FillWeapoonParameters();
        CalculatePriceAndAbility();
    }
    public void ShowSecondary()
    {
        ShopInterface.SelectedCategory = ShopCategory.Secondary;
        ShowPrevNextButtons();
        HideCategoryWeapoons();
        ShopByPanel.SetActive(true);
        ShopUpgradePanel.SetActive(true);
        ShopInterface.SelectedItem = ShopItem.Glok;
        FillWeapoonParameters();
        CalculatePriceAndAbility();
    }
    public void ShowExplosion()
    {
        ShopInterface.SelectedCategory = ShopCategory.Explosion;
        ShowPrevNextButtons();
        HideCategoryWeapoons();
        ShopByPanel.SetActive(true);
        ShopUpgradePanel.SetActive(true);
        ShopInterface.SelectedItem = ShopItem.Grenade;
        FillWeapoonParameters();
        CalculatePriceAndAbility();
    }

    public void SelectItem()
    {
        if (ShopInterface.SelectedItem == ShopItem.Ak47)
        {
            UnselectAllPrimaryWeapoons();
            LobbyInventory.AK47Shop.Selected = true;
            SelectButton.SetActive(false);
            UnSelectButton.SetActive(true);
        }
        if (ShopInterface.SelectedItem == ShopItem.AK47Mod)
        {
            UnselectAllPrimaryWeapoons();
            LobbyInventory.AK47ModShop.Selected = true;
            SelectButton.SetActive(false);
            UnSelectButton.SetActive(true);
        }

        if (ShopInterface.SelectedItem == ShopItem.AKSU)
        {
            UnselectAllPrimaryWeapoons();
            LobbyInventory.AKSUShop.Selected = true;
            SelectButton.SetActive(false);
            UnSelectButton.SetActive(true);
        }
        if (ShopInterface.SelectedItem == ShopItem.M14)
        {
            UnselectAllPrimaryWeapoons();
            LobbyInventory.M14Shop.Selected = true;
            SelectButton.SetActive(false);
            UnSelectButton.SetActive(true);
        }
        if (ShopInterface.SelectedItem == ShopItem.M14Mod)
        {
            UnselectAllPrimaryWeapoons();
            LobbyInventory.M14ModShop.Selected = true;
            SelectButton.SetActive(false);
            UnSelectButton.SetActive(true);
        }
        if (ShopInterface.SelectedItem == ShopItem.MP5)
        {
            UnselectAllPrimaryWeapoons();
            LobbyInventory.MP5Shop.Selected = true;
            SelectButton.SetActive(false);
            UnSelectButton.SetActive(true);
        }
        if (ShopInterface.SelectedItem == ShopItem.MP5Mod)
        {
            UnselectAllPrimaryWeapoons();
            LobbyInventory.MP5ModShop.Selected = true;
            SelectButton.SetActive(false);
            UnSelectButton.SetActive(true);
        }
        if (ShopInterface.SelectedItem == ShopItem.UZI)
        {
            UnselectAllPrimaryWeapoons();
            LobbyInventory.UZIShop.Selected = true;
            SelectButton.SetActive(false);
            UnSelectButton.SetActive(true);
        }
        if (ShopInterface.SelectedItem == ShopItem.UZIMod)
        {
            UnselectAllPrimaryWeapoons();
            LobbyInventory.UZIModShop.Selected = true;
            SelectButton.SetActive(false);
            UnSelectButton.SetActive(true);
        }
        if (ShopInterface.SelectedItem == ShopItem.Sniper)
        {
            UnselectAllPrimaryWeapoons();
            LobbyInventory.SniperShop.Selected = true;
            SelectButton.SetActive(false);
            UnSelectButton.SetActive(true);
        }
        if (ShopInterface.SelectedItem == ShopItem.SWD)
        {
            UnselectAllPrimaryWeapoons();
            LobbyInventory.SWDShop.Selected = true;
            SelectButton.SetActive(false);
            UnSelectButton.SetActive(true);
        }
        if (ShopInterface.SelectedItem == ShopItem.Shotgun)
        {
            UnselectAllPrimaryWeapoons();
            LobbyInventory.ShotgunShop.Selected = true;
            SelectButton.SetActive(false);
            UnSelectButton.SetActive(true);
        }
        if (ShopInterface.SelectedItem == ShopItem.ShotgunBloky)
        {
            UnselectAllPrimaryWeapoons();
            LobbyInventory.ShotgunBlokyShop.Selected = true;
            SelectButton.SetActive(false);
            UnSelectButton.SetActive(true);
        }
        if (ShopInterface.SelectedItem == ShopItem.Beretta)
        {
            UnselectAllSecondaryWeapoons();
            LobbyInventory.BerettaShop.Selected = true;
            SelectButton.SetActive(false);
            UnSelectButton.SetActive(true);
        }
        if (ShopInterface.SelectedItem == ShopItem.Glok)
        {
            UnselectAllSecondaryWeapoons();
            LobbyInventory.GlokShop.Selected = true;
            SelectButton.SetActive(false);
            UnSelectButton.SetActive(true);
        }
        if (ShopInterface.SelectedItem == ShopItem.DesertEagle)
        {
            UnselectAllSecondaryWeapoons();
            LobbyInventory.DesertEagleShop.Selected = true;
            SelectButton.SetActive(false);
            UnSelectButton.SetActive(true);
        }
        if (ShopInterface.SelectedItem == ShopItem.Hatchet)
        {
            UnselectAllMeele();
            LobbyInventory.HatchetShop.Selected = true;
            SelectButton.SetActive(false);
            UnSelectButton.SetActive(true);
        }
        if (ShopInterface.SelectedItem == ShopItem.Knife)
        {
            UnselectAllMeele();
            LobbyInventory.KnifeShop.Selected = true;
            SelectButton.SetActive(false);
            UnSelectButton.SetActive(true);
        }
        if (ShopInterface.SelectedItem == ShopItem.Karambit)
        {
            UnselectAllMeele();
            LobbyInventory.KarambitShop.Selected = true;
            SelectButton.SetActive(false);
            UnSelectButton.SetActive(true);
        }
        if (ShopInterface.SelectedItem == ShopItem.Katana)
        {
            UnselectAllMeele();
            LobbyInventory.KatanaShop.Selected = true;
            SelectButton.SetActive(false);
            UnSelectButton.SetActive(true);
        }
        if (ShopInterface.SelectedItem == ShopItem.Grenade)
        {
            UnselectAllExplos();
            LobbyInventory.GrenadeShop.Selected = true;
            SelectButton.SetActive(false);
            UnSelectButton.SetActive(true);
        }
        if (ShopInterface.SelectedItem == ShopItem.Bazooka)
        {
            UnselectAllExplos();
            LobbyInventory.BazookaShop.Selected = true;
            SelectButton.SetActive(false);
            UnSelectButton.SetActive(true);
        }
        StartCoroutine(LogIn.Instance.SetActiveWeapoonUserData());
    }

    public void UnselectAllPrimaryWeapoons()
    {
        LobbyInventory.AK47Shop.Selected = false;
        LobbyInventory.AKSUShop.Selected = false;
        LobbyInventory.M14Shop.Selected = false;
        LobbyInventory.MP5Shop.Selected = false;
        LobbyInventory.UZIShop.Selected = false;
        LobbyInventory.AK47ModShop.Selected = false;
        LobbyInventory.M14ModShop.Selected = false;
        LobbyInventory.MP5ModShop.Selected = false;
        LobbyInventory.UZIModShop.Selected = false;
        LobbyInventory.SniperShop.Selected = false;
        LobbyInventory.SWDShop.Selected = false;
        LobbyInventory.ShotgunShop.Selected = false;
        LobbyInventory.ShotgunBlokyShop.Selected = false;
    }

    public void UnselectAllSecondaryWeapoons()
    {
        LobbyInventory.BerettaShop.Selected = false;
        LobbyInventory.GlokShop.Selected = false;
        LobbyInventory.DesertEagleShop.Selected = false;
    }

    public void UnselectAllMeele()
    {
        LobbyInventory.KnifeShop.Selected = false;
        LobbyInventory.KarambitShop.Selected = false;
        LobbyInventory.HatchetShop.Selected = false;
        LobbyInventory.KatanaShop.Selected = false;
    }

    public void UnselectAllExplos()
    {
        LobbyInventory.GrenadeShop.Selected = false;
        LobbyInventory.BazookaShop.Selected = false;
    }

    public void UnSelectItem()
    {
        ShopEntry(ShopInterface.SelectedItem).Selected = false;
        SelectButton.SetActive(true);
        UnSelectButton.SetActive(false);
        StartCoroutine(LogIn.Instance.SetActiveWeapoonUserData());
    }

    public void CalculatePriceAndAbility()
    {
        bool selected = ShopEntry(ShopInterface.SelectedItem).Selected;
        SelectButton.SetActive(!selected);
        UnSelectButton.SetActive(selected);
    }

    public void FillWeapoonParameters()
    {
        CloseAllOpenShopWeapoons();
        ShopModel(ShopInterface.SelectedItem).SetActive(true);
    }

    LobbyItem ShopEntry(ShopItem Item)
    {
        switch (Item)
        {
            case ShopItem.MP5: return LobbyInventory.MP5Shop;
            case ShopItem.Ak47: return LobbyInventory.AK47Shop;
            case ShopItem.M14: return LobbyInventory.M14Shop;
            case ShopItem.UZI: return LobbyInventory.UZIShop;
            case ShopItem.Shotgun: return LobbyInventory.ShotgunShop;
            case ShopItem.ShotgunBloky: return LobbyInventory.ShotgunBlokyShop;
            case ShopItem.Sniper: return LobbyInventory.SniperShop;
            case ShopItem.MP5Mod: return LobbyInventory.MP5ModShop;
            case ShopItem.UZIMod: return LobbyInventory.UZIModShop;
            case ShopItem.AK47Mod: return LobbyInventory.AK47ModShop;
            case ShopItem.AKSU: return LobbyInventory.AKSUShop;
            case ShopItem.M14Mod: return LobbyInventory.M14ModShop;
            case ShopItem.SWD: return LobbyInventory.SWDShop;
            case ShopItem.Glok: return LobbyInventory.GlokShop;
            case ShopItem.Beretta: return LobbyInventory.BerettaShop;
            case ShopItem.DesertEagle: return LobbyInventory.DesertEagleShop;
            case ShopItem.Knife: return LobbyInventory.KnifeShop;
            case ShopItem.Karambit: return LobbyInventory.KarambitShop;
            case ShopItem.Hatchet: return LobbyInventory.HatchetShop;
            case ShopItem.Katana: return LobbyInventory.KatanaShop;
            case ShopItem.Grenade: return LobbyInventory.GrenadeShop;
            default: return LobbyInventory.BazookaShop;
        }
    }

    GameObject ShopModel(ShopItem Item)
    {
        switch (Item)
        {
            case ShopItem.MP5: return MP5ShopModel;
            case ShopItem.Ak47: return AK47ShopModel;
            case ShopItem.M14: return M14ShopModel;
            case ShopItem.UZI: return UZIShopModel;
            case ShopItem.Shotgun: return ShotgunShopModel;
            case ShopItem.ShotgunBloky: return ShotgunBlokyShopModel;
            case ShopItem.Sniper: return SniperShopModel;
            case ShopItem.MP5Mod: return MP5ModShopModel;
            case ShopItem.UZIMod: return UZIModShopModel;
            case ShopItem.AK47Mod: return AK47ModShopModel;
            case ShopItem.AKSU: return AKSUShopModel;
            case ShopItem.M14Mod: return M14ModShopModel;
            case ShopItem.SWD: return SWDShopModel;
            case ShopItem.Glok: return GlokShopModel;
            case ShopItem.Beretta: return BerettaShopModel;
            case ShopItem.DesertEagle: return DesertEagleShopModel;
            case ShopItem.Knife: return KnifeShopModel;
            case ShopItem.Karambit: return KarambitShopModel;
            case ShopItem.Hatchet: return HatchetShopModel;
            case ShopItem.Katana: return KatanaShopModel;
            case ShopItem.Grenade: return GrenadeShopModel;
            default: return BazookaShopModel;
        }
    }

    public void HideCategoryWeapoons()
    {
        CategoryButtons.SetActive(false);
    }

    public void OpenShopButton()
    {
        ShopPanel.SetActive(true);
        CategoryButtons.SetActive(true);
        ShopInterface.SelectedCategory = ShopCategory.PLAYER;
        Options.Instance.OptionsButton.SetActive(false);
        PLobby.Instance.ServersOrStorePanel.SetActive(false);
        PLobby.Instance.BackButton.SetActive(true);
    }

    public void CloseShop()
    {
        CloseWeapoonsInterface();
        ShopPanel.SetActive(false);
    }

    public void ShowPrevNextButtons()
    {
        if (!NextButton.activeSelf)
        {
            NextButton.SetActive(true);
        }
        if (!PrevButton.activeSelf)
        {
            PrevButton.SetActive(true);
        }
    }
    public void HidePrevNextButtons()
    {
        if (NextButton.activeSelf)
        {
            NextButton.SetActive(false);
        }
        if (PrevButton.activeSelf)
        {
            PrevButton.SetActive(false);
        }
    }

    public void CloseAllOpenShopWeapoons()
    {
        if (AK47ShopModel.activeSelf)
        {
            AK47ShopModel.SetActive(false);
        }
        if (AKSUShopModel.activeSelf)
        {
            AKSUShopModel.SetActive(false);
        }
        if (M14ShopModel.activeSelf)
        {
            M14ShopModel.SetActive(false);
        }
        if (MP5ShopModel.activeSelf)
        {
            MP5ShopModel.SetActive(false);
        }
        if (UZIShopModel.activeSelf)
        {
            UZIShopModel.SetActive(false);
        }
        if (AK47ModShopModel.activeSelf)
        {
            AK47ModShopModel.SetActive(false);
        }
        if (M14ModShopModel.activeSelf)
        {
            M14ModShopModel.SetActive(false);
        }
        if (MP5ModShopModel.activeSelf)
        {
            MP5ModShopModel.SetActive(false);
        }
        if (UZIModShopModel.activeSelf)
        {
            UZIModShopModel.SetActive(false);
        }
        if (SniperShopModel.activeSelf)
        {
            SniperShopModel.SetActive(false);
        }
        if (SWDShopModel.activeSelf)
        {
            SWDShopModel.SetActive(false);
        }
        if (ShotgunShopModel.activeSelf)
        {
            ShotgunShopModel.SetActive(false);
        }
        if (ShotgunBlokyShopModel.activeSelf)
        {
            ShotgunBlokyShopModel.SetActive(false);
        }
        if (GrenadeShopModel.activeSelf)
        {
            GrenadeShopModel.SetActive(false);
        }
        if (BazookaShopModel.activeSelf)
        {
            BazookaShopModel.SetActive(false);
        }
        if (BerettaShopModel.activeSelf)
        {
            BerettaShopModel.SetActive(false);
        }
        if (GlokShopModel.activeSelf)
        {
            GlokShopModel.SetActive(false);
        }
        if (DesertEagleShopModel.activeSelf)
        {
            DesertEagleShopModel.SetActive(false);
        }
        if (KnifeShopModel.activeSelf)
        {
            KnifeShopModel.SetActive(false);
        }
        if (KarambitShopModel.activeSelf)
        {
            KarambitShopModel.SetActive(false);
        }
        if (HatchetShopModel.activeSelf)
        {
            HatchetShopModel.SetActive(false);
        }
        if (KatanaShopModel.activeSelf)
        {
            KatanaShopModel.SetActive(false);
        }
        CloseSkinWindow();
    }

    public void CloseWeapoonsInterface()
    {
        CloseAllOpenShopWeapoons();
        HidePrevNextButtons();
        if (ShopByPanel.activeSelf)
        {
            ShopByPanel.SetActive(false);
        }
        if (ShopUpgradePanel.activeSelf)
        {
            ShopUpgradePanel.SetActive(false);
        }
    }

    public void BackShopButton()
    {
        if (ShopPanel.activeSelf)
        {
            CloseShop();
            if (Options.Instance.OptionsButton)
            {
                Options.Instance.OptionsButton.SetActive(true);
            }
            PLobby.Instance.ServersOrStorePanel.SetActive(true);
            PLobby.Instance.BackButton.SetActive(false);
        }
        if ((ShopInterface.SelectedCategory == ShopCategory.Primary) || (ShopInterface.SelectedCategory == ShopCategory.Secondary) || (ShopInterface.SelectedCategory == ShopCategory.Meele) || (ShopInterface.SelectedCategory == ShopCategory.Explosion) || (ShopInterface.SelectedCategory == ShopCategory.Skin))
        {
            CloseAllOpenShopWeapoons();
            OpenShopButton();
            if (NextButton.activeSelf)
            {
                NextButton.SetActive(false);
            }
            if (PrevButton.activeSelf)
            {
                PrevButton.SetActive(false);
            }
        }
    }

    //показ и скрытие окна "получить монеты"
    public void ShowGetMoreCoinsWindow()
    {
        if(ShopInterface.SelectedCategory == ShopCategory.Primary)
        {
            if (MainPanel.Instance.StatisticPanel.transform.localScale.x == 0)
            if (Options.Instance.gameObject.transform.localScale.x == 0)
            {
                GetMoreCoinsWindow.transform.localScale = new Vector3(1, 1, 1);
                if (PLobby.Instance)
                {
                    PLobby.Instance.ServersOrStorePanel.SetActive(false);
                }
            }
        
                }
    }

    public void HideGetMoreCoinsWindow()
    {
        GetMoreCoinsWindow.transform.localScale = new Vector3(0, 0, 0);
        if (PLobby.Instance)
        {
            PLobby.Instance.ServersOrStorePanel.SetActive(true);
        }
    }

    public void WatchRewardVideo()
    {
        if (TimerRewardVideo <= 0)
            StartCoroutine(Advertiser.Instance.ShowAdsAwait());
    }

    public void RewardVideoSetInactive()
    {
        RewardedVideoInactive.gameObject.SetActive(true);
        RewardedVideoActive.SetActive(false);
        TimerRewardVideo = 30;
        InternalTimerRewardVideo = Time.time + 1.0f;

        if (GameInfo.Lang == "RU")
        {
            RewardedVideoInactive.text = MenuLang.VideoAvailableInRU + TimerRewardVideo.ToString("00") + "...";
        }
        else if (GameInfo.Lang == "UA")
        {
            RewardedVideoInactive.text = MenuLang.VideoAvailableInUA + TimerRewardVideo.ToString("00") + "...";
        }
        else
            RewardedVideoInactive.text = "VIDEO AVAILABLE IN " + TimerRewardVideo.ToString("00") + "...";

        RewardedVideoAvalTimer.text = "0:" + TimerRewardVideo.ToString("00");
        RewardedVideoAvalTimer2.text = "0:" + TimerRewardVideo.ToString("00");
        RewarderVideoAvalCoin.GetComponent<Button>().interactable = false;
        RewarderVideoAvalCoin.GetComponent<Animator>().SetBool("Animate", false);

        RewarderVideoAvalButton.SetActive(false);
        RewarderVideoAvalButton2.SetActive(false);
        CancelInvoke("BlinkTakeGold");
        RewardedVideoAvalTimer.transform.localScale = new Vector3(1, 1, 1);
        RewardedVideoAvalTimer2.transform.localScale = new Vector3(1, 1, 1);
    }

    public void RewardVideoSetActive()
    {

        RewardedVideoInactive.gameObject.SetActive(false);
        RewardedVideoActive.SetActive(true);

        RewarderVideoAvalCoin.GetComponent<Button>().interactable = true;
        RewarderVideoAvalCoin.GetComponent<Animator>().SetBool("Animate", true);

        RewarderVideoAvalButton.SetActive(true);
        RewarderVideoAvalButton2.SetActive(true);

        InvokeRepeating("BlinkTakeGold", 1.0f, 1.0f);

        if (GameInfo.Lang == "RU")
        {
            RewardedVideoAvalTimer.text = MenuLang.TakeGoldCoinRU;
            RewardedVideoAvalTimer2.text = MenuLang.TakeGoldCoinRU;
        }
        else if (GameInfo.Lang == "UA")
        {
            RewardedVideoAvalTimer.text = MenuLang.TakeGoldCoinUA;
            RewardedVideoAvalTimer2.text = MenuLang.TakeGoldCoinUA;
        }
        else
        {
            RewardedVideoAvalTimer.text = "Take!";
            RewardedVideoAvalTimer2.text = "Take!";
        }
    }
    public void BlinkTakeGold()
    {
        if (RewardedVideoAvalTimer.transform.localScale.x > 0)
        {
            RewardedVideoAvalTimer.transform.localScale = new Vector3(0, 0, 0);
            RewardedVideoAvalTimer2.transform.localScale = new Vector3(0, 0, 0);
        }
        else
        {
            RewardedVideoAvalTimer.transform.localScale = new Vector3(1, 1, 1);
            RewardedVideoAvalTimer2.transform.localScale = new Vector3(1, 1, 1);
        }
    }

    public void RemoveGoldRevenue()
    {
        Invoke("RemoveGoldRevenueItself", 1.6f);
    }
    public void RemoveGoldRevenueItself()
    {
        GoldRevenueGO.SetActive(false);
    }

    void Update()
    {
        if (Time.time >= InternalTimerRewardVideo && TimerRewardVideo > 0)
        {

            InternalTimerRewardVideo = Time.time + 1.0f;
            TimerRewardVideo--;
            if (GameInfo.Lang == "RU")
            {
                RewardedVideoInactive.text = MenuLang.VideoAvailableInRU + TimerRewardVideo.ToString("00") + "...";
            }
            else if (GameInfo.Lang == "UA")
            {
                RewardedVideoInactive.text = MenuLang.VideoAvailableInUA + TimerRewardVideo.ToString("00") + "...";
            }
            else
                RewardedVideoInactive.text = "VIDEO AVAILABLE IN " + TimerRewardVideo.ToString("00") + "...";

            RewardedVideoAvalTimer.text = "0:" + TimerRewardVideo.ToString("00");
            RewardedVideoAvalTimer2.text = "0:" + TimerRewardVideo.ToString("00");
            RewarderVideoAvalButton.SetActive(false);
            RewarderVideoAvalButton2.SetActive(false);
            RewardedVideoAvalTimer.transform.localScale = new Vector3(1, 1, 1);
            RewardedVideoAvalTimer2.transform.localScale = new Vector3(1, 1, 1);
            RewarderVideoAvalCoin.GetComponent<Button>().interactable = false;
            RewarderVideoAvalCoin.GetComponent<Animator>().SetBool("Animate", false);
            if (TimerRewardVideo <= 0)
                RewardVideoSetActive();
        }

        if (Input.GetMouseButtonDown(0))
        {
            firstPressPos = Input.mousePosition;
        }

        if (Input.GetMouseButtonUp(0))
        {
            Vector2 secondPressPos = Input.mousePosition;

            Vector3 currentSwipe = new Vector3(secondPressPos.x - firstPressPos.x, secondPressPos.y - firstPressPos.y, 10);
            currentSwipe.Normalize();

            if (currentSwipe.x < -0.99 && currentSwipe.y > -0.5f && currentSwipe.y < 0.5f && ShopInterface.SelectedCategory == ShopCategory.Skin)
            {
                PrevSkin();
            }

            if (currentSwipe.x > 0.99 && currentSwipe.y > -0.5f && currentSwipe.y < 0.5f && ShopInterface.SelectedCategory == ShopCategory.Skin)
            {
                NextSkin();
            }
        }
    }

    public void CloseSkinWindow()
    {
        PlayerSkinPanel.SetActive(false);
        PlayerTerror.SetActive(false);
        PlayerContra.SetActive(false);
        ApplyGameSkin();
    }


    public void OpenSkinWindow()
    {
        PlayerSkinPanel.SetActive(true);
        PlayerTerror.SetActive(true);
        PlayerContra.SetActive(true);

        ShopInterface.SelectedCategory = ShopCategory.Skin;
        TempSkin = GameInfo.MySkin;
        ApplyMenuSkin(TempSkin);
        HideCategoryWeapoons();

    }

    public void NextSkin()
    {
        if (TempSkin == PlayerSkin.Soldier)
            TempSkin = PlayerSkin.Ranger;
        else
        if (TempSkin == PlayerSkin.Ranger)
            TempSkin = PlayerSkin.SoldierGirl;
        else
        if (TempSkin == PlayerSkin.SoldierGirl)
            TempSkin = PlayerSkin.Sniper;
        else
        if (TempSkin == PlayerSkin.Sniper)
            TempSkin = PlayerSkin.Specnaz;
        else
        if (TempSkin == PlayerSkin.Specnaz)
            TempSkin = PlayerSkin.Pool;
        else
        if (TempSkin == PlayerSkin.Pool)
            TempSkin = PlayerSkin.Mortal;
        else
        if (TempSkin == PlayerSkin.Mortal)
            TempSkin = PlayerSkin.Anime;
        else
        if (TempSkin == PlayerSkin.Anime)
            TempSkin = PlayerSkin.Soldier;
        else
            TempSkin = PlayerSkin.Soldier;
        ApplyMenuSkin(TempSkin);
        CheckAvalSkins();
    }
}
