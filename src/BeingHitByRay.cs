/*
 * Makes one letter tile on a UI board react to a finger sliding over it. While the mobile input
 * reports a touch and the game has started, the tile appends its letter to the shared word text,
 * swaps its fruit sprite for the matching splatter sprite, raises that fruit's colour counter on
 * GameManager and then ignores further hits. Unless GameManager's blue power-up is active, it also
 * dims and locks the three tiles linked through c1, c11 and c111. resetColor undoes the size, font
 * and linking changes, and GameManager reads the colour counters when it judges the finished word.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class BeingHitByRay : MonoBehaviour, IPointerEnterHandler
{
    /// <summary>
    /// Found in Awake among the parents; its fruits array supplies the sprites that Splatter
    /// compares against.
    /// </summary>
    private Scroller scroller;

    /// <summary>
    /// Three linked tiles that changeColor dims and resetColor restores. Awake caches an Image, a
    /// child Text and a BeingHitByRay from each, so each one must carry all three.
    /// </summary>
    public GameObject c1;
    public GameObject c11;
    public GameObject c111;

    /// <summary>
    /// img0 is this tile's own image; img1 to img3 belong to c1, c11 and c111 in that order.
    /// </summary>
    private Image img0;
    private Image img1;
    private Image img2;
    private Image img3;

    private BeingHitByRay b1;
    private BeingHitByRay b2;
    private BeingHitByRay b3;
    public Text wordText;
    private Text cText;
    private Text c1Text;
    private Text c2Text;
    private Text c3Text;

    /// <summary>
    /// Cleared after this tile adds its letter, or when a linked tile dims it. In this code only
    /// resetColor sets it back, so each tile adds its letter at most once until then.
    /// </summary>
    public bool touchable;

    RectTransform rectTransform;
    public bool allow { get; set; }
    /// <summary>
    /// Called by the EventSystem when the pointer enters the tile. The finger must still be down,
    /// so hovering alone adds nothing. If the previous word's 0.5-second red or green feedback is
    /// still showing, the word text is cleared first, so the new word starts empty.
    /// </summary>
    void IPointerEnterHandler.OnPointerEnter(PointerEventData eventData)
    {
        if (touchable && mobileInput.Instance.Touching)
        {

            if (GameManager.Instance.setTimer)
            {
                GameManager.Instance.resetWordTextColor();
                GameManager.Instance.setTimer = false;
            }
            if (GameManager.Instance.started)
            {
                if (!GameManager.Instance.bluee)
                { changeColor(); }
                addText();
                Splatter();
                GameManager.Instance.playTouchSound();
                touchable = false;
            }
        }

    }

    void Awake()
    {
        img0 = GetComponent<Image>();
        img1 = c1.GetComponent<Image>();
        img2 = c11.GetComponent<Image>();
        img3 = c111.GetComponent<Image>();
        c1Text = c1.GetComponentInChildren<Text>();
        c2Text = c11.GetComponentInChildren<Text>();
        c3Text = c111.GetComponentInChildren<Text>();
        b1 = c1.GetComponent<BeingHitByRay>();
        b2 = c11.GetComponent<BeingHitByRay>();
        b3 = c111.GetComponent<BeingHitByRay>();
        cText = GetComponentInChildren<Text>();
        rectTransform = GetComponent<RectTransform>();
        scroller = GetComponentInParent<Scroller>();
        touchable = true;
        allow = false;


    }

    void Start()
    {

    }
    void Update()
    {

    }

    /// <summary>
    /// Public twin of OnPointerEnter for callers that detect the hit themselves; the two bodies do
    /// the same steps and need to stay in step.
    /// </summary>
    public void touched()
    {

        if (touchable && mobileInput.Instance.Touching)
        {

            if (GameManager.Instance.setTimer)
            {
                GameManager.Instance.resetWordTextColor();
                GameManager.Instance.setTimer = false;
            }
            if (GameManager.Instance.started)
            {
                if (!GameManager.Instance.bluee)
                { changeColor();
                } 
                addText();
                Splatter();
                GameManager.Instance.playTouchSound();
                touchable = false;
            }
        }
    }

    /// <summary>
    /// Fades the three linked tiles' images and letters to 30% alpha, then disables and locks them
    /// so they ignore pointer events until resetColor. Color is a struct, so each value is copied,
    /// changed and assigned back.
    /// </summary>
    private void changeColor()
    {
        Color c1Color = img1.color;
        Color c2Color = img2.color;
        Color c3Color = img3.color;

        c1Color.a = 0.3f;
        c2Color.a = 0.3f;
        c3Color.a = 0.3f;

        img1.color = c1Color;
        img2.color = c2Color;
        img3.color = c3Color;

        Color ct1Color = c1Text.color;
        Color ct2Color = c2Text.color;
        Color ct3Color = c3Text.color;

        ct1Color.a = 0.3f;
        ct2Color.a = 0.3f;
        ct3Color.a = 0.3f;

        c1Text.color = ct1Color;
        c2Text.color = ct2Color;
        c3Text.color = ct3Color;

        b1.enabled = false;
        b2.enabled = false;
        b3.enabled = false;

        b1.touchable = false;
        b2.touchable = false;
        b3.touchable = false;

    }


    /// <summary>
    /// Returns this tile to its untouched state: touchable again, 85 by 85 and font size 50, which
    /// undo Splatter's 150 and 40. The linked tiles go back to full alpha and are enabled again.
    /// The splatter sprite set by Splatter is not changed back here.
    /// </summary>
    public void resetColor()
    {
        touchable = true;
        rectTransform.sizeDelta = new Vector2(85f, 85f);
        cText.fontSize = 50;
        Color c1Color = img1.color;
        Color c2Color = img2.color;
        Color c3Color = img3.color;

        c1Color.a = 1f;
        c2Color.a = 1f;
        c3Color.a = 1f;

        img1.color = c1Color;
        img2.color = c2Color;
        img3.color = c3Color;

        Color ct1Color = c1Text.color;
        Color ct2Color = c2Text.color;
        Color ct3Color = c3Text.color;

        ct1Color.a = 1f;
        ct2Color.a = 1f;
        ct3Color.a = 1f;

        c1Text.color = ct1Color;
        c2Text.color = ct2Color;
        c3Text.color = ct3Color;

        b1.enabled = true;
        b2.enabled = true;
        b3.enabled = true;

        b1.touchable = true;
        b2.touchable = true;
        b3.touchable = true;

    }

    /// <summary>
    /// Letters are appended in touch order, so the word reads in the order the finger passed over
    /// the tiles.
    /// </summary>
    public void addText()
    {
        wordText.text = wordText.text + cText.text;
    }

    /// <summary>
    /// Index i of scroller.fruits maps to index i of RollSystem.splatter and to one counter: 0 red,
    /// 1 yellow, 2 green, 3 blue, 4 purple, 5 water, 6 black. For example, a tile showing fruits[3]
    /// becomes splatter[3] and raises blue by one. All seven fruits entries are read, so that array
    /// needs at least seven. A sprite that matches none of them only gets the size and font change.
    /// </summary>
    public void Splatter()
    {
        rectTransform.sizeDelta = new Vector2(150f, 150f);
        cText.fontSize = 40;
        if (img0.sprite == scroller.fruits[0])
        {
            img0.sprite = RollSystem.Instance.splatter[0];
            GameManager.Instance.red = GameManager.Instance.red + 1;
        }

        if (img0.sprite == scroller.fruits[1])
        {
            img0.sprite = RollSystem.Instance.splatter[1];
            GameManager.Instance.yellow = GameManager.Instance.yellow + 1;
        }
        if (img0.sprite == scroller.fruits[2])
        {
            img0.sprite = RollSystem.Instance.splatter[2];
            GameManager.Instance.green = GameManager.Instance.green + 1;
        }
        if (img0.sprite == scroller.fruits[3])
        {
            img0.sprite = RollSystem.Instance.splatter[3];
            GameManager.Instance.blue = GameManager.Instance.blue + 1;
        }
        if (img0.sprite == scroller.fruits[4])
        {
            img0.sprite = RollSystem.Instance.splatter[4];
            GameManager.Instance.purple = GameManager.Instance.purple + 1;
        }
        if (img0.sprite == scroller.fruits[5])
        {
            img0.sprite = RollSystem.Instance.splatter[5];
            GameManager.Instance.water = GameManager.Instance.water + 1;
        }
        if (img0.sprite == scroller.fruits[6])
        {
            img0.sprite = RollSystem.Instance.splatter[6];
            GameManager.Instance.black = GameManager.Instance.black + 1;
        }
    }
}
