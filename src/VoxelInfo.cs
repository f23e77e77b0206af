using UnityEngine;

/// <summary>
/// A voxel of a chunk; adjacentIndex is the empty cell in front of it, where a block can go
/// </summary>

public class VoxelInfo {

    public Index index;
    public Index adjacentIndex;
    public Chunk chunk;

    public VoxelInfo(Index setIndex, Chunk setChunk)
    {
        index = setIndex;
        chunk = setChunk;
    }

    public ushort GetVoxel()
    {
        return chunk.GetVoxel(index);
    }

    public Voxel GetVoxelType()
    {
        return Engine.GetVoxelGameObject(GetVoxel()).GetComponent<Voxel>();
    }

    /// <summary>True with the index of a solid neighbour of this cell.</summary>
    public bool FindAdjacent(out Index adjacent)
    {
        for (int d = 0; d < 6; d++)
        {
            adjacent = chunk.GetAdjacentIndex(index, (Direction)d);
            if (Engine.GetVoxelGameObject(chunk.GetVoxel(adjacent)).GetComponent<Voxel>().VTransparency == Transparency.Solid)
                return true;
        }
        adjacent = null;
        return false;
    }

}
