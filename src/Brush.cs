using UnityEngine;

/// <summary>
/// The brush panel of Builder mode.
/// </summary>
public class Brush : MonoBehaviour
{
	public static Brush Instance { get; private set; }
	public GameObject BrushPanel;

	void Awake()
	{
		Instance = this;
	}

	public void ShowBrushPanel(bool show)
	{
		BrushPanel.SetActive(show);
	}
}
