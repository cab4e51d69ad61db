using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using ProgressBar;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Does the engine's part: builds the objects that the game's scene holds and sets their fields as
/// the editor would, turns commands into clicks, swipes, waits and keys, and prints the screen.
/// </summary>
public class Scene
{
    /// <summary>
    /// Each Frame advances game time by this much times Time.timeScale, so Wait(1) runs 20 frames
    /// and a Scroller moving at 100 units a second drops 5 units per frame.
    /// </summary>
    const float FrameTime = 0.05f;
    /// <summary>
    /// The colours of fruits and splatters, in BeingHitByRay.Splatter's order.
    /// </summary>
    static readonly string[] Colours = { "red", "yellow", "green", "blue", "purple", "water", "black" };

    /// <summary>
    /// Fruit and splatter sprites share Colours' index order, and the " splatter" suffix lets
    /// Screen tell a splattered tile from a fruit by its sprite name.
    /// </summary>
    public readonly Sprite[] fruits = Colours.Select(c => new Sprite { name = c }).ToArray();
    public readonly Sprite[] splatter = Colours.Select(c => new Sprite { name = c + " splatter" }).ToArray();
    public readonly GameManager manager;
    public readonly ShowPanels panels;
    public readonly Text word;
    public readonly ProgressBarBehaviour health;
    public readonly RollSystem board;

    public Scene(string prefsPath)
    {
        // This has to come first, because every new GameObject adds itself to Engine.objects.
        // Clearing PlayerPrefs.values makes the next read load the file at the path set on the
        // next line.
        Engine.Reset();
        PlayerPrefs.path = prefsPath;
        // Awake is only sent by the next Engine.Frame, in creation order, and every Start comes
        // after all Awakes of that frame, so each field set below is in place before any script
        // reads it.
        new GameObject("Input").AddComponent<mobileInput>();
        Admg ads = new GameObject("Ads").AddComponent<Admg>();
        ads.adUnitId = "bottom-banner";
        new GameObject("EventSystemChecker").AddComponent<EventSystemChecker>();

        manager = new GameObject("GameManager").AddComponent<GameManager>();
        // Effects play on the GameManager's own AudioSource, which is also handed to ShowPanels
        // below, so Screen's last sound comes from this one source.
        AudioSource effects = manager.gameObject.AddComponent<AudioSource>();
        GameObject ui = new GameObject("UI");
        // StartOptions.Awake finds Pause and ShowPanels with GetComponent on its own GameObject,
        // so all of these must share the UI object.
        panels = ui.AddComponent<ShowPanels>();
        ui.AddComponent<Pause>();
        ui.AddComponent<StartOptions>();
        ui.AddComponent<QuitApplication>();
        ui.AddComponent<DontDestroy>();
        panels.menuPanel = Panel("Menu", true);
        panels.optionsPanel = Panel("Options", false);
        panels.optionsPanel2 = Panel("Options 2", false);
        panels.optionsPanelp = Panel("Pause options", false);
        panels.optionsPanelp2 = Panel("Pause options 2", false);
        panels.optionsTint = Panel("Tint", false);
        panels.pausePanel = Panel("Pause", false);
        panels.CreditsPanel = Panel("Credits", false);
        panels.helpPanel = Panel("Help", false);
        panels.musicaudio = new GameObject("Music").AddComponent<AudioSource>();
        panels.effectaudio = effects;
        // All of the on and off markers start active; Screen reads only the two on markers'
        // activeSelf.
        panels.musicon = Panel("music on", true);
        panels.musicoff = Panel("music off", true);
        panels.musicon2 = Panel("music on 2", true);
        panels.musicoff2 = Panel("music off 2", true);
        panels.effecton = Panel("effects on", true);
        panels.effectoff = Panel("effects off", true);
        panels.effecton2 = Panel("effects on 2", true);
        panels.effectoff2 = Panel("effects off 2", true);

        manager.admgr = ads.gameObject;
        // The word list is read from the program's own directory, not the working directory where
        // the settings file lives, and a missing file throws here.
        manager.englishWL = new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "englishWL.txt")));
        manager.wordtextBoard = Rect("WordBoard", null, 180);
        word = Label("WordText", manager.wordtextBoard.gameObject, 0);
        manager.scoreText = Label("Score", null, 100);
        manager.touchedsound = new AudioClip { name = "touch" };
        manager.correctSound = new AudioClip { name = "right" };
        manager.wrongSound = new AudioClip { name = "wrong" };
        manager.clickButtonSound = new AudioClip { name = "click" };
        manager.pauseButton = Rect("PauseButton", null, 100).gameObject;
        manager.progressBar = Rect("HealthBar", null, 180).gameObject;
        health = manager.progressBar.AddComponent<ProgressBarBehaviour>();
        manager.gameoveranim = new GameObject("GameOver").AddComponent<Animator>();
        // Both game-over labels are children of the GameOver object, and the P fields hold their
        // GameObjects; Screen shows best only while gameOverHighscoreP is active.
        manager.gameOverHighscore = Label("Best", manager.gameoveranim.gameObject, 0);
        manager.gameOverHighscoreP = manager.gameOverHighscore.gameObject;
        manager.gmOvScore = Label("GameOverScore", manager.gameoveranim.gameObject, 0);
        manager.gmOvScoreP = manager.gmOvScore.gameObject;
        manager.newHighscore = Panel("New high score", false);
        manager.newHighscoretext = Label("NewHighscoreText", manager.newHighscore, 0);
        manager.pauseHighscore = Label("PauseHighscore", panels.pausePanel, 0);
        manager.menuHighscore = Label("MenuHighscore", panels.menuPanel, 0);
        manager.menuHighscore2 = Label("MenuHighscore2", panels.menuPanel, 0);
        manager.lives = Label("Lives", null, 0);
        manager.notificationText = Label("Notification", null, 0);
        manager.notificationText.gameObject.AddComponent<Animation>();
        manager.Splash = new GameObject("Splash");
        // The splash Image starts disabled, and Screen names its colour only while it is enabled.
        manager.Splash.AddComponent<Image>().enabled = false;
        Text scoreAnimation = Label("ScoreAnimation", null, 0);
        scoreAnimation.gameObject.AddComponent<Animation>();
        manager.scoreanim = scoreAnimation.gameObject;
        manager.scoreAnim = scoreAnimation.rectTransform;
        manager.minLetter = Label("MinLetter", null, 150).gameObject;

        // The board starts at y 100; Screen reports it as in view only once its y drops below 0.
        board = Rect("Board", null, 100).gameObject.AddComponent<RollSystem>();
        manager.board = board.gameObject;
        board.splatter = splatter;
        board.rows = new Scroller[5];
        for (int r = 0; r < board.rows.Length; r++)
        {
            // Rows sit 100 apart at y 0, -100, ..., -400. Scroller.Awake stores this y for reset,
            // and a row below -500 jumps up 500, so the five rows keep cycling.
            Scroller row = board.rows[r] = Rect("Row " + r, board.gameObject, -100 * r).gameObject.AddComponent<Scroller>();
            row.fruits = fruits;
            row.tiles = new BeingHitByRay[4];
            for (int c = 0; c < 4; c++)
            {
                // Each tile gets an Image for its fruit and a child Text named Letter. Scroller
                // and Show find that Text through GetComponentInChildren, because the tile itself
                // has none.
                BeingHitByRay tile = row.tiles[c] = new GameObject("Tile " + r + " " + c, row.gameObject).AddComponent<BeingHitByRay>();
                tile.gameObject.AddComponent<Image>();
                tile.gameObject.AddComponent<RectTransform>();
                tile.wordText = word;
                Label("Letter", tile.gameObject, 0);
            }
            // This second loop needs all four tiles to exist. Each tile gets its row mates in
            // column order, so tile 1 gets tiles 0, 2 and 3 as c1, c11 and c111.
            foreach (BeingHitByRay tile in row.tiles)
            {
                GameObject[] mates = row.tiles.Where(t => t != tile).Select(t => t.gameObject).ToArray();
                tile.c1 = mates[0];
                tile.c11 = mates[1];
                tile.c111 = mates[2];
            }
        }
        // OnLevelWasLoaded reaches behaviours on active objects before their Awake, which only the
        // following Frame sends.
        Engine.LevelLoaded();
        Frame();
    }

    static GameObject Panel(string name, bool active)
    {
        GameObject panel = new GameObject(name);
        // Inactive panels and everything under them are skipped by Engine's frames and by
        // FindObjectOfType, both of which test activeInHierarchy.
        panel.SetActive(active);
        return panel;
    }

    static RectTransform Rect(string name, GameObject parent, float y)
    {
        // A null parent makes a root object; the y value sets where Tile and Screen find rows and
        // the board.
        RectTransform rect = new GameObject(name, parent).AddComponent<RectTransform>();
        rect.anchoredPosition = new Vector2(0, y);
        return rect;
    }

    static Text Label(string name, GameObject parent, float y)
    {
        return Rect(name, parent, y).gameObject.AddComponent<Text>();
    }

    public void Frame()
    {
        Engine.Frame(FrameTime);
    }

    public void Wait(float seconds)
    {
        // The frame count is rounded, so wait 1.5 runs 30 frames and wait 0.02 rounds 0.4 to none.
        // The loop stops early once the game has quit.
        for (int i = 0; i < Math.Round(seconds / FrameTime) && !Engine.Ended; i++)
        {
            Frame();
        }
    }

    /// <summary>
    /// The tile in row r from the top and column c from the left.
    /// </summary>
    public BeingHitByRay Tile(int r, int c)
    {
        // Rows trade places as they scroll, so the order is worked out from the current y on each
        // call: r 0 is whichever row is highest now. r outside 0 to 4 or c outside 0 to 3 throws.
        return board.rows.OrderByDescending(row => row.GetComponent<RectTransform>().anchoredPosition.y).ElementAt(r).tiles[c];
    }

    public void Touch(bool down)
    {
        // mobileInput.Update reads this flag through GetMouseButton(0) in the frame that follows.
        Input.fingerDown = down;
        Frame();
    }

    /// <summary>
    /// The pointer enters the tile through the scene's EventSystem; with none, nothing happens.
    /// </summary>
    public void Enter(BeingHitByRay tile)
    {
        // Only enabled IPointerEnterHandler components on the tile are called; the frame
        // afterwards lets Update react to the entry.
        UnityEngine.Object.FindObjectOfType<EventSystem>()?.PointerEnter(tile.gameObject);
        Frame();
    }

    public void Run(string command)
    {
        // A blank line gives no words, so it reaches case null and only reprints the screen.
        string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words.FirstOrDefault())
        {
            case "click":
                // Each word is Type.method, as in "click Pause.pause". The type is looked up by
                // name in the game scripts' assembly, and a public parameterless method is called
                // on the first active instance. A word without a dot, an unknown type or method,
                // or no active instance throws out of Run, and all calls come before a single
                // frame.
                foreach (string[] call in words.Skip(1).Select(w => w.Split('.')))
                {
                    UnityEngine.Object target = UnityEngine.Object.FindObjectOfType(typeof(GameManager).Assembly.GetType(call[0]));
                    target.GetType().GetMethod(call[1]).Invoke(target, null);
                }
                Frame();
                break;
            case "swipe":
                // Every r,c pair is turned into a tile before any frame runs, so the coordinates
                // refer to the board as printed. A swipe over n tiles runs n + 3 frames, so three
                // tiles take 6 frames, or 0.3 seconds.
                BeingHitByRay[] path = words.Skip(1).Select(w => w.Split(',').Select(int.Parse).ToArray()).Select(rc => Tile(rc[0], rc[1])).ToArray();
                Touch(true);
                foreach (BeingHitByRay tile in path)
                {
                    Enter(tile);
                }
                Touch(false);
                Frame();
                break;
            case "wait":
                // Invariant culture makes "0.5" parse the same in every locale; a missing argument
                // throws.
                Wait(float.Parse(words[1], CultureInfo.InvariantCulture));
                break;
            case "key":
                // The name is matched ignoring case, so "escape" works, and an unknown name
                // throws. Engine.Frame clears keyPressed at the end, so GetKeyDown sees the key
                // for exactly one frame.
                Input.keyPressed = Enum.Parse<KeyCode>(words[1], true);
                Frame();
                break;
            case null:
                break;
            default:
                // No frame runs for an unknown command.
                Console.WriteLine("commands: click Type.method ..., swipe r,c ..., wait S, key escape");
                break;
        }
    }

    /// <summary>
    /// What the screen shows.
    /// </summary>
    public string Screen()
    {
        StringBuilder screen = new StringBuilder();
        // The music and effect markers are not listed here; they are shown as on or off on the
        // next line.
        GameObject[] open = { panels.menuPanel, panels.optionsPanel, panels.optionsPanel2, panels.optionsPanelp, panels.optionsPanelp2,
            panels.pausePanel, panels.optionsTint, panels.CreditsPanel, panels.helpPanel, manager.newHighscore };
        // Before any SetTrigger, lastTrigger is null, which prints as nothing.
        screen.AppendLine("panels: " + string.Join(", ", open.Where(p => p.activeSelf).Select(p => p.name)) + "; game over animation: " + manager.gameoveranim.lastTrigger);
        screen.AppendLine("music " + (panels.musicon.activeSelf ? "on" : "off") + " " + panels.musicaudio.volume + ", effects " + (panels.effecton.activeSelf ? "on" : "off") + " " + panels.effectaudio.volume + ", last sound: " + panels.effectaudio.played?.name);
        screen.AppendLine("word: " + word.text + " (" + Name(word.color) + "), score: " + manager.scoreText.text + ", +" + manager.scoreanim.GetComponent<Text>().text + ", minimum: " + manager.minLetter.GetComponent<Text>().text + ", notice: " + manager.notificationText.text);
        // The menu value is menuHighscore2's text, but it is shown only while menuHighscore is
        // enabled.
        screen.AppendLine("high score: menu " + (manager.menuHighscore.enabled ? manager.menuHighscore2.text : "") + ", pause " + manager.pauseHighscore.text + ", game over " + manager.gmOvScore.text + " best " + (manager.gameOverHighscoreP.activeSelf ? manager.gameOverHighscore.text : "") + ", new " + manager.newHighscoretext.text + "; " + manager.lives.text);
        Image splash = manager.Splash.GetComponent<Image>();
        // "0.#" prints 100 as "100" and 37.24 as "37.2".
        screen.AppendLine("health: " + health.TransitoryValue.ToString("0.#", CultureInfo.InvariantCulture) + (health.freeze ? " frozen" : "") + (splash.enabled ? ", splash: " + Name(splash.color) : "") + ", banner: " + (Admg.Instance.bannerView?.Shown == true ? "shown" : "none") + ", board " + (manager.board.GetComponent<RectTransform>().anchoredPosition.y < 0 ? "in view" : "hidden"));
        for (int r = 0; r < board.rows.Length; r++)
        {
            // Rows print top to bottom in Tile's order, so the printed grid matches the r,c
            // coordinates that swipe takes.
            screen.AppendLine("  " + string.Join("  ", Enumerable.Range(0, 4).Select(c => Show(Tile(r, c)))));
        }
        return screen.ToString();
    }

    static string Name(Color color)
    {
        string[] names = { "white", "red", "green", "blue", "magenta" };
        Color[] colours = { Color.white, Color.red, Color.green, Color.blue, Color.magenta };
        // Alpha is ignored, so a faded red still names "red"; any colour not in the list gives
        // "?".
        int i = Array.FindIndex(colours, c => c.r == color.r && c.g == color.g && c.b == color.b);
        return i < 0 ? "?" : names[i];
    }

    /// <summary>
    /// Letter and fruit or splatter; ~ marks a faded tile.
    /// </summary>
    static string Show(BeingHitByRay tile)
    {
        Image image = tile.GetComponent<Image>();
        // A tile prints as, for example, "k blue" or "k blue splatter ~". An Image with no sprite
        // leaves the name empty.
        return tile.GetComponentInChildren<Text>().text + " " + image.sprite?.name + (image.color.a < 1 ? " ~" : "");
    }
}
