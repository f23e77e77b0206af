using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class VoxelWorldTests
{
    /// <summary>The Game scene with the chunks around the origin spawned, as ChunkLoader.Start does,
    /// within a spawn distance of 1: 27 chunks, the ground in those of chunk index y = 0.</summary>
    static void LoadWorld()
    {
        TestScene.Load("Game");
        int distance = Engine.ChunkSpawnDistance;
        Engine.ChunkSpawnDistance = 1;
        try { ChunkManager.SpawnChunks(0, 0, 0); }
        finally { Engine.ChunkSpawnDistance = distance; }
    }

    /// <summary>The voxel at a world place (x, y, z), through the chunk that holds it.</summary>
    static ushort At(int x, int y, int z)
    {
        return Engine.PositionToVoxelInfo(new Vector3(x, y, z)).GetVoxel();
    }

    static bool IsTree(ushort id) { return id == 3 || id == 4 || id == 8 || id == 9; }

    [Fact]
    public void SpawningFillsChunksWithGroundUnderGrassAndTreesStandingOnIt()
    {
        LoadWorld();
        var chunks = GameObject.FindGameObjectsWithTag("Chunk");
        Assert.Equal(27, chunks.Length);
        Assert.All(chunks, c => Assert.Equal(LayerMask.NameToLayer("Chunk"), c.layer));

        // every column, from the top of the world down: tree blocks or air, then grass, then dirt
        for (int x = -16; x < 32; x++)
            for (int z = -16; z < 32; z++)
            {
                int y = 31;
                while (At(x, y, z) == 0 || IsTree(At(x, y, z))) y--;
                Assert.Equal(2, At(x, y, z));
                for (y--; y >= -16; y--) Assert.Equal(1, At(x, y, z));
            }

        // a tree at the centre column (x = z = 10) of the ground chunks whose index x + z is even
        var trees = new System.Collections.Generic.List<(ushort, ushort)>();
        for (int cx = -1; cx <= 1; cx++)
            for (int cz = -1; cz <= 1; cz++)
            {
                int x = cx * 16 + 10, z = cz * 16 + 10, y = 31;
                while (At(x, y, z) == 0 || IsTree(At(x, y, z))) y--;
                ushort above = At(x, y + 1, z);
                if ((cx + cz) % 2 != 0) { Assert.Equal(0, above); continue; }
                Assert.True(above == 3 || above == 4, "trunk on the grass");
                int top = y + 1;
                while (At(x, top, z) == above) top++;
                trees.Add((above, At(x, top, z)));
            }
        Assert.Equal(5, trees.Count);
        Assert.All(trees, t => Assert.Contains(t.Item2, new ushort[] { 8, 9 }));
        Assert.Contains(((ushort)4, (ushort)9), trees); // birch
        Assert.Contains(((ushort)3, (ushort)8), trees); // sakura
        Assert.Contains("GeneratePine", TestScene.Output.ToString());

        // the ground has faces only where it meets air: none in the chunk below it
        Assert.NotEmpty(ChunkManager.GetChunk(0, 0, 0).GetComponent<MeshCollider>().sharedMesh.triangles);
        Assert.Empty(ChunkManager.GetChunk(0, -1, 0).GetComponent<MeshFilter>().sharedMesh.triangles);
    }

    [Fact]
    public void EachTreeKindBuildsItsTrunkAndLeavesAtTheCentreColumn()
    {
        LoadWorld();
        // chunks of air above ground chunks that grow no tree; BuildTrees may put leaves in the
        // trunk from y + 4 up, so the trunk is read up to y + 1
        var kinds = new (Action<int, Chunk> build, ushort trunk, ushort leaf, Chunk chunk)[]
        {
            (TreeGenOak.BuildTree, 3, 9, ChunkManager.GetChunk(1, 1, 0)),
            (TreeGenBirch.BuildTree, 4, 9, ChunkManager.GetChunk(-1, 1, 0)),
            (TreeGenPine.BuildTree, 3, 9, ChunkManager.GetChunk(0, 1, 1)),
            (TreeGenSakura.BuildTree, 3, 8, ChunkManager.GetChunk(0, 1, -1)),
        };
        foreach (var kind in kinds)
        {
            kind.build(2, kind.chunk);
            Assert.Equal(0, kind.chunk.GetVoxel(new Index(10, 0, 10)));
            for (int y = 1; y <= 3; y++) Assert.Equal(kind.trunk, kind.chunk.GetVoxel(new Index(10, y, 10)));
            Assert.Equal(kind.leaf, kind.chunk.GetVoxel(new Index(11, 7, 10)));
            Assert.Equal(kind.leaf, kind.chunk.GetVoxel(new Index(9, 7, 10)));
            // the tree shows: a ray down the centre column stops on its top leaf
            var hit = Engine.VoxelRaycast(kind.chunk.VoxelIndexToPosition(new Index(10, 15, 10)) + new Vector3(0, 0.2f, 0), Vector3.down, 20);
            Assert.Equal(kind.leaf, hit.GetVoxel());
        }
    }

    [Fact]
    public void VoxelRaycastDownFindsTheTopGroundVoxelAndSeesSetBlocks()
    {
        LoadWorld();
        VoxelInfo hit = Engine.VoxelRaycast(new Ray(new Vector3(19, 30, 3), Vector3.down), 40);
        Assert.Equal(2, hit.GetVoxel());
        Assert.Equal(1, hit.chunk.ChunkIndex.x);
        Assert.True(new Index(hit.index.x, hit.index.y + 1, hit.index.z).IsEqual(hit.adjacentIndex));
        Assert.Equal(0, hit.chunk.GetVoxel(hit.adjacentIndex));
        Vector3 position = Engine.VoxelInfoToPosition(hit);
        Assert.Equal(new Vector3(19, position.y, 3), position);
        VoxelInfo same = Engine.PositionToVoxelInfo(position + new Vector3(0.4f, 0.4f, -0.4f));
        Assert.Same(hit.chunk, same.chunk);
        Assert.True(same.index.IsEqual(hit.index));

        Assert.Null(Engine.VoxelRaycast(new Vector3(19, 30, 3), Vector3.down, 30 - position.y - 1));
        Assert.Null(Engine.VoxelRaycast(new Vector3(100, 30, 3), Vector3.down, 100));
        Assert.Null(Engine.PositionToVoxelInfo(new Vector3(100, 30, 3)));
        Assert.Null(Engine.PositionToChunk(new Vector3(3, 60, 3)));

        hit.chunk.SetVoxel(hit.adjacentIndex, 5, true);
        VoxelInfo placed = Engine.VoxelRaycast(new Vector3(19, 30, 3), Vector3.down, 40);
        Assert.Equal(5, placed.GetVoxel());
        Assert.True(placed.index.IsEqual(hit.adjacentIndex));
        Voxel.ChangeBlock(placed, 0);
        Assert.True(Engine.VoxelRaycast(new Vector3(19, 30, 3), Vector3.down, 40).index.IsEqual(hit.index));
    }

    class RecordingEvents : VoxelEvents
    {
        public override void OnBlockEnter(GameObject enteringObject, VoxelInfo voxelInfo) { Debug.Log(enteringObject.name + " enters " + voxelInfo.index.y); }
        public override void OnBlockStay(GameObject stayingObject, VoxelInfo voxelInfo) { Debug.Log(stayingObject.name + " stays " + voxelInfo.index.y); }
    }

    [Fact]
    public void ColliderEventsSenderSendsBlockEnterOnceThenStay()
    {
        LoadWorld();
        Engine.Instance.lBlocks[5] = Scenes.Prefab("Block5", typeof(Voxel), typeof(RecordingEvents));
        VoxelInfo ground = Engine.VoxelRaycast(new Vector3(19, 30, 3), Vector3.down, 40);
        var first = new Index(ground.index.x, ground.index.y + 1, ground.index.z);
        ground.chunk.SetVoxel(first, 5, true);
        ground.chunk.SetVoxel(ground.chunk.GetAdjacentIndex(first, Direction.up), 5, true);
        var ball = Scenes.Make("Ball", typeof(ColliderEventsSender));
        ball.transform.position = ground.chunk.VoxelIndexToPosition(first) + new Vector3(0.3f, -0.3f, 0);

        var output = TestScene.Output;
        TestScene.Do("wait 0.06");
        ball.transform.position += Vector3.up;
        TestScene.Do("wait 0.04");
        string y = first.y.ToString(), up = (first.y + 1).ToString();
        Assert.Equal(new[] { "Ball enters " + y, "Ball stays " + y, "Ball stays " + y, "Ball enters " + up, "Ball stays " + up },
            output.ToString().Replace("\r", "").Split('\n').Where(l => l.StartsWith("Ball ")).ToArray());
    }

    [Fact]
    public void SetVoxelOnAChunkSideUpdatesTheChunkBesideAndSeeThroughBlocksCanBeSkipped()
    {
        LoadWorld();
        Chunk chunk = ChunkManager.GetChunk(0, 0, 0), beside = ChunkManager.GetChunk(1, 0, 0);
        // a hole in the ground at the chunk's side shows the side of the voxel beyond it
        var hole = new Index(15, 3, 4);
        chunk.SetVoxel(hole, 0, true);
        VoxelInfo hit = Engine.VoxelRaycast(chunk.VoxelIndexToPosition(hole), Vector3.right, 5);
        Assert.Same(beside, hit.chunk);
        Assert.True(new Index(0, 3, 4).IsEqual(hit.index));
        Assert.True(new Index(-1, 3, 4).IsEqual(hit.adjacentIndex));
        Index free;
        Assert.True(new VoxelInfo(hole, chunk).FindAdjacent(out free));
        Assert.False(new VoxelInfo(new Index(3, 14, 3), ChunkManager.GetChunk(1, 1, 1)).FindAdjacent(out free));

        // a write past the side goes to the chunk there, or nowhere past the spawned ones
        chunk.SetVoxel(17, 3, 4, 0, true);
        Assert.Equal(0, beside.GetVoxel(new Index(1, 3, 4)));
        beside.SetVoxel(16, 3, 4, 0, true);
        Assert.Equal(1, beside.GetVoxel(new Index(15, 3, 4)));

        // a see-through block stops a ray unless it is told to skip it
        Engine.Instance.lBlocks[5].GetComponent<Voxel>().VTransparency = Transparency.Transparent;
        VoxelInfo ground = Engine.VoxelRaycast(new Vector3(19, 30, 3), Vector3.down, 40);
        ground.chunk.SetVoxel(ground.adjacentIndex, 5, true);
        Assert.Equal(5, Engine.VoxelRaycast(new Vector3(19, 30, 3), Vector3.down, 40, false).GetVoxel());
        Assert.True(Engine.VoxelRaycast(new Vector3(19, 30, 3), Vector3.down, 40, true).index.IsEqual(ground.index));
    }
}
