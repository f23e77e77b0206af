using UnityEngine;

/// <summary>
/// The events of a block type: each does nothing until a block type overrides it
/// </summary>

public class VoxelEvents : MonoBehaviour {

    public virtual void OnLook(VoxelInfo voxelInfo) { }

    public virtual void OnMouseDown(int mouseButton, VoxelInfo voxelInfo) { }

    public virtual void OnMouseUp(int mouseButton, VoxelInfo voxelInfo) { }

    public virtual void OnMouseHold(int mouseButton, VoxelInfo voxelInfo) { }

    public virtual void OnBlockEnter(GameObject enteringObject, VoxelInfo voxelInfo) { }

    public virtual void OnBlockStay(GameObject stayingObject, VoxelInfo voxelInfo) { }

    public virtual void OnBlockPlace(VoxelInfo voxelInfo) { }

}
