/*
 * Toggles a clicked door voxel between block 13 and block 7 on a left click.
 */
using UnityEngine;

/// <summary>
/// Example of clicking a voxel: open and close doors
/// </summary>

public class VoxelDoorOpenClose : DefaultVoxelEvents {

	public override void OnMouseDown(int mouseButton, VoxelInfo voxelInfo)
    {

        // Other buttons and any other block id leave the voxel unchanged.
        if (mouseButton == 0)
        {

            if (voxelInfo.GetVoxel() == 13)
            {
            

                Voxel.ChangeBlock(voxelInfo, 7);
                Debug.Log("Close door");

            }
            else if (voxelInfo.GetVoxel() == 7)
            {

                Voxel.ChangeBlock(voxelInfo, 13);
                Debug.Log("Open Door");
            }
        }
 
    }

}
