/*
 * Runs one level of a piece-placing game. It restores the level and its target score from
 * PlayerPrefs, then each FixedUpdate refreshes the labels and progress bar, detects level
 * completion or game over, and moves the current piece. PlaceClicked records which place was
 * tapped and where the piece should go. FixedUpdate then slides the piece there and either sends
 * it back when that slot is taken, or attaches it, scores it and marks every overlapping slot on
 * the place's PiecesCoordonates as taken. While BrokenController is in Brokening, a tap clears a
 * place instead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class ManagerGame : MonoBehaviour {

    #region Singleton
    public static ManagerGame instance { get; set; }

    /// <summary>
    /// The last ManagerGame to wake becomes instance.
    /// </summary>
    void Awake()
    {
        instance = this;
    }
    #endregion
    private const float outOfMovesTime = 2f;                            // The time after which the out of moves screen should replace the game over text.
    #region  AD
    public const int ShowAdAfterDeaths = 3;
    private static int Deaths;
    #endregion

    [Header("Level state")]
    public int currentLevel = 0;                                          // The number of the current level.
    /// <summary>
    /// Score needed to finish the level. It divides the progress bar and grows by half in
    /// NextLevel.
    /// </summary>
    public int levelScoreCompleted = 0;

    // Objects
    [Header("Objects")]
    public Text scoreText;                                       
    public Text currentLevelText;                                       
    public Text nextLevelText;
    public Text scoreGameOver;
    public Image progressBar;
    public Image nextPiece;
    public GameObject outOfMoves;                     
    public GameObject pauseMenu;                      
    public GameObject levelCompleted;
    public GameObject gameOverMenu;
    public PromoAppController PAC;
    

    // sprites
    [Header("Sprites")]
    public Sprite spriteNextPiece;                                       

    // Sounds
    [Header("Sounds")]
    public AudioClip correctPlace;
    public AudioClip wrongPlace;
    public AudioClip click;
    public AudioClip completeOnePart;



    [HideInInspector] public bool gameOver = false;                               // A bool to check if the game is over. Set through an animation event.
    /// <summary>
    /// Scratch value for CheckNumberOfEmptyParts; the counts themselves live in PlayerPrefs.
    /// </summary>
    [HideInInspector] public int nOcuppiedParts = 0;
    [HideInInspector] public int score = 0;                                 // counter for scoreText;

    private bool isPlaceClicked;
    /// <summary>
    /// currentPos is read back from the piece each step. targetPos is set by PlaceClicked, or reset
    /// to the generator's start position when the slot is taken.
    /// </summary>
    private Vector2 currentPos;
    private Vector2 targetPos;
    /// <summary>
    /// Non-null while a piece is moving or bouncing back, and cleared once the piece is attached.
    /// </summary>
    private GameObject currentPiece;

    private string key;                                                 // key of the current dictionary
    private string namePlace;                                           // value of the current dictionary

    /// <summary>
    /// Time.time after which the out-of-moves screen may change state. It starts at 0, so the first
    /// check passes at once.
    /// </summary>
    private float timer;                                                

    private AudioSource sounds;
    /// <summary>
    /// Lets the wrong-place sound play once per tap, even though the taken-slot check repeats when
    /// the piece comes back to rest.
    /// </summary>
    private bool playSound;

    void Start () {
        sounds = gameObject.AddComponent<AudioSource>();

        // GetInt returns 0 for a missing key, so 0 means no saved progress: the game starts at
        // level 1 with a target of 25.
        if(PlayerPrefs.GetInt("currentLevel") != 0)
        {
            currentLevel = PlayerPrefs.GetInt("currentLevel");
            levelScoreCompleted = PlayerPrefs.GetInt("levelScoreCompleted");
        }
        else
        {
            currentLevel = 1;
            levelScoreCompleted = 25;
        }

        // Only levels 3, 10 and 20 enable the rating prompt, through the object named
        // _250k_RateController.
        if(currentLevel == 3 || currentLevel == 10 || currentLevel == 20)
        {
            GameObject.Find("_250k_RateController").GetComponent<RateController>().EnableRate();
        }

    }

    void FixedUpdate () {
        currentLevelText.text = "" + currentLevel;
        nextLevelText.text = "" + (currentLevel + 1);

        scoreText.text = "" + score;
        // The cast to float avoids integer division: a score of 10 against 25 gives 0.4 instead of
        // 0.
        progressBar.fillAmount = (float)score/levelScoreCompleted;
        nextPiece.sprite = spriteNextPiece;
        nextPiece.SetNativeSize();

        // A sound value of 0 means sound on; MenuManager.SoundBtn stores 1 for off.
        if (PlayerPrefs.GetInt("sound")==0)
        {
            sounds.mute = false;
        }
        else
        {
            sounds.mute = true;
        }

        // Checking that levelCompleted is not yet active makes this block run once, even though
        // FixedUpdate keeps running with the score at or past the target.
        if(progressBar.fillAmount >= 1 && !levelCompleted.activeInHierarchy)
        {
            levelCompleted.SetActive(true);
            PAC.EnableADs();
            GameObject.Find("ParticleSystemController").GetComponent<ParticleSystemController>().CompleteLevelEffect();

            GooglePGS.instance.SubmitScore(score, "YOUR_LEADERBOARD_ID");
            // HighestScore is static, so it lasts across scene loads, and this code only ever
            // raises it.
            if (score > MenuManager.HighestScore)
			{
				MenuManager.HighestScore=score;
			}

            UnityADManager.instance.ShowInterstitial();
        
        }

        // If the game is over and it's time to show the out of moves screen...
        if (gameOver && timer < Time.time)
        {
            // ... show the out of moves object.
            outOfMoves.SetActive (true);

            // Starts the 2-second wait; clearing gameOver stops this branch from repeating.
            timer = Time.time + outOfMovesTime;
            gameOver = false;
        }// Otherwise, 
        else if (outOfMoves.gameObject.activeSelf && timer < Time.time && !gameOverMenu.activeInHierarchy)
        {
            // ... turn the out of moves object off (the game should be restarting at this point).
            outOfMoves.SetActive (false);

            // Reached after the wait has passed. outOfMoves was just turned off, so the branch
            // condition fails from now on and the menu and interstitial are triggered once.
            scoreGameOver.text = ""+score;
            gameOverMenu.SetActive (true);
            PAC.EnableADs();

            UnityADManager.instance.ShowInterstitial();
        }

        // Each step reads the piece's position, moves it, and acts only once it sits exactly on
        // targetPos. Vector2.MoveTowards stops on the target rather than overshooting, so the
        // piece does reach it.
        if (currentPiece != null)
        {
            currentPos = currentPiece.GetComponent<RectTransform>().localPosition;
            MovePiece();
            if (currentPos == targetPos)
            {
                // A true entry means this slot on the place is taken. The piece is sent back to
                // the start position, and the wrong sound plays only on the first arrival.
                if (GameObject.Find(namePlace).GetComponent<PiecesCoordonates>().coordonatesChecker[key])
                {
                    targetPos = PiecesGenerator.instance.startPosCurrentPiece;
                    if (playSound)
                    {
                        WrongPlace();
                        playSound = false;
                    }
                }
                else
                {
                    CorrectPlace();
                    CheckNumberOfEmptyParts(currentPiece);
                    // AddScoreText is worth 1 point and AddScoreTextDouble 2. A piece with both
                    // gives 3, and one with neither gives 0.
                    if(currentPiece.GetComponent<AddScoreText>()!=null)
                    {
                        currentPiece.GetComponent<AddScoreText>().AddScoreAnim();
                        score++;
                    }

                    if (currentPiece.GetComponent<AddScoreTextDouble>() != null)
                    {
                        currentPiece.GetComponent<AddScoreTextDouble>().AddScoreAnim();
                        score+=2;
                    }

                    // Renaming keeps GameObject.Find("currentPiece") from returning this piece.
                    // Parenting it under the place adds to the child count that the clear feature
                    // checks.
                    currentPiece.gameObject.name = "attached_piece";
                    currentPiece.gameObject.transform.SetParent(GameObject.Find(namePlace).transform);
                    currentPiece = null;

                    PiecesGenerator.instance.GeneratePieces();

                    // Marks the slot just filled, then every slot that overlaps it. A single piece
                    // in a top, bottom or middle left/right slot blocks the matching two_pieces
                    // slot; for example, top_part_left sets two_pieces_top.
                    GameObject.Find(namePlace).GetComponent<PiecesCoordonates>().coordonatesChecker[key] = true;

                    if (key.Contains("top"))
                    {
                        GameObject.Find(namePlace).GetComponent<PiecesCoordonates>().coordonatesChecker["two_pieces_top"] = true;
                    }
                    else if (key.Contains("bottom"))
                    {
                        GameObject.Find(namePlace).GetComponent<PiecesCoordonates>().coordonatesChecker["two_pieces_bottom"] = true;

                    }
                    else if (key.Contains("middle") && key.Contains("left"))
                    {
                        GameObject.Find(namePlace).GetComponent<PiecesCoordonates>().coordonatesChecker["two_pieces_left"] = true;
                    }
                    else if (key.Contains("middle") && key.Contains("right"))
                    {
                        GameObject.Find(namePlace).GetComponent<PiecesCoordonates>().coordonatesChecker["two_pieces_right"] = true;

                    }

                    // Verified parts

                    if (key.Contains("two")  && key.Contains("top"))
                    {
                        // A two-piece key also fills both halves it covers: two_pieces_top marks
                        // top_part_left and top_part_right. Its own key is already marked by the
                        // first chain.
                        GameObject.Find(namePlace).GetComponent<PiecesCoordonates>().coordonatesChecker["top_part_left"] = true;
                        GameObject.Find(namePlace).GetComponent<PiecesCoordonates>().coordonatesChecker["top_part_right"] = true;
                    }
                    else if(key.Contains("two") && key.Contains("bottom"))
                    {
                        GameObject.Find(namePlace).GetComponent<PiecesCoordonates>().coordonatesChecker["bottom_part_left"] = true;
                        GameObject.Find(namePlace).GetComponent<PiecesCoordonates>().coordonatesChecker["bottom_part_right"] = true;
                    }
                    else if (key.Contains("two") && key.Contains("right"))
                    {
                        GameObject.Find(namePlace).GetComponent<PiecesCoordonates>().coordonatesChecker["middle_part_right_second"] = true;
                        GameObject.Find(namePlace).GetComponent<PiecesCoordonates>().coordonatesChecker["middle_part_right"] = true;
                    }
                    else if(key.Contains("two") && key.Contains("left"))
                    {
                        GameObject.Find(namePlace).GetComponent<PiecesCoordonates>().coordonatesChecker["middle_part_left_second"] = true;
                        GameObject.Find(namePlace).GetComponent<PiecesCoordonates>().coordonatesChecker["middle_part_left"] = true;

                    }


                }

            }

        }
        if (GameObject.Find(namePlace) != null)
        {
            // Clears the click animation flag set by PlaceClicked, so the flag stays true for one
            // FixedUpdate step.
            GameObject.Find(namePlace).GetComponent<Animator>().SetBool("clicked", false);

        }

    }

    public void MovePiece()
    {
        // Moves the object found by name, not the cached currentPiece. At 2125 units per second
        // and Unity's default 0.02 s fixed step, that is 42.5 units per step.
        GameObject.Find("currentPiece").GetComponent<RectTransform>().localPosition = (Vector2.MoveTowards(currentPos, targetPos, 2125f * Time.deltaTime));
    }

    public int CheckPlaceCount(string name)
    {
        // Counts every child, attached pieces included. PlaceClicked and BrokenController treat
        // more than three as a place that can be cleared.
        return GameObject.Find(name).transform.childCount;
    }

    public void PlaceClicked(string name)
    {
        GameObject GO_Broken = GameObject.Find("BrokenController");
        GameObject PSC = GameObject.Find("ParticleSystemController");

        // In clear mode, a tap on a place with more than three children resets it and plays its
        // CleanPiece effect. A tap on a sparser place does nothing, and clear mode stays on.
        if (GO_Broken.GetComponent<BrokenController>().Status == BrokenStatus.Brokening)
        {
            if (CheckPlaceCount(name) > 3)
            {
                GO_Broken.GetComponent<BrokenController>().BrokenPlace(name);
                PSC.GetComponent<ParticleSystemController>().PlaceEffect(name, "CleanPiece");
            }
        }
        else
        {

            // Otherwise the tap launches the current piece: its tag becomes the slot key, and
            // movement starts on the next FixedUpdate.
            namePlace = name;
            key = GameObject.Find("currentPiece").tag;

            currentPiece = GameObject.Find("currentPiece");


            playSound = true;
            // If this place has no coordinate for the key, targetPos keeps its previous value.
            if (GameObject.Find(name).GetComponent<PiecesCoordonates>().coordonates.ContainsKey(key))
            {
                targetPos = GameObject.Find(name).GetComponent<PiecesCoordonates>().coordonates[key];
            }
            
            GameObject.Find(name).GetComponent<Animator>().SetBool("clicked", true);
        }
    }

    public void NextLevel()
    {
        Click();
        // The int cast truncates, so the target goes from 25 to 37, then 55, then 82.
        levelScoreCompleted = (int)(levelScoreCompleted*1.5f);
        currentLevel++;
        // Both values are saved before the reload so that Start reads them back.
        PlayerPrefs.SetInt ("levelScoreCompleted", levelScoreCompleted);
        PlayerPrefs.SetInt ("currentLevel", currentLevel);
    	PlayerPrefs.Save ();
        SceneManager.LoadScene("main");
    }

    public void PauseMenu()
    {
        Click();
        pauseMenu.SetActive(true);
        // A time scale of 0 stops FixedUpdate, which freezes the piece and the game-over timer
        // until a button sets it back to 1.
        Time.timeScale = 0;
    }

    public void Replay()
    {
        Click();
        Time.timeScale = 1;
        SceneManager.LoadScene("main");
    }
    
    public void Continue()
    {
        Click();
        Time.timeScale = 1;
        pauseMenu.SetActive(false);
    }

    public void HomeBtn()
    {
        Click();
        // Reset first because WaitForSeconds in ChangeLevel counts scaled time and would never
        // finish at scale 0.
        Time.timeScale = 1;
        StartCoroutine(ChangeLevel("menu"));    
    }

    public void CheckNumberOfEmptyParts(GameObject clone)
    {
        // A two-piece counts for its own tag and for the tags of its first two children, which
        // must exist. Each counter is a PlayerPrefs int raised by one, and all are saved at the
        // end.
        if (clone.gameObject.tag.Contains("two"))
        {
            nOcuppiedParts = PlayerPrefs.GetInt(clone.gameObject.tag) + 1;
            PlayerPrefs.SetInt(clone.gameObject.tag, nOcuppiedParts++);

            nOcuppiedParts = PlayerPrefs.GetInt(clone.gameObject.transform.GetChild(0).tag) + 1;

            PlayerPrefs.SetInt(clone.gameObject.transform.GetChild(0).tag, nOcuppiedParts);

            nOcuppiedParts = PlayerPrefs.GetInt(clone.gameObject.transform.GetChild(1).tag) + 1;
            PlayerPrefs.SetInt(clone.gameObject.transform.GetChild(1).tag, nOcuppiedParts);

        }

        else if (clone.gameObject.tag.Contains("bottom") && clone.gameObject.tag.Contains("part"))
        {
            nOcuppiedParts = PlayerPrefs.GetInt(clone.gameObject.tag) + 1;
            PlayerPrefs.SetInt(clone.gameObject.tag, nOcuppiedParts);

            // twoBottom is set the first time a bottom part lands on this place, so while it stays
            // set, two_pieces_bottom rises only once for the place. The right, left and top
            // branches below follow the same pattern.
            if (!GameObject.Find(namePlace).GetComponent<PiecesCoordonates>().twoBottom)
            {
                nOcuppiedParts = PlayerPrefs.GetInt("two_pieces_bottom") + 1;
                PlayerPrefs.SetInt("two_pieces_bottom", nOcuppiedParts);
                GameObject.Find(namePlace).GetComponent<PiecesCoordonates>().twoBottom = true;
            }
        }
        else if (clone.gameObject.tag.Contains("middle") && clone.gameObject.tag.Contains("right"))
        {
            nOcuppiedParts = PlayerPrefs.GetInt(clone.gameObject.tag) + 1;
            PlayerPrefs.SetInt(clone.gameObject.tag, nOcuppiedParts);

            if (!GameObject.Find(namePlace).GetComponent<PiecesCoordonates>().twoRight)
            {
                nOcuppiedParts = PlayerPrefs.GetInt("two_pieces_right") + 1;
                PlayerPrefs.SetInt("two_pieces_right", nOcuppiedParts);

                GameObject.Find(namePlace).GetComponent<PiecesCoordonates>().twoRight = true;

            }
        }
        else if (clone.gameObject.tag.Contains("middle") && clone.gameObject.tag.Contains("left"))
        {
            nOcuppiedParts = PlayerPrefs.GetInt(clone.gameObject.tag) + 1;
            PlayerPrefs.SetInt(clone.gameObject.tag, nOcuppiedParts);

            if (!GameObject.Find(namePlace).GetComponent<PiecesCoordonates>().twoLeft)
            {
                nOcuppiedParts = PlayerPrefs.GetInt("two_pieces_left") + 1;
                PlayerPrefs.SetInt("two_pieces_left", nOcuppiedParts);

                GameObject.Find(namePlace).GetComponent<PiecesCoordonates>().twoLeft = true;

            }
        }
        else if (clone.gameObject.tag.Contains("top") && clone.gameObject.tag.Contains("part"))
        {
            nOcuppiedParts = PlayerPrefs.GetInt(clone.gameObject.tag) + 1;
            PlayerPrefs.SetInt(clone.gameObject.tag, nOcuppiedParts);

            if (!GameObject.Find(namePlace).GetComponent<PiecesCoordonates>().twoTop)
            {
                nOcuppiedParts = PlayerPrefs.GetInt("two_pieces_top") + 1;
                PlayerPrefs.SetInt("two_pieces_top", nOcuppiedParts);

                GameObject.Find(namePlace).GetComponent<PiecesCoordonates>().twoTop = true;

            }
        }
        PlayerPrefs.Save();
    }

    private void CorrectPlace()
    {
        // All sounds share one AudioSource, so starting one cuts off any clip still playing.
        sounds.clip = correctPlace;
        sounds.Play();
    }

    private void WrongPlace()
    {
        sounds.clip = wrongPlace;
        sounds.Play();
    }

    private void Click()
    {
        sounds.clip = click;
        sounds.Play();
    }

    public void CompleteOnePlace()
    {
        sounds.clip = completeOnePart;
        sounds.Play();
    }

    public IEnumerator ChangeLevel(string levelName)
    {
        // Waits for the number of seconds returned by BeginFade, which is the fade's duration.
        float fadeTime = GameObject.Find("Main Camera").GetComponent<Fading>().BeginFade(1);

        yield return new WaitForSeconds(fadeTime);
        SceneManager.LoadScene(levelName);

    }

    public void LeaderboardBtn()
    {
        Click();
        // When the player is not signed in, MenuManager.HighestScore is submitted through a call
        // that also opens the leaderboard.
        if (GooglePGS.instance.IsAuthenticate)
        {
            GooglePGS.instance.ShowLeaderboardUI();

        }
        else
        {
            GooglePGS.instance.SubmitScoreWithShowLeaderboardUI(MenuManager.HighestScore, "YOUR_LEADERBOARD_ID");
        }
        
    }

    public void ReplayBtn()
    {
        Click();
        // Unlike Replay, this fades out first and does not reset Time.timeScale.
        StartCoroutine(ChangeLevel("main"));    
    }
}
