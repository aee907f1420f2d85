/*
 * Runs the timed round for the level stored in "LoadLevel". It sets the level's time limit and,
 * each frame, updates the remaining-time slider and shows the count of "Enemy"-tagged objects. The
 * round ends when the enemies are gone or the time runs out. A win stores an unlock flag for the
 * next level, and either ending shows its panel, freezes time and disables the action camera.
 * Retry, replay and next restart the round in place by sending "InitNew" to the GameController
 * object and then running this class's own InitNew; restart and main menu load a scene instead.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;




public class GamePlayUiCntroller : MonoBehaviour
{
    public GameObject[] enemies;
    public GameObject gameFinish, gameOverDone;
    public GameObject pausePanel, mainPanel;
    /// <summary>
    /// gameover lets each ending fire only once per round, and InitNew clears both flags.
    /// </summary>
    public bool gameover, gamePause;
    public float GameTime;
    /// <summary>
    /// The limit the round started with, used as the slider's denominator.
    /// </summary>
    private float totalTime;
    public Text timerText;
    public Slider timeSlider;
    public GameObject GameControllerObj;
    public AS_ActionCamera camScript;

    void Start()
    {
        
       
        InitNew();
    }

    /// <summary>
    /// Resets panels and flags and sets the limit: 60 seconds at level 1 plus 10 per level up to
    /// level 9 (level 5 gets 100), and 140 at level 10. For any other level no branch matches and
    /// GameTime keeps its current value.
    /// </summary>
    void InitNew()

    {
        gameOverDone.SetActive(false);
        gameFinish.SetActive(false);
        mainPanel.SetActive(true);
        gameover = false;
        gamePause = false;

        //according to the level number, we assign the time.
        if (PlayerPrefs.GetInt("LoadLevel") == 1)
        {
            GameTime = 60;
        }
        else if (PlayerPrefs.GetInt("LoadLevel") == 2)
        {
            GameTime = 70;
        }
        else if (PlayerPrefs.GetInt("LoadLevel") == 3)
        {
            GameTime = 80;
        }
        else if (PlayerPrefs.GetInt("LoadLevel") == 4)
        {
            GameTime = 90;
        }
        else if (PlayerPrefs.GetInt("LoadLevel") == 5)
        {
            GameTime = 100;
        }
        else if (PlayerPrefs.GetInt("LoadLevel") == 6)
        {
            GameTime = 110;
        }
        else if (PlayerPrefs.GetInt("LoadLevel") == 7)
        {
            GameTime = 120;

        }
        else if (PlayerPrefs.GetInt("LoadLevel") == 8)
        {
            GameTime = 130;
        }
        else if (PlayerPrefs.GetInt("LoadLevel") == 9)
        {
            GameTime = 140;
        }
        else if (PlayerPrefs.GetInt("LoadLevel") == 10)
        {
            GameTime = 140;
        }

        // Captured after GameTime is chosen, so the slider starts full at 1.
        totalTime = GameTime;
        // Looks up a scene object named "AS_ActionCamera"; the endings and the buttons below
        // switch this component off and on.
        camScript = GameObject.Find("AS_ActionCamera").GetComponent("AS_ActionCamera") as AS_ActionCamera;
    }


    void Update()
    {
        // Fraction of time left; for example, 45 of 60 seconds gives 0.75.
        timeSlider.value = GameTime / totalTime;
        enemies = GameObject.FindGameObjectsWithTag("Enemy");
            // This text shows the number of enemies left, not the time.
            timerText.text = "" + enemies.Length + "";


        // Time.deltaTime is 0 while timeScale is 0, so the clock stops during a pause and after an
        // ending.
        GameTime = GameTime - Time.deltaTime;

        // Checked before the timeout, so clearing the last enemy in the frame the time runs out
        // counts as a win.
        if (enemies.Length == 0 && !gameover)
        {
            // Invoke with zero delay hands the call to Unity's scheduler instead of calling it
            // here.
            Invoke("gameFinishDone", 0);
            gameover = true;
            camScript.enabled = false;

            // Level N sets "Level{N+1}Unlock"; level 10 unlocks nothing.
            if (PlayerPrefs.GetInt("LoadLevel") == 1)//current level
            {
                PlayerPrefs.SetInt("Level2Unlock", 1); //unlock level
            }
            else if (PlayerPrefs.GetInt("LoadLevel") == 2)
            {
                PlayerPrefs.SetInt("Level3Unlock", 1);
            }
            else if (PlayerPrefs.GetInt("LoadLevel") == 3)
            {
                PlayerPrefs.SetInt("Level4Unlock", 1);
            }
            else if (PlayerPrefs.GetInt("LoadLevel") == 4)
            {
                PlayerPrefs.SetInt("Level5Unlock", 1);
            }
            else if (PlayerPrefs.GetInt("LoadLevel") == 5)
            {
                PlayerPrefs.SetInt("Level6Unlock", 1);
            }
            else if (PlayerPrefs.GetInt("LoadLevel") == 6)
            {
                PlayerPrefs.SetInt("Level7Unlock", 1);
            }
            else if (PlayerPrefs.GetInt("LoadLevel") == 7)
            {
                PlayerPrefs.SetInt("Level8Unlock", 1);
            }
            else if (PlayerPrefs.GetInt("LoadLevel") == 8)
            {
                PlayerPrefs.SetInt("Level9Unlock", 1);
            }
            else if (PlayerPrefs.GetInt("LoadLevel") == 9)
            {
                PlayerPrefs.SetInt("Level10Unlock", 1);
            }
        }

        if (GameTime < 0 && !gameover)

        {
            Invoke("gameOver", 0);
            gameover = true;
            camScript.enabled = false;
        }
    }

    /// <summary>
    /// Every 0.2 seconds of scaled time, sets timeScale to 0 if gameOverDone still refers to an
    /// existing object or the game is paused, then starts itself again. Once time is frozen, the
    /// next wait does not elapse until timeScale rises.
    /// </summary>
    IEnumerator SetTimeScaleZero()
    {
        yield return new WaitForSeconds(0.2f);

        if (Time.timeScale > 0 && gameOverDone)
        {
            Time.timeScale = 0;
            StartCoroutine(SetTimeScaleZero());
        }
        else if (Time.timeScale > 0 && gamePause)
        {
            Time.timeScale = 0;
            StartCoroutine(SetTimeScaleZero());
        }
    }


    void gameFinishDone()
    {
        gameFinish.SetActive(true);
        mainPanel.SetActive(false);
        Time.timeScale = 0;
        // GameOverAd is set to 1 by both endings, by the pause and by the return to the main menu.
        PlayerPrefs.SetInt("GameOverAd", 1);
    }

    void gameOver()
    {
        gameOverDone.SetActive(true);
        mainPanel.SetActive(false);
        Time.timeScale = 0;
        PlayerPrefs.SetInt("GameOverAd", 1);
    }

    public void ReturntoMainMenu()
    {
        PlayerPrefs.SetInt("GameOverAd", 1);
        Application.LoadLevel(0);
    }

    /// <summary>
    /// Freezes time, shows only the pause panel and stops the camera until GameResume reverses each
    /// of these.
    /// </summary>
    public void GamePaused()
    {
        Time.timeScale = 0;
        pausePanel.SetActive(true);
        mainPanel.SetActive(false);
        gameFinish.SetActive(false);
        gameOverDone.SetActive(false);
        camScript.enabled = false;
        gamePause = true;
        PlayerPrefs.SetInt("GameOverAd", 1);
    }

    public void GameResume()
    {
        Time.timeScale = 1;
        pausePanel.SetActive(false);
        mainPanel.SetActive(true);
        camScript.enabled = true;
        gamePause = false;
    }

    public void RestartGame()
    {
        Time.timeScale = 1;
        camScript.enabled = true;
        // Reloads the current scene, so both controllers start over through their Start methods.
        Application.LoadLevel(Application.loadedLevel);
        gameFinish.SetActive(false);
        gameOverDone.SetActive(false);
        mainPanel.SetActive(true);
    }

    public void GameRetry()
    {
        Time.timeScale = 1;
        // RequireReceiver logs an error if nothing on that object has an InitNew method.
        // GameController clears and respawns enemies, then this class resets its timer for the
        // same level.
        GameControllerObj.SendMessage("InitNew", SendMessageOptions.RequireReceiver);
        InitNew();
        mainPanel.SetActive(true);
        gameFinish.SetActive(false);
        gameOverDone.SetActive(false);
        pausePanel.SetActive(false);
        camScript.enabled = true;

    }

    public void GameReplay()
    {
        camScript.enabled = true;
        Time.timeScale = 1;
        GameControllerObj.SendMessage("InitNew", SendMessageOptions.RequireReceiver);
        InitNew();
        mainPanel.SetActive(true);
        gameFinish.SetActive(false);
        gameOverDone.SetActive(false);
        pausePanel.SetActive(false);
    }

    public void NextbuttonPressed()
    {
        camScript.enabled = true;
        Time.timeScale = 1;
        // The level is raised before both InitNew calls so that they read the new value; from
        // level 3 this starts level 4 with 90 seconds, PositionsArray3 and
        // PlayerPositionLevels[3].
        PlayerPrefs.SetInt("LoadLevel", PlayerPrefs.GetInt("LoadLevel") + 1);
        GameControllerObj.SendMessage("InitNew", SendMessageOptions.RequireReceiver);
        InitNew();
        gameOverDone.SetActive(false);
        gameFinish.SetActive(false);
        mainPanel.SetActive(true);
    }

  


}
