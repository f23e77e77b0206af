/// <summary>
/// The place of a voxel in its chunk, or of a chunk in the world
/// </summary>

public class Index {

    public int x, y, z;

    public Index(int setX, int setY, int setZ)
    {
        x = setX;
        y = setY;
        z = setZ;
    }

    public bool IsEqual(Index to)
    {
        return to != null && x == to.x && y == to.y && z == to.z;
    }

}
