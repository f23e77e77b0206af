using UnityEngine;

/// <summary>
/// The block type: sits on each block prefab of Engine.lBlocks, whose index is the voxel id
/// </summary>

public class Voxel : MonoBehaviour {

    // texture cell of each face group (up, down, right, left, forward, back), in TextureUnits
    public Vector2[] VTexture = new Vector2[6];
    public Transparency VTransparency = Transparency.Solid;

    public static void ChangeBlock(VoxelInfo voxelInfo, ushort data)
    {
        voxelInfo.chunk.SetVoxel(voxelInfo.index, data, true);
    }

}
