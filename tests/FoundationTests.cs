/*
 * Tests of single game parts, most of them run in a loaded scene: the gun spawner, sounds, the
 * build highlight, touch rotation and the joystick, and camera shake, plus plain classes such as
 * room sorting and the binary saver. Scene tests load a scene through TestScene and drive it with
 * typed command lines such as "wait" and "drag". They then check either object state or the
 * printed output that TestScene.Load returns.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class FoundationTests
{
    [Fact]
    public void SpawnerGunsSpawnsAFlyingGunEvery12Seconds()
    {
        TestScene.Load("Game");
        // One gun is already there after the first frames, and another 12 s brings exactly one
        // more.
        TestScene.Do("wait 0.2");
        Assert.Single(Guns());
        TestScene.Do("wait 12");
        var guns = Guns();
        Assert.Equal(2, guns.Length);
        Assert.All(guns, g => Assert.EndsWith("(Clone)", g.name));
    }

    static FlyGun[] Guns()
    {
        // Searches every live object, so guns from any spawner are counted.
        return GameObject.Live.Select(g => g.GetComponent<FlyGun>()).Where(g => g != null).ToArray();
    }

    [Fact]
    public void SfxManagerPlaysShotSounds()
    {
        var output = TestScene.Load("Game");
        TestScene.Do("SFXManager ChunkShootSND", "SFXManager BodyShootSND");
        // \r is stripped so the line end also matches Windows output; the sound played is one of
        // the three ChunkShoot variants.
        Assert.Matches("SFXManager plays ChunkShoot[123]\n", output.ToString().Replace("\r", ""));
        Assert.Contains("SFXManager plays BodyShoot", output.ToString());
    }

    [Fact]
    public void HighlightBlockCantBuildWhileTaggedColliderOverlaps()
    {
        TestScene.Load("Game");
        var block = TestScene.Find<SelectedBlockInst>("SelectedBlock");
        // An untagged collider at the highlight's spot does not block building, the Player's
        // collider does, and empty air at height 60 does not.
        var crate = Scenes.Make("Crate", typeof(BoxCollider)).At(10, 40, 0);
        block.transform.position = crate.transform.position;
        TestScene.Do("wait 0.1");
        Assert.False(block.CantBuild);

        block.transform.position = GameObject.Find("Player").transform.position;
        TestScene.Do("wait 0.1");
        Assert.True(block.CantBuild);

        block.transform.position = new Vector3(0, 60, 0);
        TestScene.Do("wait 0.1");
        Assert.False(block.CantBuild);
    }

    [Fact]
    public void RotationPanelTurnsPlayerAndHoldsPitch()
    {
        TestScene.Load("Game");
        TestScene.Do("drag RotationPanel 10 0");
        // Worked numbers: a 10 px drag across turns the player 2°, that is 0.2° per pixel.
        Assert.Equal(2f, GameObject.Find("Player").transform.eulerAngles.y, 2);

        var chest = GameObject.Find("Chest").transform;
        TestScene.Do("drag RotationPanel 0 -100");
        // A 100 px drag upward tilts the chest to 20° at the same rate.
        Assert.Equal(20f, chest.localEulerAngles.x, 2);
        TestScene.Do("drag RotationPanel 0 -300");
        // Another 300 px would reach 80°, but pitch stops at 66.4°.
        Assert.Equal(66.4f, chest.localEulerAngles.x, 1);
        TestScene.Do("drag RotationPanel 0 300", "drag RotationPanel 0 400");
        // 700 px down from 66.4° would reach -73.6°, but the limit is -66.4°, which
        // localEulerAngles reports as 360 - 66.4 = 293.6.
        Assert.Equal(293.6f, chest.localEulerAngles.x, 1);
    }

    [Fact]
    public void JoystickMovesKnobWithinRadiusAndDrivesPlayer()
    {
        TestScene.Load("Game");
        var knob = GameObject.Find("Joystick").transform;
        Vector3 rest = knob.localPosition;
        var input = TestScene.Find<FPSInputController>("Player");
        var motor = input.GetComponent<CharacterMotor>();
        var camera = Camera.main;

        TestScene.Do("drag Joystick 0 90");
        // A 90 px drag gives 0.9, so the knob's full range is 100 px; the 300 px drag below
        // confirms this by stopping at 100.
        Assert.Equal(0.9f, input.directionVector.z, 3);
        Assert.Equal(0.9f, camera.GetComponent<Animator>().GetFloat("Speed"), 3);
        Assert.Equal(1, camera.GetComponent<CameraBeauty>().fovEffect);
        TestScene.Do("wait 0.1");
        Assert.Equal(65f, camera.fieldOfView);

        TestScene.Do("drag Joystick 0 300");
        Assert.Equal(100f, (knob.localPosition - rest).magnitude, 2);

        // On release, horizontal velocity is cleared while the vertical part, such as falling, is
        // kept.
        motor.movement.velocity = new Vector3(3, -2, 3);
        TestScene.Do("enddrag Joystick");
        Assert.Equal(rest, knob.localPosition);
        Assert.Equal(new Vector3(0, -2, 0), motor.movement.velocity);
        Assert.Equal(0, camera.GetComponent<CameraBeauty>().fovEffect);
    }

    [Fact]
    public void CameraShakeReturnsCameraToItsPlace()
    {
        TestScene.Load("Game");
        var camera = Camera.main.transform;
        Vector3 start = camera.localPosition;
        var beauty = camera.GetComponent<CameraBeauty>();
        beauty.StartCoroutine(beauty.ShakeCamera(0.5f));
        TestScene.Do("wait 0.06");
        // 0.06 s in, the camera is off its place; 0.5 s later the shake has ended exactly where it
        // began.
        Assert.NotEqual(start, camera.localPosition);
        TestScene.Do("wait 0.5");
        Assert.Equal(start, camera.localPosition);
    }

    [Fact]
    public void RandomRoomsSortByPingHighestFirst()
    {
        var rooms = new List<RandomRoom> { new RandomRoom { Ping = 50 }, new RandomRoom { Ping = 80 }, new RandomRoom { Ping = 20 } };
        rooms.Sort();
        // Sorting puts the highest ping first, and any room compares greater than null.
        Assert.Equal(new[] { 80, 50, 20 }, rooms.Select(r => r.Ping));
        Assert.Equal(1, rooms[0].CompareTo(null));
    }

    [Fact]
    public void BinarySaverReadsBackWhatItWrote()
    {
        string file = Path.Combine(Path.GetTempPath(), "game-tests", Path.GetRandomFileName());
        Directory.CreateDirectory(Path.GetDirectoryName(file));
        var data = new Hashtable { { "Gold", 12 }, { "Name", "Bloky" } };
        BinarySaver.Save(data, file);
        var loaded = (Hashtable)BinarySaver.Load(file);
        Assert.Equal(12, loaded["Gold"]);
        Assert.Equal("Bloky", loaded["Name"]);
        // A missing file gives null rather than an exception.
        Assert.Null(BinarySaver.Load(file + ".missing"));
    }

    [Fact]
    public void ListServerShowsItsName()
    {
        var output = TestScene.Load("Lobby");
        // Loading the Lobby prints the name line of its local list server.
        Assert.Contains("NameServer: Local server", output.ToString());
    }
}
