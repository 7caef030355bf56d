// Stand-in for the JMF match-3 framework's GameManager (customised by the game), see README.
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The match-3 board on "GameManagerPanel": cells board[x, y], x the column from the left and y the
/// row from the bottom. A swap that lines up three or more of a colour stands, the lines break, the
/// pieces above fall and new ones come in from the top until nothing lines up. When the level scene
/// starts it sets up the managers, builds the board from the level and starts the intro;
/// WinningConditions ends the level. The child "PiecesManager" shows the board as text.
/// </summary>
public class GameManager : MonoBehaviour {
	public int boardWidth;
	public int boardHeight;
	public PieceDefinition[] pieceTypes;
	public long score;
	public bool isGameOver;
	public AnimationManager animScript;
	public AudioPlayer audioScript;
	public AttackerMenuPanel CooldownManager;

	internal Board[,] board;
	internal bool dirty;
	float busyUntil;
	int[] maxTile = new int[6];
	Camera matchCamera;
	tk2dTextMesh text;
	WinningConditions wc;

	void Awake() {
		JMFUtils.gm = this;
		if (pieceTypes == null || pieceTypes.Length == 0) {
			pieceTypes = new PieceDefinition[] { gameObject.AddComponent<NormalPiece>(), gameObject.AddComponent<HorizontalPiece>(),
				gameObject.AddComponent<VerticalPiece>(), gameObject.AddComponent<BombPiece>(), gameObject.AddComponent<SpecialFive>(),
				gameObject.AddComponent<TreasurePiece>(), gameObject.AddComponent<SpecialSix>(), gameObject.AddComponent<VHPiece>() };
		}
		GetComponent<BoardLayout>().pieceScripts = pieceTypes;
		if (animScript == null)
			animScript = gameObject.AddComponent<AnimationManager>();
	}

	void Start() {
		ZenvirixNaitoManager.Instance.ALLSetup();
		ZenvirixNaitoManager.Instance.puzzleManager.SetupPuzzleData();
		if (audioScript == null)
			audioScript = ZenvirixNaitoManager.Instance.eventManager.AudioScript;
		matchCamera = GameObject.Find("MatchCamera").GetComponent<Camera>();
		Transform pieces = transform.FindChild("PiecesManager");
		text = pieces.GetComponent<tk2dTextMesh>();
		if (text == null)
			text = pieces.gameObject.AddComponent<tk2dTextMesh>();
		wc = GetComponent<WinningConditions>();
		Build();
		NotificationCenter.DefaultCenter().PostNotification(gameObject, "ShowMissionGoal");
	}

	/// <summary>Lays the board out from BoardLayout (the level's rows, top row first).</summary>
	void Build() {
		for (int c = 0; c < 6; c++)
			maxTile[c] = int.MaxValue;
		foreach (PuzzleRule rule in SceneProperties.CurrentLevel.puzzleData.rules) {
			if (rule.Type == Sys_RuleType.MAXTILE)
				maxTile[ItemPuzzleCollections.getInstance().getTile(rule.tileId).Index] = rule.validate;
		}
		BoardLayout layout = GetComponent<BoardLayout>();
		board = new Board[boardWidth, boardHeight];
		for (int i = 0; i < boardWidth * boardHeight; i++) {
			int x = i % boardWidth, y = boardHeight - 1 - i / boardWidth;
			board[x, y] = new Board(x, y, new BoardPanel(layout.panelArray[i], layout.pStrength[i]));
		}
		for (int i = 0; i < boardWidth * boardHeight; i++) {
			Board b = board[i % boardWidth, boardHeight - 1 - i / boardWidth];
			if (b.panel.kind == 0)
				continue;
			int type = layout.pieceArray[i];
			PieceDefinition pd = pieceTypes[(type > 0 && type < pieceTypes.Length) ? type : 0];
			if (layout.colorArray[i] >= 0)
				b.piece = new GamePiece(pd, layout.colorArray[i]);
			else
				Fill(b, pd, true);
		}
		wc.Begin(board);
		Shuffle();
		Draw();
	}

	void Update() {
		if (board == null)
			return;
		if (Input.GetMouseButtonDown(0) && !isGameOver) {
			Vector3 p = matchCamera.ScreenToWorldPoint(Input.mousePosition) - transform.position;
			int x = Mathf.RoundToInt(p.x), y = Mathf.RoundToInt(p.y);
			if (InBoard(x, y))
				JMFRelay.SelectBoard(board[x, y]);
		}
		if (Time.time < busyUntil)
			return;
		if (dirty) {
			dirty = false;
			Settle();
		}
		if (wc.IsTimerGame && !isGameOver) {
			wc.timeLeft -= Time.deltaTime;
			Draw();
		}
		wc.Check();
	}

	/// <summary>
	/// The player's move: swaps two neighbouring pieces. It stands when a line forms or a special piece
	/// acts on the other (returns true); otherwise the pieces go back (returns false).
	/// </summary>
	public bool SwapPieces(int x1, int y1, int x2, int y2) {
		if (board == null || isGameOver || dirty || Time.time < busyUntil || Time.timeScale == 0 || !InBoard(x1, y1) || !InBoard(x2, y2)
			|| Mathf.Abs(x1 - x2) + Mathf.Abs(y1 - y2) != 1 || board[x1, y1].piece == null || board[x2, y2].piece == null)
			return false;
		Board a = board[x1, y1], b = board[x2, y2];
		Swap(a, b);
		if (!Power(a, b, false) && !Power(b, a, false) && !LineAt(a) && !LineAt(b)) {
			Swap(a, b);
			audioScript.playSound(PlayFx.BADMOVEFX);
			return false;
		}
		audioScript.playSound(PlayFx.SWITCHFX);
		wc.movesLeft--;
		if (Power(a, b, false))
			Power(a, b, true);
		if (Power(b, a, false))
			Power(b, a, true);
		ClearLines(LineAt(b) ? b : a);
		Settle();
		return true;
	}

	/// <summary>Destroys the piece at x, y after a delay (arrows, items); the board settles after the last one.</summary>
	public IEnumerator destroyInTime(int x, int y, float delay) {
		// A little grace, so that the board waits until the last of these has run.
		busyUntil = Mathf.Max(busyUntil, Time.time + delay + 0.1f);
		yield return new WaitForSeconds(delay);
		if (InBoard(x, y) && !isGameOver)
			board[x, y].destroyBox();
	}

	/// <summary>Removes a piece: score, hero summon points, goals (onPieceDestroyed), its panel, then its power.</summary>
	internal void destroyPiece(Board b) {
		GamePiece gp = b.piece;
		if (gp == null || gp.pd is TreasurePiece)
			return;
		b.piece = null;
		b.panel.hit();
		score += ZenvirixTools.CalculateMatchScore(gp);
		if (CooldownManager != null)
			CooldownManager.AddCooldownPoint(gp.pieceName, 1);
		gp.pd.onPieceDestroyed(gp);
		gp.pd.performPower(new int[] { b.arrayRef[0], b.arrayRef[1], gp.slotNum });
	}

	internal void destroyRect(int x1, int y1, int x2, int y2) {
		for (int x = Mathf.Max(x1, 0); x <= Mathf.Min(x2, boardWidth - 1); x++)
			for (int y = Mathf.Max(y1, 0); y <= Mathf.Min(y2, boardHeight - 1); y++)
				destroyPiece(board[x, y]);
	}

	internal void destroyColour(int colour) {
		foreach (Board b in board) {
			if (b.piece != null && b.piece.slotNum == colour)
				destroyPiece(b);
		}
	}

	/// <summary>Special panels not yet worn away.</summary>
	internal int PanelsLeft() {
		int n = 0;
		foreach (Board b in board) {
			if (b.panel.durability > 0)
				n++;
		}
		return n;
	}

	bool InBoard(int x, int y) {
		return x >= 0 && y >= 0 && x < boardWidth && y < boardHeight && board[x, y].panel.kind != 0;
	}

	void Swap(Board a, Board b) {
		GamePiece p = a.piece;
		a.piece = b.piece;
		b.piece = p;
	}

	bool Power(Board a, Board b, bool execute) {
		return a.piece != null && b.piece != null
			&& a.piece.pd.powerMatched(a.arrayRef[0], a.arrayRef[1], b.arrayRef[0], b.arrayRef[1], execute, a.piece.pd, b.piece.pd);
	}

	bool Matchable(Board b) {
		return b.piece != null && !(b.piece.pd is SpecialFive) && !(b.piece.pd is TreasurePiece);
	}

	/// <summary>The run of one colour through b along dx, dy.</summary>
	List<Board> Line(Board b, int dx, int dy) {
		List<Board> line = new List<Board>();
		int x = b.arrayRef[0], y = b.arrayRef[1], colour = b.piece.slotNum;
		while (InBoard(x - dx, y - dy) && Matchable(board[x - dx, y - dy]) && board[x - dx, y - dy].piece.slotNum == colour) {
			x -= dx;
			y -= dy;
		}
		while (InBoard(x, y) && Matchable(board[x, y]) && board[x, y].piece.slotNum == colour) {
			line.Add(board[x, y]);
			x += dx;
			y += dy;
		}
		return line;
	}

	bool LineAt(Board b) {
		return Matchable(b) && (Line(b, 1, 0).Count >= 3 || Line(b, 0, 1).Count >= 3);
	}

	/// <summary>
	/// Breaks every line of three or more. Where a line of four or more (or a row and a column) meets,
	/// the last piece type whose matchConditions accepts it is made, at the moved cell if it is there.
	/// </summary>
	bool ClearLines(Board moved) {
		List<Board> hit = new List<Board>();
		foreach (Board b in board) {
			if (b != moved && LineAt(b))
				hit.Add(b);
		}
		if (moved != null && LineAt(moved))
			hit.Insert(0, moved);
		if (hit.Count == 0)
			return false;
		List<Board> used = new List<Board>(), at = new List<Board>();
		List<GamePiece> made = new List<GamePiece>();
		foreach (Board b in hit) {
			if (used.Contains(b))
				continue;
			List<Board> lineX = Line(b, 1, 0), lineY = Line(b, 0, 1);
			for (int i = pieceTypes.Length - 1; i > 0; i--) {
				if (pieceTypes[i].matchConditions(b.arrayRef[0], b.arrayRef[1], lineX, lineY)) {
					at.Add(b);
					made.Add(new GamePiece(pieceTypes[i], b.piece.slotNum));
					if (lineX.Count >= 3) used.AddRange(lineX);
					if (lineY.Count >= 3) used.AddRange(lineY);
					break;
				}
			}
		}
		audioScript.playSound(made.Count > 0 ? PlayFx.SPECIALMATCH : PlayFx.MATCHFX);
		foreach (Board b in hit)
			destroyPiece(b);
		for (int i = 0; i < at.Count; i++)
			at[i].piece = made[i];
		return true;
	}

	/// <summary>Falls, refills, collects treasures and breaks new lines until the board is still.</summary>
	void Settle() {
		for (int cascade = 0; cascade < 100; cascade++) {
			for (int x = 0; x < boardWidth; x++)
				Fall(x);
			if (!ClearLines(null))
				break;
		}
		Shuffle();
		Draw();
	}

	void Fall(int x) {
		List<Board> cells = new List<Board>();
		List<GamePiece> pieces = new List<GamePiece>();
		for (int y = 0; y < boardHeight; y++) {
			if (board[x, y].panel.kind != 0) {
				cells.Add(board[x, y]);
				if (board[x, y].piece != null)
					pieces.Add(board[x, y].piece);
			}
		}
		if (cells.Count == 0)
			return;
		for (int i = 0; i < cells.Count; i++) {
			cells[i].piece = (i < pieces.Count) ? pieces[i] : null;
			if (cells[i].piece == null)
				Fill(cells[i], pieceTypes[0], false);
		}
		if (cells[0].piece.pd is TreasurePiece) {
			GamePiece treasure = cells[0].piece;
			cells[0].piece = null;
			treasure.pd.onPieceDestroyed(treasure);
			Fall(x);
		}
	}

	/// <summary>Puts a piece of a random colour the level allows (MAXTILE rules) in b, avoiding a line if asked.</summary>
	void Fill(Board b, PieceDefinition pd, bool avoidLine) {
		b.piece = null;
		List<int> colours = new List<int>();
		for (int pass = avoidLine ? 0 : 1; pass < 2 && colours.Count == 0; pass++) {
			for (int c = 0; c < 6; c++) {
				if (Count(c) >= maxTile[c])
					continue;
				b.piece = new GamePiece(pd, c);
				if (pass == 1 || !LineAt(b))
					colours.Add(c);
			}
		}
		b.piece = new GamePiece(pd, (colours.Count > 0) ? colours[Random.Range(0, colours.Count)] : 0);
	}

	int Count(int colour) {
		int n = 0;
		if (maxTile[colour] == int.MaxValue)
			return n;
		foreach (Board b in board) {
			if (b.piece != null && b.piece.slotNum == colour)
				n++;
		}
		return n;
	}

	/// <summary>Recolours the plain pieces while no move is left.</summary>
	void Shuffle() {
		for (int tries = 0; tries < 20 && !HasMove(); tries++) {
			foreach (Board b in board) {
				if (b.piece != null && b.piece.pd is NormalPiece)
					Fill(b, b.piece.pd, true);
			}
		}
	}

	bool HasMove() {
		foreach (Board a in board) {
			for (int d = 0; d < 2; d++) {
				int x = a.arrayRef[0] + d, y = a.arrayRef[1] + 1 - d;
				if (!InBoard(x, y) || a.piece == null || board[x, y].piece == null)
					continue;
				Board b = board[x, y];
				Swap(a, b);
				bool move = Power(a, b, false) || Power(b, a, false) || LineAt(a) || LineAt(b);
				Swap(a, b);
				if (move)
					return true;
			}
		}
		return false;
	}

	/// <summary>
	/// The board as text: the status, then the rows from the top, each cell its colour (0-5) and its
	/// type (. plain, h v b * t # + as in BoardLayout.pieceScripts) and its panel's durability.
	/// </summary>
	void Draw() {
		string s = wc.Status() + "\n";
		for (int y = boardHeight - 1; y >= 0; y--) {
			s += y + " |";
			for (int x = 0; x < boardWidth; x++) {
				Board b = board[x, y];
				if (b.panel.kind == 0 || b.piece == null)
					s += "    ";
				else
					s += " " + b.piece.slotNum + ".hvb*t#+"[JMFUtils.checkTypeGems(b.piece.pieceName)] + (b.panel.durability > 0 ? b.panel.durability.ToString() : " ");
			}
			s += "\n";
		}
		s += "   ";
		for (int x = 0; x < boardWidth; x++)
			s += " " + x + "  ";
		text.text = s;
	}
}
