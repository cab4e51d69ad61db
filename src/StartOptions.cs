using UnityEngine;

/// <summary>
/// Gives other scripts the Pause and ShowPanels that share its GameObject.
/// </summary>
public class StartOptions : MonoBehaviour
{
    public static StartOptions Instance { get; set; }

    public Pause pause { get; set; }
    public ShowPanels showPanels { get; set; }

    void Awake()
    {
        Instance = this;
        pause = GetComponent<Pause>();
        showPanels = GetComponent<ShowPanels>();
    }
}
