using UnityEngine;

/// <summary>
/// What the lobby hands to an online game, on the object tagged Lobby: the team (ID, "Contra" or
/// "Terror"), whether the game is a team deathmatch, and the player's login.
/// </summary>
public class Lobby : MonoBehaviour
{
	public string ID;
	public bool TeamDeathmatch;
	public string LogIn;
}
