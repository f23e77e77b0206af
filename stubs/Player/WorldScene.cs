// Stand-in for the Game scene file: the voxel world's part. The Engine object (tag and name
// "Engine") holds the Engine and its block type prefabs, one for each voxel id from 0 (air) to 112.
using UnityEngine;

public static partial class Scenes
{
    static void World()
    {
        var engine = Make("Engine", typeof(Engine)).Tagged("Engine").GetComponent<Engine>();
        engine.lBlocks = new GameObject[113];
        for (int id = 0; id < engine.lBlocks.Length; id++)
        {
            var block = Prefab(BlockName(id), typeof(Voxel), id == 2 ? typeof(VoxelGrass) : id == 7 || id == 13 ? typeof(VoxelDoorOpenClose) : typeof(DefaultVoxelEvents));
            if (id == 0) block.GetComponent<Voxel>().VTransparency = Transparency.Transparent;
            engine.lBlocks[id] = block;
        }
    }

    static string BlockName(int id)
    {
        switch (id)
        {
            case 0: return "Air";
            case 1: return "Dirt";
            case 2: return "Grass";
            case 3: return "Trunk";
            case 4: return "BirchTrunk";
            case 7: return "DoorClosed";
            case 8: return "SakuraLeaves";
            case 9: return "Leaves";
            case 13: return "DoorOpen";
            default: return "Block" + id;
        }
    }
}
