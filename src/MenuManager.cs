/*
 * Drives the menu and collection screens. It shows the saved level, keeps the sound icon and mute
 * state in line with the PlayerPrefs key sound, and turns each button press into a click sound
 * followed by a fade and a scene load. The chosen collection is stored in currentCollection before
 * the main scene loads. Locked collections open a promotion instead until IsDownloadPromotionGame
 * is nonzero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MenuManager : MonoBehaviour {

    [Header("Enable IAP")]
    public bool enableIAP;

    // Game objects
    [Header("Game objects")]
    public Text levelText;
    public Image sound;

    // Sprites
    [Header("Sprites")]
    public Sprite soundON;
    public Sprite soundOFF;

    // Sounds
    [Header("Sounds")]
    public AudioClip click;

    [Header("SpecialPromotionItem")]
    public SpecialPromotionController SPC;
	/// <summary>
	/// Shared with ManagerGame, which raises it at level completion and submits it from its
	/// leaderboard button.
	/// </summary>
	public static int HighestScore;

    AudioSource sounds;


	// Use this for initialization
	void Start () {
        int currLevel = PlayerPrefs.GetInt("currentLevel");

        sounds = gameObject.AddComponent<AudioSource>();

        // With no saved level the value reads as 0; it is shown as Level 1 to match
        // ManagerGame.Start.
        if (currLevel == 0)
        {
            currLevel = 1;
        }

        levelText.text = "Level " + currLevel;

        if (sound != null)
        {
            if (PlayerPrefs.GetInt("sound")==0)
            {
                sound.sprite = soundON;
            }
            else
            {
                sound.sprite = soundOFF;

            }
        }

        // Stores 1 when unset, so later reads of currentCollection never return 0.
        if (PlayerPrefs.GetInt("currentCollection") == 0)
        {
            PlayerPrefs.SetInt("currentCollection", 1);
        }
        PlayerPrefs.Save();

	}


    void Update()
    {
        if (PlayerPrefs.GetInt("sound") == 0)
        {
            sounds.mute = false;
        }
        else
        {
            sounds.mute = true;
        }

        // Copies the inspector toggle into PlayerPrefs every frame, saving each time, so other
        // scenes can read it.
        if (enableIAP)
        {
            PlayerPrefs.SetInt ("enableIAP", 1);
        }
        else
        {
            PlayerPrefs.SetInt ("enableIAP", 0);
        }

        PlayerPrefs.Save ();
    }

    public void PlayBtn()
    {
        Click();

        StartCoroutine(ChangeLevel("main"));

    }

    public void CollecttionBtn()
    {
        Click();

        StartCoroutine(ChangeLevel("collections"));
    }

    public void LeaderboardBtn()
    {
        Click();
        if (GooglePGS.instance.IsAuthenticate)
        {
            GooglePGS.instance.ShowLeaderboardUI();

        }
        else
        {
            GooglePGS.instance.SubmitScoreWithShowLeaderboardUI(HighestScore, "YOUR_LEADERBOARD_ID");
        }
        
    }

    

    public void SoundBtn()
    {
        Click();

        // Toggles between 0 (on) and 1 (off). Update applies the new mute state on the next frame.
        if (PlayerPrefs.GetInt ("sound") == 0)
        {
            sound.sprite = soundOFF;
            PlayerPrefs.SetInt("sound", 1);
        }
        else
        {
            sound.sprite = soundON;
            PlayerPrefs.SetInt ("sound", 0);

        }

        PlayerPrefs.Save();
		        
    }

    public void ChooseCollectionLock(int colecctionNumber)
    {
        Click();
        
        // Opens the promotion until IsDownloadPromotionGame is nonzero; after that, this behaves
        // like ChooseCollection.
        if(PlayerPrefs.GetInt("IsDownloadPromotionGame",0)==0)
        {
            this.SPC.Enable();
        }
        else
        {
             PlayerPrefs.SetInt("currentCollection", colecctionNumber);
            PlayerPrefs.Save();
            StartCoroutine(ChangeLevel("main"));
        }
    }

    public void ChooseCollection(int colecctionNumber)
    {
        Click();

        PlayerPrefs.SetInt("currentCollection", colecctionNumber);
        PlayerPrefs.Save();
        StartCoroutine(ChangeLevel("main"));
    }

    public void BackButton()
    {
        Click();

        StartCoroutine(ChangeLevel("menu"));
    }

    private void Click()
    {
        sounds.clip = click;
        sounds.Play();
    }

    public void NoAds()
    {

        sounds.clip = click;
        sounds.Play();
    }

    public IEnumerator ChangeLevel(string levelName)
    {
        // Fades to opaque through the Fading component on Main Camera, waits the returned duration
        // (1.25 s at its default speed), then loads the scene.
        float fadeTime = GameObject.Find("Main Camera").GetComponent<Fading>().BeginFade (1);
       
        yield return new WaitForSeconds (fadeTime);
        SceneManager.LoadScene(levelName);

    }
}
