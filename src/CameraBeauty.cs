using System.Collections;
using UnityEngine;

/// <summary>
/// On the main camera: fovEffect picks the field of view (0 walk, 1 run, 2 sprint, 3 sniper zoom),
/// and ShakeCamera shakes the camera for a moment.
/// </summary>
public class CameraBeauty : MonoBehaviour
{
	public int fovEffect;
	public float[] FieldsOfView = { 60f, 65f, 70f, 20f };
	public float ShakeTime = 0.2f;

	void Update ()
	{
		GetComponent<Camera> ().fieldOfView = FieldsOfView [fovEffect];
	}

	public IEnumerator ShakeCamera (float strength)
	{
		Vector3 StartPos = transform.localPosition;
		float EndTime = Time.time + ShakeTime;
		while (Time.time < EndTime)
		{
			transform.localPosition = StartPos + Random.insideUnitSphere * strength;
			yield return null;
		}
		transform.localPosition = StartPos;
	}
}
