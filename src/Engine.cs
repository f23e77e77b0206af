using UnityEngine;

/// <summary>
/// The voxel engine, on the object tagged Engine: its settings, the block types (lBlocks, whose
/// index is the voxel id) and the lookups between positions, rays and voxels
/// </summary>

public class Engine : MonoBehaviour {

    public static int ChunkSpawnDistance = 2;
    public static bool SendCameraLookEvents = true;
    public static bool SendCursorEvents = false;
    public static bool EnableMultiplayer = false;
    public static bool MultiplayerTrackPosition = true;
    public static float TextureUnit = 0.125f;

    public static Engine Instance;
    public static BlokyClient BlokyNetwork; // the client of the server in play

    public GameObject[] lBlocks;

    public void Awake()
    {
        Instance = this;
    }

    public static GameObject GetVoxelGameObject(ushort voxelId)
    {
        return Instance.lBlocks[voxelId];
    }

    public static VoxelInfo VoxelRaycast(Vector3 origin, Vector3 direction, float range, bool ignoreTransparent = false)
    {
        return VoxelRaycast(new Ray(origin, direction), range, ignoreTransparent);
    }

    /// <summary>The voxel hit within range, with the cell in front of the face hit as adjacentIndex;
    /// null when no chunk is hit.</summary>
    public static VoxelInfo VoxelRaycast(Ray ray, float range, bool ignoreTransparent = false)
    {
        RaycastHit hit;
        while (Physics.Raycast(ray, out hit, range, 1 << LayerMask.NameToLayer("Chunk")))
        {
            Chunk chunk = hit.collider.GetComponent<Chunk>();
            // the normal faces the ray, so the voxel is behind the face and the free cell before it
            VoxelInfo info = new VoxelInfo(chunk.PositionToVoxelIndex(hit.point - hit.normal * 0.5f), chunk);
            info.adjacentIndex = chunk.PositionToVoxelIndex(hit.point + hit.normal * 0.5f);
            // an empty cell here means the ray left a see-through block by its far face
            if (info.GetVoxel() != 0 && (!ignoreTransparent || info.GetVoxelType().VTransparency == Transparency.Solid))
                return info;
            ray.origin = hit.point + ray.direction * 0.001f;
            range -= hit.distance + 0.001f;
        }
        return null;
    }

    /// <summary>The voxel at that position, or null outside the spawned chunks.</summary>
    public static VoxelInfo PositionToVoxelInfo(Vector3 position)
    {
        GameObject chunkObject = PositionToChunk(position);
        if (chunkObject == null) return null;
        Chunk chunk = chunkObject.GetComponent<Chunk>();
        return new VoxelInfo(chunk.PositionToVoxelIndex(position), chunk);
    }

    public static Vector3 VoxelInfoToPosition(VoxelInfo voxelInfo)
    {
        return voxelInfo.chunk.VoxelIndexToPosition(voxelInfo.index);
    }

    /// <summary>The spawned chunk's object at that position, or null.</summary>
    public static GameObject PositionToChunk(Vector3 position)
    {
        Chunk chunk = ChunkManager.GetChunk(Mathf.FloorToInt((position.x + 0.5f) / Chunk.SideLength),
            Mathf.FloorToInt((position.y + 0.5f) / Chunk.SideLength), Mathf.FloorToInt((position.z + 0.5f) / Chunk.SideLength));
        return chunk == null ? null : chunk.gameObject;
    }

}
