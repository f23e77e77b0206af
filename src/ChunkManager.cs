using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Spawns the chunks and generates them: ground (dirt under grass) and, on every other chunk, a tree
/// </summary>

public static class ChunkManager {

    static readonly Dictionary<(int, int, int), Chunk> chunks = new Dictionary<(int, int, int), Chunk>();

    // while true, meshes wait to be rebuilt until the new chunks are generated
    public static bool Spawning;

    /// <summary>The spawned chunk at that chunk index, or null.</summary>
    public static Chunk GetChunk(int x, int y, int z)
    {
        Chunk chunk;
        return chunks.TryGetValue((x, y, z), out chunk) && chunk != null ? chunk : null;
    }

    /// <summary>Spawns and generates the chunks within Engine.ChunkSpawnDistance of chunk index (x, y, z).</summary>
    public static void SpawnChunks(int x, int y, int z)
    {
        int distance = Engine.ChunkSpawnDistance;
        var spawned = new List<Chunk>();
        Spawning = true;
        try
        {
            for (int cx = x - distance; cx <= x + distance; cx++)
                for (int cy = y - distance; cy <= y + distance; cy++)
                    for (int cz = z - distance; cz <= z + distance; cz++)
                        if (GetChunk(cx, cy, cz) == null) spawned.Add(SpawnChunk(cx, cy, cz));
            foreach (Chunk chunk in spawned) GenerateGround(chunk);
            foreach (Chunk chunk in spawned) GenerateTree(chunk);
        }
        finally { Spawning = false; }
        foreach (Chunk chunk in new List<Chunk>(chunks.Values))
            if (chunk != null && chunk.FlagToUpdate) chunk.RebuildMesh();
    }

    static Chunk SpawnChunk(int x, int y, int z)
    {
        var go = new GameObject("Chunk " + x + "," + y + "," + z, typeof(MeshFilter), typeof(MeshRenderer), typeof(MeshCollider), typeof(Chunk));
        go.tag = "Chunk";
        go.layer = LayerMask.NameToLayer("Chunk");
        go.transform.position = new Vector3(x, y, z) * Chunk.SideLength;
        // the chunks show the texture chosen in the lobby's options
        go.GetComponent<MeshRenderer>().material = new Material("Chunk") { mainTexture = GameInfo.Instance.ChunkTexture };
        Chunk chunk = go.GetComponent<Chunk>();
        chunk.ChunkIndex = new Index(x, y, z);
        chunks[(x, y, z)] = chunk;
        // it and the chunks beside it get their meshes once all are generated
        chunk.FlagToUpdate = true;
        for (int d = 0; d < 6; d++)
        {
            Index n = chunk.GetAdjacentIndex(chunk.ChunkIndex, (Direction)d);
            Chunk other = GetChunk(n.x, n.y, n.z);
            if (other != null) other.FlagToUpdate = true;
        }
        return chunk;
    }

    /// <summary>The world height of the grass at column (x, z): low hills.</summary>
    static int GroundHeight(int x, int z)
    {
        return 8 + Mathf.RoundToInt(2 * Mathf.Sin(x * 0.2f) + 2 * Mathf.Sin(z * 0.15f));
    }

    static void GenerateGround(Chunk chunk)
    {
        Index c = chunk.ChunkIndex;
        for (int x = 0; x < Chunk.SideLength; x++)
            for (int z = 0; z < Chunk.SideLength; z++)
            {
                int top = GroundHeight(c.x * Chunk.SideLength + x, c.z * Chunk.SideLength + z) - c.y * Chunk.SideLength;
                for (int y = 0; y < Chunk.SideLength && y <= top; y++)
                    chunk.SetVoxel(x, y, z, (ushort)(y < top ? 1 : 2), false);
            }
    }

    /// <summary>A tree on the ground at the chunk's centre column (x = z = 10), on the chunks whose
    /// index x + z is even, of a kind that turns with the chunk index.</summary>
    static void GenerateTree(Chunk chunk)
    {
        Index c = chunk.ChunkIndex;
        int top = GroundHeight(c.x * Chunk.SideLength + 10, c.z * Chunk.SideLength + 10) - c.y * Chunk.SideLength;
        if (top < 0 || top >= Chunk.SideLength || (c.x + c.z) % 2 != 0) return;
        // the trees put their trunk from y - 1 up
        switch ((((c.x + 3 * c.z) / 2) % 4 + 4) % 4)
        {
            case 0: TreeGenOak.BuildTree(top + 2, chunk); break;
            case 1: TreeGenBirch.BuildTree(top + 2, chunk); break;
            case 2: TreeGenPine.BuildTree(top + 2, chunk); break;
            default: TreeGenSakura.BuildTree(top + 2, chunk); break;
        }
    }

}
