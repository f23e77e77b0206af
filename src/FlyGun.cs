using UnityEngine;

/// <summary>
/// Added to each spawned gun: it hovers up and down and turns where it spawned.
/// </summary>
public class FlyGun : MonoBehaviour
{
	public float TurnSpeed = 90f;
	public float Height = 0.25f;

	Vector3 StartPos;

	void Start ()
	{
		StartPos = transform.position;
	}

	void Update ()
	{
		transform.Rotate (new Vector3 (0, TurnSpeed * Time.deltaTime, 0), Space.World);
		transform.position = StartPos + Vector3.up * Mathf.Sin (Time.time * 2f) * Height;
	}
}
