/*
 * Drives the lobby scene through TestScene commands and checks the shop, skins, rewarded video,
 * options, region, store and ads, along with what survives a reload. Lobby resets the static shop
 * items, gold, skin, reward count and options before loading, so each test starts as a new player
 * whatever ran before it. Restart loads the lobby again with true as the second argument. Tests
 * that clear or change the statics just before Restart show that the reloaded values come from
 * saved data rather than from memory. Obj, Shown and Printed read the live objects and the
 * accumulated console output.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class LobbyTests
{
    /// <summary>The lobby with a fresh data folder and the shop's statics as a new player has them.</summary>
    static string Lobby()
    {
        // Forget runs before Load so the scene sees the cleared statics; the options are set here
        // because Forget leaves them alone.
        Forget();
        GameInfo.Region = "AUTO";
        Options.MouseSensevity = 7f;
        Options.SoundOn = true;
        Options.ShadowsOn = Options.CloudsOn = false;
        Options.SelectedTexture = 0;
        // The shop's selected category is a static too, so it is put back to PLAYER or a category
        // from an earlier test would carry over.
        LobbyShop.ShopInterface.SelectedCategory = ShopCategory.PLAYER;
        return TestScene.Load("Lobby").ToString();
    }

    /// <summary>Clears the shop's statics, as a new process would have them.</summary>
    static void Forget()
    {
        // Only fields holding a LobbyItem are touched; the pattern match skips the others. Every
        // item loses both Selected and Byed, then Standart alone is made owned and selected, as
        // the default a new player starts with.
        foreach (var f in typeof(LobbyInventory).GetFields())
            if (f.GetValue(null) is LobbyItem item) item.Selected = item.Byed = false;
        LobbyInventory.Standart.Selected = LobbyInventory.Standart.Byed = true;
        LobbyInventory.GoldCoins = 0;
        GameInfo.MySkin = PlayerSkin.Soldier;
        GameInfo.WatchedRewards = 0;
    }

    static string Restart()
    {
        // Tests call this right after changing statics, so the values asserted after it are the
        // ones the lobby restores on load.
        return TestScene.Load("Lobby", true).ToString();
    }

    static GameObject Obj(string name)
    {
        // First throws if no live object has the name, so a misspelt name fails the test instead
        // of yielding null.
        return GameObject.Live.First(g => g.name == name);
    }

    static bool Shown(string name)
    {
        // activeInHierarchy is false when any parent is inactive, so a child of a hidden panel
        // counts as not shown.
        return Obj(name).activeInHierarchy;
    }

    static string Printed()
    {
        // Output keeps growing across commands, so Contains checks match anything printed earlier
        // in the test, not just the last command.
        return TestScene.Output.ToString();
    }

    [Fact]
    public void WeaponShopSelectsTheItemOnShowAndKeepsItAfterRestart()
    {
        Lobby();
        TestScene.Do("Shop OpenShopButton", "Shop ShowPrimaryWeapoons");
        Assert.True(Shown("MP5ShopModel"));
        Assert.False(Shown("CategoryButtons"));
        TestScene.Do("Shop NextItemShop");
        Assert.True(Shown("AK47ShopModel"));
        Assert.False(Shown("MP5ShopModel"));
        TestScene.Do("Shop SelectItem");
        Assert.True(Shown("UnSelectButton"));
        Assert.False(Shown("SelectButton"));

        // Clearing the flag in memory before the reload proves that the selection comes back from
        // saved data.
        LobbyInventory.AK47Shop.Selected = false;
        Restart();
        Assert.True(LobbyInventory.AK47Shop.Selected);

        TestScene.Do("Shop OpenShopButton", "Shop ShowPrimaryWeapoons", "Shop PrevItemShop");
        Assert.True(Shown("SWDShopModel"));
        // Each BackShopButton goes up one level: first to the category buttons, then out of the
        // shop to ServersOrStorePanel.
        TestScene.Do("Shop BackShopButton");
        Assert.True(Shown("CategoryButtons"));
        Assert.False(Shown("SWDShopModel"));
        TestScene.Do("Shop BackShopButton");
        Assert.False(Shown("ShopPanel"));
        Assert.True(Shown("ServersOrStorePanel"));
    }

    [Fact]
    public void SelectingAWeaponUnselectsOnlyTheRestOfItsCategory()
    {
        Lobby();
        // Glok is selected among the secondaries, then the first primary (MP5), then the view
        // moves on to AK47, which still offers Select. Selecting AK47 clears MP5 but leaves Glok,
        // so the clearing stays within one category.
        TestScene.Do("Shop OpenShopButton", "Shop ShowSecondary", "Shop SelectItem",
            "Shop ShowPrimaryWeapoons", "Shop SelectItem", "Shop NextItemShop");
        Assert.True(Shown("SelectButton"));
        TestScene.Do("Shop SelectItem");
        Assert.True(LobbyInventory.AK47Shop.Selected);
        Assert.False(LobbyInventory.MP5Shop.Selected);
        Assert.True(LobbyInventory.GlokShop.Selected);

        TestScene.Do("Shop UnSelectItem");
        Assert.False(LobbyInventory.AK47Shop.Selected);
        Assert.True(Shown("SelectButton"));
        // After the unselect and a reload, AK47 stays off and Glok stays on, so unselecting is
        // saved as well.
        Restart();
        Assert.False(LobbyInventory.AK47Shop.Selected);
        Assert.True(LobbyInventory.GlokShop.Selected);
    }

    [Fact]
    public void SkinIsBoughtWithGoldSelectedAndKeptAfterRestart()
    {
        Lobby();
        // 60 gold against the 50 price leaves 10 after the purchase, and the reload at the end
        // must read back that 10.
        LobbyInventory.GoldCoins = 60;
        TestScene.Do("Shop OpenShopButton", "Shop OpenSkinWindow", "Shop NextSkin");
        Assert.Contains("PlayerSkinName: Ranger", Printed());
        Assert.True(Shown("BySkinButton"));
        Assert.Equal("50", Obj("BySkinPrice").GetComponent<Text>().text);
        Assert.True(Obj("BySkinButton").GetComponent<Button>().interactable);

        TestScene.Do("Shop BySkin");
        Assert.Equal(10, LobbyInventory.GoldCoins);
        Assert.True(LobbyInventory.RiotCop.Byed && LobbyInventory.RiotCop.Selected);
        Assert.False(LobbyInventory.Standart.Selected);
        Assert.True(Shown("UnSelectSkinButton"));

        // Dragging from x 300 to 700 moves on from Ranger to SoldierGirl, whose buy button is not
        // interactable. The reverse drag and PrevSkin then return to the owned Soldier skin, which
        // shows Select rather than Buy.
        TestScene.Do("mouse down 300 300", "mouse up 700 300");
        Assert.Contains("PlayerSkinName: SoldierGirl", Printed());
        Assert.False(Obj("BySkinButton").GetComponent<Button>().interactable);
        TestScene.Do("mouse down 700 300", "mouse up 300 310", "Shop PrevSkin");
        Assert.True(Shown("SelectSkinButton"));
        TestScene.Do("Shop SelectSkin", "Shop CloseSkinWindow");
        Assert.Equal(PlayerSkin.Soldier, GameInfo.MySkin);
        Assert.Equal("Contra Soldier", Obj("MainMenuPlayer").GetComponent<SkinnedMeshRenderer>().sharedMaterial.name);

        // Forget wipes gold, ownership and selection in memory, so after the reload the 10 gold,
        // the owned RiotCop and the reselected Standart can only come from saved data.
        Forget();
        Restart();
        Assert.Equal(10, LobbyInventory.GoldCoins);
        Assert.True(LobbyInventory.RiotCop.Byed);
        Assert.True(LobbyInventory.Standart.Selected);
        Assert.False(LobbyInventory.RiotCop.Selected);
    }

    [Fact]
    public void SkinWithoutEnoughGoldIsNotBought()
    {
        Lobby();
        // 49 is one below the 50 price, so BySkin leaves gold, ownership and selection unchanged
        // and opens the error window.
        LobbyInventory.GoldCoins = 49;
        TestScene.Do("Shop OpenSkinWindow", "Shop NextSkin", "Shop BySkin");
        Assert.Equal(49, LobbyInventory.GoldCoins);
        Assert.False(LobbyInventory.RiotCop.Byed);
        Assert.True(LobbyInventory.Standart.Selected);
        Assert.True(Shown("ErrorWindow"));
        Assert.Equal("Not enough gold coins!", Obj("ErrorText").GetComponent<Text>().text);
    }

    [Fact]
    public void RewardedVideoPaysOneGoldThenWaits30Seconds()
    {
        Lobby();
        // One finished video pays 1 gold, shows the +1 popup, sends three analytics events and
        // starts a 30 second countdown.
        TestScene.Do("Shop WatchRewardVideo");
        Assert.Equal(1, LobbyInventory.GoldCoins);
        Assert.True(Shown("GoldRevenue"));
        Assert.Contains("GoldRevenueText: +1", Printed());
        Assert.Contains("Analytics event StartAD", Printed());
        Assert.Contains("Analytics event TotalWatchRewards: total=1", Printed());
        Assert.Contains("Analytics event OpenWatchRewardVideo: count=1", Printed());
        Assert.Contains("RewardedVideoInactive: VIDEO AVAILABLE IN 30...", Printed());
        Assert.False(Shown("RewardedVideoActive"));

        TestScene.Do("wait 1.6");
        Assert.False(Shown("GoldRevenue"));
        Assert.Equal("0:29", Obj("RewardedVideoAvalTimer").GetComponent<Text>().text);
        // A second watch during the countdown pays nothing. At 1.6 + 27 = 28.6 seconds the active
        // button is still hidden; three more seconds (31.6) pass the 30 second mark, and it
        // returns showing Take!.
        TestScene.Do("Shop WatchRewardVideo", "wait 27");
        Assert.Equal(1, LobbyInventory.GoldCoins);
        Assert.False(Shown("RewardedVideoActive"));
        TestScene.Do("wait 3");
        Assert.True(Shown("RewardedVideoActive"));
        Assert.Equal("Take!", Obj("RewardedVideoAvalTimer").GetComponent<Text>().text);
        var timer = Obj("RewardedVideoAvalTimer").transform;
        // The timer's scale differs one second later, so the Take! label is animated while the
        // reward is available.
        float scale = timer.localScale.x;
        TestScene.Do("wait 1");
        Assert.NotEqual(scale, timer.localScale.x);

        // Forget zeroes gold in memory, so the 1 read after the reload was saved when the reward
        // was paid.
        Forget();
        Restart();
        Assert.Equal(1, LobbyInventory.GoldCoins);
    }

    [Fact]
    public void FinishReportedAfterTheCloseOrWithoutAShowPaysNothing()
    {
        Lobby();
        var ads = TestScene.Find<Advertiser>("Advertiser");
        TestScene.Do("Advertiser ShowRewardedVideo");
        Assert.Equal(1, LobbyInventory.GoldCoins);
        Assert.False(ads.RewardForWideo);
        ads.onRewardedVideoFinished(5, "gold");
        Assert.Equal(1, LobbyInventory.GoldCoins);
        Assert.Equal(1, GameInfo.WatchedRewards);
    }

    [Theory]
    [InlineData("ru_RU.UTF-8", "ВИДЕО ДОСТУПНО ЧЕРЕЗ 30...", "Забрать!", "НАСТРОЙКИ")]
    [InlineData("uk_UA.UTF-8", "ВІДЕО ДОСТУПНЕ ЧЕРЕЗ 30...", "Забрати!", "НАЛАШТУВАННЯ")]
    public void LobbySpeaksTheSystemLanguage(string lang, string countdown, string take, string options)
    {
        // LANG belongs to the whole process, so it is put back in finally, even when an assert
        // fails, to keep later tests on the earlier value.
        string was = Environment.GetEnvironmentVariable("LANG");
        Environment.SetEnvironmentVariable("LANG", lang);
        try
        {
            Lobby();
            TestScene.Do("Shop WatchRewardVideo", "Options ShowOptionsWindow");
            Assert.Contains("RewardedVideoInactive: " + countdown, Printed());
            Assert.Contains("OptionsTitle: " + options, Printed());
            // 31 seconds passes the 30 second countdown, so the take label appears, in the chosen
            // language.
            TestScene.Do("wait 31");
            Assert.Contains("RewardedVideoAvalTimer: " + take, Printed());
        }
        finally
        {
            Environment.SetEnvironmentVariable("LANG", was);
        }
    }

    [Fact]
    public void GetMoreCoinsWindowOpensFromPrimaryWeaponsAndCloses()
    {
        Lobby();
        var window = Obj("GetMoreCoinsWindow").transform;
        // On the lobby's first screen the call leaves the window at scale 0; it reaches scale 1
        // only from the primary weapons list. Hiding sets it back to 0 and leaves the lobby on
        // ServersOrStorePanel.
        TestScene.Do("Shop ShowGetMoreCoinsWindow");
        Assert.Equal(0f, window.localScale.x);
        TestScene.Do("Shop OpenShopButton", "Shop ShowPrimaryWeapoons", "Shop ShowGetMoreCoinsWindow");
        Assert.Equal(1f, window.localScale.x);
        TestScene.Do("Shop HideGetMoreCoinsWindow");
        Assert.Equal(0f, window.localScale.x);
        Assert.True(Shown("ServersOrStorePanel"));
    }

    [Fact]
    public void OptionsAreChangedSavedAndBackAfterRestart()
    {
        Lobby();
        var options = Obj("Options").transform;
        // Inside the shop the options window stays at scale 0; it opens only after two Back
        // presses leave the shop.
        TestScene.Do("Shop OpenShopButton", "Shop ShowMeele", "Options ShowOptionsWindow");
        Assert.Equal(0f, options.localScale.x);
        TestScene.Do("Shop BackShopButton", "Shop BackShopButton", "Options ShowOptionsWindow");
        Assert.Equal(1f, options.localScale.x);

        // From Lobby's values, the 30 pixel drag takes sensitivity from 7 to 10. Each toggle flips
        // its setting, and sound off mutes AudioListener. Texture back from 0 gives BlocksDesert,
        // on both the chunk texture and the map preview, and region back from AUTO gives ASIA.
        TestScene.Do("drag SensitivitySlider 30 0", "SoundToggle OnPointerClick", "ShadowsToggle OnPointerClick",
            "CloudsToggle OnPointerClick", "Options SwitchTextureChunkBack", "Options SwitchRegionBack");
        Assert.Equal(10f, Options.MouseSensevity);
        Assert.Equal(0f, AudioListener.volume);
        Assert.Contains("SoundValue: OFF", Printed());
        Assert.Contains("ShadowsValue: ON", Printed());
        Assert.Contains("CloudsValue: ON", Printed());
        Assert.Contains("TextureName: BlocksDesert", Printed());
        Assert.Equal("BlocksDesert", GameInfo.Instance.ChunkTexture.name);
        Assert.Equal("BlocksDesert", Obj("MapPreview").GetComponent<MeshRenderer>().sharedMaterial.mainTexture.name);
        Assert.Equal("ASIA", GameInfo.Region);

        // The region is reset in memory first, so ASIA after the reload must have been saved.
        GameInfo.Region = "AUTO";
        Restart();
        Assert.Equal("ASIA", GameInfo.Region);
        // Forward undoes the earlier back step and returns SelectedTexture to 0. The final reload
        // prints Blocks, so this change is kept too.
        TestScene.Do("Options SwitchTextureChunkForw", "Options HideOptionsWindow");
        Assert.Equal(0, Options.SelectedTexture);

        // The statics go back to Lobby's values, so 10, OFF, ON and ON in the reload's output come
        // from storage. The NewLine after Blocks stops BlocksDesert from matching.
        Options.MouseSensevity = 7f;
        Options.SoundOn = true;
        Options.ShadowsOn = Options.CloudsOn = false;
        string printed = Restart();
        Assert.Contains("SensitivityValue: 10", printed);
        Assert.Contains("SoundValue: OFF", printed);
        Assert.Contains("ShadowsValue: ON", printed);
        Assert.Contains("CloudsValue: ON", printed);
        Assert.Contains("TextureName: Blocks" + Environment.NewLine, printed);
    }

    [Fact]
    public void RegionGoesRoundBothWays()
    {
        Lobby();
        TestScene.Do("Options ShowOptionsWindow");
        // Forward from AUTO passes US, JP, EU, AU and ASIA and returns to AUTO in six steps;
        // backward walks the same ring in reverse. Changing the region shows ApplyChangesText.
        foreach (string region in new[] { "US", "JP", "EU", "AU", "ASIA", "AUTO" })
        {
            TestScene.Do("Options SwitchRegionForw");
            Assert.Equal(region, GameInfo.Region);
        }
        foreach (string region in new[] { "ASIA", "AU", "EU", "JP", "US", "AUTO" })
        {
            TestScene.Do("Options SwitchRegionBack");
            Assert.Equal(region, GameInfo.Region);
        }
        Assert.True(Shown("ApplyChangesText"));
    }

    [Fact]
    public void GoldPurchasesAnswerUnpaidAndAReceiptIsRefused()
    {
        Lobby();
        TestScene.Do("MyStore Buy66", "MyStore Buy170", "MyStore Buy550", "MyStore Buy2000", "MyStore RestorePurchases");
        Assert.Contains("OnPurchaseFailed: FAIL. Product: 'gold2000', PurchaseFailureReason: PaymentDeclined", Printed());
        Assert.Contains("RestorePurchases FAIL. Not supported on this platform. Current = LinuxPlayer", Printed());
        Assert.Equal(0, LobbyInventory.GoldCoins);

        var store = TestScene.Find<MyStore>("MyStore");
        // A receipt that names only its store fails validation, so ProcessPurchase pays nothing.
        // It sets the error text and does not show the GoldRevenue popup.
        store.ProcessPurchase(new PurchaseEventArgs(new Product("gold2000", "{\"Store\":\"GooglePlay\"}")));
        Assert.Equal(0, LobbyInventory.GoldCoins);
        Assert.Contains("Invalid receipt, not unlocking content", Printed());
        Assert.Equal("Invalid verification! Contact US!", Obj("ErrorText").GetComponent<Text>().text);
        Assert.False(Shown("GoldRevenue"));

        // A purchase made directly through MyIAPManager reports the decline in ErrorText, again
        // with no gold.
        new MyIAPManager().By66Coins();
        Assert.Equal("Bye Error: PaymentDeclined", Obj("ErrorText").GetComponent<Text>().text);
        Assert.Equal(0, LobbyInventory.GoldCoins);
    }

    [Fact]
    public void AdsRunThroughTheStandInAndSetTheirFlags()
    {
        Lobby();
        var ads = TestScene.Find<Advertiser>("Advertiser");
        // Caching sets ADSinProgress, while ADSShown stays false until an ad is actually shown.
        TestScene.Do("Advertiser CasheSkipableADS");
        Assert.True(ads.ADSinProgress);
        Assert.False(ads.ADSShown);
        TestScene.Do("Advertiser ShowAdsSkipableAwait");
        Assert.Contains("Appodeal shows skippable video", Printed());

        // Starting from SystemSetting means the NeverSleep check below proves that the
        // non-skippable show changed the sleep timeout.
        Screen.sleepTimeout = SleepTimeout.SystemSetting;
        TestScene.Do("Advertiser CasheNonSkipableADS", "Advertiser ShowAdsNonSkipableAwait", "wait 0.1");
        Assert.DoesNotContain("NonSkippable Video opened", Printed()); // none needed
        // After the 0.1 second wait, ADSinProgress is false even though nothing was shown.
        Assert.False(ads.ADSinProgress);
        ads.needToShow = true;
        TestScene.Do("Advertiser ShowAdsNonSkipableAwait");
        // The \r characters are stripped so the opened, finished, closed sequence matches with
        // either line ending. After the show ADSShown is set and needToShow is cleared.
        Assert.Contains("NonSkippable Video opened\nNonSkippable Video finished\nNonSkippable Video closed", Printed().Replace("\r", ""));
        Assert.True(ads.ADSShown);
        Assert.False(ads.needToShow);
        Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);

        TestScene.Do("Advertiser CasheRewardedADS", "Advertiser ShowRewardedVideo");
        Assert.Contains("Rewarded Video closed", Printed());
        Assert.Equal(1, LobbyInventory.GoldCoins);
        Assert.False(ads.RewardForWideo);
    }

    [Fact]
    public void AddAllAmmoFillsEachClipByItsCapacityWithAReserve()
    {
        // Zeroing first makes each fill visible: 15 for Beretta and 40 for UZI, while Bazooka gets
        // 1 in the clip and a nonzero reserve in TotalAmmo.
        LobbyInventory.BerettaShop.Ammo = LobbyInventory.UZIShop.Ammo = LobbyInventory.BazookaShop.TotalAmmo = 0;
        LobbyInventory.AddAllAmmo();
        Assert.Equal(15, LobbyInventory.BerettaShop.Ammo);
        Assert.Equal(40, LobbyInventory.UZIShop.Ammo);
        Assert.Equal(1, LobbyInventory.BazookaShop.Ammo);
        Assert.True(LobbyInventory.BazookaShop.TotalAmmo > 0);
    }
}
