// Stand-in for the Cloud server's scene file.
public static partial class Scenes
{
    public static void Cloud()
    {
    }
}
