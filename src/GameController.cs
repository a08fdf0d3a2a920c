/*
 * Runs a sliding-tile board game on top of a GameManager model. It turns mouse drags into moves,
 * animates tiles, then rebuilds every tile object from the grid. Buttons record a press on
 * mouse-down and act on mouse-up, and the open dialogs block both. Before each move that changes
 * the board, a clone of the model is saved so undo can swap it back in. Dialogs only set a closed
 * flag, and Update deactivates them on the next frame. When the model reports game over, the best
 * score is saved, and after one second an interstitial is requested and the game-over box is
 * shown.
 */
using UnityEngine;
using System.Collections;

public class GameController : MonoBehaviour {

	public Color NULL_TILE_COLOR = new Color (154f/255f, 188f/255f, 188f/255f);
	public Color TILE_COLOR_1 = new Color(0f/255f, 126f/255f, 120f/255f);
	public Color TILE_COLOR_3 = new Color(206f/255f, 75f/255f, 28f/255f);
	public Color REPLAY_NORMAL = new Color(165f/255f, 158f/255f, 158f/255f);
	public Color REPLAY_PRESS = new Color(206f/255f, 75f/255f, 28f/255f);

	/// <summary>
	/// World-space gap between neighbouring tiles and between the outer tiles and the board edge.
	/// </summary>
	public const float PADDING = 0.21f;

	private AudioSource buttonClick;
	private AudioSource swipe;
	private AudioSource gameOverSound;
	private GameManager gameManager;
	/// <summary>
	/// Holds GameManager clones taken before moves, oldest first, never more than five.
	/// </summary>
	private ArrayList undoList;
	private GameObject board;
	private GameObject next;
	private GameObject moves;
	private GameObject score;
	private GameObject best;

	private GameObject replayButton;
	private GameObject undoButton;
	private GameObject backButton;
	private GameObject camera;

	public GameObject restartDialog;
	public GameObject exitDialog;
	public GameObject gameOverBox;
	public GameObject tilePrefab;
	public GameObject nullTilePrefab;

	public GameObject undoText;
	public GameObject overReplayButton;
	public GameObject overMainMenuButton;
	public GameObject overReplayText;
	public GameObject overMainMenuText;
	private Vector3 startTouch;
	/// <summary>
	/// The tile or empty-cell object currently drawn for each grid cell. moveTiles reads it to find
	/// the objects at their old cells.
	/// </summary>
	private GameObject[,] _tileObjects;
	private bool _restartPressed;
	private bool _undoPressed;
	private bool _overReplayPressed;
	private bool _overMainMenuPressed;
	private bool _backPressed;
	private bool _mouseDown;
	/// <summary>
	/// Set by closeRestartDialog and restart. Update then deactivates the restart dialog and clears
	/// the flag.
	/// </summary>
	private bool _restartDialogClosed;
	private bool _exitDialogClosed;
	private bool _showGameOver;
	private bool _isdrawing;
	
	private Vector3 boardSize;
	private float tileSize;

	// Use this for initialization
	void Start () {
		Application.targetFrameRate = 60;
		_restartPressed = false;
		_undoPressed = false;
		_backPressed = false;
		_overReplayPressed = false;
		_overMainMenuPressed = false;
		gameManager = new GameManager (4);
		undoList = new ArrayList ();

		board = GameObject.FindGameObjectWithTag ("Board");
		next = GameObject.FindGameObjectWithTag ("Next");
		moves = GameObject.FindGameObjectWithTag ("Moves");
		score = GameObject.FindGameObjectWithTag ("Score");
		best = GameObject.FindGameObjectWithTag ("Best");
		
		replayButton = GameObject.FindGameObjectWithTag ("Replay");
		undoButton = GameObject.FindGameObjectWithTag ("Undo");
		backButton = GameObject.FindGameObjectWithTag ("Back");
		camera = GameObject.FindGameObjectWithTag ("MainCamera");
		
		// Expects at least three AudioSources on this object, in the order click, swipe, game
		// over.
		AudioSource[] audioSources = gameObject.GetComponents<AudioSource>();
		buttonClick = audioSources [0];
		swipe = audioSources [1];
		gameOverSound = audioSources [2];

		_tileObjects = new GameObject[gameManager.size, gameManager.size];
		boardSize = board.renderer.bounds.size;
		// Splits the board width left after size + 1 gaps evenly among the tiles. A 4-unit board
		// with 4 tiles gives (4 − 5 × 0.21) / 4 = 0.7375.
		tileSize = (boardSize.x - (gameManager.size + 1) * PADDING) / gameManager.size;

		best.GetComponent<TextMesh> ().text = "" + ScoreUtils.getBest ();
		drawBoardBackground ();
		draw ();
	}
	

	// Update is called once per frame
	void Update () {
		if (_restartDialogClosed == true) {
			if(restartDialog.activeSelf == true){
				_restartDialogClosed = false;
				restartDialog.SetActive(false);
			}
		}
		
		if (_exitDialogClosed == true) {
			if(exitDialog.activeSelf == true){
				_exitDialogClosed = false;
				exitDialog.SetActive(false);
			}
		}

		// Runs once when the model ends, because _showGameOver stays true until restartOnGameOver.
		// The return skips input for that frame.
		if (gameManager.over == true && _showGameOver == false) {
			gameOver();
			return;
		}
		
		// Escape on the game-over screen goes straight to scene 0. Otherwise it opens the exit
		// dialog.
		if (Input.GetKeyDown (KeyCode.Escape)) {
			if(_showGameOver){
				Application.LoadLevel(0);
			}else{
				exitDialog.SetActive(true);
			}
			return;
		}
		
		if (Input.GetMouseButtonDown (0)) {
			// Touches are ignored while a dialog is open, so the dialog's own GUI handles them.
			if (restartDialog.activeSelf == true || exitDialog.activeSelf == true) {
				return;
			}
			Vector3 touchPosWorld = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			RaycastHit2D[] hits = Physics2D.RaycastAll(touchPosWorld, Vector2.zero);
			// The first hit matching a button marks it pressed and highlights it, and the return
			// keeps that touch from starting a swipe.
			foreach (RaycastHit2D hit in hits){
				if (hit.collider != null){
					// Game-over box buttons are tested first and take priority over the other buttons.
					if(hit.collider.gameObject == overReplayButton){
						_overReplayPressed = true;
						overReplayText.GetComponent<TextMesh>().color =  REPLAY_PRESS;
						return;
					}else if(hit.collider.gameObject == overMainMenuButton){
						_overMainMenuPressed = true;
						overMainMenuText.GetComponent<TextMesh>().color = REPLAY_PRESS;
						return;
					}
					if(hit.collider.gameObject == replayButton){
						_restartPressed = true;
						replayButton.renderer.material.SetColor("_EmisColor", REPLAY_PRESS);
						return;
					}
					
					if(hit.collider.gameObject == undoButton){
						_undoPressed = true;
						undoButton.renderer.material.SetColor("_EmisColor", REPLAY_PRESS);
						return;
					}
					
					if(hit.collider.gameObject == backButton){
						_backPressed = true;
						backButton.renderer.material.SetColor("_EmisColor", REPLAY_PRESS);
						return;
					}
				}
			}
			startTouch = Input.mousePosition;
			
			_mouseDown = true;
		} else if (Input.GetMouseButtonUp(0)) {
			if (restartDialog.activeSelf == true || exitDialog.activeSelf == true) {
				return;
			}
			if(_overReplayPressed){
				_overReplayPressed = false;
				overReplayText.GetComponent<TextMesh>().color =  Color.white;
				SoundSettings.play(buttonClick);
				restartOnGameOver();
				return ;
			}else if(_overMainMenuPressed){
				_overMainMenuPressed = false;
				overMainMenuText.GetComponent<TextMesh>().color = Color.white;
				SoundSettings.play(buttonClick);
				Application.LoadLevel(0);
				return ;
			}
			
			if(_restartPressed) {
				_restartPressed = false;
				replayButton.renderer.material.SetColor("_EmisColor", REPLAY_NORMAL);
				SoundSettings.play(buttonClick);
				if(gameOverBox.activeSelf){
					restartOnGameOver();
				}else if(!restartDialog.activeSelf){
					restartDialog.SetActive(true);
				}
				return;
			}
			
			if(_undoPressed){
				// Swaps the whole model for the newest snapshot and drops it from the list, so
				// repeated undos walk back one move each.
				if(undoList.Count > 0){
					_undoPressed = false;
					undoButton.renderer.material.SetColor("_EmisColor", REPLAY_NORMAL);
					SoundSettings.play(buttonClick);
					gameManager = (GameManager)undoList[undoList.Count - 1];
					undoList.RemoveAt(undoList.Count - 1);
					draw ();
				}
				return;
			}
			
			if(_backPressed){
				_backPressed = false;
				backButton.renderer.material.SetColor("_EmisColor", REPLAY_NORMAL);
				SoundSettings.play(buttonClick);
				if(_showGameOver){
					Application.LoadLevel(0);
				}else{
					exitDialog.SetActive(true);
				}
				return;
			}
			
			// A release without a recorded swipe start, for example after a button press, does
			// nothing.
			if(_mouseDown == false){
				return ;
			}
			
			// Releases during the 0.12 s redraw delay are dropped without clearing _mouseDown.
			if (_isdrawing) {
				return ;
			}
			
			_mouseDown = false;
			float deltax = (Input.mousePosition - startTouch).x;
			float deltaxabs = Mathf.Abs(deltax);
			float deltay = (Input.mousePosition - startTouch).y;
			float deltayabs = Mathf.Abs(deltay);
			// Drags of 40 pixels or less are ignored. A longer drag moves along its dominant axis:
			// right = 1, left = 3, up = 2, down = 0. For example, (−100, 30) gives 3, and equal
			// lengths count as vertical.
			if(Mathf.Max(deltaxabs,deltayabs) > 40){
				int direction = deltaxabs > deltayabs ? deltax > 0 ? 1:3:deltay > 0 ? 2:0;
				
				// The clone is taken before move so the snapshot holds the pre-move board. It is
				// stored only if the move changed something.
				GameManager original = gameManager.clone();
				gameManager.move(direction);
				
				if(gameManager.moved){
					SoundSettings.play(swipe);
					addToUndo(original);
				}
				// moveTiles must run before draw, because draw destroys the objects it animates.
				// When nothing moved, the board is redrawn at once.
				if(!moveTiles(direction)) {
					draw();
				} else {
					StartCoroutine(drawAfterMove());
				}
			}
		}
	}
	
	private void addToUndo(GameManager g){
		undoList.Add (g);
		// Drops the oldest snapshot so at most five undos are available.
		if (undoList.Count > 5) {
			undoList.RemoveAt(0);
		}
	}
	
	public void restart(){
		gameManager.restart ();
		undoList.Clear ();
		draw ();
		// Lets Update deactivate the restart dialog on the next frame.
		_restartDialogClosed = true;
	}

	public void restartOnGameOver(){
		gameManager.restart ();
		undoList.Clear ();
		draw ();
		_showGameOver = false;
		gameOverBox.SetActive (false);
	}
	
	public void closeRestartDialog(){
		_restartDialogClosed = true;
	}
	
	public void closeExitDialog(){
		_exitDialogClosed = true;
	}
	
	public void gameOver(){
		_showGameOver = true;
		
		if (gameManager.score > ScoreUtils.getBest ()) {
			ScoreUtils.saveBest(gameManager.score);
			best.GetComponent<TextMesh>().text = "" + gameManager.score;
		}
		
		// Shows the box after a delay rather than straight away.
		StartCoroutine (showGameOverBox ());
	}
	
	IEnumerator showGameOverBox() {
		yield return new WaitForSeconds(1);
		// May only start loading an ad when none is ready.
		AdmobUtils.showInterstitial ();
		gameOverBox.SetActive (true);
		gameOverBox.GetComponent<GameOverController> ().setStart (true);
		SoundSettings.play (gameOverSound);
	}
	
	/// <summary>
	/// Destroys every drawn tile and rebuilds one object per cell from the model's grid, then
	/// refreshes the next-value colour, moves, score and undo display.
	/// </summary>
	private void draw(){
		clearTiles ();
		for (int x = 0; x < gameManager.size; x++) {	
			for(int y = 0; y < gameManager.size; y++){
				Tile t = gameManager.grid.cells[x,y];
				
				
				// Centre of cell (x, y) with the board centred at the origin. With a 4-unit board
				// and 0.7375 tiles, cell 0 is at 0.21 + 0.36875 − 2 = −1.42125.
				float px = PADDING * (x + 1) + tileSize * x + tileSize / 2 - boardSize.x / 2;
				float py = PADDING * (y + 1) + tileSize * y + tileSize / 2 - boardSize.y / 2;
				
				GameObject tileObject;
				
				if (t != null) {
					// Filled tiles go at z = −2 and empty cells at z = −1, so the two kinds get
					// separate depths.
					tileObject = (GameObject)Instantiate(tilePrefab, new Vector3 (px, py, -2), tilePrefab.transform.rotation);
					tileObject.renderer.material.SetColor("_EmisColor", getColor(t.value));
					GameObject number = tileObject.transform.Find("Number").gameObject;
					number.GetComponent<TextMesh>().fontSize = getFontSize(t.value);
					number.GetComponent<TextMesh>().text = "" + t.value;
					number.GetComponent<TextMesh>().color = getTextColor(t.value);
					
					if(t.mergedFrom != null){
						TileController tc = tileObject.GetComponent<TileController>();
						tc.setMerged();
					}
					
					// The tile just spawned by the model gets the grow animation.
					if(t.x == gameManager.newTilePosition.x && t.y == gameManager.newTilePosition.y){
						TileController tc = tileObject.GetComponent<TileController>();
						tc.setGrow();
					}
				} else {
					tileObject = (GameObject)Instantiate(nullTilePrefab, new Vector3 (px, py, -1), nullTilePrefab.transform.rotation);
				}
				_tileObjects[x,y] = tileObject;
			}
		}
		
        next.renderer.material.SetColor("_EmisColor", getColor(gameManager.nextValue));
        moves.GetComponent<TextMesh>().text = "" + gameManager.moves;
		score.GetComponent<TextMesh>().text = "" + gameManager.score;
		
		// Undo is hidden when there is nothing to restore and after game over.
		if (undoList.Count == 0 || gameManager.over == true) {
			undoButton.SetActive(false);
			undoText.SetActive(false);
		} else {
			undoButton.SetActive(true);
			undoText.SetActive(true);
			undoText.GetComponent<TextMesh>().text = "UNDO (" + undoList.Count + ")";
		}
	}
	
	/// <summary>
	/// Must run before draw. It animates the objects still in _tileObjects at their old positions
	/// toward the tiles' new cells. It returns true if any tile moved or merged.
	/// </summary>
	private bool moveTiles(int direction){
		bool ret = false;
		for (int x = 0; x < gameManager.size; x++) {	
			for(int y = 0; y < gameManager.size; y++){
				Tile t = gameManager.grid.cells[x,y];
				if(t != null){
					// previousPosition.x of −1 marks a tile that did not slide. Merged tiles
					// instead animate both source objects into the target cell.
					if(t.previousPosition.x != -1 || t.mergedFrom != null){
						ret = true;
						float px = PADDING * (t.x + 1) + tileSize * t.x + tileSize / 2 - boardSize.x / 2;
						float py = PADDING * (t.y + 1) + tileSize * t.y + tileSize / 2 - boardSize.y / 2;
						if(t.mergedFrom != null){
							Vector2 mp1 = t.mergedFrom[0].previousPosition;
							float px1 = PADDING * (mp1.x + 1) + tileSize * mp1.x + tileSize / 2 - boardSize.x / 2;
							float py1 = PADDING * (mp1.y + 1) + tileSize * mp1.y + tileSize / 2 - boardSize.y / 2;
							GameObject tileObject1 = _tileObjects[(int)mp1.x,(int)mp1.y];
							TileController tc1 = tileObject1.GetComponent<TileController>();
							tc1.setMove(new Vector3(px1, py1, -1), new Vector3(px, py, -1), gameManager.getVector(direction));
							Vector2 mp2 = t.mergedFrom[1].previousPosition;
							float px2 = PADDING * (mp2.x + 1) + tileSize * mp2.x + tileSize / 2 - boardSize.x / 2;
							float py2 = PADDING * (mp2.y + 1) + tileSize * mp2.y + tileSize / 2 - boardSize.y / 2;
							GameObject tileObject2 = _tileObjects[(int)mp2.x,(int)mp2.y];
							TileController tc2 = tileObject2.GetComponent<TileController>();
							tc2.setMove(new Vector3(px2, py2, -1), new Vector3(px, py, -1), gameManager.getVector(direction));
						}else if(t.previousPosition.x != -1){
							Vector2 mp = t.previousPosition;
							float px1 = PADDING * (mp.x + 1) + tileSize * mp.x + tileSize / 2 - boardSize.x / 2;
							float py1 = PADDING * (mp.y + 1) + tileSize * mp.y + tileSize / 2 - boardSize.y / 2;
							GameObject tileObject = _tileObjects[(int)mp.x,(int)mp.y];
							TileController tc = tileObject.GetComponent<TileController>();
							tc.setMove(new Vector3(px1, py1, -1), new Vector3(px, py, -1), gameManager.getVector(direction));
						}
					}
				}
			}
		}
		return ret;
	}

	IEnumerator drawAfterMove() {
		_isdrawing = true;
		
		// Gives the slide animation 0.12 s before draw replaces the objects. Until then,
		// _isdrawing blocks new swipes.
		yield return new WaitForSeconds(0.12F);
		
		draw();
		
		_isdrawing = false;
	}
	
	/// <summary>
	/// Built once and not kept in _tileObjects, so clearTiles never destroys these.
	/// </summary>
	private void drawBoardBackground(){
		for (int x = 0; x < gameManager.size; x++) {	
			for(int y = 0; y < gameManager.size; y++){
				float px = PADDING * (x + 1) + tileSize * x + tileSize / 2 - boardSize.x / 2;
				float py = PADDING * (y + 1) + tileSize * y + tileSize / 2 - boardSize.y / 2;
				
				Instantiate(nullTilePrefab, new Vector3 (px, py, -1), nullTilePrefab.transform.rotation);
			}
		}
	}
	
	/// <summary>
	/// Clears the cells from earlier draws. Those objects are the ones moveTiles animates, so this
	/// must not run between a move and its animation.
	/// </summary>
	private void clearTiles(){
		for (int x = 0; x < gameManager.size; x++) {
			for(int y = 0; y < gameManager.size; y++){
				Destroy(_tileObjects[x,y]);
				_tileObjects[x,y] = null;
			}
		}
	}
	
	/// <summary>
	/// Values 1 and 2 have their own colours, and every other value is white.
	/// </summary>
	private Color getColor(int value){
		switch (value) {
		case 1:
			return TILE_COLOR_1;
		case 2:
			return TILE_COLOR_3;
		default:
			return Color.white;
		}
	}
	
	private int getFontSize(int value){
		// Shrinks the number as it gains digits: 5 → 28, 384 → 24, 1536 → 22, 12288 → 18.
		if (value >= 10000) {
			return 18;
		} else if (value >= 1000) {
			return 22;
		} else if (value >= 100) {
			return 24;
		} else {
			return 28;
		}
	}
	
	private Color getTextColor(int value){
		// Highlights the current maximum when it is above 3. Values 1 and 2 get white text on
		// their coloured tiles, and all others black.
		if (value == gameManager.maxValue && value > 3) {
			return TILE_COLOR_3;
		} else if (value == 1 || value == 2) {
			return Color.white;
		} else {
			return Color.black;
		}
	}
	
	private bool insideReplayButton(){
		Vector3 touchPosWorld = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		RaycastHit2D[] hits = Physics2D.RaycastAll(touchPosWorld, Vector2.zero);
		foreach (RaycastHit2D hit in hits){
			if (hit.collider != null){
				if(hit.collider.gameObject == replayButton){
					return true;
				}
			}
		}
		return false;
	}
}
