/*
 * Drives the game end to end through a scripted scene and checks the state each step leaves
 * behind. Every test builds a Scene over its own temporary prefs file, issues text commands
 * through scene.Run (click, swipe, wait, key), and reads the manager, panels, health and score
 * back through the short properties below. Set, Lay and Spell place letters and fruit colours in
 * the first column and swipe them, so a test controls exactly which word and colours are played.
 * Engine state is static and shared, so tests run one at a time, and Dispose puts back the error
 * writer and removes the prefs file.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

// The engine stand-in is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The game played through the scene and commands of the start, then the rules that its play
/// rests on.
/// </summary>
public class GameTests : IDisposable
{
    /// <summary>
    /// Each test gets its own prefs file, so saved high scores and sound settings never leak
    /// between tests; building a second Scene on the same path is how a relaunch is imitated.
    /// </summary>
    readonly string prefs = Path.GetTempFileName();
    /// <summary>
    /// Kept so Dispose can restore the error stream after the banner test points Console.Error at a
    /// StringWriter.
    /// </summary>
    readonly TextWriter error = Console.Error;
    /// <summary>
    /// Not readonly, because relaunch tests replace it with a new Scene over the same prefs file.
    /// </summary>
    Scene scene;

    public GameTests()
    {
        // xUnit makes a new instance per test, so every test starts from a freshly built scene
        // showing the menu.
        scene = new Scene(prefs);
    }

    public void Dispose()
    {
        // Restored first so a failing delete cannot leave the error stream redirected for later
        // tests.
        Console.SetError(error);
        File.Delete(prefs);
    }

    /// <summary>
    /// These properties read through the current scene, so they follow a replacement Scene without
    /// being reassigned.
    /// </summary>
    GameManager Game { get { return scene.manager; } }
    ShowPanels Panels { get { return scene.panels; } }
    /// <summary>
    /// int.Parse throws if the score text is ever not a plain number, which fails the test rather
    /// than hiding it.
    /// </summary>
    int Score { get { return int.Parse(Game.scoreText.text); } }
    Image Splash { get { return Game.Splash.GetComponent<Image>(); } }
    /// <summary>
    /// The setter lets a test pick a starting health, such as 10, before checking what a word adds.
    /// </summary>
    float Health
    {
        get { return scene.health.TransitoryValue; }
        set { scene.health.TransitoryValue = value; }
    }

    void Play()
    {
        // One click command runs both handlers in order: the menu is hidden, then the round
        // starts.
        scene.Run("click ShowPanels.HideMenu GameManager.starting");
    }

    /// <summary>
    /// Colours by initial: red, yellow, green, blue, purple, water, black (k).
    /// </summary>
    void Set(int row, int column, char letter, char colour)
    {
        // The colour initial picks the fruit by its place in "rygbpwk": 'g' gives index 2, so
        // fruits[2]; a character not in the string gives index -1.
        BeingHitByRay tile = scene.Tile(row, column);
        tile.GetComponentInChildren<Text>().text = letter.ToString();
        tile.GetComponent<Image>().sprite = scene.fruits["rygbpwk".IndexOf(colour)];
    }

    /// <summary>
    /// Lays the word down the first column, a row a letter, on a board put back as it began.
    /// </summary>
    void Lay(string word, string colours)
    {
        // Reset comes first because a test may spell several words in a row, and tiles faded or
        // splattered by the last swipe would otherwise carry over.
        scene.board.reset();
        for (int i = 0; i < word.Length; i++)
        {
            Set(i, 0, word[i], colours[i]);
        }
    }

    void Spell(string word, string colours)
    {
        Lay(word, colours);
        // Builds the swipe as row,column pairs down column 0: "go" becomes "swipe 0,0 1,0".
        scene.Run("swipe " + string.Join(" ", Enumerable.Range(0, word.Length).Select(i => i + ",0")));
    }

    void EndGame()
    {
        // A small remainder, not zero, so the drain during the 0.2 second wait empties the health
        // and the game ends through its own running check.
        Health = 0.1f;
        scene.Run("wait 0.2");
    }

    float RowY(int row)
    {
        // A falling y means the row has moved down the board, which is how rolling is detected.
        return scene.board.rows[row].GetComponent<RectTransform>().anchoredPosition.y;
    }

    [Fact]
    public void LaunchShowsTheMenuTheSavedHighScoreAndSound()
    {
        Assert.True(Panels.menuPanel.activeSelf);
        Assert.False(Game.menuHighscore.enabled);
        // Saved before the new Scene is built so the relaunch reads them from the same file.
        PlayerPrefs.SetInt("highscore", 7);
        PlayerPrefs.SetFloat("music", 0);
        PlayerPrefs.Save();
        scene = new Scene(prefs);
        Assert.True(Game.menuHighscore.enabled);
        Assert.Equal("7", Game.menuHighscore2.text);
        Assert.True(Panels.musicoff.activeSelf && Panels.musicoff2.activeSelf && !Panels.musicon.activeSelf);
        Assert.Equal(0, Panels.musicaudio.volume);
        Assert.True(Panels.effecton.activeSelf && !Panels.effectoff.activeSelf);
        Assert.Equal(1, Panels.effectaudio.volume);
    }

    [Fact]
    public void PlayBringsTheBoardIntoViewWithFullHealthAndRollsTheRows()
    {
        // Taken before Play so the last assertion can see row 0 move down once play begins.
        float y = RowY(0);
        Play();
        Assert.False(Panels.menuPanel.activeSelf);
        Assert.Equal(-60, Game.board.GetComponent<RectTransform>().anchoredPosition.y);
        Assert.Equal(-55, Game.scoreText.rectTransform.anchoredPosition.y);
        Assert.Equal(-122, Game.wordtextBoard.anchoredPosition.y);
        Assert.Equal(-55, Game.progressBar.GetComponent<RectTransform>().anchoredPosition.y);
        Assert.Equal("2 Letters Up", Game.notificationText.text);
        // A range rather than 100, leaving room for drain already taken during the start.
        Assert.InRange(Health, 99, 100);
        Assert.All(scene.board.rows.SelectMany(r => r.tiles), t =>
        {
            Assert.Contains(t.GetComponent<Image>().sprite, scene.fruits);
            Assert.Matches("^[a-z]$", t.GetComponentInChildren<Text>().text);
        });
        Assert.True(RowY(0) < y);
    }

    [Fact]
    public void ATileEnteredWithTheFingerDownJoinsTheWordAndFadesItsRowMates()
    {
        Play();
        Set(0, 1, 'c', 'g');
        BeingHitByRay tile = scene.Tile(0, 1);
        BeingHitByRay mate = scene.Tile(0, 0);
        scene.Enter(tile);
        Assert.Equal("", scene.word.text);
        scene.Touch(true);
        scene.Enter(tile);
        Assert.Equal("c", scene.word.text);
        // Green is index 2 in both tables, so a touched green tile shows splatter[2] and grows to
        // width 150.
        Assert.Equal(150, tile.GetComponent<RectTransform>().sizeDelta.x);
        Assert.Same(scene.splatter[2], tile.GetComponent<Image>().sprite);
        Assert.Equal(1, GameManager.Instance.green);
        Assert.Same(Game.touchedsound, Panels.effectaudio.played);
        // The other tile in the same row fades to alpha 0.3 once one tile of that row is in the
        // word.
        Assert.Equal(0.3f, mate.GetComponent<Image>().color.a);
        // Neither the faded row mate nor the tile already used adds a letter, so the word stays
        // "c".
        scene.Enter(mate);
        scene.Enter(tile);
        Assert.Equal("c", scene.word.text);
    }

    [Fact]
    public void AListedWordTurnsGreenScoresAddsHealthAndClears()
    {
        Play();
        Health = 10;
        Spell("go", "rg");
        Assert.Equal(Color.green, scene.word.color);
        Assert.Same(Game.correctSound, Panels.effectaudio.played);
        Assert.Equal(2, Score);
        // From 10, a two-letter listed word lifts health to 48 to 50, the range allowing for
        // drain.
        Assert.InRange(Health, 48, 50);
        // The word shows its colour for a moment and is cleared within half a second.
        scene.Run("wait 0.5");
        Assert.Equal("", scene.word.text);
    }

    [Fact]
    public void ShortAndUnlistedWordsTurnRedAndClearTheColourCounts()
    {
        Play();
        // One letter is below the starting minimum of 2, so it is rejected even before any word
        // list matters.
        Spell("a", "g");
        Assert.Equal(Color.red, scene.word.color);
        Assert.Same(Game.wrongSound, Panels.effectaudio.played);
        Assert.Equal(0, GameManager.Instance.green);
        // A rejected word stays on show in red, and the colour count goes back to zero as before.
        Spell("qz", "gg");
        Assert.Equal("qz", scene.word.text);
        Assert.Equal(Color.red, scene.word.color);
        Assert.Equal(0, GameManager.Instance.green);
        Assert.Equal(0, Score);
    }

    [Fact]
    public void WaterTakesAPointOffAndYellowAddsOneAsShown()
    {
        Play();
        Spell("cat", "wyy");
        // Three letters would score 3; the expected 4 is that with one point off for water and one
        // added for each of the two yellows.
        Assert.Equal("4", Game.scoreanim.GetComponent<Text>().text);
        Assert.Equal(4, Score);
    }

    [Fact]
    public void BlackTilesCubeTheHealthOfTheLettersLeft()
    {
        Play();
        Health = 10;
        Spell("cat", "krr");
        // The same 48 to 50 range a plain two-letter word gives from 10 health.
        Assert.InRange(Health, 48, 50);
    }

    [Fact]
    public void RedFillsTheHealthAndStopsTheDrainForTenSeconds()
    {
        Play();
        Health = 20;
        Spell("cat", "rrr");
        Assert.Equal("Health Refill", Game.notificationText.text);
        // Three reds bring the refill notice and a red splash at alpha 0.4.
        Assert.Equal(new Color(1, 0, 0, 0.4f), Splash.color);
        // At 9.5 seconds health is still exactly 100 with the splash on; by 10.5 the splash is
        // off, and a second later the drain has resumed.
        scene.Run("wait 9.5");
        Assert.Equal(100, Health);
        Assert.True(Splash.enabled);
        scene.Run("wait 1");
        Assert.False(Splash.enabled);
        scene.Run("wait 1");
        Assert.True(Health < 100);
    }

    [Fact]
    public void GreenDoublesThePointsForTenSeconds()
    {
        Play();
        Spell("cat", "ggg");
        // "cat" with three greens starts doubling without doubling itself: it scores 3.
        Assert.Equal("X2", Game.notificationText.text);
        Assert.Equal(new Color(0, 1, 0, 0.4f), Splash.color);
        Spell("dog", "rgb");
        // "dog" scores 3 doubled to 6, giving 3 + 6 = 9; after the ten seconds "go" adds just 2,
        // for 11.
        Assert.Equal("6", Game.scoreanim.GetComponent<Text>().text);
        Assert.Equal(9, Score);
        scene.Run("wait 10");
        Assert.False(Splash.enabled);
        Spell("go", "rb");
        Assert.Equal(11, Score);
    }

    [Fact]
    public void BlueKeepsRowMatesUsableForTenSeconds()
    {
        Play();
        Spell("cat", "bbb");
        Assert.Equal("No Limits", Game.notificationText.text);
        // Both letters are laid in row 0, so they are row mates; while the effect lasts the second
        // is not faded and the swipe gives "go", and after ten seconds only "g" is taken.
        Lay("g", "r");
        Set(0, 1, 'o', 'r');
        scene.Run("swipe 0,0 0,1");
        Assert.Equal("go", scene.word.text);
        scene.Run("wait 10");
        Lay("g", "r");
        Set(0, 1, 'o', 'r');
        scene.Run("swipe 0,0 0,1");
        Assert.Equal("g", scene.word.text);
    }

    [Fact]
    public void PurpleBlastsTheBoardScoresTheWordAgainAndAppliesTheBlastsCounts()
    {
        Play();
        Lay("cat", "ppp");
        // Row 3 is filled with green tiles and row 4 with red ones, so the blast has known colours
        // to count.
        for (int c = 0; c < 4; c++)
        {
            Set(3, c, 'x', 'g');
            Set(4, c, 'x', 'r');
        }
        scene.Run("swipe 0,0 1,0 2,0");
        Assert.Equal("Total Blast", Game.notificationText.text);
        // The blast marks every tile of row 3 as touched, showing the green splatter.
        Assert.All(scene.board.rows[3].tiles, t => Assert.Same(scene.splatter[2], t.GetComponent<Image>().sprite));
        scene.Run("wait 0.1");
        // "cat" counted twice gives 3 + 3 = 6, with no splash shown for the blast.
        Assert.Equal(6, Score);
        Assert.False(Splash.enabled);
        Assert.True(scene.health.freeze);
        Spell("go", "rb");
        // "go" then adds 4, two letters doubled, and the health stays frozen until ten seconds
        // pass.
        Assert.Equal(10, Score);
        scene.Run("wait 10");
        Assert.False(scene.health.freeze);
    }

    [Fact]
    public void ARowLeavingTheBottomComesBackOnTopRenewedAndNothingRollsInTheMenu()
    {
        // A second in the menu leaves row 4 at -400, so nothing rolls before play.
        scene.Run("wait 1");
        Assert.Equal(-400, RowY(4));
        Play();
        Set(4, 0, 'q', 'r');
        // Swiping row 4 fades its mates and marks the tile used, so the row's renewal can be seen
        // once it wraps.
        scene.Run("swipe 4,0");
        scene.Run("wait 1");
        // After a second row 4 holds the top-left tile, and its tiles are touchable, opaque and
        // fruit again.
        Assert.Same(scene.board.rows[4], scene.Tile(0, 0).GetComponentInParent<Scroller>());
        Assert.All(scene.board.rows[4].tiles, t =>
        {
            Assert.True(t.touchable);
            Assert.Equal(1, t.GetComponent<Image>().color.a);
            Assert.Contains(t.GetComponent<Image>().sprite, scene.fruits);
        });
    }

    [Fact]
    public void TheMinimumLengthRisesAfterAMinute()
    {
        Play();
        scene.Run("wait 30");
        // Health is refilled between the waits so the drain cannot end the game before the minute
        // passes.
        Health = 100;
        scene.Run("wait 31");
        Assert.Equal("3 Letters Up", Game.notificationText.text);
        Spell("go", "rb");
        // Once the minimum is 3, the two-letter word that scored earlier turns red.
        Assert.Equal(Color.red, scene.word.color);
    }

    [Fact]
    public void EmptyHealthEndsTheGameAndABeatenBestIsSaved()
    {
        Play();
        // "cat" with red, green and blue scores 3, beating the empty best.
        Spell("cat", "rgb");
        EndGame();
        Assert.Equal("gameOVER", Game.gameoveranim.lastTrigger);
        Assert.True(Game.newHighscore.activeSelf);
        Assert.Equal("3", Game.newHighscoretext.text);
        Assert.Equal(3, PlayerPrefs.GetInt("highscore"));
        Assert.Equal("3", Game.menuHighscore2.text);
        Assert.True(Admg.Instance.bannerView.Shown);
        // Rows stop after the game ends, so y is unchanged a second later.
        float y = RowY(0);
        scene.Run("wait 1");
        Assert.Equal(y, RowY(0));
    }

    [Fact]
    public void AScoreUnderTheBestShowsBothAndIsNotSaved()
    {
        // Set without Save, yet read during the same run, so the game over panel shows 10 as the
        // best.
        PlayerPrefs.SetInt("highscore", 10);
        Play();
        Spell("cat", "rgb");
        EndGame();
        Assert.False(Game.newHighscore.activeSelf);
        Assert.Equal("3", Game.gmOvScore.text);
        Assert.Equal("10", Game.gameOverHighscore.text);
        Assert.Equal(10, PlayerPrefs.GetInt("highscore"));
    }

    [Fact]
    public void RestartFromGameOverPlaysAgainFromZero()
    {
        Play();
        Spell("cat", "rgb");
        EndGame();
        scene.Run("click GameManager.Restart");
        Assert.Equal(0, Score);
        Assert.Equal(2, Game.min);
        Assert.InRange(Health, 99, 100);
        Assert.All(scene.board.rows.SelectMany(r => r.tiles), t => Assert.True(t.touchable));
        scene.Run("wait 1");
        // After restart the drain runs again, taking about 2 to 4 health in the first second.
        Assert.InRange(Health, 96, 98);
    }

    [Fact]
    public void QuitFromGameOverShowsTheMenu()
    {
        Play();
        EndGame();
        scene.Run("click GameManager.Quit");
        Assert.True(Panels.menuPanel.activeSelf);
        Assert.False(scene.board.move);
        // The board goes back to y 100, while a round holds it at -60.
        Assert.Equal(100, Game.board.GetComponent<RectTransform>().anchoredPosition.y);
    }

    [Fact]
    public void PauseStopsTimeUntilResumed()
    {
        PlayerPrefs.SetInt("highscore", 5);
        Play();
        scene.Run("click Pause.DoPause GameManager.pause");
        Assert.True(Panels.pausePanel.activeSelf && Panels.optionsTint.activeSelf);
        Assert.Equal("5", Game.pauseHighscore.text);
        // Health, row position and Time.time are all taken so the wait can prove that time, drain
        // and rolling have stopped.
        float health = Health, y = RowY(0), time = Time.time;
        scene.Run("wait 2");
        Assert.Equal(health, Health);
        Assert.Equal(y, RowY(0));
        Assert.Equal(time, Time.time);
        scene.Run("click Pause.UnPause GameManager.Unpause");
        Assert.False(Panels.pausePanel.activeSelf);
        scene.Run("wait 1");
        Assert.True(Health < health);
    }

    [Fact]
    public void RestartFromPausePlaysAgainFromZero()
    {
        Play();
        Spell("cat", "rgb");
        scene.Run("click Pause.DoPause GameManager.pause");
        scene.Run("click GameManager.pauseRestart");
        Assert.Equal(0, Score);
        Assert.False(Panels.pausePanel.activeSelf);
        // Restarting from pause must set the time scale back to 1, or the new round would stay
        // frozen.
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(2, Game.min);
    }

    [Fact]
    public void QuitFromPauseShowsTheMenu()
    {
        Play();
        scene.Run("click Pause.DoPause GameManager.pause");
        scene.Run("click GameManager.PauseQuit");
        Assert.True(Panels.menuPanel.activeSelf);
        Assert.False(Panels.pausePanel.activeSelf);
        Assert.False(Game.started);
        Assert.False(scene.board.move);
    }

    [Fact]
    public void TheBackKeyPausesARunningGameAsksForABannerAndQuits()
    {
        Play();
        scene.Run("key escape");
        Assert.True(StartOptions.Instance.pause.isPaused);
        Assert.True(Admg.Instance.bannerView.Shown);
        // In a round the back key pauses, asks for the banner and ends the application; a fresh
        // scene in the menu ends it too.
        Assert.True(Engine.Ended);
        scene = new Scene(prefs);
        scene.Run("key escape");
        Assert.True(Engine.Ended);
    }

    [Fact]
    public void OptionsPanelsShowAndHideInPairs()
    {
        scene.Run("click ShowPanels.ShowOptionsPanel");
        Assert.True(Panels.optionsPanel.activeSelf && Panels.optionsPanel2.activeSelf);
        scene.Run("click ShowPanels.HideOptionsPanel ShowPanels.ShowOptionsPanel2");
        Assert.False(Panels.optionsPanel.activeSelf || Panels.optionsPanel2.activeSelf);
        Assert.True(Panels.optionsPanelp.activeSelf && Panels.optionsPanelp2.activeSelf);
        scene.Run("click ShowPanels.HideOptionsPanel2");
        Assert.False(Panels.optionsPanelp.activeSelf || Panels.optionsPanelp2.activeSelf);
    }

    [Fact]
    public void MusicAndEffectsSwitchBothIconPairsAndAreSaved()
    {
        scene.Run("click ShowPanels.musicOff2 ShowPanels.effectOff");
        Assert.True(Panels.musicoff.activeSelf && Panels.musicoff2.activeSelf && !Panels.musicon.activeSelf && !Panels.musicon2.activeSelf);
        Assert.True(Panels.effectoff.activeSelf && Panels.effectoff2.activeSelf && !Panels.effecton.activeSelf && !Panels.effecton2.activeSelf);
        // Sums make one assertion cover both volumes and both saved settings.
        Assert.Equal(0, Panels.musicaudio.volume + Panels.effectaudio.volume);
        // A default of 1 makes the sum 0 only if both keys were saved as 0; the later check uses
        // defaults of 0 so 2 needs both saved as 1.
        Assert.Equal(0, PlayerPrefs.GetFloat("music", 1) + PlayerPrefs.GetFloat("sound", 1));
        scene.Run("click ShowPanels.musicOn ShowPanels.effectOn2");
        Assert.True(Panels.musicon.activeSelf && Panels.musicon2.activeSelf && !Panels.musicoff.activeSelf);
        Assert.True(Panels.effecton.activeSelf && Panels.effecton2.activeSelf && !Panels.effectoff2.activeSelf);
        Assert.Equal(2, PlayerPrefs.GetFloat("music", 0) + PlayerPrefs.GetFloat("sound", 0));
    }

    [Fact]
    public void CreditsAndHelpShowAndHide()
    {
        scene.Run("click ShowPanels.showCredits ShowPanels.showHelp");
        Assert.True(Panels.CreditsPanel.activeSelf && Panels.helpPanel.activeSelf);
        scene.Run("click ShowPanels.hideCredits ShowPanels.hideHelp");
        Assert.False(Panels.CreditsPanel.activeSelf || Panels.helpPanel.activeSelf);
    }

    [Fact]
    public void TheQuitButtonQuits()
    {
        scene.Run("click QuitApplication.Quit");
        Assert.True(Engine.Ended);
    }

    [Fact]
    public void HighScoreAndSoundSurviveANewStart()
    {
        Play();
        Spell("cat", "rgb");
        EndGame();
        scene.Run("click ShowPanels.musicOff");
        scene.Run("click QuitApplication.Quit");
        // The new Scene reads the same prefs file, so the best of 3 and the music off must come
        // from what was saved.
        scene = new Scene(prefs);
        Assert.Equal("3", Game.menuHighscore2.text);
        Assert.Equal(0, Panels.musicaudio.volume);
    }

    [Fact]
    public void TheAddedEventSystemCarriesTapsAndTheUIIsKept()
    {
        EventSystem events = UnityEngine.Object.FindObjectOfType<EventSystem>();
        Assert.True(events.GetComponent<StandaloneInputModule>().forceModuleActive);
        Assert.True(Panels.gameObject.dontDestroyOnLoad);
        Play();
        // With the event system inactive the swipe adds nothing, which shows taps reach the tiles
        // only through it.
        events.gameObject.SetActive(false);
        scene.Run("swipe 0,0");
        Assert.Equal("", scene.word.text);
    }

    [Fact]
    public void ABottomBannerIsAskedForOnceAndItsFailureLogged()
    {
        StringWriter log = new StringWriter();
        // Captures the error stream so the failure message can be counted; Dispose restores it.
        Console.SetError(log);
        Admg.Instance.ShowBannerAd();
        GoogleMobileAds.Api.BannerView banner = Admg.Instance.bannerView;
        Admg.Instance.ShowBannerAd();
        // The second request reuses the first banner rather than making a new one.
        Assert.Same(banner, Admg.Instance.bannerView);
        Assert.True(banner.Shown);
        // Exactly one failure line shows the load was attempted once, not on each request.
        Assert.Single(log.ToString().Split('\n'), l => l.Contains("Banner failed to load"));
    }
}
