// The start: plays the Unity player's part for the game's scripts, on the engine stand-in in stubs/.
// It builds the menu (scene 0) and the level (scene 1) in code with the values the editor would
// hold, runs frames and hands typed clicks to the scripts, one command a line:
// click NAME, wait SECONDS, kill, quit.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Example
{
	/// <summary>
	/// Nine fixed menu names, then Level1 to Level10. In the menu scene Click turns away any other
	/// name before the controller sees it.
	/// </summary>
	static readonly string[] MenuButtons = new[] { "Play", "Back", "Quit", "MoreGames", "RateButton", "SoundOn", "SoundOff", "MusicOn", "MusicOff" }
		.Concat(Enumerable.Range(1, 10).Select(n => "Level" + n)).ToArray();

	/// <summary>
	/// The loop prints the screen after each command. It ends at end of input, at a quit line, or
	/// when a script has called Application.Quit, which is checked before the next line is read.
	/// </summary>
	public static void Main()
	{
		Start();
		Console.WriteLine(Screen());
		string line;
		while (!Engine.QuitRequested && (line = Console.ReadLine()) != null && line.Trim() != "quit")
		{
			Command(line);
			Console.WriteLine(Screen());
		}
	}

	/// <summary>
	/// Both builders must be registered before the first load, since Engine.Load looks up the scene
	/// by index, here and when a script later loads scene 0 or 1.
	/// </summary>
	public static void Start()
	{
		Engine.Register(0, BuildMenu);
		Engine.Register(1, BuildLevel);
		Engine.Load(0);
	}

	static void BuildMenu()
	{
		var controller = new GameObject("Controller").AddComponent<Controller>();
		// Range(2, 9) gives Lock2 to Lock10, so level n's lock sits at index n - 2 and level 1 has
		// none.
		controller.lockSprite = Enumerable.Range(2, 9).Select(n => new GameObject("Lock" + n)).ToArray();
		controller.LodingPanel = Inactive("LoadingPanel");
		controller.menus = new[] { new GameObject("MainMenu"), Inactive("LevelMenu") };
		controller.soundonButton = new GameObject("SoundOn");
		controller.soundoffButton = Inactive("SoundOff");
		controller.musiconButton = new GameObject("MusicOn");
		controller.musicoffButton = Inactive("MusicOff");
	}

	// Level N's enemies stand at z = 10 N, its player at (0, 0, 10 N).
	static void BuildLevel()
	{
		// The enemy is an inactive template. Find and FindGameObjectsWithTag skip inactive
		// objects, so only its tagged copies count as enemies.
		var enemy = Inactive("Enemy");
		enemy.tag = "Enemy";
		var game = new GameObject("GameController").AddComponent<GameController>();
		game.allLevels = new[] { enemy };
		for (int level = 1; level <= 10; level++)
		{
			// Level 1 fills PositionsArray with three points, and each level n above 1 fills
			// PositionsArray(n - 1) with seven. Level 3, for example, gets PositionsArray2 = (1,
			// 0, 30) through (7, 0, 30).
			typeof(GameController).GetField(level == 1 ? "PositionsArray" : "PositionsArray" + (level - 1))
				.SetValue(game, Enumerable.Range(1, level == 1 ? 3 : 7).Select(i => new Vector3(i, 0, level * 10)).ToArray());
		}
		game.PlayerPositionLevels = Enumerable.Range(1, 10).Select(n => new Vector3(0, 0, n * 10)).ToArray();
		game.Player = new GameObject("Player");

		var ui = new GameObject("UI").AddComponent<GamePlayUiCntroller>();
		ui.gameFinish = Inactive("FinishPanel");
		ui.gameOverDone = Inactive("GameOverPanel");
		ui.pausePanel = Inactive("PausePanel");
		ui.mainPanel = new GameObject("MainPanel");
		ui.timerText = new GameObject("Text").AddComponent<Text>();
		ui.timeSlider = new GameObject("Slider").AddComponent<Slider>();
		ui.GameControllerObj = game.gameObject;
		new GameObject("AS_ActionCamera").AddComponent<AS_ActionCamera>();
		// Because the behaviour sits on the pause panel, hiding the panel with SetActive(false)
		// sends it OnDisable.
		ui.pausePanel.AddComponent<EnableButtonOnFalse>().relatedButton = new GameObject("PauseButton").AddComponent<Button>();
	}

	static GameObject Inactive(string name)
	{
		var obj = new GameObject(name);
		obj.SetActive(false);
		return obj;
	}

	/// <summary>
	/// Only active objects are searched, and the component is matched by type name. An unknown name
	/// makes GameObject.Find return null, and the call throws.
	/// </summary>
	public static T Find<T>(string name) where T : Component
	{
		return (T)GameObject.Find(name).GetComponent(typeof(T).Name);
	}

	// A click or a kill is handled inside one frame, as Unity handles input.
	public static void Command(string line)
	{
		// Empty entries are dropped, so extra spaces are harmless. The argument is the second
		// word, or empty if there is none, and a blank line falls through to the usage text.
		var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		string word = words.ElementAtOrDefault(1) ?? "";
		switch (words.FirstOrDefault())
		{
			case "click":
				Engine.Frame(() => Click(word));
				break;
			// Seconds become whole frames of 0.02 s, rounded, so wait 0.3 runs 15 frames. A number
			// that does not parse shows the usage text.
			case "wait" when float.TryParse(word, out float seconds):
				Engine.Run(seconds);
				break;
			case "kill":
				// Destroy only queues the first active enemy, which leaves at the end of this
				// frame, so one kill removes at most one enemy.
				Engine.Frame(() => GameObject.FindGameObjectsWithTag("Enemy").Take(1).ToList().ForEach(GameObject.Destroy));
				break;
			default:
				Console.WriteLine("commands: click NAME, wait SECONDS, kill, quit");
				break;
		}
	}

	static void Click(string name)
	{
		if (Application.loadedLevel == 0)
		{
			var controller = Find<Controller>("Controller");
			// Level1 is never locked. For Level n the digits after the prefix pick index n - 2, so
			// Level10 checks Lock10 at index 8.
			if (!MenuButtons.Contains(name))
				Console.WriteLine("no button " + name);
			else if (name.StartsWith("Level") && name != "Level1" && controller.lockSprite[int.Parse(name.Substring(5)) - 2].activeSelf)
				Console.WriteLine(name + " is locked");
			else
				controller.buttonAction(name);
			return;
		}
		// In the level scene, a button is any public instance method that GamePlayUiCntroller
		// declares itself. Inherited members are not found.
		var method = typeof(GamePlayUiCntroller).GetMethod(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
		if (method == null)
		{
			Console.WriteLine("no button " + name);
			return;
		}
		// The pause button's own click makes it not interactable; EnableButtonOnFalse gives it back.
		if (name == "GamePaused")
			Find<Button>("PauseButton").interactable = false;
		// CreateDelegate needs a method with no parameters and no result, or it throws. Since the
		// click runs inside Engine.Frame, the error is printed and the frame goes on.
		method.CreateDelegate<Action>(Find<GamePlayUiCntroller>("UI"))();
	}

	public static string Screen()
	{
		if (Application.loadedLevel == 0)
		{
			var controller = Find<Controller>("Controller");
			return "menu: " + (controller.menus[0].activeSelf ? "main" : "levels")
				+ "\nlocked: " + string.Join(" ", Enumerable.Range(2, 9).Where(n => controller.lockSprite[n - 2].activeSelf))
				+ "\nbuttons: " + Showing(controller.soundonButton, controller.soundoffButton, controller.musiconButton, controller.musicoffButton);
		}
		var ui = Find<GamePlayUiCntroller>("UI");
		return "level " + PlayerPrefs.GetInt("LoadLevel") + ": text \"" + ui.timerText.text + "\", slider " + ui.timeSlider.value.ToString("0.000")
			+ ", time scale " + Time.timeScale + ", camera " + (ui.camScript.enabled ? "on" : "off")
			+ ", pause button " + (Find<Button>("PauseButton").interactable ? "interactable" : "not interactable")
			+ "\nenemies: " + string.Join(" ", GameObject.FindGameObjectsWithTag("Enemy").Select(e => e.transform.position))
			+ "\nplayer: " + GameObject.Find("Player").transform.position
			+ "\npanels: " + Showing(ui.mainPanel, ui.pausePanel, ui.gameFinish, ui.gameOverDone);
	}

	static string Showing(params GameObject[] objects)
	{
		return string.Join(" ", objects.Where(o => o.activeSelf).Select(o => o.name));
	}
}
