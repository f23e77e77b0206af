using UnityEngine;

public class MainPanel : MonoBehaviour
{
    public GameObject StatisticPanel;   // hidden at zero scale

    public static MainPanel Instance;

    void Awake()
    {
        Instance = this;
    }
}
