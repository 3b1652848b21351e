using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// Runs one level: countdown, parking check, health and the win/lose screens. Whichever ends the
/// run first sets gameFinished, which blocks the others.
/// </summary>
public class Destination : MonoBehaviour 
{
    public int countdown;               //Time for level.

    public CarAudio carSound;           //Play/stop engine sound.
    public CarInputMobile carMobile;    //Disable accelerometer measure.

	public Text commonsText;            //Title for paused/finish game.
    public Text countDownText;          //Countdown numbers.
    public Image healthSlider;          //Health indicator.

    public GameObject controllers;      //Ingame controllers.
    public GameObject parkingText;      //'Park here' Text.
    public GameObject commons;          //Transparent background.
    public GameObject pausedScreen;     //'Game paused' screen.
    public GameObject completeScreen;   //'Finished level' screen.
    public GameObject failedScreen;     //'Crash' or 'Time's up' screen.

    public AudioClip[] sounds;          //0: park, 1: failed.

	AudioSource sounder;	            //Audio source component.

    int currentEnter;                   //Got in/out collider.
    int currentLevel;

    bool parked;                        //Car stopped at destination.
    bool paused;                        //Game paused/resume.
    bool gameFinished;                  //End game if 'true'.

    public float damageHandler = 15;

    void Start ()
    {
        sounder = GetComponent<AudioSource>();

        // Level number stored by the menu or NextLevel; drives unlocking, ads and the last-level
        // check.
        currentLevel = PlayerPrefs.GetInt("AppParkItLast");

        StartCoroutine("CountDown");
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (paused)
                PauseResume(false);
            else
                PauseResume(true);
        }
    }

    void OnTriggerEnter(Collider other) 
    {
        if (!other.CompareTag("Player") || gameFinished)
            return;

        currentEnter++;

        // Parking begins only when exactly four Player collider entries are counted; any exit
        // cancels it.
        if(currentEnter == 4)
            StartCoroutine("StartParking");
    }

    void OnTriggerExit(Collider other) 
    {
        if (!other.CompareTag("Player") || gameFinished)
            return;

        parked = false;
        currentEnter--;
        // Stopping by name works only because the coroutine was started by name.
        StopCoroutine("StartParking");

        parkingText.SetActive(false);
    }

    /// <summary>
    /// Countdown and check if car not left destination.
    /// </summary>
    IEnumerator StartParking()
    {
        // The car must stay inside 1 second to count as parked, then 1.5 seconds more before the
        // level completes.
        yield return new WaitForSeconds(1);
        
        // Freezes the countdown so time cannot run out while parking completes.
        parked = true;
        parkingText.SetActive(true);

        yield return new WaitForSeconds(1.5f);
        gameFinished = true;

        int pref = PlayerPrefs.GetInt("AppParkIt");

        // Unlocks the next level only when finishing the highest unlocked one; replaying an
        // earlier level leaves progress unchanged.
        if(pref == currentLevel)
            PlayerPrefs.SetInt("AppParkIt", pref + 1);

        StartCoroutine(SetFinishScreen(0, "- Completed -", completeScreen));
    }

    /// <summary>
    /// Enable/disable game panels according to on/off.
    /// </summary>
    public void PauseResume(bool b)
    {
        controllers.SetActive(!b);

        commonsText.text = "- Paused -";
        commons.SetActive(b);
        pausedScreen.SetActive(b);

        // WaitForSeconds counts scaled time, so a timeScale of 0 also freezes the countdown.
        Time.timeScale = b ? 0 : 1;

        paused = !paused;
    }

    /// <summary>
    /// Set end game time for level. Check interruptions after.
    /// </summary>
    IEnumerator CountDown()
    {
        countDownText.text = countdown + ".0";
        yield return new WaitForSeconds(1);

        // With countdown 30 the text reads 30.0, then 29.9 down to 0.0; time runs out after about
        // 31 seconds.
        int t = countdown - 1;

        while(t > -1)
        {
            for(int milli = 9; milli > -1; milli--)
            {
                yield return new WaitForSeconds(.1f);
                countDownText.text = t + "." + milli;  

                while(parked){
                    yield return null;
                }
            }

            t--;
        }

        gameFinished = true;
        StopCoroutine("StartParking");
        StartCoroutine(SetFinishScreen(1, "- Time's Up -", failedScreen));
    }

    /// <summary>
    /// Reduce car's life bar according to impact received.
    /// </summary>
    public void ReduceHealth(float f)
    {
        if (gameFinished)
            return;

		// With damageHandler 15, an impact of 3 takes 0.2 of the bar. fillAmount is clamped at 0,
		// so the equality check catches depletion.
		healthSlider.fillAmount -= f/damageHandler;

        if (healthSlider.fillAmount == 0)
        {
            gameFinished = true;
            StopCoroutine("StartParking");

            StartCoroutine(SetFinishScreen(1, "- Crashed -", failedScreen));
        }
    }

    /// <summary>
    /// Set win/lose panel/screens.
    /// </summary>
    /// <param name="sound"> Sound. 0: win, 1: lose</param>
    /// <param name="title"> Title text of the panel.</param>
    /// <param name="g"> Panel to show.</param>
    IEnumerator SetFinishScreen(int sound, string title, GameObject g)
    {
        sounder.PlayOneShot(sounds[sound]);

        controllers.SetActive(false);       //Disable ingame controllers.
        carMobile.SetInputs();              //Stop acceleration control.

        // This wait must come before timeScale is set to 0, or it would never end.
        yield return new WaitForSeconds(1);   //small delay

        if(currentLevel > 1)
            GameObject.Find("Ads").GetComponent<Ads>().show();

        Time.timeScale = 0;                 //Pause game.
        commonsText.text = title;
        commons.SetActive(true);
        g.SetActive(true);                  //Show relevant panel.
        carSound.enabled = false;           //Turn off car sound.
    }

    public void NextLevel()
    {
        sounder.Play();

        // Level 20 is the last; finishing it returns to the main menu.
        if(currentLevel == 20)
            Application.LoadLevel("0Main");
        else
        {
            PlayerPrefs.SetInt("AppParkItLast", currentLevel + 1);
            // Relies on levels being consecutive in build order.
            Application.LoadLevel(Application.loadedLevel + 1);
        }
    }
}
