// Stand-in for the Game scene file (level 1). Started as "-- Game <login> <team> [<mode> [Zombie]]"
// it plays online, as the lobby hands such a game over: a Lobby (team deathmatch) kept on load,
// the game's mode in GameInfo, and the connection to the server that LobbyServer names.
using System;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    public static void Game()
    {
        World();

        var player = Make("Player", typeof(FPSInputController), typeof(CharacterMotor), typeof(BoxCollider)).Tagged("Player").At(0, 20, 0);
        player.GetComponent<BoxCollider>().size = new Vector3(0.8f, 1.8f, 0.8f);
        var chest = Make("Chest", player.transform).At(0, 0.6f, 0);
        Make("Main Camera", chest.transform, typeof(Camera), typeof(CameraBeauty), typeof(Animator), typeof(AudioListener)).Tagged("MainCamera");

        var canvas = Canvas();
        var joystick = Make("Joystick", canvas, typeof(RectTransform), typeof(MovingJoystick)).At(-500, -250, 0).GetComponent<MovingJoystick>();
        joystick.canvas = (RectTransform)canvas;
        joystick.player = player.transform;
        joystick.radius = 100;
        var rotation = Make("RotationPanel", canvas, typeof(RectTransform), typeof(RotationPanel)).At(300, 0, 0).GetComponent<RotationPanel>();
        rotation.player = player.transform;
        rotation.chest = chest.transform;
        rotation.sensX = 0.2f;
        rotation.sensY = 0.2f;

        var block = Make("SelectedBlock", typeof(SelectedBlockInst), typeof(BoxCollider), typeof(MeshRenderer)).Tagged("SelectedBlock").At(0, 40, 0);
        block.GetComponent<BoxCollider>().isTrigger = true;

        var spawner = Make("GunSpawner", typeof(SpawnerGuns)).At(4, 22, 4).GetComponent<SpawnerGuns>();
        spawner.Ak47GO = Prefab("Ak47");
        spawner.BerettaGO = Prefab("Beretta");
        spawner.SniperGO = Prefab("Sniper");
        spawner.ShotgunGO = Prefab("Shotgun");
        spawner.GrenadeGO = Prefab("Grenade");
        spawner.MP5GO = Prefab("MP5");
        spawner.M14GO = Prefab("M14");
        spawner.SpasGO = Prefab("Spas");
        spawner.HatchetGO = Prefab("Hatchet");

        var sfx = Make("SFXManager", typeof(SFXSoundManager)).GetComponent<SFXSoundManager>();
        sfx.BodyShoot = new AudioClip("BodyShoot");
        sfx.ChunkShoot = new[] { new AudioClip("ChunkShoot1"), new AudioClip("ChunkShoot2"), new AudioClip("ChunkShoot3") };

        bool online = Arguments.Length >= 2;
        if (online)
        {
            var lobby = Make("Lobby", typeof(Lobby)).Tagged("Lobby").GetComponent<Lobby>();
            lobby.LogIn = Arguments[0];
            lobby.ID = Arguments[1];
            lobby.TeamDeathmatch = true;
            UnityEngine.Object.DontDestroyOnLoad(lobby.gameObject);
            GameInfo.PlayerID = Arguments[1];
        }
        GameInfo.GameMode = Arguments.Length >= 3 ? Arguments[2] : null;
        GameInfo.Zombie = Arguments.Length >= 4 && Arguments[3] == "Zombie";
        Engine.EnableMultiplayer = online;
        Engine.SendCursorEvents = true;
        Engine.ChunkSpawnDistance = 1;
        if (!GameInfo.Instance)
        {
            var info = Make("GameInfo", typeof(GameInfo)).GetComponent<GameInfo>();
            info.ChunkTexture = new Texture2D("Blocks");
            info.WeapoonImages = Array.ConvertAll(new[] { "Rifle", "Sniper", "DesertEagle", "Knife", "Hatchet", "Katana", "Shotgun", "Spas", "Grenade", "Bazooka", "Suicided" }, n => new Sprite(n));
            info.ContraSkins = new Material[8];
            info.TerrorSkins = new Material[8];
            for (int i = 0; i < 8; i++)
            {
                info.ContraSkins[i] = new Material("Contra " + (PlayerSkin)i);
                info.TerrorSkins[i] = new Material("Terror " + (PlayerSkin)i);
            }
        }

        var server = Make("LobbyServer", typeof(LobbyServer)).GetComponent<LobbyServer>();
        server.ServerIP = "127.0.0.1";
        server.Port = CloudPort();

        // The Engine object (WorldScene.cs) gets the game's parts.
        var engine = GameObject.Find("Engine");
        engine.AddComponent<ChunkLoader>();
        engine.AddComponent<Inventory>();
        var inventory = engine.AddComponent<NewInventory>();
        engine.AddComponent<ConnectionInitializer>();

        // Item prefabs: Resources "Items", whose name order is the id order.
        for (int id = 0; id <= 140; id++)
        {
            var item = Prefab(id.ToString("000"), typeof(RectTransform), typeof(Image), typeof(Text), typeof(Item), typeof(DragHandler)).Tagged("Items");
            item.GetComponent<Item>().NumberItem = (ushort)id;
            item.GetComponent<Item>().QuantityOfItem = 1;
            // Unity's Resources has no call to add assets at run time; Register stands in for
            // prefabs kept in a Resources folder named Items.
            Resources.Register("Items", item);
        }

        // The player's parts, and the first-person models under the camera.
        var camera = GameObject.Find("Main Camera");
        camera.AddComponent<vp_FPCamera>();
        player.AddComponent<vp_FPController>();
        player.AddComponent<vp_FPInput>();
        player.AddComponent<Unit>();
        player.AddComponent<PlayerControl>();
        player.AddComponent<PlayerAudio>().HitBlockKnifeSND = Sound(player, "HitBlockKnife");
        var anim = player.AddComponent<PlayerAnim>();
        var shooter = player.AddComponent<CameraEventsSenderOld>();
        var builder = player.AddComponent<CameraEventsSender>();
        foreach (var model in new[] { "fps_beretta", "fps_pistol", "fps_deagle", "fps_ak47", "fps_rifle", "fps_pipe_shotgun", "fps_shotgun", "fps_awp",
            "fps_mp5", "fps_knife", "fps_hatchet", "fps_frag_grenade", "fps_block", "fps_uzi", "fps_m9", "fps_katana" })
            Sound(Make(model, camera.transform, typeof(Animator)), model.Substring(4) + "Shot");
        for (int i = 0; i < 4; i++) Make("SniperPart" + i, GameObject.Find("fps_awp").transform);
        foreach (var model in new[] { "block_blue", "block_red" })
            Make(model, camera.transform, typeof(SkinnedMeshRenderer)).GetComponent<SkinnedMeshRenderer>().sharedMaterial = new Material("Blocks");
        anim.EndGrenadeGO = Make("EndGrenade", camera.transform).At(0.3f, -0.2f, 0.5f);
        anim.EndBazookaGO = Make("EndBazooka", camera.transform).At(0.3f, -0.2f, 1f);
        anim.PistolCartrige = Make("PistolCartrige", camera.transform, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
        anim.RifleCartrige = Make("RifleCartrige", camera.transform, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
        anim.ShotgunCartrige = Make("ShotgunCartrige", camera.transform, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
        anim.Bullet = Prefab("Bullet");
        anim.Flashes = new[] { Prefab("Flash0"), Prefab("Flash1"), Prefab("Flash2") };
        anim.GrenadeForLaunch = Prefab("ThrownGrenade", typeof(Rigidbody), typeof(Grenade));
        anim.Counter = new Material("Counter");
        anim.AllWillyObjects = new[] { Make("Willy", player.transform, typeof(SkinnedMeshRenderer)).GetComponent<SkinnedMeshRenderer>() };
        anim.ReloadPistol = Sound(player, "ReloadPistol");
        anim.ReloadRifle = Sound(player, "ReloadRifle");
        anim.ReloadShotgun = Sound(player, "ReloadShotgun");
        anim.ReloadSniper = Sound(player, "ReloadSniper");
        anim.ReloadMP5 = Sound(player, "ReloadMP5");
        anim.EmptyMagazine = Sound(player, "EmptyMagazine");
        anim.HeadShoot = Sound(player, "HeadShoot");
        anim.GetDamageSND = Sound(player, "GetDamage");
        shooter.Range = 5;
        shooter.Bang = Prefab("Bang");
        shooter.BigBang = Prefab("BigBang");
        shooter.Cracks = new[] { new Material("Crack0"), new Material("Crack1") };
        builder.DustFromChunk = Prefab("DustFromChunk");
        builder.SelectBlockPrefab = Prefab("SelectBlock");
        builder.DeleteBlockPrefab = Prefab("DeleteBlock");
        Make("ChunkDust", typeof(ParticleSystem), typeof(Dust));
        Make("PhotonServer", typeof(PhotonView), typeof(PhotonServer));

        // The HUD.
        Label("HealthIndicator", canvas);
        Label("NumGoldText", canvas);
        Label("ClipCountText", canvas);
        Label("DeadTimer", Hud("DeathPanel", canvas).transform);
        foreach (var panel in new[] { "RedPanel", "ComandWinPanel", "TeamPanel", "EndGamePanel", "LostConnection", "GoldRevenue",
            "PistolClipImage", "RifleClipImage", "ShotgunClipImage", "SniperCrosshairImage", "SniperButton" })
            Hud(panel, canvas);
        Hud("Timer", canvas).Tagged("Time");
        var slots = Hud("ItemPanel", canvas).transform;
        for (int i = 0; i < 12; i++) Make("Slot" + i, slots, typeof(RectTransform), typeof(Slot));
        inventory.SelectBuildItemPanel = Hud("SelectBuildItemPanel", canvas);
        inventory.SelectBuildItemButton = Hud("SelectBuildItemButton", canvas);
        inventory.GoldCoinsPanel = Hud("GoldCoinsPanel", canvas);
        inventory.GoldCoinsText = Label("GoldCoinsText", inventory.GoldCoinsPanel.transform);
        inventory.SilverCoinsText = Label("SilverCoinsText", canvas);
        var brush = Make("Brush", canvas, typeof(RectTransform), typeof(Brush)).GetComponent<Brush>();
        brush.BrushPanel = Hud("BrushPanel", brush.transform);
        Make("GameUI", canvas, typeof(RectTransform), typeof(GameUI)).GetComponent<GameUI>().EnemyName = Label("EnemyName", canvas);
        var line = Prefab("KillLine", typeof(RectTransform));
        var names = Make("Line", line.transform, typeof(RectTransform)).transform;
        Label("Killer", names);
        Hud("Weapon", names);
        Label("Killed", names);
        Make("KillerPanel", canvas, typeof(RectTransform), typeof(KillerPanel)).GetComponent<KillerPanel>().LinePrefab = line;

        if (online)
            engine.GetComponent<ConnectionInitializer>().ConnectToServer();
    }

    static GameObject Hud(string name, Transform parent)
    {
        return Make(name, parent, typeof(RectTransform), typeof(Image));
    }
}
