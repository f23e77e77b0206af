/// <summary>
/// The six neighbours of a voxel, in the order of the faces of its mesh
/// </summary>

public enum Direction {
    up, down, right, left, forward, back
}
