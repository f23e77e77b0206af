using UnityEngine;

/// <summary>
/// What building and weapons do to blocks.
/// </summary>
public static class GlobalVoxelEvents
{
	/// <summary>
	/// Button 1 places the selected block in the cell in front of the voxel and takes one from
	/// the team block stack; any other button breaks the voxel.
	/// </summary>
	public static void OnMouseDown(int mouseButton, VoxelInfo voxelInfo)
	{
		if (mouseButton != 1)
		{
			Break(voxelInfo);
			return;
		}
		ushort block = SelectedBlock();
		bool taken;
		if (NewInventory.Instance.SelectedItem != 0)
			taken = NewInventory.Instance.ReduceInventoryItem(GameInfo.PlayerID == "Contra" ? (ushort)ItemNames.Block : (ushort)ItemNames.FireBox, 1);
		else
		{
			GameObject lobby = Inventory.Instance.MyLobby;
			taken = Inventory.Instance.ReduceInventoryItem(lobby && lobby.GetComponent<Lobby>().ID == "Contra" ? (ushort)ItemNames.Block : (ushort)ItemNames.FireBox, 1);
		}
		if (!taken)
			return;
		voxelInfo.chunk.SetVoxel(voxelInfo.adjacentIndex, block, true);
		VoxelInfo placed = new VoxelInfo(voxelInfo.adjacentIndex, voxelInfo.chunk);
		Engine.GetVoxelGameObject(block).GetComponent<VoxelEvents>().OnBlockPlace(placed);
	}

	/// <summary>
	/// Builder mode: button 1 fills with the selected block the cells in front of the voxels
	/// between start and end, button 2 clears the voxels between them, all at start's height.
	/// </summary>
	public static void OnMouseUp(int mouseButton, VoxelInfo start, VoxelInfo end)
	{
		Vector3 from = start.chunk.VoxelIndexToPosition(mouseButton == 1 ? start.adjacentIndex : start.index);
		Vector3 to = end.chunk.VoxelIndexToPosition(mouseButton == 1 ? end.adjacentIndex : end.index);
		ushort block = mouseButton == 1 ? SelectedBlock() : (ushort)0;
		for (float x = Mathf.Min(from.x, to.x); x <= Mathf.Max(from.x, to.x); x++)
			for (float z = Mathf.Min(from.z, to.z); z <= Mathf.Max(from.z, to.z); z++)
			{
				VoxelInfo cell = Engine.PositionToVoxelInfo(new Vector3(x, from.y, z));
				if (cell != null)
					cell.chunk.SetVoxel(cell.index, block, true);
			}
	}

	public static void KnifeHatchetKatana(VoxelInfo voxelInfo)
	{
		Break(voxelInfo);
	}

	public static void OtherWeapoons(VoxelInfo voxelInfo)
	{
		Break(voxelInfo);
	}

	public static void Shotguns(VoxelInfo voxelInfo)
	{
		Break(voxelInfo);
	}

	public static void SniperDEShoot(VoxelInfo voxelInfo)
	{
		Break(voxelInfo);
	}

	public static void Grenade(VoxelInfo voxelInfo)
	{
		Break(voxelInfo);
	}

	static void Break(VoxelInfo voxelInfo)
	{
		voxelInfo.chunk.SetVoxel(voxelInfo.index, 0, true);
	}

	/// <summary>
	/// NewInventory's selection, or Inventory's where NewInventory has none, where that is a block
	/// type; else the team block the player holds (BlueBriks for Contra, RedBriks otherwise).
	/// </summary>
	static ushort SelectedBlock()
	{
		ushort block = NewInventory.Instance.SelectedItem != 0 ? NewInventory.Instance.SelectedItem : Inventory.Instance.SelectedItem;
		if (block != 0 && block < Engine.Instance.lBlocks.Length)
			return block;
		return GameInfo.PlayerID == "Contra" ? (ushort)ItemNames.Block : (ushort)ItemNames.FireBox;
	}
}
