/// <summary>
/// The ids of the two team blocks the loadout hands out (blue for Contra, red for the others).
/// </summary>
public enum ItemNames
{
	Block = 28,
	FireBox = 33
}
