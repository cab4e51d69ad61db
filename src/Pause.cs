/*
 * Pausing freezes game time by setting the time scale to 0 and shows the pause panel through the
 * ShowPanels component on this object; unpausing sets the scale back to 1 and hides the panel.
 */
using UnityEngine;

public class Pause : MonoBehaviour {

    ShowPanels showPanels;    

    public bool isPaused;
    StartOptions startScript;

    void Awake()
    {
        showPanels = GetComponent<ShowPanels>();        
        startScript = GetComponent<StartOptions>();        
    }


    void Update()
    {

        // Escape in a started, unpaused game pauses it, notifies the game manager, shows a banner
        // ad and then requests quit. Escape in any other state only requests quit.
        if (Input.GetKeyDown(KeyCode.Escape) && GameManager.Instance.started == true && isPaused == false)
        {
            DoPause();
            GameManager.Instance.pause();
            Admg.Instance.ShowBannerAd();
            Application.Quit();
        }

        if (Input.GetKeyDown(KeyCode.Escape) && GameManager.Instance.started == true && isPaused == true)
        {
            Application.Quit();
        }

        if (Input.GetKeyDown(KeyCode.Escape) && GameManager.Instance.started == false)
        {
            Application.Quit();
        }
    }

    public void DoPause()
    {
        isPaused = true;        
        Time.timeScale = 0;
        showPanels.ShowPausePanel(); 

    }

    public void UnPause()
    {
        isPaused = false;
        Time.timeScale = 1;
        showPanels.HidePausePanel();
    }
}
