using UnityEngine;

/// <summary>
/// Tracks collisions with voxels and sends events to him
/// </summary>

public class ColliderEventsSender : MonoBehaviour {

	Index LastIndex;
	Chunk LastChunk;

	public void Update () {

		//find chunk where this gameobject are in the world
		GameObject chunkGO = Engine.PositionToChunk(transform.position);
		if (chunkGO == null) {
			//something is wrong - this gameobject not in the chunk
			//we do nothing
			return;
		}
		Chunk chunk = chunkGO.GetComponent<Chunk>();

		//get voxel index from chunk
		Index index = chunk.PositionToVoxelIndex(transform.position);
		//get voxel info
		VoxelInfo info = new VoxelInfo(index, chunk);

		//instantiate voxel gameobject with defined material and mesh
		GameObject dummy = GameObject.Instantiate(Engine.GetVoxelGameObject(info.GetVoxel()));

		VoxelEvents e = dummy.GetComponent<VoxelEvents>();
		if (e != null) {

			//if we colliding with another voxel or another chunk
			if (chunk != LastChunk || !index.IsEqual(LastIndex)) {

				e.OnBlockEnter(this.gameObject, info);

			} else { //or if we still colliding with voxel
				
				e.OnBlockStay(this.gameObject, info);
			}

			LastChunk = chunk;
			LastIndex = index;
		}

		//destroy dummy voxel because we dont need it anymore
		Destroy(dummy);

	}

}
