/*
 * Shows and hides the menu's UI panels and switches two audio settings, music and sound effects,
 * on or off. Each setting has two pairs of on/off indicator objects, and every switch method
 * updates both pairs so they show the same state. Each volume is stored in PlayerPrefs under the
 * key held in music or sound. Awake restores the saved volumes and indicators and publishes this
 * component as Instance, so other code should read Instance only after Awake has run.
 */
using UnityEngine;


public class ShowPanels : MonoBehaviour {

    public GameObject optionsPanel;                           //Store a reference to the Game Object OptionsPanel 
    public GameObject optionsPanel2;
    public GameObject optionsPanelp;                         //Store a reference to the Game Object OptionsPanelp 
    public GameObject optionsPanelp2;

    public AudioSource musicaudio;
    public GameObject musicon;
    public GameObject musicoff;
    public GameObject musicon2;
    public GameObject musicoff2;

    public AudioSource effectaudio;
    public GameObject effecton;
    public GameObject effectoff;
    public GameObject effecton2;
    public GameObject effectoff2;    

    public GameObject optionsTint;                          //Store a reference to the Game Object optionsTint
	public GameObject menuPanel;							//Store a reference to the Game Object MenuPanel 
	public GameObject pausePanel;							//Store a reference to the Game Object pausePanel 
    public GameObject CreditsPanel;
    public GameObject helpPanel;

    /// <summary>
    /// PlayerPrefs keys. The on/off methods write 1 or 0 under them, and Awake reads them back with
    /// 1 as the default.
    /// </summary>
    string music = "music";
    string sound = "sound";

    //Singleton
    public static ShowPanels Instance
    {
        // Awake sets this to the most recently woken instance. The public setter also lets any
        // other code replace it.
        get;
        set;
    }


    void Awake()
    {
        Instance = this;
        // With no saved value, the default of 1 turns both channels on, as on a first launch.
        musicaudio.volume = PlayerPrefs.GetFloat(music, 1f);
        effectaudio.volume = PlayerPrefs.GetFloat(sound, 1f);

        // Only an exact volume of 1 counts as on; any other value, e.g. 0.5, shows the off
        // indicators.
        if (musicaudio.volume == 1)
        {
            musicoff.SetActive(false);
            musicon.SetActive(true);
            musicoff2.SetActive(false);
            musicon2.SetActive(true);
        }
        else
        {
            musicon.SetActive(false);
            musicoff.SetActive(true);
            musicon2.SetActive(false);
            musicoff2.SetActive(true);
        }

        if (effectaudio.volume == 1)
        {
            effectoff.SetActive(false);
            effecton.SetActive(true);
            effectoff2.SetActive(false);
            effecton2.SetActive(true);
        }
        else
        {
            effecton.SetActive(false);
            effectoff.SetActive(true);
            effecton2.SetActive(false);
            effectoff2.SetActive(true);
        }
    }




    //Call this to activate and show the options panel during the menu screen
    public void ShowOptionsPanel ()
	{
		optionsPanel.SetActive (true);
        optionsPanel2.SetActive(true);
	}
    /// <summary>
    /// Counterpart for the second panel pair, optionsPanelp and optionsPanelp2, which are always
    /// toggled together.
    /// </summary>
    public void ShowOptionsPanel2()
    {
        optionsPanelp.SetActive(true);
        optionsPanelp2.SetActive(true);
    }
    //Call this to deactivate and hide the options panel during the menu screen
    public void HideOptionsPanel ()
	{
		optionsPanel.SetActive (false);
        optionsPanel2.SetActive(false);
	}
    public void HideOptionsPanel2()
    {
        optionsPanelp.SetActive(false);
        optionsPanelp2.SetActive(false);
    }

    /// <summary>
    /// Menu visibility is set on its own; callers decide whether other panels change with it.
    /// </summary>
    public void ShowMenu()
    {
        menuPanel.SetActive(true);
    }

    public void HideMenu()
    {
        menuPanel.SetActive(false);
    }

    //Call this to show the pause panel during the level
    public void ShowPausePanel ()
	{
		// The tint is turned on alongside the pause panel, and HidePausePanel turns both off, so
		// the two stay paired.
		pausePanel.SetActive (true);
		optionsTint.SetActive (true);
	}

	//Call this to hide the pause panel during the level
	public void HidePausePanel ()
	{
		pausePanel.SetActive (false);
		optionsTint.SetActive (false);
	}

    //Controls section
    public void musicOn()
    {
        musicoff.SetActive(false);
        musicon.SetActive(true);
        musicoff2.SetActive(false);
        musicon2.SetActive(true);
        // The volume is saved immediately so that the next Awake restores this state.
        musicaudio.volume = 1f;
        PlayerPrefs.SetFloat(music, musicaudio.volume);        
    }

    public void musicOff()
    {
        musicon.SetActive(false);
        musicoff.SetActive(true);
        musicon2.SetActive(false);
        musicoff2.SetActive(true);
        // 0 marks music as off; Awake treats any value other than 1 as off.
        musicaudio.volume = 0f;
        PlayerPrefs.SetFloat(music, musicaudio.volume);        
    }

    public void effectOn()
    {
        effectoff.SetActive(false);
        effecton.SetActive(true);
        effectoff2.SetActive(false);
        effecton2.SetActive(true);
        // Sound effects use the sound key, separate from music.
        effectaudio.volume = 1f;        
        PlayerPrefs.SetFloat(sound, effectaudio.volume);
    }

    public void effectOff()
    {
        effecton.SetActive(false);
        effectoff.SetActive(true);
        effecton2.SetActive(false);
        effectoff2.SetActive(true);
        effectaudio.volume = 0f;        
        PlayerPrefs.SetFloat(sound, effectaudio.volume);
    }

    //Controls section
    public void musicOn2()
    {
        // Gives the same result as musicOn, only flipping the second indicator pair first; either
        // method leaves both pairs showing on.
        musicoff2.SetActive(false);
        musicon2.SetActive(true);
        musicoff.SetActive(false);
        musicon.SetActive(true);
        musicaudio.volume = 1f;        
        PlayerPrefs.SetFloat(music, musicaudio.volume);        
    }

    public void musicOff2()
    {
        musicon2.SetActive(false);
        musicoff2.SetActive(true);
        musicon.SetActive(false);
        musicoff.SetActive(true);
        musicaudio.volume = 0f;        
        PlayerPrefs.SetFloat(music, musicaudio.volume);        
    }

    /// <summary>
    /// Mirrors effectOn: the indicators, volume and saved value end up identical.
    /// </summary>
    public void effectOn2()
    {
        effectoff2.SetActive(false);
        effecton2.SetActive(true);
        effectoff.SetActive(false);
        effecton.SetActive(true);
        effectaudio.volume = 1f;        
        PlayerPrefs.SetFloat(sound, effectaudio.volume);        
    }

    public void effectOff2()
    {
        effecton2.SetActive(false);
        effectoff2.SetActive(true);
        effecton.SetActive(false);
        effectoff.SetActive(true);
        effectaudio.volume = 0f;        
        PlayerPrefs.SetFloat(sound, effectaudio.volume);
    }

    /// <summary>
    /// Credits and help panels are toggled directly, with no other state, and leave the menu panel
    /// untouched.
    /// </summary>
    public void showCredits()
    {
        CreditsPanel.SetActive(true);
    }

    public void hideCredits()
    {
        CreditsPanel.SetActive(false);
    }

    public void showHelp()
    {
        helpPanel.SetActive(true);
    }
    public void hideHelp()
    {
        helpPanel.SetActive(false);
    }
 
}
