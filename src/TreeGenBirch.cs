/*
 * Builds a tree into a chunk at the fixed column x=10, z=10: voxel 4 forms the trunk, voxel 9
 * forms a cross-shaped crown, and BuildTrees.BuildThreeLevBlocks fills the diagonal corners at
 * four heights.
 */
using UnityEngine;

public class TreeGenBirch : MonoBehaviour
{
	
	
	public static int MyRandom;
	
	public static int RandomInt = 2;
	
	public static int Random1Lev = 2;
	public static int Random2Lev = 3;
	public static int Random3Lev = 3;
	public static int Random4Lev = 5;
	public static int Random5Lev = 20;
	
	public static void BuildTree(int y,Chunk chunk)
	{
	
		//Main for Trunk
		for(int q = -1; q < 4; q++)
		{
			chunk.SetVoxel(10, y+q, 10, 4, true);
		}
		
		
		//For Top
		for(int q = 4; q < 8; q++)
		{
			// Each pass extends the trunk under the new cross and overwrites the previous pass's
			// centre 9, so the trunk reaches y+6.
			chunk.SetVoxel(10, y+q-1, 10, 4, true);
			chunk.SetVoxel(10, y+q, 10, 9, true);
			chunk.SetVoxel(10, y+q, 11, 9, true);
			chunk.SetVoxel(11, y+q, 10, 9, true);
			chunk.SetVoxel(10, y+q, 9, 9, true);
			chunk.SetVoxel(9, y+q, 10, 9, true);
		}
		
		
		
		for(int k = 5; k <= 8; k++) 
		{
			for(int i = 9; i <= 11; i++)
			{
				for(int j = 9; j <= 11; j++) 
				{
					// Only the four diagonal corners pass i != 10 && j != 10, and each height k
					// from 5 to 8 gets its own level field.
					if(i != 10 && j != 10 && k == 5) 
					{
						BuildTrees.BuildThreeLevBlocks(i,k+y,j,chunk,9,Random1Lev);
					}
					
					if(i != 10 && j != 10 && k == 6) 
					{
						BuildTrees.BuildThreeLevBlocks(i,k+y,j,chunk,9,Random2Lev);
					}
					
					if(i != 10 && j != 10 && k == 7) 
					{
						BuildTrees.BuildThreeLevBlocks(i,k+y,j,chunk,9,Random3Lev);
					} 
					
					if(i != 10 && j != 10 && k == 8) 
					{
						BuildTrees.BuildThreeLevBlocks(i,k+y,j,chunk,9,Random4Lev);
					}
							
							
						}
					}
				}
		}
		
	
}
