/*
 * Builds a pine at column (10,10): a 12-block trunk of block 3 and crown layers of block 9 that
 * repeat every three heights.
 */
using UnityEngine;

public class TreeGenPine : MonoBehaviour {

    public static void BuildTree(int y, Chunk chunk)
    {
        Debug.Log("GeneratePine");


        // The trunk spans y-1 to y+10. Values of i of 0, 3 and 6 give full 3 by 3 leaf layers at
        // y+5, y+8 and y+11; values of 1, 4 and 7 give plus shapes at y+6, y+9 and y+12. Later
        // trunk steps write the centre cells of y+5 to y+9 again.
        for (int i = 0; i < 12; i++)
        {
            chunk.SetVoxel(10, y + i - 1, 10, 3, true);

            if (i == 0 || i == 3 || i == 6)
            {
                chunk.SetVoxel(10, y + i + 5, 10, 9, true);
                chunk.SetVoxel(10, y + 5 + i, 11, 9, true);
                chunk.SetVoxel(11, y + 5 + i, 10, 9, true);
                chunk.SetVoxel(10, y + 5 + i, 9, 9, true);
                chunk.SetVoxel(9, y + 5 + i, 10, 9, true);

                chunk.SetVoxel(11, y + 5 + i, 11, 9, true);
                chunk.SetVoxel(11, y + 5 + i, 9, 9, true);
                chunk.SetVoxel(9, y + 5 + i, 9, 9, true);
                chunk.SetVoxel(9, y + 5 + i, 11, 9, true);

            }

            if (i == 1 || i == 4 || i == 7)
            {
                chunk.SetVoxel(10, y + i + 5, 10, 9, true);
                chunk.SetVoxel(10, y + 5 + i, 11, 9, true);
                chunk.SetVoxel(11, y + 5 + i, 10, 9, true);
                chunk.SetVoxel(10, y + 5 + i, 9, 9, true);
                chunk.SetVoxel(9, y + 5 + i, 10, 9, true);

            }


        }

    }

}
