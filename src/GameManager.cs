/*
 * Runs a word-spelling round. Tiles append letters to the word text while a finger is down; when
 * the finger lifts, Update checks the word against a dictionary loaded from a text asset, scores
 * it, and triggers colour power-ups from counters the tiles raise. The minimum word length starts
 * at 2 and rises by one every 60 seconds of play. State lives in this singleton and is shared with
 * the tiles, the roll system, the progress bar and the start and pause menus. starting, Restart,
 * pauseRestart, Quit and PauseQuit move the HUD and reset the round, while Gameover only raises a
 * flag that Update handles once.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;
using ProgressBar;


public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake so other components can reach it from their Start onward; if two instances
    /// exist, the last one to wake wins.
    /// </summary>
    public static GameManager Instance { get; set; }

    /// <summary>
    /// started gates all per-frame game logic in Update; gameover together with gameStopped makes
    /// the end-of-game block run once.
    /// </summary>
    public bool started { get; set; }
    public bool gameover { get; set; }
    /// <summary>
    /// Minimum accepted word length; every start or restart resets it to 2, and it rises by one
    /// each time timer elapses.
    /// </summary>
    public int min { get; set; }
    public bool startedSpell { get; set; }
    /// <summary>
    /// True during the 0.5-second red or green feedback after a word is judged; while it is set,
    /// Update does not recompute startedSpell from the word text.
    /// </summary>
    public bool setTimer { get; set; }
    
    private bool gameStopped;
    private int score;
    /// <summary>
    /// PlayerPrefs key for the stored best score.
    /// </summary>
    private string highscore = "highscore";
    /// <summary>
    /// Seconds elapsed since startTime at which min rises next; starts at 60 and grows by 60 each
    /// step.
    /// </summary>
    private float timer;
    private float startTime;
    private bool newhigh;

    /// <summary>
    /// The int fields count the tiles of each fruit colour in the current word and are raised by
    /// the tiles. The bool fields with doubled letters mark active power-ups.
    /// </summary>
    public int blue { get; set; }
    public bool bluee { get; set; }
    public int green { get; set; }
    public int yellow { get; set; }
    public int purple { get; set; }
    public bool purplee { get; set; }
    public bool purpleed { get; set; }
    public int red { get; set; }
    public bool redd { get; set; }
    public int water { get; set; }
    public int black { get; set; }
    private string playerWord;
    /// <summary>
    /// Set just before validWord so that its scoring branch runs, then cleared inside it.
    /// </summary>
    public bool correct;
    private float timeWait;

    /// <summary>
    /// Amount queued from outside; Update moves it into Fuel on the next frame and refreshes the
    /// lives label.
    /// </summary>
    public float extraFuel;
    public float Fuel;
    private float blueTimer;

    private bool greenn;
    private float greenTimer;

    private bool yelloww;

    private float redTimer;
    public GameObject admgr;
    private Admg admanager;
    private bool pauserestart;



    /// <summary>
    /// Keys of the word tree; order does not matter, only that all 26 letters appear.
    /// </summary>
    private string _Englishalphabet = "abcdefghijklmnopqrstwuvxyz";
    public TextAsset englishWL;
    /// <summary>
    /// Maps first letter, then second letter, to the words starting with that pair, so a lookup
    /// scans only one short list.
    /// </summary>
    private Dictionary<char, Dictionary<char, List<string>>> _wordsTree = new Dictionary<char, Dictionary<char, List<string>>>();
    
    public RectTransform wordtextBoard;
    private Text WordText;
    public Text scoreText;
    private AudioSource audiosource;
    public AudioClip touchedsound;
    public AudioClip correctSound;
    public AudioClip wrongSound;
    public AudioClip clickButtonSound;
    public GameObject board;
    private RectTransform boardRect;
    public GameObject PauseSettingsmenu;
    public GameObject pauseButton;
    private RectTransform pauseButtonRect;
    public GameObject progressBar;
    private ProgressBarBehaviour progressbar;
    private RectTransform progressBarRect;

    public Animator gameoveranim;
    public Text gameOverHighscore;
    public GameObject gameOverHighscoreP;
    public Text pauseHighscore;
    public Text menuHighscore;
    public Text menuHighscore2;
    public Text gmOvScore;
   public GameObject gmOvScoreP;
    public GameObject newHighscore;
    public Text newHighscoretext;
    public GameObject Splash;
    private Color splashColor;
    private Image splashImage;

    public Text lives;

    public GameObject scoreanim;
    public RectTransform scoreAnim;
    private Text scoreAnimtext;
    public Animation sanim;

    public GameObject minLetter;
    private Text minLetterText;
    RectTransform minLetterRect;
    public Text notificationText;
    private Animation notificationAnim;
    

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        started = false;
        gameover = false;

        admanager = admgr.GetComponent<Admg>();
        min = 2;
        setTimer = false;
        water = black = purple = yellow = red = green = blue = 0;
        bluee = greenn = yelloww = redd = purpleed = purplee = false;
        // GetInt returns 0 for a missing key, so a stored best of 0 or no stored best hides the
        // menu best-score label.
        if (PlayerPrefs.GetInt(highscore) > 0)
        {
            menuHighscore.enabled = true;
            menuHighscore2.text = PlayerPrefs.GetInt(highscore).ToString();
        }


        else
        {
            menuHighscore.enabled = false;
        }

        scoreText.text = string.Empty;
        WordText = wordtextBoard.GetComponentInChildren<Text>();
        audiosource = GetComponent<AudioSource>();
        progressbar = progressBar.GetComponent<ProgressBarBehaviour>();
        progressBarRect = progressBar.GetComponent<RectTransform>();
        minLetterText = minLetter.GetComponent<Text>();
        minLetterRect = minLetter.GetComponent<RectTransform>();
        notificationAnim = notificationText.gameObject.GetComponent<Animation>();
        scoreAnimtext = scoreanim.GetComponent<Text>();
        sanim = scoreanim.GetComponent<Animation>();
        pauseButtonRect = pauseButton.GetComponent<RectTransform>();
        boardRect = board.GetComponent<RectTransform>();
        splashImage = Splash.GetComponent<Image>();
        // Creates all 26 by 26 empty buckets first, so every lowercase letter pair has a list
        // before any word is added.
        foreach (char alphabet in _Englishalphabet)
        {
            _wordsTree.Add(alphabet, new Dictionary<char, List<string>>());

        }

        foreach (char key in _wordsTree.Keys)
        {

            foreach (char alphabet in _Englishalphabet)
            {

                _wordsTree[key].Add(alphabet, new List<string>());
            }
        }

        // TrimEnd strips trailing whitespace such as a carriage return, and one-letter words are
        // dropped. Every kept word must begin with two letters from the alphabet string, or the
        // dictionary indexer throws KeyNotFoundException.
        foreach (string word in englishWL.text.Split('\n'))
        {
            string lowerword = word.ToLower().TrimEnd();

            if (lowerword.Length > 1)
            {
                _wordsTree[lowerword[0]][lowerword[1]].Add(lowerword);
            }

        }

    }

    void Update()
    {
        // The queue is zeroed after use so the same amount is not added again next frame.
        if (extraFuel > 0.0f)
        {
            Fuel += extraFuel;
            extraFuel = 0;
            lives.text = "lives : " + Fuel;
        }
        // While no round runs, startTime follows the clock, so elapsed time counts from the frame
        // the round starts.
        if (!started)
        {
            startTime = Time.time;
        }
        if (started)
        {
            playerWord = WordText.text;
            scoreText.text = score.ToString();

            // Set by pauseRestart; handled here so the clock and min reset happen in a frame where
            // the round is running.
            if (pauserestart)
            {
                startTime = Time.time;
                min = 2;
                notifyminLetter();
                pauserestart = false;
            }
            // Example: after 60 s, min becomes 3 and timer 120; after 120 s, min becomes 4 and
            // timer 180.
            if ((Time.time - startTime) > timer)
            {
                timer = timer + 60.0f;
                min = min + 1;
                notifyminLetter();
                Debug.Log(min);
            }

            // X2 ends 10 seconds after it started; red and blue expire further down, outside the
            // started check.
            if (greenn && Time.time > greenTimer)
            {
                greenn = false;
                splashImage.enabled = false;
            }

            // Total Blast resolution once both purple flags are set. The current word's length is
            // added to score, and red, green and blue are checked for power-ups as for a valid
            // word but without splash or notification. Every counter ends at 0.
            if (purplee && purpleed)
            {
                score = score + playerWord.Length;
                if (red >= 3)
                {
                    progressbar.OnEnable();
                    progressbar.freeze = true;
                    redTimer = Time.time + 10.0f;
                    redd = true;
                    red = 0;

                }
                else { red = 0; }
                if (green >= 3)
                {
                    green = 0;
                    greenn = true;
                    greenTimer = Time.time + 10.0f;
                }
                else { green = 0; }

                if (blue >= 3)
                {
                    blue = 0;
                    bluee = true;
                    blueTimer = Time.time + 10.0f;
                }
                else { blue = 0; }


                purple = 0;
                Debug.Log(red);
                Debug.Log(green);
                Debug.Log(blue);
                Debug.Log(purple);
                purpleed = false;
                purplee = false;
                splashImage.enabled = false;
            }
            // Outside the feedback window, a word is in progress exactly when the text is
            // non-empty.
            if (!setTimer)
            {
                if (playerWord.Length == 0)
                {
                    startedSpell = false;
                }
                else
                {
                    startedSpell = true;
                }
            }
            // A word is judged on the frame the finger lifts.
            if (startedSpell && !mobileInput.Instance.Touching)
            {
                // Too short for the current minimum, for example a two-letter word after the first
                // minute, when min is 3.
                if (playerWord.Length < min)
                {
                    Debug.Log("Wrong");
                    startedSpell = false;
                    wrongWord();
                }
                else if (_wordsTree[playerWord[0]][playerWord[1]].Contains(playerWord))
                {
                    Debug.Log("Correct");
                    startedSpell = false;
                    correct = true;
                    // validWord runs before the power-up checks, so a green set in this word does
                    // not double its own points. It scores with the water, yellow and black
                    // counts, then clears them.
                    validWord();



                    // Three or more tiles of one colour in a correct word trigger that colour's
                    // power-up; fewer just reset the counter. When several trigger together, each
                    // later block overwrites the splash colour and notification, so purple shows
                    // over blue, blue over green, and green over red.
                    if (red >= 3)
                    {
                        // Health Refill: the progress bar is re-enabled through OnEnable and
                        // frozen for 10 seconds.
                        progressbar.OnEnable();
                        progressbar.freeze = true;
                        redTimer = Time.time + 10.0f;
                        redd = true;
                        red = 0;
                        
                        // Color is a struct, so alpha is set on a copy and assigned back, giving a
                        // red overlay at 0.4 alpha.
                        splashImage.color = Color.red;
                        splashColor = splashImage.color;
                        splashColor.a = 0.4f;
                        splashImage.color = splashColor;
                        splashImage.enabled = true;
                        notificationText.text = "Health Refill";
                        notificationAnim.Play();

                    }
                    else { red = 0; }

                    if (green >= 3)
                    {
                        green = 0;
                        greenn = true;
                        greenTimer = Time.time + 10.0f;
                        splashImage.color = Color.green;
                        splashColor = splashImage.color;
                        splashColor.a = 0.4f;
                        splashImage.color = splashColor;
                        splashImage.enabled = true;
                        notificationText.text = "X2";
                        notificationAnim.Play();
                    }
                    else { green = 0; }

                    if (blue >= 3)
                    {
                        blue = 0;
                        // While bluee is set, tiles skip dimming their linked neighbours.
                        bluee = true;
                        blueTimer = Time.time + 10.0f;
                        splashImage.color = Color.blue;
                        splashColor = splashImage.color;
                        splashColor.a = 0.4f;
                        splashImage.color = splashColor;
                        splashImage.enabled = true;
                        notificationText.text = "No Limits";
                        notificationAnim.Play();
                    }
                    else { blue = 0; }

                    if (purple >= 3)
                    {
                        // Only flags Total Blast; the score bonus is applied in the block that
                        // checks purplee and purpleed.
                        purplee = true;
                        purple = 0;
                        splashImage.color = Color.magenta;
                        splashColor = splashImage.color;
                        splashColor.a = 0.4f;
                        splashImage.color = splashColor;
                        splashImage.enabled = true;
                        notificationText.text = "Total Blast";
                        notificationAnim.Play();
                    }
                    else { purple = 0; }

                }
                else
                {
                    Debug.Log("Wrong");
                    startedSpell = false;
                    wrongWord();

                }
            }
            // Ends the 0.5-second feedback; a tile touched during it ends it sooner.
            if (setTimer && Time.time > timeWait)
            {
                resetWordTextColor();
                setTimer = false;
            }
        }
        // gameStopped latches so this runs once per game over, until Restart, Quit or pauseRestart
        // clear it.
        if (gameover && !gameStopped)
        {
            started = false;
            pauseButtonRect.anchoredPosition = new Vector2(pauseButtonRect.anchoredPosition.x, 100f);
            min = 2;
            // A new best is stored and shown on its own panel; newhigh makes Restart or Quit
            // restore the normal panels.
            if (score > PlayerPrefs.GetInt(highscore))
            {
                PlayerPrefs.SetInt(highscore, score);
                gameOverHighscoreP.SetActive(false);
                gmOvScoreP.SetActive(false);
                newHighscore.SetActive(true);
                newHighscoretext.text = score.ToString();
                newhigh = true;
            }
            else if (score > 0)
            {
                gmOvScore.text = score.ToString();
                gameOverHighscore.text = PlayerPrefs.GetInt(highscore).ToString();
                gameOverHighscoreP.SetActive(true);
            }
            else if (score <= 0)
            {
                gmOvScore.text = score.ToString();
                gameOverHighscoreP.SetActive(false);
            }
            // Refreshes the menu best score, since it may have just changed.
            if (PlayerPrefs.GetInt(highscore) > 0)
            {
                menuHighscore.enabled = true;
                menuHighscore2.text = PlayerPrefs.GetInt(highscore).ToString();
            }
            bluee = false;
            greenn = false;
            yelloww = false;
            redd = false;
            purpleed = false;
            purplee = false;
            gameoveranim.SetTrigger("gameOVER");
            gameStopped = true;

            admanager.ShowBannerAd();
        }
        // The pause screen's best score is refreshed every frame while paused.
        if (StartOptions.Instance.pause.isPaused)
        {
            pauseHighscore.text = PlayerPrefs.GetInt(highscore).ToString();
        }
        // Red and blue expire on the clock even when no round is running.
        if (redd && Time.time > redTimer)
        {
            redd = false;
            progressbar.freeze = false;
            splashImage.enabled = false;
        }

        if (bluee && Time.time > blueTimer)
        {
            bluee = false;
            splashImage.enabled = false;
        }
    }

    /// <summary>
    /// Points are length minus water plus yellow, doubled under X2; for example, a 5-letter word
    /// with one water tile and two yellow tiles scores 6, or 12 under X2. The progress bar gains
    /// (length minus black) cubed times 5 when any black tile was used, otherwise length cubed
    /// times 5. A 4-letter word therefore adds 320, or 135 with one black tile.
    /// </summary>
    void validWord()
    {
        if (!gameover)
        {

            WordText.color = Color.green;
            timeWait = Time.time + 0.5f;
            setTimer = true;
            playCorrectSound();
            if (correct)
            {
                if (!greenn)
                {
                    scoreAnimtext.text = (playerWord.Length - water + yellow).ToString();
                    sanim.Play();
                    score = score + (playerWord.Length - water + yellow);
                    water = 0;
                    yellow = 0;
                }
                if (greenn)
                {
                    scoreAnimtext.text = ((playerWord.Length - water + yellow) * 2).ToString();
                    sanim.Play();
                    score = score + (playerWord.Length - water + yellow) * 2;
                    water = 0;
                    yellow = 0;
                }
                if (black >= 1)
                {
                    progressbar.TransitoryValue = progressbar.TransitoryValue + Mathf.Pow(playerWord.Length - black, 3) * 5;
                    black = 0;
                }
                else progressbar.TransitoryValue = progressbar.TransitoryValue + Mathf.Pow(playerWord.Length, 3) * 5;
                correct = false;

            }
        }
    }

    /// <summary>
    /// Marks the word red for 0.5 seconds and zeroes every colour counter, so tiles from a rejected
    /// word never count toward scoring or power-ups.
    /// </summary>
    void wrongWord()
    {
        if (!gameover)
        {
            WordText.color = Color.red;
            timeWait = Time.time + 0.5f;
            setTimer = true;
            playWrongSound();
            water = black = purple = blue = green = yellow = red = 0;
        }
    }

    /// <summary>
    /// Used both when the feedback window ends and when a tile is touched during it.
    /// </summary>
    public void resetWordTextColor()
    {
        WordText.text = string.Empty;
        WordText.color = Color.white;
    }

    /// <summary>
    /// Restarts from the game-over screen. started has been false since the game ended, so Update
    /// has kept startTime at the current time and elapsed time restarts from zero. The game-over
    /// block already cleared the power-up flags.
    /// </summary>
    public void Restart()
    {
        gameover = false;
        gameStopped = false;
        scoreText.text = string.Empty;
        score = 0;
        min = 2;
        timer = 60;
        notifyminLetter();

        WordText.text = string.Empty;
        RollSystem.Instance.reset();
        gameoveranim.SetTrigger("gameOVERR");
        if (newhigh)
        {
            newhigh = false;
            newHighscore.SetActive(false);
            gmOvScoreP.SetActive(true);
            gameOverHighscoreP.SetActive(true);
        }
        started = true;
        progressbar.OnEnable();
        pauseButtonRect.anchoredPosition = new Vector2(pauseButtonRect.anchoredPosition.x, -40f);
    }

    /// <summary>
    /// Goes from the game-over screen to the menu: resets the round, stops the roll system, and
    /// moves the HUD to the same positions PauseQuit uses.
    /// </summary>
    public void Quit()
    {
        gameover = false;
        gameStopped = false;
        scoreText.text = string.Empty;
        score = 0;
        min = 2;
        WordText.text = string.Empty;
        gameoveranim.SetTrigger("gameOVERR");
        if (newhigh)
        {
            newhigh = false;
            newHighscore.SetActive(false);
            gmOvScoreP.SetActive(true);
            gameOverHighscoreP.SetActive(true);
        }
        RollSystem.Instance.reset();

        RollSystem.Instance.end();
        pauseButtonRect.anchoredPosition = new Vector2(pauseButtonRect.anchoredPosition.x, 100f);
        progressBarRect.anchoredPosition = new Vector2(progressBarRect.anchoredPosition.x, 180);
        boardRect.anchoredPosition = new Vector2(0f, 100f);
        scoreText.rectTransform.anchoredPosition = new Vector2(scoreText.rectTransform.anchoredPosition.x, 100);
        wordtextBoard.anchoredPosition = new Vector2(0f, 180);
        minLetterRect.anchoredPosition = new Vector2(-264, 150);

        StartOptions.Instance.showPanels.ShowMenu();
    }

    /// <summary>
    /// The pause button sits at y -40 during play and at y 100 otherwise.
    /// </summary>
    public void pause()
    {
        pauseButtonRect.anchoredPosition = new Vector2(pauseButtonRect.anchoredPosition.x, 100f);
    }

    public void Unpause()
    {
        pauseButtonRect.anchoredPosition = new Vector2(pauseButtonRect.anchoredPosition.x, -40f);
    }

    /// <summary>
    /// Leaves a paused round for the menu: unpauses, stops the round, and applies the same resets
    /// and HUD moves as Quit.
    /// </summary>
    public void PauseQuit()
    {
        StartOptions.Instance.pause.UnPause();
        StartOptions.Instance.showPanels.HidePausePanel();
        started = false;
        pauseButtonRect.anchoredPosition = new Vector2(pauseButtonRect.anchoredPosition.x, 100f);
        RollSystem.Instance.reset();

        RollSystem.Instance.end();

        scoreText.text = string.Empty;
        score = 0;
        min = 2;
        WordText.text = string.Empty;

        progressBarRect.anchoredPosition = new Vector2(progressBarRect.anchoredPosition.x, 180);
        boardRect.anchoredPosition = new Vector2(0f, 100f);
        scoreText.rectTransform.anchoredPosition = new Vector2(scoreText.rectTransform.anchoredPosition.x, 100);
        wordtextBoard.anchoredPosition = new Vector2(0f, 180);
        minLetterRect.anchoredPosition = new Vector2(-264, 150);

        StartOptions.Instance.showPanels.ShowMenu();

    }

    /// <summary>
    /// Restarts from the pause menu. min and startTime are reset on the next Update through
    /// pauserestart, which only runs while started is true, so started is set here.
    /// </summary>
    public void pauseRestart()
    {
        pauserestart = true;
        gameover = false;
        gameStopped = false;
        scoreText.text = string.Empty;
        score = 0;
        timer = 60;
        bluee = greenn = yelloww = redd = purpleed = purplee = false;
        WordText.text = string.Empty;
        RollSystem.Instance.reset();
        StartOptions.Instance.pause.UnPause();
        started = true;
        progressbar.OnEnable();

        pauseButtonRect.anchoredPosition = new Vector2(pauseButtonRect.anchoredPosition.x, -40f);

    }

    /// <summary>
    /// Shows the current minimum length both as a pop-up notification and in the minLetter label.
    /// </summary>
    void notifyminLetter()
    {
        notificationText.text = min + " Letters Up";
        notificationAnim.Play();
        minLetterText.text = min + "Up";
    }
    /// <summary>
    /// First start from the menu: moves the HUD to its in-play positions, sets the roll system
    /// moving, and resets timer, minimum length and power-up flags. The notification lines repeat
    /// notifyminLetter.
    /// </summary>
    public void starting()
    {
        started = true;

        RollSystem.Instance.move = true;
        progressbar.OnEnable();
        progressBarRect.anchoredPosition = new Vector2(progressBarRect.anchoredPosition.x, -55);
        pauseButtonRect.anchoredPosition = new Vector2(pauseButtonRect.anchoredPosition.x, -40f);
        pauseHighscore.text = PlayerPrefs.GetInt(highscore).ToString();
        boardRect.anchoredPosition = new Vector2(0f, -60);
        scoreText.rectTransform.anchoredPosition = new Vector2(scoreText.rectTransform.anchoredPosition.x, -55);
        wordtextBoard.anchoredPosition = new Vector2(0f, -122);
        bluee = greenn = yelloww = redd = purpleed = purplee = false;

        timer = 60;
        min = 2;
        notificationText.text = min + " Letters Up";
        notificationAnim.Play();
        minLetterText.text = min + "Up";
        minLetterRect.anchoredPosition = new Vector2(-264, -112);

    }

    /// <summary>
    /// All sounds share one AudioSource, so playing one replaces and cuts off any clip already
    /// playing.
    /// </summary>
    public void playTouchSound()
    {
        audiosource.clip = touchedsound;
        audiosource.Play();
    }
    void playCorrectSound()
    {
        audiosource.clip = correctSound;
        audiosource.Play();
    }

    void playWrongSound()
    {
        audiosource.clip = wrongSound;
        audiosource.Play();
    }
    public void playButtonSound()
    {
        audiosource.clip = clickButtonSound;
        audiosource.Play();
    }

    /// <summary>
    /// Only raises the flag; Update does the end-of-game work on its next frame.
    /// </summary>
    public void Gameover()
    {
        gameover = true;
    }

    /// <summary>
    /// Writes PlayerPrefs to disk so a best score set with SetInt survives the app closing.
    /// </summary>
    void OnDisable()
    {
        PlayerPrefs.Save();
    }
}
