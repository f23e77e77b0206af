// Stand-in for the Game scene file: the voxel world's part.
public static partial class Scenes
{
    static void World()
    {
    }
}
