/*
 * Builds a sakura with the same layout as the oak generator, a trunk of block 3 and a 3 by 3 crown
 * from y+4 to y+8. It uses block 8 for the crown and its own growth divisors.
 */
using UnityEngine;

public class TreeGenSakura : MonoBehaviour {

    public static int RandomInt = 2;
    /// <summary>
    /// Divisors for levels 1 to 4 rise from 2 to 5, so corner growth starts with chance 1/2 on the
    /// lowest layer and 1/5 on the top one.
    /// </summary>
    public static int Random1Lev = 2;
    public static int Random2Lev = 3;
    public static int Random3Lev = 3;
    public static int Random4Lev = 5;
    public static int Random5Lev = 20;

    public static void BuildTree(int y, Chunk chunk)
    {


        // The trunk occupies y-1 to y+3 at (10,10), and the crown sits directly on it from y+4.
        for (int i = 0; i < 5; i++)
        {
            chunk.SetVoxel(10, y + i - 1, 10, 3, true);
            if (i >= 0)
            {
                chunk.SetVoxel(10, y + i + 4, 10, 8, true);
                chunk.SetVoxel(10, y + 4 + i, 11, 8, true);
                chunk.SetVoxel(11, y + 4 + i, 10, 8, true);
                chunk.SetVoxel(10, y + 4 + i, 9, 8, true);
                chunk.SetVoxel(9, y + 4 + i, 10, 8, true);

                chunk.SetVoxel(11, y + 4 + i, 11, 8, true);
                chunk.SetVoxel(11, y + 4 + i, 9, 8, true);
                chunk.SetVoxel(9, y + 4 + i, 9, 8, true);
                chunk.SetVoxel(9, y + 4 + i, 11, 8, true);

            }


        }
        // The corner columns (9,9), (9,11), (11,9) and (11,11) start growth at y+5 to y+8. Each
        // recursive call receives the divisor plus one, so growth starting on y+5 recurses with 3,
        // then 4.
        for (int i = 5; i <= 8; i += 1)
        {
            for (int j = 9; j <= 11; j += 1)
                for (int k = 9; k <= 11; k += 1)
                {
                    if (j != 10 && k != 10 && i == 5)
                        BuildTrees.BuildThreeLevBlocks(j, i + y, k, chunk, 8, Random1Lev);
                    if (j != 10 && k != 10 && i == 6)
                        BuildTrees.BuildThreeLevBlocks(j, i + y, k, chunk, 8, Random2Lev);
                    if (j != 10 && k != 10 && i == 7)
                        BuildTrees.BuildThreeLevBlocks(j, i + y, k, chunk, 8, Random3Lev);
                    if (j != 10 && k != 10 && i == 8)
                        BuildTrees.BuildThreeLevBlocks(j, i + y, k, chunk, 8, Random4Lev);

                }
        }


    }

}
