/*
 * Grows a random cluster of voxels outward from a start cell, stepping diagonally in x and z and
 * straight up or down in y; the tree generators call it from their crown corners.
 */
using UnityEngine;

public class BuildTrees : MonoBehaviour {

    /// <summary>
    /// Margin for the recursion guard below: with 2, a branch only recurses while |x| and |z| are
    /// both at most 12.
    /// </summary>
    public static int Treshold = 2;

    public static void BuildThreeLevBlocks(int x, int y, int z, Chunk chunk, byte block, int random)
    {
       

        // Unity's integer Random.Range excludes its maximum, so this passes with chance 1/random;
        // with random 3 that is one in three.
        if (Random.Range(0, random) == random - 1)
        {
            chunk.SetVoxel(x - 1, y, z - 1, block, true);
            // Recursive calls pass random + 1, so each deeper step is less likely (1/3, then 1/4,
            // then 1/5), which makes the growth die out.
            if (Random.Range(0, random) == random - 1 )
            {
                if (Mathf.Abs(x) - Treshold <= 10 && Mathf.Abs(z) - Treshold <= 10)
                    BuildThreeLevBlocks(x - 1, y, z - 1, chunk, block, random + 1);
            }

            chunk.SetVoxel(x, y, z, block, true);
            chunk.SetVoxel(x + 1, y, z + 1, block, true);
            if (Random.Range(0, random) == random - 1)
            {
                if (Mathf.Abs(x) - Treshold <= 10 && Mathf.Abs(z) - Treshold <= 10)
                    BuildThreeLevBlocks(x + 1, y, z + 1, chunk, block, random + 1);
            }
            if (Random.Range(0, random) == random - 1 )
            {
                if (Mathf.Abs(x) - Treshold <= 10 && Mathf.Abs(z) - Treshold <= 10)
                    BuildThreeLevBlocks(x, y + 1, z, chunk, block, random + 1);
            }
            if (Random.Range(0, random) == random - 1)
            {
                if (Mathf.Abs(x) - Treshold <= 10 && Mathf.Abs(z) - Treshold <= 10)
                    BuildThreeLevBlocks(x, y - 1, z, chunk, block, random + 1);
            }

        }
        
    }

}
