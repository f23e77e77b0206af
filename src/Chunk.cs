using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A cube of voxels, SideLength a side: voxel (x, y, z) is the unit cube centred on the chunk's
/// position + (x, y, z). Its mesh holds the faces of its solid voxels that face a see-through cell.
/// </summary>

public class Chunk : MonoBehaviour {

    public const int SideLength = 16;

    public ushort[] VoxelData = new ushort[SideLength * SideLength * SideLength];
    public Index ChunkIndex;
    public bool FlagToUpdate; // the mesh is rebuilt once ChunkManager has spawned the chunks

    // up, down, right, left, forward, back (Direction), and two sides of each face
    static readonly Vector3[] normals = { Vector3.up, Vector3.down, Vector3.right, Vector3.left, Vector3.forward, Vector3.back };
    static readonly Vector3[] sidesU = { Vector3.right, Vector3.forward, Vector3.forward, Vector3.up, Vector3.up, Vector3.right };
    static readonly Vector3[] sidesV = { Vector3.forward, Vector3.right, Vector3.up, Vector3.forward, Vector3.right, Vector3.up };

    public ushort GetVoxel(Index index)
    {
        return GetVoxel(index.x, index.y, index.z);
    }

    ushort GetVoxel(int x, int y, int z)
    {
        if (Inside(x, y, z)) return VoxelData[(x * SideLength + y) * SideLength + z];
        Chunk other = Beyond(x, y, z);
        return other == null ? (ushort)0 : other.GetVoxel(Wrap(x), Wrap(y), Wrap(z));
    }

    public void SetVoxel(Index index, ushort data, bool updateMesh)
    {
        SetVoxel(index.x, index.y, index.z, data, updateMesh);
    }

    /// <summary>A place outside this chunk is written to the spawned chunk that holds it, else nowhere.</summary>
    public void SetVoxel(int x, int y, int z, ushort data, bool updateMesh)
    {
        if (!Inside(x, y, z))
        {
            Chunk other = Beyond(x, y, z);
            if (other != null) other.SetVoxel(Wrap(x), Wrap(y), Wrap(z), data, updateMesh);
            return;
        }
        VoxelData[(x * SideLength + y) * SideLength + z] = data;
        if (!updateMesh) return;
        UpdateMesh();
        // a voxel on a side of the chunk also shows or hides a face of the chunk beside it
        for (int d = 0; d < 6; d++)
        {
            Vector3 n = normals[d];
            Chunk other = Beyond(x + (int)n.x, y + (int)n.y, z + (int)n.z);
            if (other != null && other != this) other.UpdateMesh();
        }
    }

    public Index GetAdjacentIndex(Index index, Direction direction)
    {
        Vector3 n = normals[(int)direction];
        return new Index(index.x + (int)n.x, index.y + (int)n.y, index.z + (int)n.z);
    }

    public Vector3 VoxelIndexToPosition(Index index)
    {
        return transform.position + new Vector3(index.x, index.y, index.z);
    }

    public Index PositionToVoxelIndex(Vector3 position)
    {
        Vector3 local = position - transform.position;
        return new Index(Mathf.FloorToInt(local.x + 0.5f), Mathf.FloorToInt(local.y + 0.5f), Mathf.FloorToInt(local.z + 0.5f));
    }

    static bool Inside(int x, int y, int z)
    {
        return x >= 0 && y >= 0 && z >= 0 && x < SideLength && y < SideLength && z < SideLength;
    }

    static int Wrap(int i)
    {
        return ((i % SideLength) + SideLength) % SideLength;
    }

    /// <summary>The spawned chunk that holds this chunk's place (x, y, z), or null.</summary>
    Chunk Beyond(int x, int y, int z)
    {
        return ChunkManager.GetChunk(ChunkIndex.x + Mathf.FloorToInt(x / (float)SideLength),
            ChunkIndex.y + Mathf.FloorToInt(y / (float)SideLength), ChunkIndex.z + Mathf.FloorToInt(z / (float)SideLength));
    }

    void UpdateMesh()
    {
        if (ChunkManager.Spawning) FlagToUpdate = true;
        else RebuildMesh();
    }

    /// <summary>Builds the mesh of the faces of the solid voxels that face a see-through cell; a cell
    /// in no spawned chunk counts as solid.</summary>
    public void RebuildMesh()
    {
        FlagToUpdate = false;
        GameObject[] blocks = Engine.Instance.lBlocks;
        var solid = new bool[blocks.Length];
        var textures = new Vector2[blocks.Length][];
        for (int i = 0; i < blocks.Length; i++)
        {
            Voxel type = blocks[i].GetComponent<Voxel>();
            solid[i] = type.VTransparency == Transparency.Solid;
            textures[i] = type.VTexture;
        }
        var beside = new Chunk[6];
        for (int d = 0; d < 6; d++)
            beside[d] = ChunkManager.GetChunk(ChunkIndex.x + (int)normals[d].x, ChunkIndex.y + (int)normals[d].y, ChunkIndex.z + (int)normals[d].z);

        var vertices = new List<Vector3>();
        var uv = new List<Vector2>();
        var triangles = new List<int>();
        for (int x = 0; x < SideLength; x++)
            for (int y = 0; y < SideLength; y++)
                for (int z = 0; z < SideLength; z++)
                {
                    ushort id = VoxelData[(x * SideLength + y) * SideLength + z];
                    if (id == 0) continue;
                    for (int d = 0; d < 6; d++)
                    {
                        Vector3 n = normals[d];
                        int nx = x + (int)n.x, ny = y + (int)n.y, nz = z + (int)n.z;
                        bool hidden = Inside(nx, ny, nz) ? solid[VoxelData[(nx * SideLength + ny) * SideLength + nz]]
                            : beside[d] == null || solid[beside[d].VoxelData[(Wrap(nx) * SideLength + Wrap(ny)) * SideLength + Wrap(nz)]];
                        if (hidden) continue;
                        Vector3 centre = new Vector3(x, y, z) + n * 0.5f, u = sidesU[d] * 0.5f, v = sidesV[d] * 0.5f;
                        Vector2 cell = textures[id].Length > d ? textures[id][d] : textures[id][0];
                        int first = vertices.Count;
                        vertices.Add(centre - u - v);
                        vertices.Add(centre - u + v);
                        vertices.Add(centre + u + v);
                        vertices.Add(centre + u - v);
                        uv.Add(cell * Engine.TextureUnit);
                        uv.Add((cell + new Vector2(0, 1)) * Engine.TextureUnit);
                        uv.Add((cell + new Vector2(1, 1)) * Engine.TextureUnit);
                        uv.Add((cell + new Vector2(1, 0)) * Engine.TextureUnit);
                        triangles.AddRange(new[] { first, first + 1, first + 2, first, first + 2, first + 3 });
                    }
                }

        var mesh = new Mesh();
        mesh.vertices = vertices.ToArray();
        mesh.uv = uv.ToArray();
        mesh.triangles = triangles.ToArray();
        mesh.RecalculateNormals();
        GetComponent<MeshFilter>().sharedMesh = mesh;
        GetComponent<MeshCollider>().sharedMesh = mesh;
    }

}
