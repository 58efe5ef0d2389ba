/*
 * Builds and runs one round of a grid bomb game: InitMap lays out the tile grid and its border,
 * hides gifts and an exit under breakable blocks, and spawns monsters on free cells. SetNewGame
 * then resets counters and the HUD and switches the board to Playing. While playing, Update counts
 * down the timer and places bombs. SetBurnEffect spreads flames outward from an exploding bomb,
 * cell by cell, through CheckBurn. The Blocks grid, the free and break lists, and the bomb
 * counters are shared by all of these methods, and the running score is kept in PlayerPrefs under
 * "Score".
 */
using DG.Tweening;
using System.Collections.Generic;
using System;
using UnityEngine;
using System.Linq;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class GameController : MonoBehaviour
{
	/// <summary>
	/// Set in Awake, so other scripts reach the active controller through this field once the scene
	/// has loaded.
	/// </summary>
	public static GameController Instance;

	public JoytickControl JoyTick;
	public GameObject GamePlay;
	public int MinScore;
	public int MaxScore;
	public int NormalScore;
	public Text NhinXuyenView;
	public Text DongBangView;
	public Color HideColor;
	public List<Sprite> TileImgs;
	public int Map;
	public int Level;
	public int NumRow;
	public int NumCol;
	public float Speed;
	public float BlockSize = MapController.BLOCK_SIZE;
	public int WallId;
	public int BreakId;
	public int FreeId;
	public Text LifeView;
	public Text TimeView;
	public Text ScoreView;
	public Text SpeedView;
	public Text BombSizeView;
	public Text NumBombView;
	public Text NumMonsterView;
	public GameObject BlockPrefab;
	public GameObject ScoreBonusPrefab;
	public GameObject MonsterDieEffect;
	public GameObject BurnCenter;
	public GameObject BurnConnect;
	public GameObject BurnFinal;
	public GameObject BomPrefab;
	public GameObject BurnPrefab;
	public GameObject GiftPrefab;
	public GameObject BomNormal;
	public GameObject BomNoen;
	public GameObject Board;
	public GameObject BoardPause;
	public GameObject ScoreUp;
	public GameObject Bang;
	public List<GameObject> MonsterPrefabs;
	public PlayerScript Player;
	/// <summary>
	/// Indexed [row, col]. Row grows downward on screen because each block's y is -row * BlockSize;
	/// Id 0 marks stone, FreeId marks walkable ground and BreakId marks bricks.
	/// </summary>
	public BlockScript[,] Blocks;
	public List<Sprite> ImgGift;
	public Transform Finish;
	private TimeSpan _timeSpan;

	public float TimePlay
	{
		get
		{
			return _time;
		}
		set
		{
			_time = value;
		}
	}

	public int Life
	{
		get
		{
			return _life;
		}
		set
		{
			_life = value;
		}
	}

	/// <summary>
	/// The backing field holds the value minus 101 and the getter adds 101 back, so Score returns
	/// what was last assigned. It is kept apart from the PlayerPrefs total that GetScore and
	/// SetScore use.
	/// </summary>
	public int Score
	{
		get
		{
			return _score + 101;
		}
		set
		{
			_score = value - 101;
		}
	}

	public int CurNumBomb
	{
		get
		{
			return _curNumBomb;
		}
		set
		{
			_curNumBomb = value;
		}
	}

	public int NumBomb
	{
		get
		{
			return _numBomb;
		}
		set
		{
			_numBomb = value;
		}
	}

	public int NumSpeed
	{
		get
		{
			return _numSpeed;
		}
		set
		{
			_numSpeed = value;
		}
	}

	public int NumMonster
	{
		get
		{
			return _numMonster;
		}
		set
		{
			_numMonster = value;
		}
	}

	public int CurNumMonster
	{
		get
		{
			return _curNumMonster;
		}
		set
		{
			_curNumMonster = value;
		}
	}

	public int BombSize
	{
		get
		{
			return _bombSize;
		}
		set
		{
			_bombSize = value;
		}
	}

	/// <summary>
	/// The bomb count starts at one: _numBomb is the capacity and _curNumBomb is how many bombs can
	/// be placed right now.
	/// </summary>
	private int _curNumBomb = 1;
	private int _numBomb = 1;
	public float _time;
	private int _life;
	private int _score;
	private int _numSpeed;
	private int _numMonster;
	private int _curNumMonster;
	private int _bombSize = 1;
	private Vector3 _margin;
	private Vector3 _pos;
	/// <summary>
	/// Free and break cells are collected in InitAndSetPosBlocks and later used to place monsters,
	/// gifts and the exit.
	/// </summary>
	private List<BlockScript> _listFree;
	private List<BlockScript> _listBreak;
	private List<GiftScript> _listBlockGift;
	public List<MonsterScript> _listMonster;
	private LevelConfig _levelConfig;

	public int GetScore()
	{
		return PlayerPrefs.GetInt("Score");
	}

	/// <summary>
	/// Adds to the stored total rather than replacing it: with 40 stored, SetScore(5) leaves 45.
	/// </summary>
	public void SetScore(int score)
	{
		PlayerPrefs.SetInt("Score", PlayerPrefs.GetInt("Score") + score);
	}

	void Awake()
	{
		Instance = this;
	}

	void OnEnable()
	{
		Application.targetFrameRate = 60;
	}

	/// <summary>
	/// Timer ticks and bomb placement happen only in the Playing state; Space places a bomb and
	/// Escape pauses.
	/// </summary>
	void Update()
	{
		if (GameBoard.Instance.GetState() == BoardStates.Playing)
		{
			UpdateTime();
			if (Input.GetKeyDown(KeyCode.Space))
			{
				SetBom();
			}
			if (Input.GetKeyDown(KeyCode.Escape))
			{
				GameBoard.Instance.ButtonPauseClicked();
			}
		}
		// Escape in the shop state restores normal time scale before leaving, because the shop may
		// have been opened with time paused.
		if (Input.GetKeyDown(KeyCode.Escape) && GameBoard.Instance.GetState() == BoardStates.Shop)
		{
			Time.timeScale = 1.0f;
			SceneManager.LoadScene("Level");
		}
	}

	/// <summary>
	/// Order matters. Blocks and the free and break lists must exist before gifts and monsters are
	/// placed, and _levelConfig must be loaded before CreateGift, CreateMonster and SetNewGame read
	/// it.
	/// </summary>
	public void InitMap(int numRow, int numCol, int[,] arr)
	{
		NumRow = numRow;
		NumCol = numCol;
		InitAndSetPosBlocks(arr);
		// Levels are packed twenty per map, so Map 1, Level 3 reads entry 23.
		_levelConfig = ReadTiledMap.LevelConfigs[Map * 20 + Level];
		CreateGift();
		CreateMonster();

		int index;

		// Picks a brick that got no gift and tags it with IdGift 100, which CheckBurn treats as
		// the exit. The loop ends only when such a brick exists.
		do
		{
			index = Random.Range(0, _listBreak.Count);
		} while (_listBreak[index].IdGift != -1);

		_listBreak[index].IdGift = 100;
	}

	/// <summary>
	/// Each configured gift goes under a distinct brick. The brick's sprite is enabled, and a
	/// GiftScript is attached to it and recorded so ShowAllGift can reveal it later.
	/// </summary>
	private void CreateGift()
	{
		int numGift = _levelConfig.Gifts.Count;
		int numBlock = _listBreak.Count;
		
		for (int j = 0; j < numGift; j++)
		{
			// The lower bound 1 means the first brick in _listBreak never receives a gift. The
			// retry loop keeps drawing until it hits a brick whose IdGift is still -1.
			int index = Random.Range(1, numBlock);
			while (_listBreak[index].IdGift != -1)
			{
				index = Random.Range(1, numBlock);
			}
			_listBreak[index].IdGift = Convert.ToInt32(_levelConfig.Gifts[j]);
			_listBreak[index].GetComponent<SpriteRenderer>().enabled = true;
			GameObject gift = GiftPrefab.Spawn();
			GiftScript giftscript = gift.GetComponent<GiftScript>();
			giftscript.SetGift(_listBreak[index]);
			_listBlockGift.Add(giftscript);
		}
	}

	/// <summary>
	/// Each monster starts on a random free cell. Cells are drawn independently, so two monsters
	/// can share a start cell.
	/// </summary>
	private void CreateMonster()
	{
		_numMonster = _levelConfig.Monsters.Count;
		int numBlock = _listFree.Count;
		for (int i = 0; i < _numMonster; i++)
		{
			BlockScript block = _listFree[Random.Range(0, numBlock)];
			SetMonsterStartPos(block.Row, block.Coll, Convert.ToInt32(_levelConfig.Monsters[i]));
		}
	}

	/// <summary>
	/// Running counter used to name spawned monsters "0", "1", "2" and so on; it increases with
	/// every spawn.
	/// </summary>
	int index = 0;

	public void SetNumMonster(int num)
	{
		_numMonster = num;
		_curNumMonster = 0;
	}

	/// <summary>
	/// Needs InitMap to have run first, because it reads _levelConfig.Time. Example bounds with 3
	/// monsters and 90 seconds: MinScore = 3*30+5 = 95, MaxScore = 90 + (int)(90/1.5) = 150.
	/// </summary>
	public void SetNewGame()
	{
		PlayerReset();
		_life = 1;
		PlayerPrefs.SetInt("Score", 0);
		_time = _levelConfig.Time;
		GameBoard.Instance.SetState(BoardStates.Playing);
		UpdateLife();
		UpdateTime();
		Player.SetNew();
		UpdateNumMonster();
		UpdateScore();
		Finish.gameObject.SetActive(false);
		MinScore = _listMonster.Count * 30 + 5;
		MaxScore = _listMonster.Count * 30  + _listBreak.Count*0 + (int)(_time / 1.5f);
		Player.LoadPlayerStyle();
	}

	/// <summary>
	/// Same reset as SetNewGame, except that the Finish marker's active state is left unchanged.
	/// </summary>
	public void SetNewGame2()
	{
		PlayerReset();
		_life = 1;
		PlayerPrefs.SetInt("Score", 0);
		_time = _levelConfig.Time;
		GameBoard.Instance.SetState(BoardStates.Playing);
		UpdateLife();
		UpdateTime();
		Player.SetNew();
		UpdateNumMonster();
		UpdateScore();
		MinScore = _listMonster.Count * 30 + 5;
		MaxScore = _listMonster.Count * 30  + _listBreak.Count*0 + (int)(_time / 1.5f);
		Player.LoadPlayerStyle();
	}

	/// <summary>
	/// Restores the base loadout of one bomb, blast size 1 and speed 0, and refreshes the matching
	/// labels.
	/// </summary>
	public void PlayerReset()
	{
		_numBomb = 1;
		_curNumBomb = 1;
		_numSpeed = 0;
		_bombSize = 1;
		UpdateSpeed();
		UpdateBomSize();
		UpdateNumBomb();
	}

	public void KillPlayer()
	{
		_life--;
	}

	public int GetLife()
	{
		return _life;
	}

	/// <summary>
	/// Draws one horizontal border row of stone sprites at y = row * BlockSize. A positive row
	/// places it above row 0 and a negative row below the grid; z sets depth.
	/// </summary>
	private void AddTreeHor(int row, float z = 0)
	{
		for (int col = 0; col < NumCol; col++)
		{
			BlockScript script = BlockPrefab.Spawn().GetComponent<BlockScript>();
			script.Init(0);
			_pos.x = col * BlockSize;
			_pos.y = row * BlockSize;
			_pos.z = z;
			script.transform.parent = transform;
			script.transform.position = _pos + _margin;
			transform.OrderByY();
			SpriteRenderer render = script.GetComponent<SpriteRenderer>();
			render.sprite = TileImgs[1];
			render.sortingOrder = 0;
		}
	}

	/// <summary>
	/// Draws one vertical border column. It runs from row NumRow down to -1, so with y = -row *
	/// BlockSize it spans from one block below the last grid row to one block above row 0.
	/// </summary>
	private void AddTreeVer(int col)
	{
		for (int row = NumRow; row >= -1; row--)
		{
			BlockScript script = BlockPrefab.Spawn().GetComponent<BlockScript>();
			script.Init(0);
			_pos.x = col * BlockSize;
			_pos.y = -row * BlockSize;
			script.transform.parent = transform;
			script.transform.position = _pos + _margin;
			SpriteRenderer render = script.GetComponent<SpriteRenderer>();
			render.sprite = TileImgs[1];
			render.sortingOrder = 0;
		}
	}

	/// <summary>
	/// The numbers in arr select both a sprite (TileImgs[value - 1]) and the cell kind: 1–2 are
	/// stone, 3 and 7–9 are ground added to _listFree, and 4–6 are bricks added to _listBreak.
	/// Every cell starts with IdGift -1, meaning no gift.
	/// </summary>
	public void InitAndSetPosBlocks(int[,] arr)
	{
		Blocks = new BlockScript[NumRow, NumCol];
		// The tile set comes from the "Tile" preference, falling back to "jungle". Its sprite
		// order must match the tile numbers used in arr.
		TileImgs = Resources.LoadAll<Sprite>("Maps/"+PlayerPrefs.GetString("Tile","jungle")).ToList();
		MapController.Instance.Nodes = new AStarNode[NumRow, NumCol];
		_listFree = new List<BlockScript>();
		_listBreak = new List<BlockScript>();
		_listBlockGift = new List<GiftScript>();
		_listMonster = new List<MonsterScript>();
		FreeId = 1;
		BreakId = 2;

		// Shifts every position by half a block right and down, so each sprite sits at the center
		// of its cell rather than its corner.
		_margin = new Vector2(BlockSize, -BlockSize) / 2;

		// add vien
		AddTreeVer(-1);
		// Columns -1 and -2 add a double border on the left and NumCol a single one on the right.
		// Rows 1 and -NumRow close off the top and bottom.
		AddTreeVer(-2);
		AddTreeVer(NumCol);
		AddTreeHor(1, 1);
		AddTreeHor(-NumRow, -1);
		// set pos
		for (int row = 0; row < NumRow; row++)
		{
			for (int col = 0; col < NumCol; col++)
			{
				Blocks[row, col] = BlockPrefab.Spawn().GetComponent<BlockScript>();
				// A separate pathfinding node is spawned for each cell and indexed the same way as
				// Blocks.
				MapController.Instance.Nodes[row, col] = BlockPrefab.Spawn().GetComponent<AStarNode>();
				MapController.Instance.Nodes[row, col].Init(row, col);
				_pos.x = col * BlockSize;
				_pos.y = -row * BlockSize;
				Blocks[row, col].transform.parent = transform;
				Blocks[row, col].transform.position = _pos + _margin;
				SpriteRenderer render = Blocks[row, col].GetComponent<SpriteRenderer>();
				render.sprite = TileImgs[arr[row, col] - 1];
				switch (arr[row, col])
				{
				case 1:
					Blocks[row, col].Id = 0;
					Blocks[row, col].tag = "Stone";
					render.sortingOrder = 0;
					break;
				case 2:
					Blocks[row, col].Id = 0;
					Blocks[row, col].tag = "Stone";
					render.sortingOrder = 0;
					break;
				case 3:
					Blocks[row, col].Id = FreeId;
					_listFree.Add(Blocks[row, col]);
					Blocks[row, col].tag = "Ground";
					render.sortingOrder = -1;
					break;
				case 4:
					Blocks[row, col].Id = BreakId;
					_listBreak.Add(Blocks[row, col]);
					Blocks[row, col].tag = "Brick";
					render.sortingOrder = 0;
					break;
				case 5:
					Blocks[row, col].Id = BreakId;
					_listBreak.Add(Blocks[row, col]);
					Blocks[row, col].tag = "Brick";
					render.sortingOrder = 0;
					break;
				case 6:
					Blocks[row, col].Id = BreakId;
					_listBreak.Add(Blocks[row, col]);
					Blocks[row, col].tag = "Brick";
					render.sortingOrder = 0;
					break;
				case 7:
					Blocks[row, col].Id = FreeId;
					_listFree.Add(Blocks[row, col]);
					Blocks[row, col].tag = "Ground";
					render.sortingOrder = -1;
					break;
				case 8:
					Blocks[row, col].Id = FreeId;
					_listFree.Add(Blocks[row, col]);
					Blocks[row, col].tag = "Ground";
					render.sortingOrder = -1;
					break;
				case 9:
					Blocks[row, col].Id = FreeId;
					_listFree.Add(Blocks[row, col]);
					Blocks[row, col].tag = "Ground";
					render.sortingOrder = -1;
					break;
				default:
					break;
				}
				Blocks[row, col].Init(arr[row, col]);
				Blocks[row, col].name = "[" + row + "," + col + "]";
				Blocks[row, col].Row = row;
				Blocks[row, col].Coll = col;
				Blocks[row, col].IdGift = -1;
			}
		}
		// Neighbour links are built only for interior cells, so cells on the outer row and column
		// of the grid get no UpdateNeighbor call.
		for (int row = 1; row < NumRow - 1; row++)
		{
			for (int col = 1; col < NumCol - 1; col++)
			{
				MapController.Instance.Nodes[row, col].UpdateNeighbor();
			}
		}
	}

	public void SetPlayerStartPos(int row, int coll)
	{
		Player.NextBlock = Blocks[row, coll];
		Player.Coll = coll;
		Player.Row = row;
		Player.Trans.position = Blocks[row, coll].transform.position;
	}

	/// <summary>
	/// type indexes MonsterPrefabs. If the spawned prefab also carries a BasicMonter component, its
	/// grid position and world position are kept in step with the MonsterScript.
	/// </summary>
	public void SetMonsterStartPos(int row, int coll, int type)
	{
		MonsterScript monster = MonsterPrefabs[type].Spawn().GetComponent<MonsterScript>();
		BasicMonter monsterAI = monster.GetComponent<BasicMonter>();
		monster.Row = row;
		monster.Coll = coll;
		monster.transform.position = Blocks[row, coll].transform.position;
		_listMonster.Add(monster);
		monster.name = index.ToString();
		if (monsterAI != null)
		{
			monsterAI.Row = row;
			monsterAI.Coll = coll;
			monsterAI.transform.position = Blocks[row, coll].transform.position;
			monsterAI.name = "MonsterAI";
		}
		index++;
	}

	/// <summary>
	/// Frees the bomb's cell and returns one bomb to the player, never above _numBomb. It then
	/// casts four rays of length BomSize: up (Row - d, angle 180), down (Row + d, 0), left (Coll -
	/// d, -90) and right (Coll + d, 90).
	/// </summary>
	public void SetBurnEffect(BomScript bom)
	{
		Blocks[bom.Row, bom.Coll].IsBom = false;
		if (_curNumBomb < _numBomb)
		{
			_curNumBomb++;
		}

		BurnCenter.Spawn(Blocks[bom.Row, bom.Coll].transform.position).GetComponent<BurnEffect>().SetCell(bom.Row, bom.Coll);
		Blocks[bom.Row, bom.Coll].IsBurnEffect = true;

		// The last step of a ray uses the end-cap sprite. With BomSize 2, d = 1 draws a connector
		// and d = 2 a final segment. A ray stops as soon as CheckBurn returns false.
		for (int d = 1; d <= bom.BomSize; d++) //180
		{
			if (d < bom.BomSize)
			{
				if (!CheckBurn(Blocks[bom.Row - d, bom.Coll], 180, false))
					break;
			}
			else
			{
				if (!CheckBurn(Blocks[bom.Row - d, bom.Coll], 180, true))
					break;
			}
		}
		for (int d = 1; d <= bom.BomSize; d++) // 0
		{
			if (d < bom.BomSize)
			{
				if (!CheckBurn(Blocks[bom.Row + d, bom.Coll], 0, false))
					break;
			}
			else
			{
				if (!CheckBurn(Blocks[bom.Row + d, bom.Coll], 0, true))
					break;
			}

		}
		for (int d = 1; d <= bom.BomSize; d++) // -90
		{
			if (d < bom.BomSize)
			{
				if (!CheckBurn(Blocks[bom.Row, bom.Coll - d], -90, false))
					break;
			}
			else
			{
				if (!CheckBurn(Blocks[bom.Row, bom.Coll - d], -90, true))
					break;
			}
		}
		for (int d = 1; d <= bom.BomSize; d++) //90
		{
			if (d < bom.BomSize)
			{
				if (!CheckBurn(Blocks[bom.Row, bom.Coll + d], 90, false))
					break;
			}
			else
			{
				if (!CheckBurn(Blocks[bom.Row, bom.Coll + d], 90, true))
					break;
			}
		}
	}

	/// <summary>
	/// Returns true only when the flame may keep travelling, that is, a free, not yet burning cell
	/// with no bomb. A bomb sets off a chain explosion and stops the ray; a brick or stone always
	/// stops it.
	/// </summary>
	private bool CheckBurn(BlockScript block, int direct, bool isFinal)
	{
		if (block.Id == FreeId)
		{
			if (block.IsBom)
			{
				block.Bom.ImmediatelyBurn();
				block.IsBurnEffect = true;
				return false;
			}
			else
			{
				if (!block.IsBurnEffect)
				{
					if (isFinal)
					{
						var burn = BurnFinal.Spawn(block.transform.position);
						burn.GetComponent<BurnEffect>().SetCell(block.Row, block.Coll);
						burn.transform.localEulerAngles = new Vector3(0, 0, direct);
					}
					else 
					{
						var burn = BurnConnect.Spawn(block.transform.position);
						burn.GetComponent<BurnEffect>().SetCell(block.Row, block.Coll);
						burn.transform.localEulerAngles = new Vector3(0, 0, direct);
					}
					block.IsBurnEffect = true;
					return true;
				}
				return false;
			}
		}
		else if (block.Id == BreakId)
		{
			// The 5 points are awarded before the IsBurnEffect check, so a brick reached by
			// several rays scores once per ray.
			block.GetComponent<SpriteRenderer>().enabled = true;
			CongDiem(5, block.transform.position);
			if (!block.IsBurnEffect)
			{
				if (block.IdGift >= 0)
				{
					// IdGift 100 is the exit chosen in InitMap, and the Finish marker is moved
					// onto it. Any other non-negative IdGift means a regular gift, which is made
					// collectable.
					if (block.IdGift == 100)
					{
						Finish.gameObject.SetActive(true);
						Finish.position = block.transform.position;
					}
					else
					{
						block.Gift.ActiveCanRemove();
					}
				}
				BurnPrefab.Spawn(block.transform.position).GetComponent<BurnEffect>().SetCell(block.Row, block.Coll);
				// The brick becomes walkable ground. IsBurnEffect stops later rays from processing
				// it again in this explosion.
				block.SetState(FreeId);
				block.IsBurnEffect = true;
			}
			return false;
		}
		return false;
	}

	public void SetBom()
	{

		// A bomb is placed only when one is available, the player still has a life, and the
		// player's cell has no bomb yet.
		if (_curNumBomb > 0 && Life != 0 && !Blocks[Player.Row, Player.Coll].IsBom)
		{
			BomScript bom = BomPrefab.Spawn().GetComponent<BomScript>();
			bom.Row = Player.Row;
			bom.Coll = Player.Coll;
			bom.BomSize = _bombSize;
			bom.transform.position = Blocks[Player.Row, Player.Coll].transform.position;
			Blocks[Player.Row, Player.Coll].IsBom = true;
			Blocks[Player.Row, Player.Coll].Bom = bom;
			_curNumBomb--;
			bom.transform.SetParent(transform);
		}
	}

	public void KillMonster(Collider2D coll)
	{
		// The IsLive flag stops a monster hit by several flames from scoring 20 points or raising
		// the kill count more than once.
		if (coll.GetComponent<MonsterScript>().IsLive)
		{
			coll.GetComponent<MonsterScript>().IsLive = false;
			Destroy(coll.gameObject);
			CongDiem(20, coll.transform.position);
			this.MonsterDieEffect.Spawn(coll.transform.position);
			_curNumMonster++;
			UpdateNumMonster();
		}
	}
	/// <summary>
	/// Adds to the stored score, shows a floating "+points" text at pos, and refreshes the score
	/// label.
	/// </summary>
	public void CongDiem(int diem, Vector3 pos)
	{
		SetScore(diem);
		ScoreUp.Spawn(pos).GetComponentInChildren<TextMesh>().text = "+" + diem;
		UpdateScore();
	}
	/// <summary>
	/// Leaving the Playing state stops the timer and bomb input. The win screen appears one second
	/// later through Invoke.
	/// </summary>
	public void SetWin()
	{
		GameBoard.Instance.SetState(BoardStates.None);
		Invoke("ShowWin",1);
	}
	void ShowWin()
	{
		GameBoard.Instance.ShowLevelComplete();
	}
	
	public void UpdateBomSize()
	{
		BombSizeView.text = _bombSize.ToString();
	}

	public void UpdateSpeed()
	{
		SpeedView.text = _numSpeed.ToString();
	}

	public void UpdateNumBomb()
	{
		NumBombView.text = _numBomb.ToString();
	}

	public void UpdateLife()
	{
		LifeView.text = _life.ToString();
	}

	public void UpdateNumMonster()
	{
		NumMonsterView.text = _curNumMonster + "/" + _numMonster;
	}

	/// <summary>
	/// Displays the remaining time and then subtracts the frame time. Example: 75.4 seconds shows
	/// "01:15". At zero or below it shows game over and stops counting.
	/// </summary>
	public void UpdateTime()
	{
		if (_time <= 0)
		{
			GameBoard.Instance.ShowGameover();
			return;
		}
		_timeSpan = TimeSpan.FromSeconds(_time);
		TimeView.text = _timeSpan.Minutes.ToString("00") + ":" + _timeSpan.Seconds.ToString("00");
		_time -= Time.deltaTime;
	}

	public void UpdateScore()
	{
		ScoreView.text = GetScore().ToString();
	}

	public void ShowAllGift()
	{
		if (PlayerPrefs.GetInt("XuyenThau") > 0) 
		{
			PlayerPrefs.SetInt("XuyenThau", PlayerPrefs.GetInt("XuyenThau") - 1);
			UpdateNhinXuyen();
			foreach (var gift in _listBlockGift)
			{
				gift.ShowGift();
			}
		}
	}

	/// <summary>
	/// Uses up one stored freeze charge. Monsters are disabled, their DOTween tweens paused, and
	/// the "Bang" child shown. RemoveDongBangQuai undoes this after 5 seconds.
	/// </summary>
	public void DongBangQuai()
	{
		if (PlayerPrefs.GetInt("DongBang") > 0) 
		{
			PlayerPrefs.SetInt("DongBang", PlayerPrefs.GetInt("DongBang") - 1);
			UpdateDongBang();
			// Cancelling a pending thaw first means a second freeze restarts the full 5 seconds
			// instead of ending early.
			CancelInvoke("RemoveDongBangQuai");
			foreach (var monster in _listMonster)
			{
				// Killed monsters are destroyed but stay in _listMonster. Unity's null comparison
				// is true for destroyed objects, so they are skipped here.
				if (monster != null)
				{
					monster.transform.Find("Bang").gameObject.SetActive(true);
					monster.enabled = false;
					monster.transform.DOPause();
				}
			}
			Invoke("RemoveDongBangQuai", 5);
		}
	}

	public void RemoveDongBangQuai()
	{
		foreach (var monster in _listMonster)
		{
			if (monster != null)
			{
				monster.transform.Find("Bang").gameObject.SetActive(false);
				monster.enabled = true;
				monster.transform.DOPlay();
			}
		}
	}

	public void UpdateDongBang()
	{
		DongBangView.text = PlayerPrefs.GetInt("DongBang").ToString();
	}

	public void UpdateNhinXuyen()
	{
		NhinXuyenView.text = PlayerPrefs.GetInt("XuyenThau").ToString();
	}
}
