// Stand-in for the Game scene file (level 1).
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
    }
}
