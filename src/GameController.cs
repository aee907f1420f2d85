/*
 * Spawns the enemies for the level stored under the PlayerPrefs key "LoadLevel" and moves the
 * player to that level's start point. InitNew removes every object tagged "Enemy", resets the
 * spawn counter and starts one level coroutine. It runs from Start and can also be sent by name to
 * restart a run. Level1 spawns three enemies in a fixed sequence. Level2 to Level10 each poll
 * every half second and spawn at the next point of their own position array while fewer than five
 * enemies are alive. Every level spawns the prefab allLevels[0].
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class GameController : MonoBehaviour
{
    /// <summary>
    /// Only element 0 is instantiated, and it is the enemy prefab for every level.
    /// </summary>
    public GameObject[] allLevels;
    public GameObject[] Level1Enemies;
    public GameObject[] Level2Enemies;
    public GameObject[] Level3Enemies;
    public GameObject[] Level4Enemies;
    public GameObject[] Level5Enemies;
    public GameObject[] Level6Enemies;
    public GameObject[] Level7Enemies;
    public GameObject[] Level8Enemies;
    public GameObject[] Level9Enemies;
    public GameObject[] Level10Enemies;
    public static int selectedLevel = 0;   
    public static int selectPosition;
    /// <summary>
    /// Level number read from "LoadLevel" on each InitNew; being static, it is shared by every
    /// instance of this class.
    /// </summary>
    public static int assignedLevel;
    /// <summary>
    /// Spawn points for Level1, which reads indices 0 to 2, so the array needs at least three
    /// entries.
    /// </summary>
    public Vector3[] PositionsArray;
    /// <summary>
    /// PositionsArray1 to PositionsArray9 feed Level2 to Level10 in order, and each array's length
    /// is the total number of enemies that level spawns.
    /// </summary>
    public Vector3[] PositionsArray1;
    public Vector3[] PositionsArray2;
    public Vector3[] PositionsArray3;
    public Vector3[] PositionsArray4; 
    public Vector3[] PositionsArray5;
    public Vector3[] PositionsArray6; 
    public Vector3[] PositionsArray7;
    public Vector3[] PositionsArray8;
    public Vector3[] PositionsArray9;
    /// <summary>
    /// Player start point per level, indexed by level minus one; levels 0 and 1 both use element 0,
    /// so levels 0 to 10 need ten entries.
    /// </summary>
    public Vector3[] PlayerPositionLevels;
    public int runtimeChange;    
    public GameObject Player;
    /// <summary>
    /// Delay in seconds between Level1's spawns only; the other levels wait a fixed 0.5.
    /// </summary>
    public float waitBetweenSpan = 0.5f;
    /// <summary>
    /// Index of the next spawn point, advanced by whichever level coroutine is running and reset to
    /// 0 by InitNew.
    /// </summary>
    public int enemyInstance;
   

    void Start()
    {
        InitNew();
    }

    /// <summary>
    /// Clears enemies before resetting enemyInstance and before starting the new coroutine, because
    /// Level2 to Level10 spawn their first enemy at once and compare the live count against five.
    /// </summary>
    void InitNew()
    {
        // The spawning of the run before stops, so it neither goes on nor shares enemyInstance.
        StopAllCoroutines();
        // find game object with tag name "Enemy"
        GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
  
        // if exist then destroy
        for (int f = 0; f < enemies.Length; f++)
        {
            // DestroyImmediate removes them at once, so the new spawn check no longer counts them.
            DestroyImmediate(enemies[f]);
        }        
        // Lifts a freeze left by a finished, failed or paused run; WaitForSeconds uses scaled
        // time, so the spawners would otherwise stall.
        Time.timeScale = 1;      

        // A missing key reads as 0 and is handled like level 1. Values outside 0 to 10 match no
        // branch, so nothing spawns and the player stays where it is.
        assignedLevel=PlayerPrefs.GetInt("LoadLevel");
        enemyInstance = 0;

        // if load first level 0 then start 1st Level "Level1()" function
        if(assignedLevel==0)
        {
            StartCoroutine(Level1());
            // Level 0 has no index 0 - 1, so it takes the first start point directly.
            Player.transform.position = PlayerPositionLevels[0];
        }
        if (assignedLevel==1)
        {
            StartCoroutine(Level1());
            // Level 1 gives index 1 - 1 = 0, the same start point as level 0.
            Player.transform.position = PlayerPositionLevels[PlayerPrefs.GetInt("LoadLevel") - 1];
        }
        if (assignedLevel == 2)
        {
            StartCoroutine(Level2());
            // Level 2 gives index 1; the pattern continues up to level 10, which reads
            // PlayerPositionLevels[9].
            Player.transform.position = PlayerPositionLevels[PlayerPrefs.GetInt("LoadLevel") - 1];
        }
        if (assignedLevel == 3)
        {
            StartCoroutine(Level3());
            Player.transform.position = PlayerPositionLevels[PlayerPrefs.GetInt("LoadLevel") - 1];
        }
        if (assignedLevel == 4)
        {
            StartCoroutine(Level4());
            Player.transform.position = PlayerPositionLevels[PlayerPrefs.GetInt("LoadLevel") - 1];
        }
        if (assignedLevel == 5)
        {
            StartCoroutine(Level5());
            Player.transform.position = PlayerPositionLevels[PlayerPrefs.GetInt("LoadLevel") - 1];
        }
        if (assignedLevel == 6)
        {
            StartCoroutine(Level6());
            Player.transform.position = PlayerPositionLevels[PlayerPrefs.GetInt("LoadLevel") - 1];
        }
        if (assignedLevel == 7)
        {
            StartCoroutine(Level7());
            Player.transform.position = PlayerPositionLevels[PlayerPrefs.GetInt("LoadLevel") - 1];
        }
        if (assignedLevel == 8)
        {
            StartCoroutine(Level8());
            Player.transform.position = PlayerPositionLevels[PlayerPrefs.GetInt("LoadLevel") - 1];
        }
        if (assignedLevel == 9)
        {
            StartCoroutine(Level9());
            Player.transform.position = PlayerPositionLevels[PlayerPrefs.GetInt("LoadLevel") - 1];
        }
        if (assignedLevel == 10)
        {
            StartCoroutine(Level10());
            Player.transform.position = PlayerPositionLevels[PlayerPrefs.GetInt("LoadLevel") - 1];
        }
       
       
    }
    

    // Level1 
    IEnumerator Level1()
    {

        // spawn an enemy at the next position, then wait before the next one.
        Instantiate(allLevels[0], PositionsArray[enemyInstance], Quaternion.identity);

        // After the third spawn enemyInstance is 3 and Level1 ends without spawning more.
        enemyInstance++;

        // The wait runs on scaled time, so while timeScale is 0 the next spawn is held back.
        yield return new WaitForSeconds(waitBetweenSpan);
        Instantiate(allLevels[0], PositionsArray[enemyInstance], Quaternion.identity);

        enemyInstance++;
        yield return new WaitForSeconds(waitBetweenSpan);

        Instantiate(allLevels[0], PositionsArray[enemyInstance], Quaternion.identity);

        enemyInstance++;
    }

    /// <summary>
    /// Each pass spawns at PositionsArray1[enemyInstance] when points remain and fewer than five
    /// tagged enemies exist, then starts a fresh copy of itself and ends. Only StopAllCoroutines in
    /// InitNew ends the chain. Example with eight points: five enemies spawn half a second apart,
    /// the rest appear as enemies are removed, and after the eighth spawn each pass only waits.
    /// </summary>
    IEnumerator Level2()
    {
        // while positions remain and fewer than 5 enemies are alive, spawn the next enemy
        if (enemyInstance < PositionsArray1.Length && GameObject.FindGameObjectsWithTag("Enemy").Length < 5)
        {
            Instantiate(allLevels[0], PositionsArray1[enemyInstance], Quaternion.identity);
            enemyInstance++;
            yield return new WaitForSeconds(0.5f);
            // Starts the next pass as a new coroutine instead of looping; this one finishes right
            // after the call.
            StartCoroutine(Level2());
        }
        else
        {
          
            // Without this wait, each pass would start the next one at once, within the same
            // frame, without end.
            yield return new WaitForSeconds(0.5f);
            StartCoroutine(Level2());
        }       
        
      
    }

    /// <summary>
    /// Same polling spawn loop as Level2, reading PositionsArray2.
    /// </summary>
    IEnumerator Level3()
    {
   
        if (enemyInstance < PositionsArray2.Length && GameObject.FindGameObjectsWithTag("Enemy").Length < 5)
        {
            Instantiate(allLevels[0], PositionsArray2[enemyInstance], Quaternion.identity);
            enemyInstance++;
            yield return new WaitForSeconds(0.5f);
            StartCoroutine(Level3());
        }
        else
        {
            yield return new WaitForSeconds(0.5f);
            StartCoroutine(Level3());
        }

    }

    /// <summary>
    /// Same loop as Level2 over PositionsArray3.
    /// </summary>
    IEnumerator Level4()
    {
       
        if (enemyInstance < PositionsArray3.Length && GameObject.FindGameObjectsWithTag("Enemy").Length < 5)
        {
            Instantiate(allLevels[0], PositionsArray3[enemyInstance], Quaternion.identity);
            enemyInstance++;
            yield return new WaitForSeconds(0.5f);
            StartCoroutine(Level4());
        }
        else
        {
            yield return new WaitForSeconds(0.5f);
            StartCoroutine(Level4());
        }

    }

    /// <summary>
    /// Same loop as Level2 over PositionsArray4.
    /// </summary>
    IEnumerator Level5()
    {

        if (enemyInstance < PositionsArray4.Length && GameObject.FindGameObjectsWithTag("Enemy").Length < 5)
        {
            Instantiate(allLevels[0], PositionsArray4[enemyInstance], Quaternion.identity);
            enemyInstance++;
            yield return new WaitForSeconds(0.5f);
            StartCoroutine(Level5());
        }
        else
        {
            yield return new WaitForSeconds(0.5f);
            StartCoroutine(Level5());
        }

    }
    /// <summary>
    /// Same loop as Level2 over PositionsArray5.
    /// </summary>
    IEnumerator Level6()
    {

        if (enemyInstance < PositionsArray5.Length && GameObject.FindGameObjectsWithTag("Enemy").Length < 5)
        {
            Instantiate(allLevels[0], PositionsArray5[enemyInstance], Quaternion.identity);
            enemyInstance++;
            yield return new WaitForSeconds(0.5f);
            StartCoroutine(Level6());
        }
        else
        {
            yield return new WaitForSeconds(0.5f);
            StartCoroutine(Level6());
        }

    }

    /// <summary>
    /// Same loop as Level2 over PositionsArray6.
    /// </summary>
    IEnumerator Level7()
    {

        if (enemyInstance < PositionsArray6.Length && GameObject.FindGameObjectsWithTag("Enemy").Length < 5)
        {
            Instantiate(allLevels[0], PositionsArray6[enemyInstance], Quaternion.identity);
            enemyInstance++;
            yield return new WaitForSeconds(0.5f);
            StartCoroutine(Level7());
        }
        else
        {
            yield return new WaitForSeconds(0.5f);
            StartCoroutine(Level7());
        }

    }
    /// <summary>
    /// Same loop as Level2 over PositionsArray7.
    /// </summary>
    IEnumerator Level8()
    {

        if (enemyInstance < PositionsArray7.Length && GameObject.FindGameObjectsWithTag("Enemy").Length < 5)
        {
            Instantiate(allLevels[0], PositionsArray7[enemyInstance], Quaternion.identity);
            enemyInstance++;
            yield return new WaitForSeconds(0.5f);
            StartCoroutine(Level8());
        }
        else
        {
            yield return new WaitForSeconds(0.5f);
            StartCoroutine(Level8());
        }

    }

    /// <summary>
    /// Same loop as Level2 over PositionsArray8.
    /// </summary>
    IEnumerator Level9()
    {

        if (enemyInstance < PositionsArray8.Length && GameObject.FindGameObjectsWithTag("Enemy").Length < 5)
        {
            Instantiate(allLevels[0], PositionsArray8[enemyInstance], Quaternion.identity);
            enemyInstance++;
            yield return new WaitForSeconds(0.5f);
            StartCoroutine(Level9());
        }
        else
        {
            yield return new WaitForSeconds(0.5f);
            StartCoroutine(Level9());
        }

    }

    /// <summary>
    /// Same loop as Level2 over PositionsArray9, the last level with a start point.
    /// </summary>
    IEnumerator Level10()
    {

        if (enemyInstance < PositionsArray9.Length && GameObject.FindGameObjectsWithTag("Enemy").Length < 5)
        {
            Instantiate(allLevels[0], PositionsArray9[enemyInstance], Quaternion.identity);
            enemyInstance++;
            yield return new WaitForSeconds(0.5f);
            StartCoroutine(Level10());
        }
        else
        {
            yield return new WaitForSeconds(0.5f);
            StartCoroutine(Level10());
        }

    }
  
   
}
