/*
 * Runs a turn-based match on the BoardManager attached to the same GameObject. Each frame it first
 * checks both sides' unit lists for an end; otherwise it reads keys for side 1 or starts side 2's
 * enemyTurn coroutine. Player input moves through the stages held in the stage string, advancing
 * only when a BoardManager call returns 1. The turn passes when nextUnitAvailable returns null for
 * the active side, and each change swaps the music through SoundManager.instance.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class GameManager : MonoBehaviour
{

	public BoardManager boardScript;
	[HideInInspector] public bool playersTurn;
	/// <summary>
	/// readInput recognises only "defaultMap", "moveUnitMap" and "attackUnitMap", so any other
	/// value makes player input do nothing.
	/// </summary>
	[HideInInspector] private string stage = "defaultMap";
	[HideInInspector] private bool stillPlaying = true;
	[HideInInspector] private bool victory;
	public AudioClip playerTurnMusic;
	public AudioClip enemyTurnMusic;
	public AudioClip victoryMusic;
	public AudioClip gameOverMusic;
	public AudioClip mainMenuMusic;
	/// <summary>
	/// Throttles held arrow keys. It rises by one each player-turn frame, and the cursor may move
	/// only once it exceeds 4, after which it resets to 0, so a held key moves at most once every
	/// five frames.
	/// </summary>
	public float time = 1f;


	// Use this for initialization
	void Start ()
	{
		DontDestroyOnLoad(gameObject);

		// This overwrites any inspector value, so a BoardManager component must sit on this
		// GameObject before InitGame uses it.
		boardScript = GetComponent<BoardManager>();

		InitGame();

		SoundManager.instance.PlayMusic(playerTurnMusic);
	}
	
	/*CONFIGURACION*/
	void InitGame()
	{
		boardScript.SetupScene();
		boardScript.initialiseCursor();
	}

	void EndGame()
	{
		if(!stillPlaying && victory)
		{
			Debug.Log("victory");
			SoundManager.instance.PlayMusic(victoryMusic);
			SceneManager.LoadScene(3);
		}else if(!stillPlaying && !victory)
		{
			Debug.Log("defeat");
			SoundManager.instance.PlayMusic(gameOverMusic);
			SceneManager.LoadScene(2);
		} 
	}

	void Update()
	{
		// Player 1 is checked first, so if both lists are empty in the same frame the result is a
		// defeat. Disabling the component stops Update, so EndGame runs once.
		if(boardScript.player1Units.Count == 0)
		{
			stillPlaying = false;
			victory = false;
			enabled = false;
			EndGame();
		}else if(boardScript.player2Units.Count == 0)
		{
			stillPlaying = false;
			victory = true;
			enabled = false;
			EndGame();
		}else if(playersTurn && stillPlaying)
		{
			time++;
			readInput();
			
			if(boardScript.nextUnitAvailable(1) == null)
			{
				playersTurn = false;
				boardScript.startTurn(2);
				SoundManager.instance.PlayMusic(enemyTurnMusic);
			}
		}else if(!playersTurn && stillPlaying && boardScript.unitSelected == null){
			if(boardScript.nextUnitAvailable(2) != null) StartCoroutine(boardScript.enemyTurn());
			else
			{
				playersTurn = true;
				boardScript.startTurn(1);
				SoundManager.instance.PlayMusic(playerTurnMusic);
			}
		}
	}

	void readInput()
	{
		if(stage == "defaultMap"){
			readInputInIdleMap();
		}else if(stage == "moveUnitMap"){
			readInputMoveUnit();
		}else if(stage == "attackUnitMap"){
			readInputAttackUnit();
		}
	}

	/*INPUTS*/
	void readInputInIdleMap()
	{ 
		if(Input.GetKeyDown(KeyCode.A))
		{
			int check = boardScript.selectTile("move");
			if(check == 1)
			{
				stage = "moveUnitMap";
			}
		}

		if(Input.GetKeyDown(KeyCode.Backspace))
		{
			boardScript.endPlayerTurn();
		}else{
			// This is reached only when Backspace was not pressed, and the counter is reset even
			// when no arrow is held.
			if(time > 4)
			{
				if (Input.GetKey(KeyCode.UpArrow))  boardScript.moveCursor(0, 1);
				else if (Input.GetKey(KeyCode.DownArrow))  boardScript.moveCursor(0, -1);
				else if (Input.GetKey(KeyCode.LeftArrow))  boardScript.moveCursor(-1, 0);
				else if (Input.GetKey(KeyCode.RightArrow))  boardScript.moveCursor(1, 0);
				time = 0;
			}
		}
	}

	void readInputMoveUnit()
	{
		if(Input.GetKeyDown(KeyCode.A))
		{
			
			int check = boardScript.moveSelectedUnit();
			if(check == 1)
			{
				boardScript.clearHighlightedTiles();
				boardScript.selectTile("attack");
				stage = "attackUnitMap";
			}
		}else if(Input.GetKeyDown(KeyCode.S))
		{
			boardScript.clearHighlightedTiles();
			boardScript.freeUnitSelected();
			stage = "defaultMap";
		}else{
			if(time > 4)
			{
				if (Input.GetKey(KeyCode.UpArrow))boardScript.moveCursorInsideArea(0, 1);
				else if (Input.GetKey(KeyCode.DownArrow))  boardScript.moveCursorInsideArea(0, -1);
				else if (Input.GetKey(KeyCode.LeftArrow))  boardScript.moveCursorInsideArea(-1, 0);
				else if (Input.GetKey(KeyCode.RightArrow))  boardScript.moveCursorInsideArea(1, 0);
				time = 0;
			}
		}
	}

	void readInputAttackUnit()
	{
		if(Input.GetKeyDown(KeyCode.A))
		{
			int check = boardScript.attackOrWait();
			if(check == 1)
			{
				boardScript.clearHighlightedTiles();
				boardScript.endUnitTurn();
				stage = "defaultMap";
			}
		}else if(Input.GetKeyDown(KeyCode.S))
		{
			Debug.Log("cancel");
			boardScript.clearHighlightedTiles();
			boardScript.returnSelectedUnitToStartingTile();
			boardScript.selectTile("move");
			stage = "moveUnitMap";
		}
		else{

			if(time > 4)
			{
				if (Input.GetKey(KeyCode.UpArrow))boardScript.moveCursorInsideArea(0, 1);
				else if (Input.GetKey(KeyCode.DownArrow))  boardScript.moveCursorInsideArea(0, -1);
				else if (Input.GetKey(KeyCode.LeftArrow))  boardScript.moveCursorInsideArea(-1, 0);
				else if (Input.GetKey(KeyCode.RightArrow))  boardScript.moveCursorInsideArea(1, 0);
				time = 0;
			}
		}
	}
}
