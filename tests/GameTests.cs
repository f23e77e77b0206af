/*
 * Scene tests of the Game scene: inventory and loadouts, saving, damage and respawn, weapons,
 * building and breaking blocks, shooting, doors and the kill feed. Two further tests run the game
 * as a separate dotnet process against a server in this process. The other tests start with
 * Game(), which clears static game and shop state left by earlier tests and loads the scene with
 * its server connection aimed at a free port, so the connect fails and saves stay local. They then
 * call components directly or send TestScene command lines such as "Player Build" or "wait 0.9".
 * They read the printed output through Out, where HUD text changes appear as "<object>: <text>".
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static LobbyInventory;

public class GameTests
{
    /// <summary>
    /// Each access looks the component up again, so after a scene reload it returns the new
    /// instance; a reference kept in a local goes stale, which is why inv is fetched again after
    /// Game(...).
    /// </summary>
    static Inventory Inv { get { return TestScene.Find<Inventory>("Engine"); } }
    static NewInventory NewInv { get { return TestScene.Find<NewInventory>("Engine"); } }
    static PlayerAnim Anim { get { return PlayerAnim.Instance; } }
    static string Out { get { return TestScene.Output.ToString(); } }
    static Transform Cam { get { return Camera.main.transform; } }

    /// <summary>
    /// Port 0 makes the system pick a free port, which is released at once with only its number
    /// kept.
    /// </summary>
    static int FreePort()
    {
        var l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int port = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return port;
    }

    /// <summary>The Game scene, no shop item selected, no game mode, its server on a free port.</summary>
    static void Game(params string[] args)
    {
        Network.Disconnect(); // a connect left by another test ends
        // GameInfo's fields are static and outlive scene loads, so each test starts with no mode,
        // no team and no zombie flag.
        GameInfo.GameMode = GameInfo.PlayerID = null;
        GameInfo.Zombie = false;
        // Every static LobbyInventory field named with a Shop ending holds a LobbyItem; clearing
        // Selected keeps shop picks made in one test, such as those in the loadout test, out of
        // the next test's loadout.
        foreach (var f in typeof(LobbyInventory).GetFields().Where(f => f.Name.EndsWith("Shop")))
            ((LobbyItem)f.GetValue(null)).Selected = false;
        AddAllAmmo();
        // CLOUD_PORT is swapped only around the load, which reads it, and the previous value is
        // restored afterwards.
        string port = Environment.GetEnvironmentVariable("CLOUD_PORT");
        Environment.SetEnvironmentVariable("CLOUD_PORT", FreePort().ToString());
        TestScene.Load("Game", false, args);
        Environment.SetEnvironmentVariable("CLOUD_PORT", port);
    }

    static void Do(params string[] lines) { TestScene.Do(lines); }
    static VoxelInfo At(float x, float y, float z) { return Engine.PositionToVoxelInfo(new Vector3(x, y, z)); }
    /// <summary>
    /// The voxel under the camera, found by a 25-unit ray straight down.
    /// </summary>
    static VoxelInfo Below() { return Engine.VoxelRaycast(Cam.position, Vector3.down, 25); }
    /// <summary>
    /// Chest pitch: 90 looks straight down and -90 looks at the sky.
    /// </summary>
    static void Look(float pitch) { GameObject.Find("Chest").transform.localEulerAngles = new Vector3(pitch, 0, 0); }
    /// <summary>
    /// The first slot object tagged Items that holds this id, or null when there is none.
    /// </summary>
    static GameObject SlotItem(int id) { return GameObject.FindGameObjectsWithTag("Items").FirstOrDefault(g => g.GetComponent<Item>().NumberItem == id); }
    /// <summary>The item put in the inventory where it is not, then tapped.</summary>
    static void Hold(int id)
    {
        // Adds one of the item only when none is held, then taps its slot object, whose name is
        // the id padded to three digits: 1 becomes 001(Clone).
        if (NewInv.GetQantityItems((ushort)id) == 0) NewInv.AddInventoryItem((ushort)id, 1);
        Do(id.ToString("000") + "(Clone) SelectThisItem");
    }

    [Fact]
    public void StartSpawnsWorldShowsHudAndLoadsLocalSave()
    {
        Game();
        var ground = Engine.VoxelRaycast(new Vector3(0, 30, 0), Vector3.down, 50);
        // Voxel 2 is the ground's top block, the same grass that the door test builds on.
        Assert.Equal(2, ground.GetVoxel());
        Assert.Same(GameInfo.Instance.ChunkTexture, ground.chunk.GetComponent<MeshRenderer>().sharedMaterial.mainTexture);
        // Both HUD lines are printed one after the other at start, with gold shown as five digits.
        Assert.Contains("HealthIndicator: 100\nNumGoldText: 00100", Out.Replace("\r", ""));
        Assert.True(File.Exists(Application.persistentDataPath + "/Users/Bloky"));
        Inv.AddInventoryItem(28, 5);
        Inv.SaveGameToServer();

        // Passing true loads the local save, so the 5 items come back from it.
        TestScene.Load("Game", true);
        Assert.Equal(5, SlotItem(28).GetComponent<Item>().QuantityOfItem);
        Assert.Contains("NumGoldText: 01000", Out); // the local save writes 1000 gold
        Hold(120);
        // Item 120's clip, 20 of 60, is shown once the item is held.
        Assert.Contains("ClipCountText: 20/60", Out);
    }

    [Fact]
    public void ItemsKeepListsAndSlotsInStepAndLoadoutFollowsTeamAndShop()
    {
        Game();
        var inv = Inv;
        Assert.True(inv.AddInventoryItem(1, 3));
        // A second add of the same id merges into the existing slot: 3 + 2 = 5.
        Assert.True(inv.AddInventoryItem(1, 2));
        Assert.False(inv.AddInventoryItem(2, 1)); // no prefab for it
        Assert.Equal(5, inv.GetQantityItems(1));
        Assert.Contains("001(Clone): 5", Out);
        inv.ChangeItem("Dirt");
        // Dirt selects item 1, and an unknown name leaves that selection as it is.
        inv.ChangeItem("Nothing");
        Assert.Equal(1, inv.SelectedItem);
        // Removing more than is held fails and removes nothing; removing exactly all of it empties
        // the lists.
        Assert.False(inv.ReduceInventoryItem(1, 6));
        Assert.True(inv.ReduceInventoryItem(1, 5));
        // The slot object goes one frame later, hence the wait before checking it.
        Do("wait 0.02");
        Assert.Empty(inv.NumItem);
        Assert.Equal(0, inv.SelectedItem);
        Assert.Null(SlotItem(1));

        inv.AddInventoryItem(33, 12);
        // With no mode and no team, the loadout is block 33 followed by four items, and the block
        // count ends at 30 although 12 were added before.
        inv.CheckAllInvItems();
        Assert.Equal(new ushort[] { 33, 125, 124, 119, 126 }, inv.NumItem);
        Assert.Equal(30, inv.GetQantityItems(33));
        // Team Contra swaps the block to 28.
        Game("bob", "Contra"); // the online start runs it with the lobby's team
        inv = Inv;
        Assert.Equal(new ushort[] { 28, 125, 124, 119, 126 }, inv.NumItem);
        Assert.Equal(30, inv.GetQantityItems(28));
        AK47Shop.Selected = KatanaShop.Selected = DesertEagleShop.Selected = BazookaShop.Selected = true;
        inv.CheckAllInvItems();
        // The four shop picks replace 126 and add four items after 119.
        Assert.Equal(new ushort[] { 28, 125, 124, 119, 113, 131, 115, 120 }, inv.NumItem);
        Do("Engine DeleteMainGunsFromInventory", "Engine DeleteMeeleFromInventory", "Engine DeleteGrenadeFromInventory", "Engine DeleteSecondaryGunsFromInventory");
        // The four removal commands leave only the block and 131.
        Assert.Equal(new ushort[] { 28, 131 }, inv.NumItem);
    }

    [Fact]
    public void DamageFlashesAndDeathCountsDownToRespawn()
    {
        Game();
        var inv = Inv;
        Vector3 rest = Cam.localPosition;
        // Any drop in life shakes the camera and shows RedPanel for less than 0.3 s; life is shown
        // as three digits.
        inv.Life = 65;
        Do("wait 0.02");
        Assert.NotEqual(rest, Cam.localPosition);
        Assert.NotNull(GameObject.Find("RedPanel"));
        Assert.Contains("HealthIndicator: 065", Out);
        Do("wait 0.3");
        Assert.Null(GameObject.Find("RedPanel"));

        // Emptied so that the refill on respawn can be seen.
        AK47Shop.Ammo = 0;
        inv.Life = 0;
        Do("wait 1");
        Assert.True(GameObject.Find("Player").GetComponent<Unit>().isDead);
        // Death starts a 5 s countdown. After 6.5 s it has reached 0 and the player is back with
        // full life, one item 124, a full clip of 20 and a local save.
        Assert.Contains("DeadTimer: RESPAWN IN 5...", Out);
        Do("wait 6.5");
        Assert.Contains("DeadTimer: RESPAWN IN 0...", Out);
        Assert.Null(GameObject.Find("DeathPanel"));
        Assert.Equal(100, inv.Life);
        Assert.Equal(1, inv.GetQantityItems(124));
        Assert.Equal(20, AK47Shop.Ammo);
        Assert.Contains("Save game Local", Out);
        // Game() aimed the server connection at a free port, so the connect attempt fails.
        Assert.Contains("Could not connect to server: ConnectionFailed", Out);
    }

    [Fact]
    public void SavingAutosavesLocallyRoundTripsSettingsAndExitsToLobby()
    {
        Game();
        var inv = Inv;
        inv.AddInventoryItem(28, 7);
        // Putting GameTime 181 s in the past makes the next frame save the game locally.
        inv.GameTime = Time.time - 181;
        Do("wait 0.02");
        Assert.Contains("Save game Local", Out);
        // Reads the local save for login Bloky: its items and counts, concatenated, give 28 then
        // 7.
        inv.LoadGameOnServer("Bloky", out var items, out var counts, out _, out _, out _, out _, out _, out _, out _);
        Assert.Equal(new ushort[] { 28, 7 }, items.Concat(counts));

        Do("Engine SaveMyGame");
        // Clearing the lists before loading shows that the count really comes from the save.
        inv.NumItem.Clear();
        inv.QuantityOfItems.Clear();
        Do("Engine LoadMyGame");
        Assert.Equal(new ushort[] { 7 }, inv.QuantityOfItems);
        Do("Engine ExitGame");
        Assert.Equal("Lobby", Application.loadedLevelName);
    }

    [Fact]
    public void NewInventoryBringsBlockIntoHandAndShowsCoinsAndPanel()
    {
        Game();
        GameInfo.PlayerID = "Terror";
        var inv = NewInv;
        inv.CheckAllInvItems();
        inv.ChangeItem("Stone");
        // Stone selects item 11, the same voxel type that building with it places.
        Assert.Equal(11, inv.SelectedItem);
        // The block appears in hand between 0.7 s and 0.82 s after the change.
        Do("wait 0.7");
        Assert.False(Anim.BlockRed.activeSelf);
        Do("wait 0.12");
        Assert.True(Anim.BlockRed.activeSelf && Anim.EmptyHandGO.activeSelf);
        Engine.Instance.lBlocks[11].GetComponent<Voxel>().VTexture[0] = new Vector2(3, 4);
        inv.ChangeItem("Stone");
        // Worked number: a texture cell of (3, 4) is shown at offset (3, 5) times TextureUnit, one
        // step higher in y.
        Assert.Equal(new Vector2(3, 5) * Engine.TextureUnit, Anim.BlockRed.GetComponent<SkinnedMeshRenderer>().material.GetTextureOffset("_MainTex"));

        Assert.True(inv.SwitchInventoryItem(124));
        Assert.Equal(124, inv.SelectedItem);
        // The selected slot turns green.
        Assert.Equal(Color.green, SlotItem(124).GetComponent<Image>().color);
        GoldCoins = 42;
        // GoldCoins comes from the LobbyInventory static import, and 42 is printed as 00042.
        Do("Engine UpdateGoldSilverCoins", "Engine OpenSelectBuildItemPanel");
        Assert.Contains("GoldCoinsText: 00042", Out);
        Assert.True(inv.SelectBuildItemPanel.activeSelf);
        Do("Engine CloseSelectBuildItemPanel");
        Assert.False(inv.SelectBuildItemPanel.activeSelf);
    }

    [Fact]
    public void NewInventoryLoadoutPerModeAndRemoval()
    {
        Game();
        var inv = NewInv;
        // zombie, mode, team: block, count after one call and after two, weapons given
        var modes = new (bool, string, string, int, int, int, ushort[])[]
        {
            (false, "TDM", "Contra", 28, 30, 60, new ushort[] { 125, 124, 119, 126 }),
            (false, "Infection", "Contra", 28, 10, 20, new ushort[] { 125, 124, 119, 126 }),
            (false, "Builder", "Terror", 33, 30, 60, new ushort[] { 125 }),
            (true, "Invasion", "Contra", 28, 15, 15, new ushort[0]),
            (true, "Invasion", "Terror", 33, 45, 45, new ushort[] { 136, 137 }),
            (true, "Survival", "Terror", 33, 30, 30, new ushort[] { 136, 137 }),
        };
        // Each row sets zombie flag, mode and team, then calls the check twice to show how counts
        // grow. Infection adds 10 each time (10, then 20), while a zombie Contra in Invasion stays
        // at 15 and gets no weapons.
        foreach (var (zombie, mode, team, block, once, twice, weapons) in modes)
        {
            GameInfo.Zombie = zombie;
            GameInfo.GameMode = mode;
            GameInfo.PlayerID = team;
            inv.CheckAllInvItems();
            Assert.Equal(once, inv.GetQantityItems((ushort)block));
            inv.CheckAllInvItems();
            Assert.Equal(twice, inv.GetQantityItems((ushort)block));
            // Skip(1) drops the block, which comes first in NumItem.
            Assert.Equal(weapons, inv.NumItem.Skip(1));
            // Clearing after each row, with a frame for the slot objects to go, makes the next row
            // start from an empty inventory.
            inv.RemoveNotNeedInvItems();
            Do("wait 0.02");
            Assert.Empty(inv.NumItem);
        }
    }

    [Fact]
    public void WeaponsReloadJumpFlyZoomAndThrow()
    {
        Game();
        var anim = Anim;
        Hold(120);
        AK47Shop.Ammo = 5;
        AK47Shop.TotalAmmo = 40;
        Do("Player Reload");
        // Worked numbers: the reload fills the clip from 5 to 20, taking 15 from 40 and leaving
        // 25.
        Assert.Contains("ClipCountText: 20/25", Out);
        AK47Shop.Ammo = 10; // a reserve smaller than the clip tops it up, keeping what it held
        AK47Shop.TotalAmmo = 5;
        Do("Player Reload");
        Assert.Equal(15, AK47Shop.Ammo);
        Assert.Equal(0, AK47Shop.TotalAmmo);
        Hold(122);
        ShotgunShop.Ammo = 5;
        ShotgunShop.TotalAmmo = 20;
        // Only output after this mark is counted; splitting on the sound name gives one more piece
        // than there are matches.
        int mark = Out.Length;
        // The shotgun loads one shell at a time over 1.3 s: three shells take the reserve from 20
        // to 17, each with its own sound.
        Do("Player Reload", "wait 1.3");
        Assert.Equal(17, ShotgunShop.TotalAmmo);
        Assert.Equal(3, Out.Substring(mark).Split("plays ReloadShotgun").Length - 1); // shell by shell

        // Jump followed by Down puts the controller into free flight.
        Do("Player Jump", "Player Down");
        Assert.Contains("Jump starts", Out);
        Assert.True(anim.GetComponent<vp_FPController>().MotorFreeFly);
        Hold(123);
        // Aiming with item 123 sets the FOV effect to 3, and clearing sets it back to 0.
        Do("Player SniperCross");
        Assert.Equal(3, Cam.GetComponent<CameraBeauty>().fovEffect);
        Do("Player ClearSniperCross");
        Assert.Equal(0, Cam.GetComponent<CameraBeauty>().fovEffect);

        Inv.AddInventoryItem(124, 1);
        Do("Player ThrowGrenadeWithInvoke");
        // The grenade leaves the inventory at once, but the thrown object appears only later, and
        // building stays blocked while the throw runs.
        Assert.Equal(0, Inv.GetQantityItems(124));
        Assert.Null(GameObject.Find("ThrownGrenade(Clone)"));
        Assert.False(anim.BuildingAnim()); // within 0.3 s of the throw
        Do("wait 0.5");
        // The grenade is thrown along the camera's forward at speed 30.
        Assert.Equal(Cam.forward * 30, GameObject.Find("ThrownGrenade(Clone)").GetComponent<Rigidbody>().velocity);
        Assert.True(anim.BuildingAnim());
        Do("Player LaunchRocket");
        // A rocket is a thrown grenade with chunk explosion turned on; Last picks the newest such
        // object.
        Assert.True(GameObject.Live.Last(g => g.name == "ThrownGrenade(Clone)").GetComponent<Grenade>().ChunkExplos);
    }

    [Fact]
    public void BuildPlacesTheSelectedBlockWhereTheHighlightShowsAndWeaponsBreakBlocks()
    {
        Game();
        NewInv.CheckAllInvItems();
        NewInv.ChangeItem("Stone");
        Look(90);
        // Waits until the stone block is in hand.
        Do("wait 0.9");
        var ground = Below();
        Vector3 cell = Engine.VoxelInfoToPosition(ground) + Vector3.up;
        var highlight = SelectedBlockInst.Instance;
        // The highlight sits on the cell above the ground the camera looks at.
        Assert.True(highlight.GetComponent<Renderer>().enabled && highlight.transform.position == cell);
        Do("Player Build", "wait 0.2");
        var placed = At(cell.x, cell.y, cell.z);
        // Placement lags: the cell is still empty 0.2 s after Build and holds stone 0.1 s later,
        // with one block used of the 30.
        Assert.Equal(0, placed.GetVoxel());
        Do("wait 0.1");
        Assert.Equal(11, placed.GetVoxel());
        Assert.Equal(29, NewInv.GetQantityItems(33));

        var builder = TestScene.Find<CameraEventsSender>("Player");
        // One knife blow straight down breaks the new block and raises dust; a shot from another
        // weapon then breaks the ground under it.
        builder.KnifeHatchetKatana(new Ray(Cam.position, Vector3.down));
        Assert.Equal(0, placed.GetVoxel());
        Assert.Contains("Player plays HitBlockKnife", Out);
        Assert.NotNull(GameObject.Find("DustFromChunk(Clone)"));
        builder.FireOtherWeapoons(new Ray(Cam.position, Vector3.down));
        Assert.Equal(0, ground.GetVoxel());
    }

    [Fact]
    public void BuildRefusesCloseOrDownInSmallPlaceAndBuilderFillsAndClearsARow()
    {
        Game();
        GameInfo.GameMode = "Builder";
        NewInv.CheckAllInvItems();
        NewInv.ChangeItem("Stone");
        Look(90);
        Do("wait 0.9");
        PlayerControl.Instance.isInSmallPlace = true;
        // In a small place Build does nothing, so the count stays 30.
        Do("Player Build", "wait 0.4");
        Assert.Equal(30, NewInv.GetQantityItems(33));
        PlayerControl.Instance.isInSmallPlace = false;
        var close = At(0, 19, 0);
        close.chunk.SetVoxel(close.index, 1, true); // 1.6 below the camera
        // A target this close to the camera is refused too, and the block is removed again
        // afterwards.
        Do("wait 0.02", "Player Build", "wait 0.4");
        Assert.Equal(30, NewInv.GetQantityItems(33));
        close.chunk.SetVoxel(close.index, 0, true);

        var player = GameObject.Find("Player").transform;
        var start = Below();
        // In Builder mode, starting a selection, moving 2 units along x and ending it fills the
        // row of three cells above the ground with stone.
        Do("Player StartSelectionBuilder");
        player.position += new Vector3(2, 0, 0);
        Do("wait 0.02", "Player EndSelectionBuilder");
        float y = Engine.VoxelInfoToPosition(start).y;
        for (int x = 0; x <= 2; x++) Assert.Equal(11, At(x, y + 1, 0).GetVoxel());

        // With item 125 held, the same selection clears the row instead.
        Hold(125);
        Do("Player StartSelectionBuilder");
        player.position -= new Vector3(2, 0, 0);
        Do("wait 0.02", "Player EndSelectionBuilder");
        for (int x = 0; x <= 2; x++) Assert.Equal(0, At(x, y + 1, 0).GetVoxel());
        Do("Player StartSelectionBuilder"); // ended looking at the sky: the selection is dropped
        Look(-90);
        Do("wait 0.02", "Player EndSelectionBuilder");
        Look(90);
        Do("wait 0.1");
        // Looking down again after the dropped selection must not touch any destroyed object.
        Assert.DoesNotContain("MissingReferenceException", Out);
    }

    [Fact]
    public void TappedItemTakesItsWeaponOrTheBlockInHand()
    {
        Game();
        // Tapping a slot shows its weapon model and clip: 126 gives 30/90 and 119 gives 20/60.
        Do("Engine CheckAllInvItems", "126(Clone) SelectThisItem");
        Assert.True(Anim.MP5GO.activeSelf);
        Assert.Contains("ClipCountText: 30/90", Out);
        Do("119(Clone) SelectThisItem");
        Assert.False(Anim.MP5GO.activeSelf);
        Assert.Contains("ClipCountText: 20/60", Out);
        // After 0.9 s, block 33 brings up the empty hand holding the blue block.
        Do("033(Clone) SelectThisItem", "wait 0.9");
        Assert.False(Anim.PistolGlokGO.activeSelf);
        Assert.True(Anim.EmptyHandGO.activeSelf && Anim.BlockBlue.activeSelf);
        Do("125(Clone) SelectThisItem");
        Assert.False(Anim.EmptyHandGO.activeSelf || Anim.BlockBlue.activeSelf);
        Hold(1); // no weapon: the knife stays in hand
        Assert.True(Anim.HatchetGO.activeSelf);
        var close = At(0, 19, 0);
        close.chunk.SetVoxel(close.index, 1, true);
        Look(90);
        // With the hatchet in hand, the shoot command breaks the block being looked at instead of
        // firing.
        Do("Player GetBlockOrPistolShoot");
        Assert.Equal(0, close.GetVoxel());
    }

    [Fact]
    public void BuildWithNoBlockTypeOrAWeaponSelectedPlacesTheTeamBlock()
    {
        Game();
        // With nothing selected, Build places voxel 33; with item 124 selected it does the same,
        // one cell higher.
        Do("Engine CheckAllInvItems", "Engine ChangeItem Nothing");
        Look(90);
        Do("wait 0.9");
        Vector3 cell = Engine.VoxelInfoToPosition(Below()) + Vector3.up;
        Do("Player Build", "wait 0.4");
        Assert.Equal(33, At(cell.x, cell.y, cell.z).GetVoxel());
        Do("Engine SwitchInventoryItem 124", "Player Build", "wait 0.4");
        Assert.Equal(33, At(cell.x, cell.y + 1, cell.z).GetVoxel());
    }

    [Fact]
    public void ShootingBreaksTheBlockHitUntilTheClipIsEmpty()
    {
        Game();
        Look(90);
        var ground = Below();
        Hold(120);
        Do("Player GetBlockOrPistolShoot");
        // One shot breaks the ground block and uses one of the 20 rounds.
        Assert.Equal(0, ground.GetVoxel());
        Assert.Equal(19, AK47Shop.Ammo);
        Assert.Contains("fps_ak47 plays ak47Shot", Out);
        AK47Shop.Ammo = 0;
        // 0.2 s later, a shot with an empty clip only plays the empty-magazine sound.
        Do("wait 0.2", "Player GetBlockOrPistolShoot");
        Assert.Contains("Player plays EmptyMagazine", Out);

        Hold(125);
        Do("Player BeatBlock");
        // Each beat adds one to TempStrength, and destroying the block resets it to 0.
        Assert.Equal(1, TestScene.Find<CameraEventsSenderOld>("Player").TempStrength);
        Assert.Contains("ChunkDust plays particles", Out);
        Do("Player DestroyBlock");
        Assert.Equal(0, TestScene.Find<CameraEventsSenderOld>("Player").TempStrength);
    }

    [Fact]
    public void ShotsHurtByBodyPartSparingDeadImmortalAndTeamAndCreaturesGiveLoot()
    {
        Game("bob", "Contra");
        var shooter = TestScene.Find<CameraEventsSenderOld>("Player");
        Anim.NowRange = 100;
        var enemy = Scenes.Make("Enemy1", typeof(Unit), typeof(AvatarAnim), typeof(Animator)).At(0, 20.6f, 6);
        var avatar = enemy.GetComponent<AvatarAnim>();
        var unit = enemy.GetComponent<Unit>();
        // A ray from the camera straight at a target's position.
        Func<GameObject, Ray> at = t => new Ray(Cam.position, t.transform.position - Cam.position);
        // Body parts are children of the enemy, placed one unit apart along x, each with a
        // collider and a rigidbody.
        Func<string, float, GameObject> part = (name, x) => Scenes.Make(name, enemy.transform, typeof(BoxCollider), typeof(Rigidbody)).At(x, 0, 0);
        GameObject head = part("Head", 0), arm = part("LeftArm", 1), body = part("Body", -1);
        arm.GetComponent<Rigidbody>().isKinematic = true;

        avatar.ID = "Terror";
        // A head shot of 30 at an enemy of the other team leaves it 10 life.
        shooter.Shoot(30, at(head), "Rifle");
        Assert.Equal(10, unit.Life);
        Assert.Contains("Player plays HeadShoot", Out);
        Assert.Contains("Can't send RPC function 'SendDamageToEnemy'", Out); // no server here
        avatar.Immortal = true;
        // An immortal enemy and one on the shooter's own team, Contra, take no damage, so life
        // stays 10.
        shooter.Shoot(30, at(body), "Rifle");
        avatar.ID = "Contra";
        avatar.Immortal = false;
        shooter.Shoot(30, at(body), "Rifle");
        Assert.Equal(10, unit.Life);
        avatar.ID = "Terror";
        // An arm shot of 32 takes life from 10 to -10 and kills. It turns off the Animator and
        // frees the arm's rigidbody, which is pushed along the shot.
        shooter.Shoot(32, at(arm), "Rifle");
        Assert.Equal(-10, unit.Life, 3);
        Assert.True(avatar.DeathState);
        Assert.False(enemy.GetComponent<Animator>().enabled);
        Assert.False(arm.GetComponent<Rigidbody>().isKinematic);
        Assert.True((arm.GetComponent<Rigidbody>().velocity - at(arm).direction.normalized * 4).magnitude < 0.01f); // along the shot, 20 / 5
        shooter.Shoot(30, at(body), "Rifle");
        // A dead enemy takes no more damage.
        Assert.Equal(-10, unit.Life, 3);

        var wolf = Scenes.Make("Wolf", typeof(BoxCollider), typeof(Unit), typeof(AI_wolf)).Tagged("Creature").At(0, 20.6f, 3);
        var beast = wolf.GetComponent<Unit>();
        beast.type = Unit.UnitType.Wolf;
        beast.Life = 40;
        beast.ResourceAdd = beast.ResourceAddQuant = 6;
        // The first 25 of its 40 life makes the wolf target the player, with no loot yet. The
        // second kills it and adds ResourceAddQuant (6) of item ResourceAdd (6).
        shooter.Shoot(25, at(wolf), "Rifle");
        Assert.Equal(GameObject.Find("Player").GetComponent<Unit>(), wolf.GetComponent<AI_wolf>().target);
        Assert.Equal(0, Inv.GetQantityItems(6));
        shooter.Shoot(25, at(wolf), "Rifle");
        Assert.True(beast.isDead);
        Assert.Equal(6, Inv.GetQantityItems(6));
        var wolf2 = Scenes.Make("Wolf2", typeof(Unit), typeof(AI_wolf)).At(-2, 20.6f, 3).GetComponent<Unit>();
        wolf2.type = Unit.UnitType.Wolf;
        wolf2.Life = 20;
        wolf2.ResourceAdd = 6;
        wolf2.ResourceAddQuant = 1;
        var wolfHead = Scenes.Make("Head", wolf2.transform, typeof(BoxCollider));
        // The first head shot already kills the 20-life wolf and adds 1, making 7.
        shooter.Shoot(10, at(wolfHead), "Rifle");
        shooter.Shoot(10, at(wolfHead), "Rifle"); // the dead one gives no more loot
        Assert.Equal(7, Inv.GetQantityItems(6));
        Scenes.Make("Enemy2", typeof(BoxCollider)).Tagged("Enemy").At(0, 20.6f, 2);
        Do("wait 0.02");
        Assert.Contains("EnemyName: Enemy2", Out); // the HUD names the enemy in the crosshair
    }

    [Fact]
    public void CursorClickTogglesDoorAndABlockPlacedOnGrassTurnsItToDirt()
    {
        Game();
        var door = At(0, 21, 2);
        door.chunk.SetVoxel(door.index, 7, true);
        // A click at screen point 640, 360 on voxel 7 turns it into 13, and a second click turns
        // it back to 7.
        Do("mouse down 640 360", "mouse up 640 360");
        Assert.Equal(13, door.GetVoxel());
        Do("mouse down 640 360", "mouse up 640 360");
        Assert.Equal(7, door.GetVoxel());
        Assert.Contains("Open Door", Out);
        Assert.Contains("Close door", Out);

        Look(90);
        var grass = Below();
        Assert.Equal(2, grass.GetVoxel());
        Inv.AddInventoryItem(33, 5);
        Inv.ChangeItem("Stone");
        Do("Player PutBlock", "wait 0.02");
        Assert.Equal(11, At(0, Engine.VoxelInfoToPosition(grass).y + 1, 0).GetVoxel());
        // Placing stone on top turns the grass, voxel 2, into voxel 1.
        Assert.Equal(1, grass.GetVoxel());
    }

    [Fact]
    public void KillFeedLineShowsKillerWeaponAndKilledForThreeSeconds()
    {
        Game();
        GameInfo.GameMode = "TDM";
        var panel = KillerPanel.Instance;
        panel.NewKill("bob", "Contra", "ann", "Terror", "Sniper");
        panel.NewKill("bob", "Contra", "ann", "Terror", "Suicided");
        Do("wait 0.02");
        // The first child of each kill line holds the killed name at index 0, the weapon icon at 1
        // and the killer at 2.
        Func<int, int, Text> text = (line, i) => panel.transform.GetChild(line).GetChild(0).GetChild(i).GetComponent<Text>();
        Assert.Equal("ann", text(0, 0).text);
        // In TDM the names take team colours, Terror red and Contra blue; in DM they are white.
        Assert.Equal(Color.red, text(0, 0).color);
        Assert.Equal("Sniper", panel.transform.GetChild(0).GetChild(0).GetChild(1).GetComponent<Image>().sprite.name);
        Assert.Equal("bob", text(0, 2).text);
        Assert.Equal(Color.blue, text(0, 2).color);
        // A suicide line still shows both names.
        Assert.Equal("bob ann", text(1, 0).text + " " + text(1, 2).text);
        GameInfo.GameMode = "DM";
        panel.NewKill("bob", "Contra", "ann", "Terror", "Sniper");
        Do("wait 0.02");
        Assert.Equal(Color.white, text(2, 0).color);
        Do("wait 3.1");
        // All lines are gone about 3 s after they were added.
        Assert.Equal(0, panel.transform.childCount);
    }

    /// <summary>The test process is the server: it records what the game sends.</summary>
    public class ServerSpy : MonoBehaviour
    {
        /// <summary>
        /// Static so the test can read what the receivers on the Server object recorded; each
        /// receiver must match an RPC the game sends, by name and arguments.
        /// </summary>
        public static List<string> Got = new List<string>();
        [RPC] void SetLobbyInventory(NetworkPlayer p, string login, byte[] items, byte[] counts, float life, float hungry, float x, float y, float z, int gold, string id)
        {
            // Item ids are decoded into a comma-separated list; the counts and the other values
            // are ignored.
            Got.Add("SetLobbyInventory " + login + " " + id + " " + string.Join(",", Inventory.GetList(items)));
        }
        [RPC] void FoundRespawn(NetworkPlayer p) { Got.Add("FoundRespawn"); }
        [RPC] void SendCoordinatesThrowGrenadeToServer(NetworkPlayer p, Vector3 position, Quaternion rotation, Vector3 force) { Got.Add("Grenade " + force.magnitude); }
        [RPC] void UpdatePlayerRange(NetworkPlayer p, int range) { Got.Add("Range"); }
    }

    [Fact]
    public void OnlineGameSendsGrenadeSaveAndRespawnToTheServer()
    {
        Network.Disconnect();
        // Loop and output are reset because this test runs the network server itself, in this
        // process.
        Loop.Clear(true);
        Debug.Out = new StringWriter();
        ServerSpy.Got.Clear();
        new GameObject("Server", typeof(NetworkView), typeof(ServerSpy));
        int port = FreePort();
        // This process becomes the server, for up to 4 connections on a free port, which the game
        // receives as CLOUD_PORT.
        Network.InitializeServer(4, port, false);
        // AppContext.BaseDirectory is the test output folder, where Game.dll is expected next to
        // the tests.
        var start = new System.Diagnostics.ProcessStartInfo("dotnet", "\"" + AppContext.BaseDirectory + "Game.dll\" Game bob Terror") { RedirectStandardInput = true, RedirectStandardOutput = true };
        start.Environment["CLOUD_PORT"] = port.ToString();
        start.Environment["PERSISTENT_DATA_PATH"] = Path.GetTempPath() + "game-tests/online";
        var game = System.Diagnostics.Process.Start(start);
        game.BeginOutputReadLine();
        try
        {
            // the game runs between typed lines once connected: till then it is fed waits
            for (int i = 0; i < 150 && ServerSpy.Got.Count == 0; i++)
            {
                // Up to 150 rounds: the game gets one 0.2 s wait while this side runs its own loop
                // for 0.2 s so it can answer, and the rounds stop once the first RPC arrives.
                game.StandardInput.WriteLine("wait 0.2");
                Loop.Run(0.2f);
            }
            // One write queues the whole script, one command per line, ending with quit.
            game.StandardInput.WriteLine("wait 0.5\nPlayer ThrowGrenadeWithInvoke\nwait 1\nEngine StartNewAfterDeath\nwait 1\nquit");
            for (int i = 0; i < 150 && ServerSpy.Got.Count < 5; i++) Loop.Run(0.2f);
            // Expected order: a range update, the grenade's force of 30, the respawn request, the
            // save carrying the loadout after respawn, then another range update.
            Assert.Equal(new[] { "Range", "Grenade 30", "FoundRespawn", "SetLobbyInventory bob Terror 33,125,119,126,124", "Range" }, ServerSpy.Got);
        }
        finally
        {
            if (!game.WaitForExit(10000)) game.Kill();
            Network.Disconnect();
        }
    }

    [Fact]
    public void CloudServerWithAPasswordRefusesAGameThatGivesNone()
    {
        Network.Disconnect();
        Loop.Clear(true);
        Debug.Out = new StringWriter();
        int port = FreePort();
        Environment.SetEnvironmentVariable("CLOUD_PORT", port.ToString());
        // The cloud scene runs in this process and reads CLOUD_PORT while starting, so the
        // variable is cleared right after.
        Scenes.Cloud();
        Environment.SetEnvironmentVariable("CLOUD_PORT", null);
        // The password is set on the running server, and the game process sends none.
        TestScene.Find<InitCloud>("InitCloud").ServerPassword = "secret";
        var start = new System.Diagnostics.ProcessStartInfo("dotnet", "\"" + AppContext.BaseDirectory + "Game.dll\" Game bob Terror") { RedirectStandardInput = true, RedirectStandardOutput = true };
        start.Environment["CLOUD_PORT"] = port.ToString();
        start.Environment["PERSISTENT_DATA_PATH"] = Path.GetTempPath() + "game-tests/online";
        var game = System.Diagnostics.Process.Start(start);
        var said = new System.Text.StringBuilder();
        game.OutputDataReceived += (o, e) => { lock (said) said.AppendLine(e.Data); };
        game.BeginOutputReadLine();
        Func<string> saidNow = () => { lock (said) return said.ToString(); };
        try
        {
            // Up to 50 rounds of 0.2 s, stopping once the game prints its connect failure.
            for (int i = 0; i < 50 && !saidNow().Contains("Could not connect"); i++)
            {
                game.StandardInput.WriteLine("wait 0.2");
                Loop.Run(0.2f);
            }
            Assert.Contains("Could not connect to server: InvalidPassword", saidNow());
        }
        finally
        {
            game.StandardInput.WriteLine("quit");
            if (!game.WaitForExit(10000)) game.Kill();
            Network.Disconnect();
            // incomingPassword is reset so later servers in this process accept connections
            // without a password.
            Network.incomingPassword = "";
        }
    }
}
