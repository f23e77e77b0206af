using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game's HUD: the name of the enemy in the crosshair.
/// </summary>
public class GameUI : MonoBehaviour
{
	public static GameUI Instance { get; private set; }
	public Text EnemyName;

	void Awake()
	{
		Instance = this;
	}

	/// <summary>
	/// Shows the name of the Enemy-tagged player the camera points at, or nothing.
	/// </summary>
	public void ShowEnemy()
	{
		RaycastHit hit;
		if (Physics.Raycast(new Ray(Camera.main.transform.position, Camera.main.transform.forward), out hit) && hit.transform.tag == "Enemy")
			EnemyName.text = hit.transform.name;
		else
			EnemyName.text = string.Empty;
	}
}
