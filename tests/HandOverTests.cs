/*
 * Checks that a weapon chosen and gold earned in the lobby reach the game scene and survive a trip
 * back, and that start words given with the game load shape its loadout. The first test clears
 * Selected on every LobbyInventory field ending in "Shop", and resets gold and PlayerID, so
 * earlier tests leave no choice behind.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class HandOverTests
{
    [Fact]
    public void ShopChoiceAndGoldGoFromTheLobbyIntoTheGameAndBack()
    {
        foreach (var f in typeof(LobbyInventory).GetFields().Where(f => f.Name.EndsWith("Shop")))
            ((LobbyItem)f.GetValue(null)).Selected = false;
        LobbyInventory.GoldCoins = 0;
        GameInfo.PlayerID = null;
        TestScene.Load("Lobby");
        TestScene.Do("Shop OpenShopButton", "Shop ShowPrimaryWeapoons", "Shop NextItemShop", "Shop SelectItem", "Shop WatchRewardVideo");
        for (int run = 1; run <= 2; run++)
        {
            TestScene.Do("load Game", "Engine CheckAllInvItems", "Engine UpdateGoldSilverCoins");
            var held = GameObject.FindGameObjectsWithTag("Items").Select(g => g.GetComponent<Item>().NumberItem).Distinct();
            Assert.Equal(new ushort[] { 33, 125, 124, 119, 120 }, held); // the shop's AK47, each from its own prefab
            // Output accumulates across loads, and each game load adds one such gold line, so
            // there is one match on the first run and two on the second.
            Assert.Equal(run, TestScene.Output.ToString().Split("GoldCoinsText: 00001").Length - 1);
            TestScene.Do("Engine ExitGame");
            Assert.Equal("Lobby", Application.loadedLevelName);
        }
    }

    [Fact]
    public void StartWordsSetTheModeBeforeTheLoadout()
    {
        Network.Disconnect();
        // The start words are passed with the scene load, so whatever they set is in place before
        // CheckAllInvItems builds the loadout.
        TestScene.Load("Game", false, "bob", "Terror", "Invasion", "Zombie");
        Network.Disconnect(); // the loadout needs no server
        TestScene.Do("Engine CheckAllInvItems");
        var inv = NewInventory.Instance;
        Assert.Equal(45, inv.GetQantityItems(33));
        Assert.True(inv.GetQantityItems(136) > 0 && inv.GetQantityItems(137) > 0);
    }
}
