using UnityEngine;
using ProgressBar;

/// <summary>
/// Runs the board while the game is on: drains the health bar, ending the game when it is empty,
/// and carries out Total Blast.
/// </summary>
public class RollSystem : MonoBehaviour
{
    public static RollSystem Instance { get; set; }

    /// <summary>
    /// In BeingHitByRay.Splatter's order: red, yellow, green, blue, purple, water, black.
    /// </summary>
    public Sprite[] splatter;
    public Scroller[] rows;
    public bool move { get; set; }

    private const float drainPerSecond = 3f;
    private ProgressBarBehaviour health;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        health = GameManager.Instance.progressBar.GetComponent<ProgressBarBehaviour>();
    }

    void Update()
    {
        if (move && GameManager.Instance.started)
        {
            if (!health.freeze)
            {
                health.TransitoryValue = health.TransitoryValue - drainPerSecond * Time.deltaTime;
                if (health.TransitoryValue <= 0)
                {
                    GameManager.Instance.Gameover();
                }
            }
            // Total Blast: every tile still touchable splatters and counts its colour; GameManager
            // then scores the word again and applies the counts.
            if (GameManager.Instance.purplee && !GameManager.Instance.purpleed)
            {
                foreach (Scroller row in rows)
                {
                    foreach (BeingHitByRay tile in row.tiles)
                    {
                        if (tile.touchable)
                        {
                            tile.Splatter();
                        }
                    }
                }
                GameManager.Instance.purpleed = true;
            }
        }
    }

    /// <summary>
    /// Puts every row back where it began, with new fruits and letters.
    /// </summary>
    public void reset()
    {
        foreach (Scroller row in rows)
        {
            row.reset();
        }
    }

    public void end()
    {
        move = false;
    }
}
