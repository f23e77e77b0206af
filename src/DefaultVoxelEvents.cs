using UnityEngine;

/// <summary>
/// The events of an ordinary block: the codes the camera senders pass to OnMouseDown (1 place,
/// 2 other weapons, 6 shotguns, 7 knife, hatchet and katana, 8 sniper and Desert Eagle, any other
/// breaks) go to GlobalVoxelEvents.
/// </summary>
public class DefaultVoxelEvents : VoxelEvents
{
	public override void OnMouseDown(int mouseButton, VoxelInfo voxelInfo)
	{
		if (mouseButton == 2)
			GlobalVoxelEvents.OtherWeapoons(voxelInfo);
		else if (mouseButton == 6)
			GlobalVoxelEvents.Shotguns(voxelInfo);
		else if (mouseButton == 7)
			GlobalVoxelEvents.KnifeHatchetKatana(voxelInfo);
		else if (mouseButton == 8)
			GlobalVoxelEvents.SniperDEShoot(voxelInfo);
		else
			GlobalVoxelEvents.OnMouseDown(mouseButton, voxelInfo);
	}

	/// <summary>
	/// A solid block placed on grass turns the grass to dirt.
	/// </summary>
	public override void OnBlockPlace(VoxelInfo voxelInfo)
	{
		Index index = new Index(voxelInfo.index.x, voxelInfo.index.y - 1, voxelInfo.index.z);
		if (voxelInfo.GetVoxelType().VTransparency == Transparency.Solid && voxelInfo.chunk.GetVoxel(index) == 2)
			voxelInfo.chunk.SetVoxel(index, 1, true);
	}
}
