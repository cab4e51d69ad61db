using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One row of four tiles rolling down the board; a row that passes the bottom comes back on top
/// with new fruits and letters.
/// </summary>
public class Scroller : MonoBehaviour
{
    /// <summary>
    /// In BeingHitByRay.Splatter's order: red, yellow, green, blue, purple, water, black.
    /// </summary>
    public Sprite[] fruits;
    public BeingHitByRay[] tiles;

    private const string letters = "abcdefghijklmnopqrstuvwxyz";
    private const float speed = 100f;
    private const float bottom = -500f;
    private const float boardHeight = 500f;

    private RectTransform rt;
    private float startY;

    void Awake()
    {
        rt = GetComponent<RectTransform>();
        startY = rt.anchoredPosition.y;
    }

    void Start()
    {
        renew();
    }

    void Update()
    {
        if (RollSystem.Instance.move && GameManager.Instance.started)
        {
            float y = rt.anchoredPosition.y - speed * Time.deltaTime;
            if (y < bottom)
            {
                y = y + boardHeight;
                renew();
            }
            rt.anchoredPosition = new Vector2(rt.anchoredPosition.x, y);
        }
    }

    public void reset()
    {
        rt.anchoredPosition = new Vector2(rt.anchoredPosition.x, startY);
        renew();
    }

    /// <summary>
    /// Gives each tile a random fruit and letter and makes it usable again.
    /// </summary>
    void renew()
    {
        foreach (BeingHitByRay tile in tiles)
        {
            tile.GetComponent<Image>().sprite = fruits[Random.Range(0, fruits.Length)];
            tile.GetComponentInChildren<Text>().text = letters[Random.Range(0, letters.Length)].ToString();
            tile.resetColor();
        }
    }
}
