/*
 * Sets up the start menu. On first run it seeds both saved keys, then locks level buttons beyond
 * the stored progress value. It switches between the main panel and the level list, and loading a
 * level saves its number as the last one played.
 */
using UnityEngine;
using UnityEngine.UI;

public class Main : MonoBehaviour
{
    AudioSource sounder;

    public GameObject levels;
    public GameObject main;
    public Button[] levelButtons;

    bool levelsOpen;

    void Start()
    {
        sounder = GetComponent<AudioSource>();

        if (!PlayerPrefs.HasKey("AppParkIt"))
            PlayerPrefs.SetInt("AppParkIt", 1);

        if (!PlayerPrefs.HasKey("AppParkItLast"))
            PlayerPrefs.SetInt("AppParkItLast", 0);

        int pref = PlayerPrefs.GetInt("AppParkIt");

        // Buttons 1 to 20 are checked and index 0 is skipped, so the array needs 21 entries; with
        // a stored value of 3, buttons 4 to 20 are disabled.
        for(int i = 1; i < 21; i++)
        {
            if(pref < i)
                levelButtons[i].interactable = false;
        }

        if(pref > 1)
            GameObject.Find("Ads").GetComponent<Ads>().show();
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (levelsOpen)
                SetScreen(true);
        }
    }

    public void StartGame()
    {
        sounder.Play();
        SetScreen(false);
    }

    void SetScreen(bool b)
    {
        // Escape in Update returns to the main panel only while the level list is open.
        levelsOpen = !b;

        main.SetActive(b);
        levels.SetActive(!b);
    }

    public void GoLevel(int i)
    {
        sounder.Play();

        PlayerPrefs.SetInt("AppParkItLast", i);                   

        Application.LoadLevel("level" + i);
    }

    public void QuitGame()
    {
        Application.Quit();
    }
}
