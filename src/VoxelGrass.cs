using UnityEngine;

/// <summary>
/// Example how to make grass: grass changes to dummy when there is something above it
/// </summary>

public class VoxelGrass : DefaultVoxelEvents {


	public override void OnBlockPlace(VoxelInfo voxelInfo) {

        Index above = voxelInfo.chunk.GetAdjacentIndex(voxelInfo.index, Direction.up);

        if (voxelInfo.chunk.GetVoxel(above) != 0)
        {
            voxelInfo.chunk.SetVoxel(voxelInfo.index, 1, true);
        }

        Index index = new Index(voxelInfo.index.x, voxelInfo.index.y - 1, voxelInfo.index.z);
        if (voxelInfo.GetVoxelType().VTransparency == Transparency.Solid && 
            voxelInfo.chunk.GetVoxel(index) == 2)
        {
            voxelInfo.chunk.SetVoxel(index, 1, true);
        }
		
	}

}
