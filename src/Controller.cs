/*
 * Runs a main menu. On start it reads the stored "Sound" and "Music" preferences to show the
 * matching on/off buttons, or stores 1 when a key is absent. UI buttons call buttonAction with a
 * name string, and each branch does one job: swap the two menu panels, quit, open a web page, flip
 * a stored audio flag and its paired buttons, or start a level. Starting a level stores the number
 * in GameController.assignedLevel and the "LoadLevel" key, shows the loading panel and loads scene
 * index 1. Opening the level panel calls levelunlock, which hides the lock sprite of each level
 * whose unlock flag is 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class Controller : MonoBehaviour {

	/// <summary>
	/// Index i is the lock over level i + 2, so element 0 covers level 2 and element 8 covers level
	/// 10, as levelunlock reads them.
	/// </summary>
	public GameObject[] lockSprite;
	public GameObject LodingPanel;
	/// <summary>
	/// Element 0 is the first menu panel and element 1 the level panel; Play and Back swap which
	/// one is active.
	/// </summary>
	public GameObject[] menus;
	public GameObject soundonButton;
	public GameObject soundoffButton;
	public GameObject musiconButton;
	public GameObject musicoffButton;
	/// <summary>
	/// A missing key means no preference has been saved yet.
	/// </summary>
	private bool hasSoundKey;
	private bool hasMusicKey;
	// Use this for initialization
		void Start () {
		hasSoundKey = PlayerPrefs.HasKey("Sound");
		hasMusicKey = PlayerPrefs.HasKey("Music");
		if(hasSoundKey)
		{
			// A stored value other than 0 or 1 leaves both buttons as they were set in the scene.
			if(PlayerPrefs.GetInt("Sound") == 1)
			{
				soundonButton.SetActive(true);
				soundoffButton.SetActive(false);
			}
			else if(PlayerPrefs.GetInt("Sound") == 0)
			{
				soundonButton.SetActive(false);
				soundoffButton.SetActive(true);
			}
		}
		else
		{
			// With no key, the buttons keep their scene state and 1 (on) is stored, so later reads
			// find a value.
			PlayerPrefs.SetInt("Sound",1);
		}

		if(hasMusicKey)
		{
			if(PlayerPrefs.GetInt("Music") == 1)
			{
				musiconButton.SetActive(true);
				musicoffButton.SetActive(false);
			}
			else if(PlayerPrefs.GetInt("Music") == 0)
			{
				musiconButton.SetActive(false);
				musicoffButton.SetActive(true);
			}
		}
		else
		{
			PlayerPrefs.SetInt("Music",1);
		}
	}

	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// The name is compared with each literal in turn. The match is case-sensitive, and an
	/// unmatched name does nothing.
	/// </summary>
	public void buttonAction(string buttonName)
	{
		if(buttonName=="Play")
		{
			menus[1].SetActive(true);
			menus[0].SetActive(false);
			// This runs each time the panel opens, so newly unlocked levels show. It only hides
			// locks and never shows one again.
			levelunlock();

			PlayerPrefs.SetInt("GameOverAd",1);
		}
		if(buttonName=="Level1")
		{
			GameController.assignedLevel = 1;
			PlayerPrefs.SetInt("LoadLevel",1);
			LodingPanel.SetActive(true);
			// Every level loads scene index 1. The chosen level reaches it only through the static
			// field and the stored key.
			Application.LoadLevel(1);
		}
		if(buttonName=="Level2")
		{
			GameController.assignedLevel = 2;
			PlayerPrefs.SetInt("LoadLevel",2);
			LodingPanel.SetActive(true);
			Application.LoadLevel(1);
		}
		if(buttonName=="Level3")
		{
			GameController.assignedLevel = 3;
			PlayerPrefs.SetInt("LoadLevel",3);
			LodingPanel.SetActive(true);
			Application.LoadLevel(1);
		}
		if(buttonName=="Level4")
		{
			GameController.assignedLevel = 4;
			PlayerPrefs.SetInt("LoadLevel",4);
			LodingPanel.SetActive(true);
			Application.LoadLevel(1);
		}
		if(buttonName=="Level5")
		{
			GameController.assignedLevel = 5;
			PlayerPrefs.SetInt("LoadLevel",5);
			LodingPanel.SetActive(true);
			Application.LoadLevel(1);
		}
		if(buttonName=="Level6")
		{
			GameController.assignedLevel = 6;
			PlayerPrefs.SetInt("LoadLevel",6);
			LodingPanel.SetActive(true);
			Application.LoadLevel(1);
		}
		if(buttonName=="Level7")
		{
			GameController.assignedLevel = 7;
			PlayerPrefs.SetInt("LoadLevel",7);
			LodingPanel.SetActive(true);
			Application.LoadLevel(1);
		}
		if(buttonName=="Level8")
		{
			GameController.assignedLevel = 7;
			PlayerPrefs.SetInt("LoadLevel",8);
			LodingPanel.SetActive(true);
			Application.LoadLevel(1);
		}
		if(buttonName=="Level9")
		{
			GameController.assignedLevel = 8;
			PlayerPrefs.SetInt("LoadLevel",9);
			LodingPanel.SetActive(true);
			Application.LoadLevel(1);
		}
		if(buttonName=="Level10")
		{
			GameController.assignedLevel = 9;
			PlayerPrefs.SetInt("LoadLevel",10);
			LodingPanel.SetActive(true);
			Application.LoadLevel(1);
		}
		if(buttonName=="Back")
		{
			menus[1].SetActive(false);
			menus[0].SetActive(true);
		}
		if(buttonName=="Quit")
		{
			Application.Quit();
		}	
		if(buttonName=="MoreGames")
		{
			Application.OpenURL("https://play.google.com/store/apps/developer?id=IxneNia");
		}
		if(buttonName=="RateButton")
		{  
			      Application.OpenURL("https://play.google.com/store/apps/details?id=com.ixnenia.elite.sniper.trigger.combat");
		}
		if(buttonName=="SoundOn")
		{
			// The On button is pressed while sound is on, so it stores 0 and shows the Off button.
			// SoundOff does the reverse.
			PlayerPrefs.SetInt("Sound",0);
			soundonButton.SetActive(false);
			soundoffButton.SetActive(true);
		}
		if(buttonName=="SoundOff")
		{
			PlayerPrefs.SetInt("Sound",1);
			soundonButton.SetActive(true);
			soundoffButton.SetActive(false);
		}
		if(buttonName=="MusicOn")
		{
			PlayerPrefs.SetInt("Music",0);
			musiconButton.SetActive(false);
			musicoffButton.SetActive(true);
		}
		if(buttonName=="MusicOff")
		{
			PlayerPrefs.SetInt("Music",1);
			musiconButton.SetActive(true);
			musicoffButton.SetActive(false);
		}
	}	

	void levelunlock()
	{
		// GetInt returns 0 for a missing key, so a level that was never unlocked keeps its lock.
		if(PlayerPrefs.GetInt("Level2Unlock") == 1 )
		{
			lockSprite[0].SetActive(false);
		}
		if(PlayerPrefs.GetInt("Level3Unlock") == 1 )
		{
			lockSprite[1].SetActive(false);
		}
		if(PlayerPrefs.GetInt("Level4Unlock") == 1 )
		{
			lockSprite[2].SetActive(false);
		}
		if(PlayerPrefs.GetInt("Level5Unlock") == 1 )
		{
			lockSprite[3].SetActive(false);
		}
		if(PlayerPrefs.GetInt("Level6Unlock") == 1 )
		{
			lockSprite[4].SetActive(false);
		}
		if(PlayerPrefs.GetInt("Level7Unlock") == 1 )
		{
			lockSprite[5].SetActive(false);
		}
		if(PlayerPrefs.GetInt("Level8Unlock") == 1 )
		{
			lockSprite[6].SetActive(false);
		}
		if(PlayerPrefs.GetInt("Level9Unlock") == 1 )
		{
			lockSprite[7].SetActive(false);
		}
		if(PlayerPrefs.GetInt("Level10Unlock") == 1 )
		{
			lockSprite[8].SetActive(false);
		}
	}
}
