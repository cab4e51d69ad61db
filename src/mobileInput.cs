using UnityEngine;

/// <summary>
/// Whether a finger is on the screen, read from Input each frame.
/// </summary>
public class mobileInput : MonoBehaviour
{
    public static mobileInput Instance { get; set; }

    public bool Touching { get; set; }

    void Awake()
    {
        Instance = this;
    }

    void Update()
    {
        Touching = Input.GetMouseButton(0);
    }
}
