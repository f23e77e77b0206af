/*
 * Drives the lobby's skin page, where the player previews a skin and then selects it, buys it or
 * sees it already chosen. TempSkin is the preview and GameInfo.MySkin is the skin in use; the
 * Selected and Byed flags of the LobbyInventory items record the player's choice and purchases.
 * PrevSkin changes the preview and redraws the buttons through CheckAvalSkins. SelectSkin and
 * BySkinItself change the flags and MySkin, then save through LogIn. A purchase goes BySkin, then
 * PShop.BySkinInLobby, which takes the gold and calls back into BySkinItself.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class LobbyShop : MonoBehaviour {

    /// <summary>
    /// Static shop state. SelectedCategory starts at the first ShopCategory value, PLAYER, so the
    /// shop opens with no category.
    /// </summary>
    public static class ShopInterface {
        public static ShopCategory SelectedCategory;
        public static ShopItem SelectedItem = ShopItem.None;
    }

    /// <summary>
    /// Walks the skins in reverse enum order and wraps around: Soldier, Anime, Mortal, Pool,
    /// Specnaz, Sniper, SoldierGirl, Ranger, then Soldier again. Any other value falls to Soldier.
    /// </summary>
    public void PrevSkin() {
        if (TempSkin == PlayerSkin.Ranger)
            TempSkin = PlayerSkin.Soldier;
        else if (TempSkin == PlayerSkin.SoldierGirl)
            TempSkin = PlayerSkin.Ranger;
        else if (TempSkin == PlayerSkin.Sniper)
            TempSkin = PlayerSkin.SoldierGirl;
        else if (TempSkin == PlayerSkin.Specnaz)
            TempSkin = PlayerSkin.Sniper;
        else if (TempSkin == PlayerSkin.Pool)
            TempSkin = PlayerSkin.Specnaz;
        else if (TempSkin == PlayerSkin.Mortal)
            TempSkin = PlayerSkin.Pool;
        else if (TempSkin == PlayerSkin.Anime)
            TempSkin = PlayerSkin.Mortal;
        else if (TempSkin == PlayerSkin.Soldier)
            TempSkin = PlayerSkin.Anime;
        else
            TempSkin = PlayerSkin.Soldier;
        // The model is redrawn before the buttons, and CheckAvalSkins reads TempSkin, so the
        // assignment above has to come first.
        ApplyMenuSkin(TempSkin);
        CheckAvalSkins();
    }

    /// <summary>
    /// Shows a skin on the three lobby models without saving anything. MainMenuSkin and SkinContra
    /// both take the "Contra" material and SkinTerror takes the "Terror" one. Assigning
    /// sharedMaterial puts the material on the renderer without making a per-renderer copy.
    /// </summary>
    public void ApplyMenuSkin(PlayerSkin Skin) {
        MainMenuSkin.sharedMaterial = GameInfo.Instance.GetPlayerSkinMaterial("Contra", Skin);
        SkinContra.sharedMaterial = GameInfo.Instance.GetPlayerSkinMaterial("Contra", Skin);
        SkinTerror.sharedMaterial = GameInfo.Instance.GetPlayerSkinMaterial("Terror", Skin);
        PlayerSkinName.text = Skin.ToString();
    }

    /// <summary>
    /// Turns the Selected flags into GameInfo.MySkin by checking them in a fixed order, so the
    /// first flag that is set wins. If no flag is set, MySkin keeps its old value and only the menu
    /// model is refreshed.
    /// </summary>
    public void ApplyGameSkin() {
        if (LobbyInventory.Standart.Selected)
            GameInfo.MySkin = PlayerSkin.Soldier;
        else if (LobbyInventory.Avanger.Selected)
            GameInfo.MySkin = PlayerSkin.Sniper;
        else if (LobbyInventory.Pool.Selected)
            GameInfo.MySkin = PlayerSkin.Pool;
        else if (LobbyInventory.RiotCop.Selected)
            GameInfo.MySkin = PlayerSkin.Ranger;
        else if (LobbyInventory.Biker.Selected)
            GameInfo.MySkin = PlayerSkin.Specnaz;
        else if (LobbyInventory.StandartGirl.Selected)
            GameInfo.MySkin = PlayerSkin.SoldierGirl;
        else if (LobbyInventory.Mortal.Selected)
            GameInfo.MySkin = PlayerSkin.Mortal;
        else if (LobbyInventory.Anime.Selected)
            GameInfo.MySkin = PlayerSkin.Anime;
        MainMenuSkin.sharedMaterial = GameInfo.Instance.GetPlayerSkinMaterial("Contra", GameInfo.MySkin);
    }

    /// <summary>
    /// Does the reverse of ApplyGameSkin: it sets the Selected flag that matches GameInfo.MySkin
    /// and clears Standart. It does not clear the other flags. LogIn.Start calls it after loading
    /// the save file.
    /// </summary>
    public void LoadGameSkin() {
        // Soldier only sets Standart, since every other branch clears that one flag.
        if (GameInfo.MySkin == PlayerSkin.Soldier) {
            LobbyInventory.Standart.Selected = true;
        } else if (GameInfo.MySkin == PlayerSkin.Sniper) {
            LobbyInventory.Avanger.Selected = true;
            LobbyInventory.Standart.Selected = false;
        } else if (GameInfo.MySkin == PlayerSkin.Pool) {
            LobbyInventory.Pool.Selected = true;
            LobbyInventory.Standart.Selected = false;
        } else if (GameInfo.MySkin == PlayerSkin.Ranger) {
            LobbyInventory.RiotCop.Selected = true;
            LobbyInventory.Standart.Selected = false;
        } else if (GameInfo.MySkin == PlayerSkin.Specnaz) {
            LobbyInventory.Biker.Selected = true;
            LobbyInventory.Standart.Selected = false;
        } else if (GameInfo.MySkin == PlayerSkin.SoldierGirl) {
            LobbyInventory.StandartGirl.Selected = true;
            LobbyInventory.Standart.Selected = false;
        } else if (GameInfo.MySkin == PlayerSkin.Mortal) {
            LobbyInventory.Mortal.Selected = true;
            LobbyInventory.Standart.Selected = false;
        } else if (GameInfo.MySkin == PlayerSkin.Anime) {
            LobbyInventory.Anime.Selected = true;
            LobbyInventory.Standart.Selected = false;
        }
        MainMenuSkin.sharedMaterial = GameInfo.Instance.GetPlayerSkinMaterial("Contra", GameInfo.MySkin);
    }

    /// <summary>
    /// Sets which one of the three skin buttons shows for the preview. Unselect shows when the skin
    /// is selected, Select when it is bought, and Buy with the price otherwise. If TempSkin matches
    /// no branch, the buttons stay as they were.
    /// </summary>
    public void CheckAvalSkins() {
        // Soldier never reaches the buy branch because its Byed flag is not read here. When
        // Standart is not selected, the Select button shows.
        if (TempSkin == PlayerSkin.Soldier) {
            if (LobbyInventory.Standart.Selected) {
                BySkinButton.SetActive(false);
                UnSelectSkinButton.SetActive(true);
                SelectSkinButton.SetActive(false);
            } else {
                BySkinButton.SetActive(false);
                UnSelectSkinButton.SetActive(false);
                SelectSkinButton.SetActive(true);
            }
        } else if (TempSkin == PlayerSkin.SoldierGirl) {
            if (LobbyInventory.StandartGirl.Selected) {
                BySkinButton.SetActive(false);
                UnSelectSkinButton.SetActive(true);
                SelectSkinButton.SetActive(false);
            } else if (LobbyInventory.StandartGirl.Byed) {
                BySkinButton.SetActive(false);
                UnSelectSkinButton.SetActive(false);
                SelectSkinButton.SetActive(true);
            } else {
                BySkinButton.SetActive(true);
                UnSelectSkinButton.SetActive(false);
                SelectSkinButton.SetActive(false);
                // The price is written into the Text child of the buy button.
                BySkinButton.GetComponentInChildren<Text>().text = LobbyInventory.StandartGirl.Price.ToString();
                // The button can only be pressed when gold covers the price. For example, a price
                // of 500 with 499 coins disables it, and 500 coins enables it, matching the >=
                // check in PShop.BySkinInLobby.
                if (LobbyInventory.StandartGirl.Price > LobbyInventory.GoldCoins)
                    BySkinButton.GetComponent<Button>().interactable = false;
                else
                    BySkinButton.GetComponent<Button>().interactable = true;
            }
        } else if (TempSkin == PlayerSkin.Ranger) {
            if (LobbyInventory.RiotCop.Selected) {
                BySkinButton.SetActive(false);
                UnSelectSkinButton.SetActive(true);
                SelectSkinButton.SetActive(false);
            } else if (LobbyInventory.RiotCop.Byed) {
                BySkinButton.SetActive(false);
                UnSelectSkinButton.SetActive(false);
                SelectSkinButton.SetActive(true);
            } else {
                BySkinButton.SetActive(true);
                UnSelectSkinButton.SetActive(false);
                SelectSkinButton.SetActive(false);
                BySkinButton.GetComponentInChildren<Text>().text = LobbyInventory.RiotCop.Price.ToString();
                if (LobbyInventory.RiotCop.Price > LobbyInventory.GoldCoins)
                    BySkinButton.GetComponent<Button>().interactable = false;
                else
                    BySkinButton.GetComponent<Button>().interactable = true;
            }
        } else if (TempSkin == PlayerSkin.Sniper) {
            if (LobbyInventory.Avanger.Selected) {
                BySkinButton.SetActive(false);
                UnSelectSkinButton.SetActive(true);
                SelectSkinButton.SetActive(false);
            } else if (LobbyInventory.Avanger.Byed) {
                BySkinButton.SetActive(false);
                UnSelectSkinButton.SetActive(false);
                SelectSkinButton.SetActive(true);
            } else {
                BySkinButton.SetActive(true);
                UnSelectSkinButton.SetActive(false);
                SelectSkinButton.SetActive(false);
                BySkinButton.GetComponentInChildren<Text>().text = LobbyInventory.Avanger.Price.ToString();
                if (LobbyInventory.Avanger.Price > LobbyInventory.GoldCoins)
                    BySkinButton.GetComponent<Button>().interactable = false;
                else
                    BySkinButton.GetComponent<Button>().interactable = true;
            }
        } else if (TempSkin == PlayerSkin.Specnaz) {
            if (LobbyInventory.Biker.Selected) {
                BySkinButton.SetActive(false);
                UnSelectSkinButton.SetActive(true);
                SelectSkinButton.SetActive(false);
            } else if (LobbyInventory.Biker.Byed) {
                BySkinButton.SetActive(false);
                UnSelectSkinButton.SetActive(false);
                SelectSkinButton.SetActive(true);
            } else {
                BySkinButton.SetActive(true);
                UnSelectSkinButton.SetActive(false);
                SelectSkinButton.SetActive(false);
                BySkinButton.GetComponentInChildren<Text>().text = LobbyInventory.Biker.Price.ToString();
                if (LobbyInventory.Biker.Price > LobbyInventory.GoldCoins)
                    BySkinButton.GetComponent<Button>().interactable = false;
                else
                    BySkinButton.GetComponent<Button>().interactable = true;
            }
        } else if (TempSkin == PlayerSkin.Pool) {
            if (LobbyInventory.Pool.Selected) {
                BySkinButton.SetActive(false);
                UnSelectSkinButton.SetActive(true);
                SelectSkinButton.SetActive(false);
            } else if (LobbyInventory.Pool.Byed) {
                BySkinButton.SetActive(false);
                UnSelectSkinButton.SetActive(false);
                SelectSkinButton.SetActive(true);
            } else {
                BySkinButton.SetActive(true);
                UnSelectSkinButton.SetActive(false);
                SelectSkinButton.SetActive(false);
                BySkinButton.GetComponentInChildren<Text>().text = LobbyInventory.Pool.Price.ToString();
                if (LobbyInventory.Pool.Price > LobbyInventory.GoldCoins)
                    BySkinButton.GetComponent<Button>().interactable = false;
                else
                    BySkinButton.GetComponent<Button>().interactable = true;
            }
        } else if (TempSkin == PlayerSkin.Mortal) {
            if (LobbyInventory.Mortal.Selected) {
                BySkinButton.SetActive(false);
                UnSelectSkinButton.SetActive(true);
                SelectSkinButton.SetActive(false);
            } else if (LobbyInventory.Mortal.Byed) {
                BySkinButton.SetActive(false);
                UnSelectSkinButton.SetActive(false);
                SelectSkinButton.SetActive(true);
            } else {
                BySkinButton.SetActive(true);
                UnSelectSkinButton.SetActive(false);
                SelectSkinButton.SetActive(false);
                BySkinButton.GetComponentInChildren<Text>().text = LobbyInventory.Mortal.Price.ToString();
                if (LobbyInventory.Mortal.Price > LobbyInventory.GoldCoins)
                    BySkinButton.GetComponent<Button>().interactable = false;
                else
                    BySkinButton.GetComponent<Button>().interactable = true;
            }
        } else if (TempSkin == PlayerSkin.Anime) {
            if (LobbyInventory.Anime.Selected) {
                BySkinButton.SetActive(false);
                UnSelectSkinButton.SetActive(true);
                SelectSkinButton.SetActive(false);
            } else if (LobbyInventory.Anime.Byed) {
                BySkinButton.SetActive(false);
                UnSelectSkinButton.SetActive(false);
                SelectSkinButton.SetActive(true);
            } else {
                BySkinButton.SetActive(true);
                UnSelectSkinButton.SetActive(false);
                SelectSkinButton.SetActive(false);
                BySkinButton.GetComponentInChildren<Text>().text = LobbyInventory.Anime.Price.ToString();
                if (LobbyInventory.Anime.Price > LobbyInventory.GoldCoins)
                    BySkinButton.GetComponent<Button>().interactable = false;
                else
                    BySkinButton.GetComponent<Button>().interactable = true;
            }
        }
    }

    /// <summary>
    /// Makes the preview the skin in use and saves the choice.
    /// </summary>
    public void SelectSkin() {
        // Clears every flag first, so exactly one skin stays selected. If TempSkin matches no
        // branch below, none is left selected.
        UnselectAllSkins();
        if (TempSkin == PlayerSkin.Sniper)
            LobbyInventory.Avanger.Selected = true;
        else if (TempSkin == PlayerSkin.Specnaz)
            LobbyInventory.Biker.Selected = true;
        else if (TempSkin == PlayerSkin.Pool)
            LobbyInventory.Pool.Selected = true;
        else if (TempSkin == PlayerSkin.Ranger)
            LobbyInventory.RiotCop.Selected = true;
        else if (TempSkin == PlayerSkin.SoldierGirl)
            LobbyInventory.StandartGirl.Selected = true;
        else if (TempSkin == PlayerSkin.Mortal)
            LobbyInventory.Mortal.Selected = true;
        else if (TempSkin == PlayerSkin.Anime)
            LobbyInventory.Anime.Selected = true;
        else if (TempSkin == PlayerSkin.Soldier)
            LobbyInventory.Standart.Selected = true;
        // MySkin is set straight from TempSkin rather than through ApplyGameSkin, so the menu
        // model is not redrawn here.
        GameInfo.MySkin = TempSkin;
        CheckAvalSkins();
        // SetSkinUserData saves to disk before its first yield. StartCoroutine runs it up to that
        // yield at once, so the file is written during this call.
        StartCoroutine(LogIn.Instance.SetSkinUserData());
    }

    /// <summary>
    /// Starts a purchase of the previewed skin. PShop.BySkinInLobby decides whether gold allows it.
    /// </summary>
    public void BySkin() {
        // Disabled first so the same purchase cannot be sent twice. On success, BySkinItself calls
        // CheckAvalSkins, which hides this button. On failure only the error window opens, and the
        // button stays disabled until CheckAvalSkins runs again.
        BySkinButton.GetComponent<Button>().interactable = false;

        // Soldier has no branch, so previewing it and calling BySkin only disables the button.
        if (TempSkin == PlayerSkin.Sniper)
            PShop.Instance.BySkinInLobby(LobbyInventory.Avanger.Price, PlayerSkin.Sniper);
        else if (TempSkin == PlayerSkin.Specnaz)
            PShop.Instance.BySkinInLobby(LobbyInventory.Biker.Price, PlayerSkin.Specnaz);
        else if (TempSkin == PlayerSkin.Pool)
            PShop.Instance.BySkinInLobby(LobbyInventory.Pool.Price, PlayerSkin.Pool);
        else if (TempSkin == PlayerSkin.Ranger)
            PShop.Instance.BySkinInLobby(LobbyInventory.RiotCop.Price, PlayerSkin.Ranger);
        else if (TempSkin == PlayerSkin.SoldierGirl)
            PShop.Instance.BySkinInLobby(LobbyInventory.StandartGirl.Price, PlayerSkin.SoldierGirl);
        else if (TempSkin == PlayerSkin.Mortal)
            PShop.Instance.BySkinInLobby(LobbyInventory.Mortal.Price, PlayerSkin.Mortal);
        else if (TempSkin == PlayerSkin.Anime)
            PShop.Instance.BySkinInLobby(LobbyInventory.Anime.Price, PlayerSkin.Anime);
    }

    /// <summary>
    /// Called by PShop.BySkinInLobby after the gold has been taken. It marks the skin as bought and
    /// selected, makes it the skin in use and saves.
    /// </summary>
    public void BySkinItself(PlayerSkin Skin) {
        // This clear also covers Soldier, which has no branch below, so for Soldier every flag
        // ends false while MySkin becomes Soldier.
        UnselectAllSkins();
        if (Skin == PlayerSkin.Sniper) {
            LobbyInventory.Avanger.Byed = true;
            LobbyInventory.Avanger.Selected = true;
        } else if (Skin == PlayerSkin.Specnaz) {
            LobbyInventory.Biker.Byed = true;
            LobbyInventory.Biker.Selected = true;
        } else if (Skin == PlayerSkin.Pool) {
            LobbyInventory.Pool.Byed = true;
            LobbyInventory.Pool.Selected = true;
        } else if (Skin == PlayerSkin.Ranger) {
            LobbyInventory.RiotCop.Byed = true;
            LobbyInventory.RiotCop.Selected = true;
        } else if (Skin == PlayerSkin.SoldierGirl) {
            LobbyInventory.StandartGirl.Byed = true;
            LobbyInventory.StandartGirl.Selected = true;
        } else if (Skin == PlayerSkin.Mortal) {
            LobbyInventory.Mortal.Byed = true;
            LobbyInventory.Mortal.Selected = true;
        } else if (Skin == PlayerSkin.Anime) {
            LobbyInventory.Anime.Byed = true;
            LobbyInventory.Anime.Selected = true;
        }
        // The menu model is not redrawn here; the preview already shows this skin because BySkin
        // bought TempSkin.
        GameInfo.MySkin = Skin;
        // Keeps the preview equal to the bought skin, so CheckAvalSkins below shows Unselect for
        // it.
        TempSkin = Skin;
        // The save below also writes the reduced GoldCoins, since SaveToDisk stores every field in
        // one file.
        CheckAvalSkins();
        StartCoroutine(LogIn.Instance.SetSkinUserData());
    }

    /// <summary>
    /// Clears the Selected flag of all eight skin items and leaves Byed untouched.
    /// </summary>
    public void UnselectAllSkins() {
        LobbyInventory.Avanger.Selected = false;
        LobbyInventory.Biker.Selected = false;
        LobbyInventory.Pool.Selected = false;
        LobbyInventory.RiotCop.Selected = false;
        LobbyInventory.Standart.Selected = false;
        LobbyInventory.StandartGirl.Selected = false;
        LobbyInventory.Mortal.Selected = false;
        LobbyInventory.Anime.Selected = false;
    }
}
