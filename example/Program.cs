// The start: does the Unity host's part for the game and no more. It builds each scene as the Unity scene would hold
// it, feeds keys typed one a line to the game, runs its frames and prints the screen.
using System;
using System.IO;
using System.Linq;
using AssemblyCSharp;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
	public static int scene;
	public static GameManager game;
	public static UIController[] panels;
	public static CameraController cameraController;
	private static GameObject buttons;

	public static void Main()
	{
		Launch();
		string line;
		while (Application.isPlaying && (line = Console.ReadLine()) != null)
		{
			Command(line);
			Print();
		}
	}

	// As a built Unity game, it starts at scene 0.
	public static void Launch()
	{
		SceneManager.sceneLoaded = Load;
		SceneManager.LoadScene(0);
		PlayerLoop.RunFrame();
		Print();
	}

	// Scenes 0 (title), 2 (game over) and 3 (victory) are not written here: only their buttons are.
	private static void Load(int index)
	{
		scene = index;
		buttons = null;
		if (index == 1)
		{
			string folder = Path.Combine(AppContext.BaseDirectory, "Resources");
			Battle(File.ReadAllText(Path.Combine(folder, "map.txt")), File.ReadAllText(Path.Combine(folder, "allyUnits.txt")), File.ReadAllText(Path.Combine(folder, "enemyUnits.txt")));
			return;
		}
		buttons = new GameObject("Buttons");
		buttons.AddComponent<LoadSceneOnClick>();
		buttons.AddComponent<QuitOnClick>();
	}

	// Scene 1, the battle; art and sounds are blank named placeholders.
	public static void Battle(string map, string allies, string enemies)
	{
		GameObject sound = new GameObject("SoundManager");
		SoundManager soundManager = sound.AddComponent<SoundManager>();
		soundManager.efxSource = sound.AddComponent<AudioSource>();
		soundManager.musicSource = sound.AddComponent<AudioSource>();

		GameObject main = new GameObject("GameManager");
		BoardManager board = main.AddComponent<BoardManager>();
		board.mapFile = new TextAsset(map);
		board.allyUnits = new TextAsset(allies);
		board.enemyUnits = new TextAsset(enemies);
		board.floorTiles = Art("plain", "forest", "water", "wall");
		board.unitSprites = Art("Cavalier1", "Cavalier2", "Archer1", "Archer2", "Lancer1", "Lancer2");
		foreach (GameObject sprite in board.unitSprites) sprite.AddComponent<Animator>();
		board.highlightedTiles = Art("moveLayer", "attackLayer");
		board.cursor = new GameObject("cursor");
		board.select = Clip("select");
		board.cancel = Clip("cancel");
		board.die = Clip("die");
		board.attack = Clip("attack");
		board.cursorMoveSound = Clip("cursorMove");

		game = main.AddComponent<GameManager>();
		game.playerTurnMusic = Clip("playerTurnMusic");
		game.enemyTurnMusic = Clip("enemyTurnMusic");
		game.victoryMusic = Clip("victoryMusic");
		game.gameOverMusic = Clip("gameOverMusic");
		game.mainMenuMusic = Clip("mainMenuMusic");
		game.playersTurn = true;

		cameraController = new GameObject("Camera").AddComponent<CameraController>();
		cameraController.gameManager = game;
		panels = new[] { "selectedUnit", "selectedTerrain", "cursorUnit", "cursorTerrain" }.Select(Panel).ToArray();
	}

	private static UIController Panel(string option)
	{
		GameObject panel = new GameObject(option);
		UIController controller = panel.AddComponent<UIController>();
		controller.textElement = panel.AddComponent<Text>();
		controller.gameManager = game;
		controller.option = option;
		return controller;
	}

	private static GameObject[] Art(params string[] names)
	{
		return names.Select(name => new GameObject(name)).ToArray();
	}

	private static AudioClip Clip(string name)
	{
		return new AudioClip { name = name };
	}

	// A key is held for the five frames in which GameManager's repeat counter moves the cursor once; then the
	// enemy's turn, if it has begun, plays out. `Load N` and `Quit` click the buttons of a menu scene.
	public static void Command(string line)
	{
		string command = line.Trim();
		string[] words = command.Split(' ');
		string key = Enum.GetNames(typeof(KeyCode)).FirstOrDefault(name => name.Equals(command, StringComparison.OrdinalIgnoreCase));
		if (key != null)
		{
			KeyCode code = Enum.Parse<KeyCode>(key);
			Input.Press(code);
			for (int frame = 0; frame < 5; frame++) PlayerLoop.RunFrame();
			Input.Release(code);
			while (game != null && game.enabled && !game.playersTurn) PlayerLoop.RunFrame();
		}
		else if (buttons != null && words.Length == 2 && words[0].Equals("Load", StringComparison.OrdinalIgnoreCase) && int.TryParse(words[1], out int index))
		{
			buttons.GetComponent<LoadSceneOnClick>().LoadByIndex(index);
			PlayerLoop.RunFrame();
			PlayerLoop.RunFrame();
		}
		else if (buttons != null && command.Equals("Quit", StringComparison.OrdinalIgnoreCase))
		{
			buttons.GetComponent<QuitOnClick>().Quit();
		}
		else
		{
			Console.WriteLine("unknown: " + line);
		}
	}

	// The board, top row first: a cell is [ ] around the cursor, its terrain (. plain, ^ forest, ~ water, # wall),
	// its unit (upper case for the player, lower case for the enemy) and * where the move layer lights it, ! the
	// attack layer.
	private static void Print()
	{
		if (buttons != null)
		{
			Console.WriteLine("Scene " + scene + ": buttons `Load N`, `Quit`");
			return;
		}
		BoardManager board = game.boardScript;
		Vector3 cursor = board.cursor.transform.position;
		for (int y = board.Rows - 1; y >= 0; y--)
		{
			string row = "";
			for (int x = 0; x < board.Columns; x++)
			{
				BoardManager.Cell cell = board.Map[x, y];
				Unit unit = cell.tile.getUnit();
				bool here = (int)cursor.x == x && (int)cursor.y == y;
				char letter = unit == null ? ' ' : unit.getOwner() == 1 ? unit.getClass()[0] : char.ToLower(unit.getClass()[0]);
				char light = cell.highlightLayers[0].activeSelf ? '*' : cell.highlightLayers[1].activeSelf ? '!' : ' ';
				row += (here ? "[" : " ") + " .^~#"[cell.tile.getTerrain().Id] + letter + light + (here ? "]" : " ");
			}
			Console.WriteLine(row);
		}
		foreach (UIController panel in panels) Console.WriteLine(panel.option + ": " + panel.textElement.text.Replace("\n", "  "));
		Vector3 camera = cameraController.transform.position;
		Console.WriteLine("camera: " + camera.x + ", " + camera.y + ", " + camera.z);
	}
}
