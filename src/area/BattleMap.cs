/*
 * Builds and runs the tile map of a digging game level. It picks the level text for the current
 * game mode, parses it into a grid of encoded cell values, places pooled tile, goods and monster
 * objects, and each frame shows only the tiles near the camera. BeginGameLevel drives a level
 * start through Clear, LoadMap and LoadHero. Update then refreshes the HUD bars every 0.2 s and
 * calls JudgeNeedUpdateShowMap, which calls ShowMap when the camera's cell changes. Progress and
 * the current grid persist in PlayerPrefs through SaveGame and are read back by
 * FirstBeginLevelGame, while static helpers convert between grid cells and local positions, with
 * rows growing downward as y becomes more negative.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Single scene instance published through the static instance field in Awake; the static ShowTips
/// helpers and other scripts reach the map through it.
/// </summary>
public class BattleMap : MonoBehaviour
{
	/// <summary>
	/// Prefab fields left empty in the Inspector are loaded from Resources in Start; prefabs
	/// assigned there are kept.
	/// </summary>
	public GameObject tipsPrefab;

	public GameObject terrainPrefab;

	public GameObject Bomb1Prefab;

	public GameObject Bomb2Prefab;

	public GameObject Bomb3Prefab;

	public GameObject FBomb1Prefab;

	public GameObject FBomb2Prefab;

	public GameObject FBomb3Prefab;

	public GameObject RocketPrefab;

	public GameObject TNTPrefab;

	public GameObject MapGoodsPrefab;

	public GameObject TargetPrefab;

	public GameObject ShootPrefab;

	public GameObject BulletPrefab;

	/// <summary>
	/// Monster prefabs keyed by monster ID, filled on first use in LoadMap and kept across levels.
	/// </summary>
	public Dictionary<int, GameObject> monsterPrefab = new Dictionary<int, GameObject>();

	/// <summary>
	/// Pool of tile objects: LoadMap hands them out in order and hides the rest, and EndGameLavel
	/// destroys them and empties the list.
	/// </summary>
	public List<MapItemBox> cacheMapObject = new List<MapItemBox>();

	/// <summary>
	/// Pool of goods objects that LoadMap reuses in the same way; AddGoodsItem appends new ones to
	/// it.
	/// </summary>
	public List<GameObject> cacheGoodsObject = new List<GameObject>();

	/// <summary>
	/// Marker objects made by AddTargetItem; Clear destroys them all.
	/// </summary>
	public List<GameObject> cacheTargetObject = new List<GameObject>();

	public float map_father_x_begin = 24f;

	public float map_father_y_begin = -100f;

	/// <summary>
	/// Camera cell recorded after the last ShowMap. Setting it to -1 forces the next
	/// JudgeNeedUpdateShowMap to refresh, and ShowMap's scan starting from -1 then covers every row
	/// from 0 down to the new window.
	/// </summary>
	public int x_coordinate_old = -1;

	public int y_coordinate_old = -1;

	/// <summary>
	/// Endless countdown. Update removes 0.2 per 0.2 s tick, so a full 60 lasts about 60 seconds of
	/// play, and TimerForEndLessInit refills part of it on each new level.
	/// </summary>
	public float endLessTimerMax = 60f;

	public float endLessTimerCurrent = 60f;

	/// <summary>
	/// Seconds left until Update's next HUD refresh.
	/// </summary>
	private float TimerGap = 1f;

	/// <summary>
	/// Start positions captured in Awake, before anything has moved.
	/// </summary>
	public Vector3 CamInitPos = default(Vector3);

	public Vector3 HeroInitPos = default(Vector3);

	public Vector3 NpcInitPos = default(Vector3);

	public Vector3 BgInitPos = default(Vector3);

	/// <summary>
	/// Half-width and half-height, in cells, of the window that ShowMap keeps active; SetShowDisX
	/// and SetShowDisY change them.
	/// </summary>
	private int show_x_dis = SysConfigScript.UI_ROOT_SHOW_X_DIS;

	private int show_y_dis = SysConfigScript.UI_ROOT_SHOW_Y_DIS;

	public static BattleMap instance;

	/// <summary>
	/// Bounds of the map's outer cell centres, set by LoadMap. begin_y_point is the bottom edge,
	/// because rows run toward negative y.
	/// </summary>
	public static float begin_x_point;

	public static float begin_y_point;

	public static float end_x_point;

	public static float end_y_point;

	/// <summary>
	/// Tolerance in local units that PositionToCoordinateLeftRightYY and
	/// PositionToCoordinateUpDownXX allow before a position counts as overlapping a neighbouring
	/// row or column.
	/// </summary>
	public static float widthBoxColliderLimit = 12f;

	public static float heightBoxColliderLimit = 12f;

	/// <summary>
	/// Cell size in local units; LoadMap sets both back to 84.
	/// </summary>
	public static float box_width = 84f;

	public static float box_height = 84f;

	/// <summary>
	/// Grid size in cells, replaced for each level by BeginGameLevel before LoadMap allocates the
	/// arrays.
	/// </summary>
	public static int map_width = 60;

	public static int map_height = 40;

	public GameType gameType;

	public GameSate gameState;

	public int levelID;

	public Level level;

	/// <summary>
	/// Cell codes indexed [x, y]: code / 1000 is the soil type and code % 1000 is the item. For
	/// 101305 that gives soil 101 with item 305, which falls in the 3xx monster range.
	/// </summary>
	public int[,] mapData;

	/// <summary>
	/// Tile object for each cell, indexed the same way as mapData.
	/// </summary>
	public MapItemBox[,] mapItemArray;

	/// <summary>
	/// One entry per row; ShowMap shows or hides the objects in each row's list as rows enter or
	/// leave the window.
	/// </summary>
	public MonsterList[] monsterList;

	/// <summary>
	/// Goods objects of props with Type 18, keyed by prop ID and rebuilt by LoadMap.
	/// </summary>
	public Dictionary<int, GameObject> GatePositionDic;

	public HeroScript heroScript;

	public UISprite heroOxygen;

	public UISprite heroBlood;

	public UILabel heroM;

	/// <summary>
	/// Depth value last computed by ShowMap.
	/// </summary>
	public int heroCurrentM;

	public GameOver gameOverPanelScript;

	public BossBlood bossBlood;

	public GameObject villageObject;

	public GameObject backGroundObject;

	public GameObject NightbackGroundObject;

	public GameObject dekaronBg;

	public UITexture DepBg;

	public ChapterLogShow chapterLogShow;

	public HeroHeart heroHeart;

	public bool gamePlaying;

	public bool beforeGamePlaying;

	public bool gameStop;

	/// <summary>
	/// Endless map folder picked last time, so RandomEndLessMapPath never picks it twice in a row.
	/// </summary>
	private int LastRand;

	private float calGap;

	/// <summary>
	/// Sets the singleton and records the start positions of the camera, hero, village and
	/// background. heroScript, villageObject and backGroundObject must be assigned, and a main
	/// camera must exist.
	/// </summary>
	private void Awake()
	{
		BattleMap.instance = this;
		CamInitPos = Camera.main.transform.localPosition;
		HeroInitPos = heroScript.gameObject.transform.localPosition;
		NpcInitPos = villageObject.transform.localPosition;
		BgInitPos = backGroundObject.transform.localPosition;
		gameType = GameType.MeanMode;
	}

	/// <summary>
	/// Fills each unassigned prefab from its Resources path; a path with no asset leaves the field
	/// null.
	/// </summary>
	private void Start()
	{
		if (terrainPrefab == null)
		{
			terrainPrefab = (GameObject)Resources.Load("MapItem");
		}
		if (tipsPrefab == null)
		{
			tipsPrefab = (GameObject)Resources.Load("ShowTips");
		}
		if (Bomb1Prefab == null)
		{
			Bomb1Prefab = (GameObject)Resources.Load("Effector/Prefab/Bomb1");
		}
		if (Bomb2Prefab == null)
		{
			Bomb2Prefab = (GameObject)Resources.Load("Effector/Prefab/Bomb2");
		}
		if (Bomb3Prefab == null)
		{
			Bomb3Prefab = (GameObject)Resources.Load("Effector/Prefab/Bomb3");
		}
		if (FBomb1Prefab == null)
		{
			FBomb1Prefab = (GameObject)Resources.Load("Effector/Prefab/FBomb1");
		}
		if (FBomb2Prefab == null)
		{
			FBomb2Prefab = (GameObject)Resources.Load("Effector/Prefab/FBomb2");
		}
		if (FBomb3Prefab == null)
		{
			FBomb3Prefab = (GameObject)Resources.Load("Effector/Prefab/FBomb3");
		}
		if (RocketPrefab == null)
		{
			RocketPrefab = (GameObject)Resources.Load("Effector/Prefab/rocket");
		}
		if (TNTPrefab == null)
		{
			TNTPrefab = (GameObject)Resources.Load("Effector/Prefab/TNTPrefab");
		}
		if (ShootPrefab == null)
		{
			ShootPrefab = (GameObject)Resources.Load("Effector/Prefab/Shoot");
		}
		if (BulletPrefab == null)
		{
			BulletPrefab = (GameObject)Resources.Load("Effector/Prefab/Bullet");
		}
		if (MapGoodsPrefab == null)
		{
			MapGoodsPrefab = (GameObject)Resources.Load("MapGoods");
		}
		if (TargetPrefab == null)
		{
			TargetPrefab = (GameObject)Resources.Load("Effector/Prefab/Finger");
		}
	}

	/// <summary>
	/// Wipes saved progress through PlayerPrefs, including the per-key entries that
	/// FirstBeginLevelGame reads back. It then tells four other singletons to clear their own data.
	/// </summary>
	public void ClearOldGame()
	{
		PlayerPrefs.DeleteAll();
		PlayerPrefs.DeleteKey("Money");
		PlayerPrefs.DeleteKey("Daimond");
		PlayerPrefs.DeleteKey("BagCellMax");
		PlayerPrefs.DeleteKey("MineCellMax");
		PlayerPrefs.DeleteKey("OxygenLv");
		PlayerPrefs.DeleteKey("DefendLv");
		PlayerPrefs.DeleteKey("DugLv");
		PlayerPrefs.DeleteKey("FlyLv");
		PlayerPrefs.DeleteKey("ShoesLv");
		PlayerPrefs.DeleteKey("BagLv");
		PlayerPrefs.DeleteKey("DugAdvLv");
		PlayerPrefs.DeleteKey("OxygenAdvLv");
		PlayerPrefs.DeleteKey("DefendAdvLv");
		PlayerPrefs.DeleteKey("BagAdvLv");
		PlayerPrefs.DeleteKey("TaskId");
		PlayerPrefs.DeleteKey("TaskStatus");
		PlayerPrefs.DeleteKey("TaskTarget");
		PlayerPrefs.DeleteKey("TaskTargetCur");
		PlayerPrefs.DeleteKey("TaskTargetMax");
		PlayerPrefs.DeleteKey("Story");
		PlayerPrefs.DeleteKey("Version");
		PlayerPrefs.DeleteKey("PropsList");
		PlayerPrefs.DeleteKey("MineList");
		PlayerPrefs.DeleteKey("UseList");
		PlayerPrefs.DeleteKey("TrophyCurrentValue");
		PlayerPrefs.DeleteKey("TrophyCurrentLv");
		PlayerPrefs.DeleteKey("TrophyCurrentLvFinish");
		PlayerPrefs.DeleteKey("FristGetProps");
		PlayerPrefs.DeleteKey("endLess");
		PlayerPrefs.DeleteKey("levelID");
		PlayerPrefs.DeleteKey("levelMap");
		PlayerPrefs.DeleteKey("levelMax");
		PlayerPrefs.DeleteKey("RankGroup");
		SignScript.Instance.DellAll();
		JJCScript.Instance.DellAll();
		ChestScript.Instance.DellChestTimes();
		CaveScript.Instance.DellAll();
	}

	/// <summary>
	/// Writes player stats, the app version, the bag and trophy lists, the level ID and the live
	/// grid to PlayerPrefs; FirstBeginLevelGame and BeginGameLevel read these back.
	/// </summary>
	public void SaveGame()
	{
		PlayerPrefs.SetInt("Money", GameDataScript.Money);
		PlayerPrefs.SetInt("Daimond", GameDataScript.Daimond);
		PlayerPrefs.SetInt("BagCellMax", GameDataScript.BagCellMax);
		PlayerPrefs.SetInt("MineCellMax", GameDataScript.MineCellMax);
		PlayerPrefs.SetInt("OxygenLv", GameDataScript.OxygenLv);
		PlayerPrefs.SetInt("DefendLv", GameDataScript.DefendLv);
		PlayerPrefs.SetInt("DugLv", GameDataScript.DugLv);
		PlayerPrefs.SetInt("FlyLv", GameDataScript.FlyLv);
		PlayerPrefs.SetInt("ShoesLv", GameDataScript.ShoesLv);
		PlayerPrefs.SetInt("BagLv", GameDataScript.BagLv);
		PlayerPrefs.SetInt("TaskId", GameDataScript.TaskId);
		PlayerPrefs.SetInt("TaskStatus", GameDataScript.TaskStatus);
		PlayerPrefs.SetInt("TaskTarget", GameDataScript.TaskTarget);
		PlayerPrefs.SetInt("TaskTargetCur", GameDataScript.TaskTargetCur);
		PlayerPrefs.SetInt("TaskTargetMax", GameDataScript.TaskTargetMax);
		PlayerPrefs.SetInt("Story", GameDataScript.Story);
		PlayerPrefs.SetString("Version", Application.version);
		SaveBagProps();
		SaveTrophy();
		PlayerPrefs.SetInt("levelID", levelID);
		// The grid is written row by row, each cell followed by a tab and each row ended by a
		// newline, which is the layout LoadMap parses. The trailing tab leaves an extra empty
		// field that LoadMap never reads because it stops at map_width. mapData must be loaded
		// when this runs.
		string text = string.Empty;
		for (int i = 0; i < map_height; i++)
		{
			for (int j = 0; j < map_width; j++)
			{
				text = text + mapData[j, i] + "\t";
			}
			text += "\n";
		}
		PlayerPrefs.SetString("levelMap", text);
	}

	/// <summary>
	/// Each dictionary becomes key:value; pairs, so {3:5, 7:1} gives 3:5;7:1;. FristGetProps
	/// becomes IDs each followed by a semicolon, and an empty collection stores an empty string.
	/// </summary>
	public void SaveBagProps()
	{
		string propsText = string.Empty;
		foreach (int key in GameDataScript.PropsList.Keys)
		{
			propsText = propsText + key + ":" + GameDataScript.PropsList[key] + ";";
		}
		PlayerPrefs.SetString("PropsList", propsText);
		string mineText = string.Empty;
		foreach (int key in GameDataScript.MineList.Keys)
		{
			mineText = mineText + key + ":" + GameDataScript.MineList[key] + ";";
		}
		PlayerPrefs.SetString("MineList", mineText);
		string useText = string.Empty;
		foreach (int key in GameDataScript.UseList.Keys)
		{
			useText = useText + key + ":" + GameDataScript.UseList[key] + ";";
		}
		PlayerPrefs.SetString("UseList", useText);
		string firstGetText = string.Empty;
		foreach (int propId in GameDataScript.FristGetProps)
		{
			firstGetText = firstGetText + propId + ";";
		}
		PlayerPrefs.SetString("FristGetProps", firstGetText);
	}

	/// <summary>
	/// Uses the same key:value; format as SaveBagProps for the three trophy dictionaries.
	/// </summary>
	public void SaveTrophy()
	{
		string valueText = string.Empty;
		foreach (int key in GameDataScript.TrophyCurrentValue.Keys)
		{
			valueText = valueText + key + ":" + GameDataScript.TrophyCurrentValue[key] + ";";
		}
		PlayerPrefs.SetString("TrophyCurrentValue", valueText);
		string lvText = string.Empty;
		foreach (int key in GameDataScript.TrophyCurrentLv.Keys)
		{
			lvText = lvText + key + ":" + GameDataScript.TrophyCurrentLv[key] + ";";
		}
		PlayerPrefs.SetString("TrophyCurrentLv", lvText);
		string finishText = string.Empty;
		foreach (int key in GameDataScript.TrophyCurrentLvFinish.Keys)
		{
			finishText = finishText + key + ":" + GameDataScript.TrophyCurrentLvFinish[key] + ";";
		}
		PlayerPrefs.SetString("TrophyCurrentLvFinish", finishText);
	}

	/// <summary>
	/// Overload that passes 1 as the level ID.
	/// </summary>
	public void NextLevel()
	{
		NextLevel(1);
	}

	/// <summary>
	/// In MeanMode the ID is stored and the saved map emptied, so BeginGameLevel reads that ID and
	/// loads the level's own map text; SaveGame then stores the freshly loaded grid. An ID missing
	/// from ConfigData.level falls back to 1. Endless mode raises levelID by one, and the other
	/// listed modes restart the level without using the argument.
	/// </summary>
	public void NextLevel(int LevelId)
	{
		if (gameType == GameType.MeanMode)
		{
			if (!ConfigData.level.ContainsKey(LevelId))
			{
				LevelId = 1;
			}
			PlayerPrefs.SetInt("levelID", LevelId);
			PlayerPrefs.SetString("levelMap", string.Empty);
			BeginGameLevel();
			SaveGame();
		}
		else if (gameType == GameType.DedaronMode || gameType == GameType.JJCMode || gameType == GameType.JJCGuidMode || gameType == GameType.JJCAmuseMode || gameType == GameType.CaveMode)
		{
			BeginGameLevel();
		}
		else if (gameType == GameType.EndlessMode)
		{
			levelID++;
			BeginGameLevel();
		}
	}

	/// <summary>
	/// Restores saved player state, with defaults for a new save: 12 bag and mine cells, level 1
	/// for each upgrade, and task 1 not yet accepted. The lists are filled before BeginGameLevel
	/// runs.
	/// </summary>
	public void FirstBeginLevelGame()
	{
		GameDataScript.SetMoney(PlayerPrefs.GetInt("Money", 0));
		GameDataScript.SetDaimond(PlayerPrefs.GetInt("Daimond", 0));
		GameDataScript.SetBagCellMax(PlayerPrefs.GetInt("BagCellMax", 12));
		GameDataScript.SetMineCellMax(PlayerPrefs.GetInt("MineCellMax", 12));
		GameDataScript.SetOxygenLv(PlayerPrefs.GetInt("OxygenLv", 1));
		GameDataScript.SetDefendLv(PlayerPrefs.GetInt("DefendLv", 1));
		GameDataScript.SetDugLv(PlayerPrefs.GetInt("DugLv", 1));
		GameDataScript.SetFlyLv(PlayerPrefs.GetInt("FlyLv", 1));
		GameDataScript.SetShoesLv(PlayerPrefs.GetInt("ShoesLv", 1));
		GameDataScript.SetDugAdvLv(PlayerPrefs.GetInt("DugAdvLv", 1));
		GameDataScript.SetOxygenAdvLv(PlayerPrefs.GetInt("OxygenAdvLv", 1));
		GameDataScript.SetDefendAdvLv(PlayerPrefs.GetInt("DefendAdvLv", 1));
		GameDataScript.SetBagAdvLv(PlayerPrefs.GetInt("BagAdvLv", 1));
		GameDataScript.SetBagLv(PlayerPrefs.GetInt("BagLv", 1));
		GameDataScript.SetTaskId(PlayerPrefs.GetInt("TaskId", 1));
		GameDataScript.SetTaskStatus(PlayerPrefs.GetInt("TaskStatus", TaskScript.NOT_ACCEPT));
		GameDataScript.SetTaskTarget(PlayerPrefs.GetInt("TaskTarget", -1));
		GameDataScript.SetTaskTargetCur(PlayerPrefs.GetInt("TaskTargetCur", 0));
		GameDataScript.SetTaskTargetMax(PlayerPrefs.GetInt("TaskTargetMax", 0));
		GameDataScript.SetStory(PlayerPrefs.GetInt("Story", 0));
		GameDataScript.SetVersion(PlayerPrefs.GetString("Version", "1"));
		// Each entry has the form key:value. Parts without a colon, such as the empty one after
		// the last semicolon or the whole of an empty string, are skipped. Dictionary.Add throws
		// on a repeated key; strings written by SaveBagProps come from dictionary keys, so they
		// hold none.
		GameDataScript.PropsList.Clear();
		string propsString = PlayerPrefs.GetString("PropsList");
		string[] propsParts = propsString.Split(new char[]
		{
			';'
		});
		for (int i = 0; i < propsParts.Length; i++)
		{
			if (propsParts[i].Contains(":"))
			{
				string[] pair = propsParts[i].Split(new char[]
				{
					':'
				});
				GameDataScript.PropsList.Add(int.Parse(pair[0]), int.Parse(pair[1]));
			}
		}
		GameDataScript.MineList.Clear();
		string mineString = PlayerPrefs.GetString("MineList");
		string[] mineParts = mineString.Split(new char[]
		{
			';'
		});
		for (int j = 0; j < mineParts.Length; j++)
		{
			if (mineParts[j].Contains(":"))
			{
				string[] pair = mineParts[j].Split(new char[]
				{
					':'
				});
				GameDataScript.MineList.Add(int.Parse(pair[0]), int.Parse(pair[1]));
			}
		}
		GameDataScript.UseList.Clear();
		string useString = PlayerPrefs.GetString("UseList");
		string[] useParts = useString.Split(new char[]
		{
			';'
		});
		for (int k = 0; k < useParts.Length; k++)
		{
			if (useParts[k].Contains(":"))
			{
				string[] pair = useParts[k].Split(new char[]
				{
					':'
				});
				GameDataScript.UseList.Add(int.Parse(pair[0]), int.Parse(pair[1]));
			}
		}
		GameDataScript.TrophyCurrentValue.Clear();
		string valueString = PlayerPrefs.GetString("TrophyCurrentValue");
		string[] valueParts = valueString.Split(new char[]
		{
			';'
		});
		for (int l = 0; l < valueParts.Length; l++)
		{
			if (valueParts[l].Contains(":"))
			{
				string[] pair = valueParts[l].Split(new char[]
				{
					':'
				});
				GameDataScript.TrophyCurrentValue.Add(int.Parse(pair[0]), int.Parse(pair[1]));
			}
		}
		GameDataScript.TrophyCurrentLv.Clear();
		string lvString = PlayerPrefs.GetString("TrophyCurrentLv");
		string[] lvParts = lvString.Split(new char[]
		{
			';'
		});
		for (int m = 0; m < lvParts.Length; m++)
		{
			if (lvParts[m].Contains(":"))
			{
				string[] pair = lvParts[m].Split(new char[]
				{
					':'
				});
				GameDataScript.TrophyCurrentLv.Add(int.Parse(pair[0]), int.Parse(pair[1]));
			}
		}
		GameDataScript.TrophyCurrentLvFinish.Clear();
		string finishString = PlayerPrefs.GetString("TrophyCurrentLvFinish");
		string[] finishParts = finishString.Split(new char[]
		{
			';'
		});
		for (int n = 0; n < finishParts.Length; n++)
		{
			if (finishParts[n].Contains(":"))
			{
				string[] pair = finishParts[n].Split(new char[]
				{
					':'
				});
				GameDataScript.TrophyCurrentLvFinish.Add(int.Parse(pair[0]), int.Parse(pair[1]));
			}
		}
		// Empty parts count as 0 and only positive IDs are kept, so 12;5; gives 12 and 5.
		GameDataScript.FristGetProps.Clear();
		string firstGetString = PlayerPrefs.GetString("FristGetProps");
		string[] firstGetParts = firstGetString.Split(new char[]
		{
			';'
		});
		foreach (string text in firstGetParts)
		{
			int propId;
			if (text != string.Empty)
			{
				propId = int.Parse(text);
			}
			else
			{
				propId = 0;
			}
			if (propId > 0)
			{
				GameDataScript.FristGetProps.Add(propId);
			}
		}
		// Heart data and the NPC display are set up only after the level and hero are loaded.
		BeginGameLevel();
		heroHeart.StartData();
		TaskScript.Instance.UnLockNpcShow();
	}

	/// <summary>
	/// Endless mode starts from levelID 1, which gives a full timer and a top band of -1 cells in
	/// BeginGameLevel.
	/// </summary>
	public void FirstBeginEndlessGame()
	{
		gameType = GameType.EndlessMode;
		levelID = 1;
		BeginGameLevel();
	}

	/// <summary>
	/// mapId is used as a key into ConfigData.level.
	/// </summary>
	public void FirstBeginCaveGame(int mapId)
	{
		gameType = GameType.CaveMode;
		levelID = mapId;
		BeginGameLevel();
	}

	/// <summary>
	/// Refuses while the hero is flagged dead, as DieToTop sets, and shows a tip.
	/// </summary>
	public bool IsPlayerCanFight()
	{
		if (heroScript.isDie)
		{
			ShowTips("你需要更多的休息！");
			return false;
		}
		return true;
	}

	/// <summary>
	/// Picks the map text and grid size for the current mode and runs Clear first, so the previous
	/// level's objects are gone before LoadMap builds new ones. LoadHero then resets the
	/// camera-cell record so the next frame shows the new tiles, and the mode's UI buttons are
	/// switched last.
	/// </summary>
	public void BeginGameLevel()
	{
		gameState = GameSate.common;
		Clear();
		AudioManager.instance.PlayBackGroundMusic();
		string text = string.Empty;
		if (gameType == GameType.MeanMode || gameType == GameType.MeanMode)
		{
			// The stored level is used only if it matches the current task's level or no task is
			// accepted. In that case a saved map is resumed unless it is empty or was saved under
			// another app version. Otherwise the task's level, or level 1 for an unknown ID, is
			// loaded fresh from Resources.
			levelID = PlayerPrefs.GetInt("levelID");
			if (ConfigData.level.ContainsKey(levelID))
			{
				if (levelID == ConfigData.Task[GameDataScript.TaskId].LevelID || GameDataScript.TaskStatus == TaskScript.NOT_ACCEPT)
				{
					level = ConfigData.level[levelID];
					text = PlayerPrefs.GetString("levelMap");
					if (text == string.Empty || Application.version != GameDataScript.Version)
					{
						TextAsset textAsset = (TextAsset)Resources.Load("LevelData/" + level.name);
						text = textAsset.text;
						GameDataScript.SetVersion(Application.version);
					}
				}
				else
				{
					Debug.Log("error current mapId not the task cfg mapId");
					level = ConfigData.level[ConfigData.Task[GameDataScript.TaskId].LevelID];
					TextAsset textAsset = (TextAsset)Resources.Load("LevelData/" + level.name);
					text = textAsset.text;
				}
			}
			else
			{
				levelID = 1;
				level = ConfigData.level[levelID];
				TextAsset textAsset = (TextAsset)Resources.Load("LevelData/" + level.name);
				text = textAsset.text;
			}
			map_width = level.width;
			map_height = level.height;
			GameControy.instance.chapter.text = level.brief;
			heroHeart.gameObject.SetActive(true);
		}
		else if (gameType == GameType.EndlessMode)
		{
			// The chunk text follows 20 prefix rows of 16 cells. Because map_height becomes 120,
			// LoadMap reads the chunk's first 100 rows.
			TextAsset textAsset = (TextAsset)Resources.Load(RandomEndLessMapPath());
			TimerForEndLessInit();
			text = textAsset.text;
			string prefixText = string.Empty;
			// The prefix copies the last 20 rows of the previous grid (rows map_height-20 to
			// map_height-1, read before map_height is set to 120), so the new level starts where
			// the old one ended. On level 1 every prefix cell is -1, which decodes to soil 0 with
			// no item.
			for (int i = 19; i >= 0; i--)
			{
				for (int j = 0; j < 16; j++)
				{
					string value = "-1";
					if (levelID == 1)
					{
						value = "-1";
					}
					else
					{
						value = mapData[j, map_height - 1 - i] + string.Empty;
					}
					if (j == 15)
					{
						prefixText = prefixText + value + "\n";
					}
					else
					{
						prefixText = prefixText + value + "\t";
					}
				}
			}
			text = prefixText + text;
			map_width = 16;
			map_height = 120;
			GameControy.instance.chapter.text = string.Empty;
			heroHeart.gameObject.SetActive(false);
		}
		else if (gameType == GameType.CaveMode)
		{
			level = ConfigData.level[levelID];
			TextAsset textAsset = (TextAsset)Resources.Load("LevelData/" + level.name);
			text = textAsset.text;
			map_width = level.width;
			map_height = level.height;
			GameControy.instance.chapter.text = level.brief;
		}
		else
		{
			levelID = ConfigData.Task[GameDataScript.TaskId].LevelID;
			level = ConfigData.level[levelID];
			TextAsset textAsset = (TextAsset)Resources.Load("LevelData/" + level.name);
			text = textAsset.text;
			map_width = level.width;
			map_height = level.height;
			GameControy.instance.chapter.text = level.brief;
		}
		LoadMap(text);
		LoadHero();
		gameStop = false;
		// Close button only in MeanMode, quit button in the challenge and cave modes, floor bar
		// only in endless.
		if (gameType == GameType.MeanMode)
		{
			UIEvent.instance.close.gameObject.SetActive(true);
			UIEvent.instance.endLessFloor.gameObject.SetActive(false);
			UIEvent.instance.QuitDekaron.gameObject.SetActive(false);
			chapterLogShow.gameObject.SetActive(true);
			chapterLogShow.SetLabelShowDelay(level.brief, 2f);
			TaskScript.Instance.ShowPanel();
		}
		else if (gameType == GameType.DedaronMode || gameType == GameType.JJCMode || gameType == GameType.JJCGuidMode || gameType == GameType.JJCAmuseMode)
		{
			UIEvent.instance.close.gameObject.SetActive(false);
			UIEvent.instance.endLessFloor.gameObject.SetActive(false);
			UIEvent.instance.QuitDekaron.gameObject.SetActive(true);
			chapterLogShow.gameObject.SetActive(true);
			chapterLogShow.SetLabelShowDelay(level.brief, 2f);
			TaskScript.Instance.ShowPanel();
		}
		else if (gameType == GameType.CaveMode)
		{
			UIEvent.instance.close.gameObject.SetActive(false);
			UIEvent.instance.endLessFloor.gameObject.SetActive(false);
			UIEvent.instance.QuitDekaron.gameObject.SetActive(true);
			chapterLogShow.gameObject.SetActive(true);
			chapterLogShow.SetLabelShowDelay(level.brief, 2f);
		}
		else
		{
			// In the endless branch the hero's status gets PropsInvincibleFunction with 3 seconds,
			// and two banner lines are queued with no delay.
			heroScript.status.PropsInvincibleFunction(3f);
			chapterLogShow.gameObject.SetActive(true);
			chapterLogShow.SetLabelShowDelay("无尽关卡", 0f);
			chapterLogShow.SetLabelShowDelay("不断前进！", 0f);
			UIEvent.instance.close.gameObject.SetActive(false);
			UIEvent.instance.QuitDekaron.gameObject.SetActive(false);
			UIEvent.instance.endLessFloor.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Range(1, 4) returns 1 to 3. A repeat of the last pick is shifted by (pick + 1) % 3, with 0
	/// mapped to 3, so 1 becomes 2, 2 becomes 3 and 3 becomes 1. The file index is levelID % 20, so
	/// level 21 reuses file 1 and level 20 uses file 0.
	/// </summary>
	private string RandomEndLessMapPath()
	{
		int pick = UnityEngine.Random.Range(1, 4);
		if (pick == LastRand)
		{
			pick = (pick + 1) % 3;
			if (pick == 0)
			{
				pick = 3;
			}
		}
		LastRand = pick;
		switch (pick)
		{
		case 1:
			return "LevelData/endless/w/" + levelID % 20;
		case 2:
			return "LevelData/endless/d/" + levelID % 20;
		case 3:
			return "LevelData/endless/f/" + levelID % 20;
		default:
			return "LevelData/endless/a/" + levelID % 20;
		}
	}

	/// <summary>
	/// Level 1 starts full. Later levels add 40 / (levelID - 1)^0.25 seconds, capped at
	/// endLessTimerMax: level 2 adds 40 and level 17 adds 40 / 2 = 20, so the refill shrinks as
	/// depth grows.
	/// </summary>
	private void TimerForEndLessInit()
	{
		if (levelID == 1)
		{
			endLessTimerCurrent = endLessTimerMax;
		}
		else
		{
			float root = Mathf.Pow(levelID - 1, 0.25f);
			float bonus = 40f / root;
			endLessTimerCurrent = Mathf.Min(endLessTimerMax, bonus + endLessTimerCurrent);
		}
	}

	/// <summary>
	/// Puts the hero back at start cell (18, 7) and records the death in the die pref and in isDie.
	/// Resetting the camera-cell record makes the next frame rebuild the visible window, and
	/// GoOnGame clears the pref again.
	/// </summary>
	public void DieToTop()
	{
		x_coordinate_old = -1;
		y_coordinate_old = -1;
		heroScript.gameObject.transform.localPosition = SetPosition(18, 7);
		heroScript.gameObject.SetActive(true);
		heroHeart.gameObject.SetActive(true);
		PlayerPrefs.SetInt("die", 1);
		heroScript.isDie = true;
	}

	/// <summary>
	/// Clears the stored death flag, reloads the hero at the mode's start cell and unpauses play.
	/// </summary>
	public void GoOnGame()
	{
		PlayerPrefs.SetInt("die", 0);
		LoadHero();
		gameStop = false;
		gameState = GameSate.common;
	}

	/// <summary>
	/// Destroys every tile object and empties the tile pool, so the next LoadMap instantiates fresh
	/// tiles. The loops use the current map_width and map_height, which must still match
	/// mapItemArray.
	/// </summary>
	public void EndGameLavel()
	{
		mapData = null;
		for (int i = 0; i < map_width; i++)
		{
			for (int j = 0; j < map_height; j++)
			{
				if (mapItemArray[i, j] != null)
				{
					UnityEngine.Object.Destroy(mapItemArray[i, j].gameObject);
				}
			}
		}
		cacheMapObject.Clear();
		gamePlaying = false;
	}

	/// <summary>
	/// Runs only while gamePlaying is set and gameStop is not. HUD work is limited by TimerGap to
	/// one pass per 0.2 s, while the map window check runs every frame.
	/// </summary>
	private void Update()
	{
		if (gamePlaying && !gameStop)
		{
			if (TimerGap <= 0f)
			{
				if (gameType == GameType.EndlessMode)
				{
					// 0.2 per tick, at one tick per 0.2 s, drains about one unit per second. The
					// bar shows the remaining fraction, so 30 of 60 gives 0.5.
					endLessTimerCurrent -= 0.2f;
					if (endLessTimerCurrent < 0f)
					{
						endLessTimerCurrent = 0f;
					}
					UIEvent.instance.endLessFloor.value = endLessTimerCurrent / endLessTimerMax;
				}
				heroOxygen.fillAmount = heroScript.GetOxygenPercent();
				float bloodPercent = heroScript.GetBloodPercent();
				// Below 20% blood, child 1 of the blood bar flips every 0.2 s, so it blinks.
				if (bloodPercent < 0.2f)
				{
					heroBlood.transform.GetChild(1).gameObject.SetActive(!heroBlood.transform.GetChild(1).gameObject.activeSelf);
				}
				heroBlood.fillAmount = bloodPercent;
				// JJC modes show the extra blood slider; other modes hide it if it is active.
				if (gameType == GameType.JJCMode || gameType == GameType.JJCGuidMode || BattleMap.instance.gameType == GameType.JJCAmuseMode)
				{
					if (!heroScript.JJCBlood.activeInHierarchy)
					{
						heroScript.JJCBlood.SetActive(true);
					}
					heroScript.JJCBlood.GetComponent<UISlider>().value = heroScript.GetBloodPercent();
				}
				else if (heroScript.JJCBlood.activeInHierarchy)
				{
					heroScript.JJCBlood.SetActive(false);
				}
				TimerGap = 0.20f;
			}
			else
			{
				TimerGap -= Time.deltaTime;
			}
			JudgeNeedUpdateShowMap();
		}
	}

	/// <summary>
	/// Resets the camera-cell record, re-initialises the hero's bag and status, and places the hero
	/// at the mode's start cell. That cell is (18, 7) in MeanMode, DedaronMode and CaveMode, the
	/// task's BornXY in JJC modes, and (8, 14) in endless.
	/// </summary>
	public void LoadHero()
	{
		x_coordinate_old = -1;
		y_coordinate_old = -1;
		heroScript.JJCBagInit();
		heroScript.status.ResetAll();
		Vector3 heroPos;
		if (gameType == GameType.MeanMode)
		{
			heroPos = SetPosition(18, 7);
			heroScript.animator.Play("Idle");
		}
		else if (gameType == GameType.DedaronMode)
		{
			heroPos = SetPosition(18, 7);
			heroScript.animator.Play("Idle");
		}
		else if (gameType == GameType.CaveMode)
		{
			heroPos = SetPosition(18, 7);
			heroScript.animator.Play("Idle");
		}
		else if (gameType == GameType.JJCMode || gameType == GameType.JJCGuidMode || BattleMap.instance.gameType == GameType.JJCAmuseMode)
		{
			// BornXY holds x,y in grid cells, so 4,9 gives SetPosition(4, 9); any other shape
			// falls back to (18, 7). Unlike TargetXY in LoadMap, no 1 is subtracted.
			string bornXY = ConfigData.Task[GameDataScript.TaskId].BornXY;
			string[] bornParts = bornXY.Split(new char[]
			{
				','
			});
			if (bornParts.Length == 2)
			{
				heroPos = SetPosition(int.Parse(bornParts[0]), int.Parse(bornParts[1]));
			}
			else
			{
				heroPos = SetPosition(18, 7);
			}
			heroScript.animator.Play("Idle");
			heroScript.status.MarkedEffectorFunction(5f);
		}
		else
		{
			heroPos = SetPosition(8, 14);
		}
		heroScript.gameObject.transform.localPosition = heroPos;
		heroScript.gameObject.SetActive(true);
		if (gameType == GameType.MeanMode)
		{
			heroScript.Init();
			// The local clock hour picks the background: hours 6 to 17 hide the night layer, and
			// all other hours show it.
			int hour = DateTime.Now.Hour;
			backGroundObject.SetActive(true);
			DepBg.mainTexture = (Texture2D)Resources.Load("BackGround/backdrop00");
			if (hour >= 6 && hour < 18)
			{
				NightbackGroundObject.SetActive(false);
			}
			else
			{
				NightbackGroundObject.SetActive(true);
			}
			dekaronBg.gameObject.SetActive(false);
			villageObject.SetActive(true);
			// The village follows the hero's x but keeps its own height.
			villageObject.transform.localPosition = new Vector3(heroPos.x, villageObject.transform.localPosition.y, 0f);
			GameControy.instance.ShowNormalBlood();
		}
		else if (gameType == GameType.DedaronMode || gameType == GameType.CaveMode)
		{
			heroScript.Init();
			backGroundObject.SetActive(true);
			DepBg.mainTexture = (Texture2D)Resources.Load("BackGround/backdrop00");
			NightbackGroundObject.SetActive(false);
			dekaronBg.gameObject.SetActive(true);
			villageObject.SetActive(false);
			HeroScript.instance.ZeroUpDownSpeed();
			HeroScript.instance.isUseTrans = true;
			GameControy.instance.ShowNormalBlood();
		}
		else if (gameType == GameType.JJCMode || gameType == GameType.JJCGuidMode || BattleMap.instance.gameType == GameType.JJCAmuseMode)
		{
			heroScript.Init();
			backGroundObject.SetActive(false);
			NightbackGroundObject.SetActive(false);
			dekaronBg.gameObject.SetActive(true);
			villageObject.SetActive(false);
			DepBg.mainTexture = (Texture2D)Resources.Load("BackGround/backdrop01");
			Color bgColor = new Color();
			// Range(1, 9) yields 1 to 8, one per case, and the parsed colour tints the backdrop.
			int colorIndex = UnityEngine.Random.Range(1, 9);
			string hexColor = "57a4ae";
			switch (colorIndex)
			{
			case 1:
				hexColor = "57a4ae";
				break;
			case 2:
				hexColor = "9e5c39";
				break;
			case 3:
				hexColor = "744ea3";
				break;
			case 4:
				hexColor = "b65656";
				break;
			case 5:
				hexColor = "7fc33e";
				break;
			case 6:
				hexColor = "c36d3e";
				break;
			case 7:
				hexColor = "583ec3";
				break;
			case 8:
				hexColor = "3e7bc3";
				break;
			}
			Color.TryParseHexString(hexColor, out bgColor);
			DepBg.color = bgColor;
			HeroScript.instance.ZeroUpDownSpeed();
			HeroScript.instance.isUseTrans = true;
			GameControy.instance.ShowJJCBlood();
		}
		else
		{
			// Endless run counters start at zero, and the best depth is read from the endLess
			// pref, or -1 if none is saved. endlessExceedHistoric arms the one-time new-record tip
			// in ShowMap.
			backGroundObject.SetActive(false);
			NightbackGroundObject.SetActive(false);
			villageObject.SetActive(false);
			heroScript.endLessM = 0;
			heroScript.endLessDiamond = 0;
			heroScript.endLessGold = 0;
			heroScript.endlessExceedHistoric = true;
			heroScript.endLessOldHistory = PlayerPrefs.GetInt("endLess", -1);
		}
	}

	/// <summary>
	/// Destroys the previous level's per-row monsters, every object tagged HomeTown, MonsterEnemy,
	/// JJCFlushEffect or Bomb, and all target markers, then empties the gate table. Tiles and goods
	/// stay for LoadMap to reuse.
	/// </summary>
	public void Clear()
	{
		if (monsterList != null)
		{
			for (int i = 0; i < monsterList.Length; i++)
			{
				if (monsterList[i].monsterList != null)
				{
					for (int j = 0; j < monsterList[i].monsterList.Count; j++)
					{
						if (monsterList[i].monsterList[j] != null)
						{
							UnityEngine.Object.Destroy(monsterList[i].monsterList[j]);
						}
					}
				}
				monsterList[i].monsterList.Clear();
			}
		}
		foreach (GameObject homeTown in GameObject.FindGameObjectsWithTag("HomeTown"))
		{
			UnityEngine.Object.Destroy(homeTown);
		}
		foreach (GameObject enemy in GameObject.FindGameObjectsWithTag("MonsterEnemy"))
		{
			UnityEngine.Object.Destroy(enemy);
		}
		foreach (GameObject flushEffect in GameObject.FindGameObjectsWithTag("JJCFlushEffect"))
		{
			UnityEngine.Object.Destroy(flushEffect);
		}
		foreach (GameObject bomb in GameObject.FindGameObjectsWithTag("Bomb"))
		{
			UnityEngine.Object.Destroy(bomb);
		}
		if (cacheTargetObject != null)
		{
			foreach (GameObject current in cacheTargetObject)
			{
				UnityEngine.Object.Destroy(current);
			}
			cacheTargetObject.Clear();
		}
		if (GatePositionDic != null)
		{
			GatePositionDic.Clear();
		}
	}

	/// <summary>
	/// Builds a level from text, splitting rows on newline and cells on tab. map_width and
	/// map_height must already match the text, and exactly that many rows and cells are read. Fewer
	/// rows than map_height make rows[i] throw, and extra rows are ignored.
	/// </summary>
	public void LoadMap(string mapStr)
	{
		// For a 60 by 40 map: begin_x_point is 42, end_x_point is 60*84 - 42 = 4998, end_y_point
		// is -42 and begin_y_point is -3360 + 42 = -3318.
		BattleMap.box_width = 84f;
		BattleMap.box_height = 84f;
		Vector3 beginPos = SetPosition(0, 0);
		BattleMap.begin_x_point = beginPos.x + BattleMap.box_width / 2f;
		BattleMap.end_y_point = beginPos.y - BattleMap.box_height / 2f;
		Vector3 endPos = SetPosition(map_width, map_height);
		BattleMap.end_x_point = endPos.x - BattleMap.box_width / 2f;
		BattleMap.begin_y_point = endPos.y + BattleMap.box_height / 2f;
		mapData = new int[map_width, map_height];
		mapItemArray = new MapItemBox[map_width, map_height];
		monsterList = new MonsterList[map_height];
		if (GatePositionDic != null)
		{
			GatePositionDic.Clear();
		}
		else
		{
			GatePositionDic = new Dictionary<int, GameObject>();
		}
		// Each row gets an empty list for ShowMap to use.
		for (int i = 0; i < monsterList.Length; i++)
		{
			monsterList[i].monsterList = new List<GameObject>();
		}
		string[] rows = mapStr.Split(new char[]
		{
			'\n'
		});
		for (int i = 0; i < map_height; i++)
		{
			string[] cells = rows[i].Split(new char[]
			{
				'\t'
			});
			for (int j = 0; j < map_width; j++)
			{
				// A cell that fails to parse is logged and stays 0, which decodes to soil 0 with
				// no item.
				try
				{
					mapData[j, i] = int.Parse(cells[j]);
				}
				catch
				{
					Debug.Log("map data i,j:(" + i + "," + j + ")");
				}
			}
		}
		// Runs after the grid is filled and before any tile object is built.
		if (gameType == GameType.CaveMode)
		{
			CaveScript.Instance.GenerateCaveMap();
		}
		int mapObjectIndex = 0;
		int goodsIndex = 0;
		bool hasTargetXY = false;
		int targetX = -1;
		int targetY = -1;
		// A task with Target 1 and an x,y TargetXY gets a marker on the goods at that cell.
		// TargetXY is 1-based, so 5,12 marks cell (4, 11), and the length check needs at least
		// three characters, as in 1,1.
		if (ConfigData.Task[GameDataScript.TaskId].Target == 1 && ConfigData.Task[GameDataScript.TaskId].TargetXY.Length > 2)
		{
			hasTargetXY = true;
			string[] targetParts = ConfigData.Task[GameDataScript.TaskId].TargetXY.Split(new char[]
			{
				','
			});
			targetX = int.Parse(targetParts[0]) - 1;
			targetY = int.Parse(targetParts[1]) - 1;
		}
		for (int i = 0; i < map_width; i++)
		{
			for (int j = 0; j < map_height; j++)
			{
				// mapItemArray was just allocated, so each cell takes the next pooled tile, or a
				// new tile added to the pool once the pool runs out.
				if (mapItemArray[i, j] == null)
				{
					if (mapObjectIndex < cacheMapObject.Count)
					{
						mapItemArray[i, j] = cacheMapObject[mapObjectIndex];
					}
					else
					{
						GameObject terrainObject = UnityEngine.Object.Instantiate(terrainPrefab);
						mapItemArray[i, j] = terrainObject.GetComponent<MapItemBox>();
						cacheMapObject.Add(mapItemArray[i, j]);
					}
					mapItemArray[i, j].transform.parent = base.gameObject.transform;
					mapItemArray[i, j].transform.localPosition = SetPosition(i, j);
					mapItemArray[i, j].transform.localScale = Vector3.one;
					// Resetting the rotation undoes any corner rotation a reused tile kept from
					// the last level.
					mapItemArray[i, j].uiSprite.transform.rotation = Quaternion.Euler(Vector3.zero);
					mapObjectIndex++;
				}
				// A soil type missing from ConfigData.soil leaves a placeholder with ID -1 for
				// SetSprite.
				int soilType = mapData[i, j] / 1000;
				Soil soil;
				soil = new Soil();
				soil.ID = -1;
				if (ConfigData.soil.ContainsKey(soilType))
				{
					soil = ConfigData.soil[soilType];
				}
				int itemId = mapData[i, j] % 1000;
				// Items 200 to 299 and 400 to 499 are goods, and 300 to 399 are monsters, so 5204
				// is soil 5 with goods 204. Negative codes such as -1 give item -1 and place
				// nothing.
				if (itemId / 100 == 2 || itemId / 100 == 4)
				{
					Props props;
					props = new Props();
					props.ID = -1;
					props = ConfigData.props[itemId];
					if (props.ID != -1)
					{
						GameObject goodsObject;
						// A reused goods object gets its tag, sprite and active state reset, since
						// a previous level may have hidden it.
						if (goodsIndex < cacheGoodsObject.Count)
						{
							goodsObject = cacheGoodsObject[goodsIndex];
							goodsObject.gameObject.tag = "Untagged";
							goodsObject.GetComponent<UISprite>().enabled = true;
							goodsObject.SetActive(true);
						}
						else
						{
							goodsObject = UnityEngine.Object.Instantiate(MapGoodsPrefab);
							cacheGoodsObject.Add(goodsObject);
						}
						// Props of Type 13 and the goods at the task target cell get a marker.
						if (props.Type == 13 || (hasTargetXY && i == targetX && j == targetY))
						{
							AddTargetItem(goodsObject.transform);
						}
						// Goods inside soil of Type 2 start hidden and are tagged HideGoods.
						if (ConfigData.soil.ContainsKey(soilType) && soil.Type == 2)
						{
							goodsObject.SetActive(false);
							goodsObject.tag = "HideGoods";
						}
						// Gate goods are registered by prop ID; Dictionary.Add throws if two cells
						// hold the same gate ID.
						if (props.Type == 18)
						{
							GatePositionDic.Add(props.ID, goodsObject);
						}
						goodsIndex++;
						goodsObject.transform.parent = mapItemArray[i, j].gameObject.transform;
						goodsObject.transform.localScale = Vector3.one;
						goodsObject.transform.localPosition = Vector3.zero;
						// Behaviour scripts from the object's previous use are removed before the
						// script matching this prop is added.
						if (goodsObject.GetComponent<FunctionProps>())
						{
							UnityEngine.Object.Destroy(goodsObject.GetComponent<FunctionProps>());
						}
						if (goodsObject.GetComponent<FunctionJJCScript>())
						{
							UnityEngine.Object.Destroy(goodsObject.GetComponent<FunctionJJCScript>());
						}
						if (goodsObject.GetComponent<FunctionJJCGuidScript>())
						{
							UnityEngine.Object.Destroy(goodsObject.GetComponent<FunctionJJCGuidScript>());
						}
						if (goodsObject.GetComponent<WeaponsItemScript>())
						{
							UnityEngine.Object.Destroy(goodsObject.GetComponent<WeaponsItemScript>());
						}
						if (goodsObject.GetComponent<GoodItem>())
						{
							UnityEngine.Object.Destroy(goodsObject.GetComponent<GoodItem>());
						}
						// A FunctionProp picks its script by SubType 1 to 5, with 3 and 4 passing
						// false, and other SubTypes get no script. Type 15 gets WeaponsItemScript,
						// and any other type gets GoodItem.
						if (props.Type == (int)PropType.FunctionProp)
						{
							if (props.SubType == 1)
							{
								goodsObject.AddComponent<FunctionProps>().SetData(props);
							}
							else if (props.SubType == 2)
							{
								goodsObject.AddComponent<FunctionJJCScript>().SetData(props);
							}
							else if (props.SubType == 3)
							{
								goodsObject.AddComponent<FunctionJJCScript>().SetData(props, false);
							}
							else if (props.SubType == 4)
							{
								goodsObject.AddComponent<FunctionJJCGuidScript>().SetData(props, false);
							}
							else if (props.SubType == 5)
							{
								goodsObject.AddComponent<FunctionJJCGuidScript>().SetData(props);
							}
						}
						else if (props.Type == 15)
						{
							goodsObject.AddComponent<WeaponsItemScript>().SetData(props);
						}
						else
						{
							goodsObject.AddComponent<GoodItem>().SetData(props);
						}
					}
				}
				else if (itemId / 100 == 3)
				{
					Monster monster;
					monster = new Monster();
					monster.ID = -1;
					monster = ConfigData.monster[itemId];
					if (monster.ID != -1)
					{
						// Each monster ID's prefab is loaded once and then cached in
						// monsterPrefab.
						if (!monsterPrefab.ContainsKey(monster.ID))
						{
							monsterPrefab.Add(monster.ID, (GameObject)Resources.Load("Effector/Prefab/" + monster.prefab));
						}
						GameObject monsterObject = UnityEngine.Object.Instantiate(monsterPrefab[monster.ID]);
						monsterObject.transform.parent = base.gameObject.transform;
						monsterObject.transform.localPosition = SetPosition(i, j);
						monsterObject.transform.localScale = Vector3.one;
						// The name records the spawn cell as x:y, for example 12:30.
						monsterObject.name = i + ":" + j;
						// In MeanMode a monster with Shoot 1 gets MonsterTwoAI in addition to the
						// AI chosen below.
						if (gameType == GameType.MeanMode || gameType == GameType.MeanMode)
						{
							if (monster.Shoot == 1)
							{
								monsterObject.AddComponent<MonsterTwoAI>().init(monster);
							}
						}
						// AI 5 gets HomeTownAIScript, AI 4 gets EnemyAIScript, and every other
						// value gets MonsterOneAI.
						switch (monster.AI)
						{
						case 5:
							monsterObject.AddComponent<HomeTownAIScript>().AIInit(monster, i, j);
							break;
						case 4:
							monsterObject.AddComponent<EnemyAIScript>().AIInit(monster, i, j);
							break;
						case 3:
							monsterObject.AddComponent<MonsterOneAI>().SetMonster(monster, i, j);
							break;
						case 2:
							monsterObject.AddComponent<MonsterOneAI>().SetMonster(monster, i, j);
							break;
						default:
							monsterObject.AddComponent<MonsterOneAI>().SetMonster(monster, i, j);
							break;
						}
					}
				}
				// Every tile starts inactive; ShowMap switches on the ones near the camera.
				mapItemArray[i, j].SetSprite(soil);
				mapItemArray[i, j].gameObject.SetActive(false);
			}
		}
		// Pooled tiles and goods beyond what this map used are hidden rather than destroyed.
		for (; mapObjectIndex < cacheMapObject.Count; mapObjectIndex++)
		{
			cacheMapObject[mapObjectIndex].gameObject.SetActive(false);
		}
		for (; goodsIndex < cacheGoodsObject.Count; goodsIndex++)
		{
			cacheGoodsObject[goodsIndex].tag = "Untagged";
			cacheGoodsObject[goodsIndex].SetActive(false);
		}
		// Corner sprites read neighbouring cells, so they run in a second pass after the whole
		// grid is parsed, only for cells whose soil type is exactly 100.
		for (int j = 0; j < map_width; j++)
		{
			for (int k = 0; k < map_height; k++)
			{
				if (mapData[j, k] / 1000 == 100)
				{
					UpdateConner(j, k);
				}
			}
		}
	}

	/// <summary>
	/// Places a new goods object at cell (x, y) during play. It always gets GoodItem, gets a marker
	/// if it is a Type 13 prop, and joins the goods pool so later LoadMap calls can reuse it. The
	/// cell's tile must already exist.
	/// </summary>
	public void AddGoodsItem(int props_or_monster_id, int x, int y)
	{
		Props props;
		props = new Props();
		props.ID = -1;
		props = ConfigData.props[props_or_monster_id];
		if (props.ID != -1)
		{
			GameObject goodsObject = UnityEngine.Object.Instantiate(MapGoodsPrefab);
			cacheGoodsObject.Add(goodsObject);
			if (props.Type == 13)
			{
				AddTargetItem(goodsObject.transform);
			}
			goodsObject.transform.parent = mapItemArray[x, y].gameObject.transform;
			goodsObject.transform.localScale = Vector3.one;
			goodsObject.transform.localPosition = Vector3.zero;
			goodsObject.AddComponent<GoodItem>().SetData(props);
		}
	}

	/// <summary>
	/// Only prop IDs 200 and 201 spawn a flying icon at the hero, at 0.8 scale, rising at speed 15,
	/// or 22.5 in JJCAmuseMode.
	/// </summary>
	public void ShowFlyGoods(int propsId)
	{
		Props props;
		props = new Props();
		props.ID = -1;
		props = ConfigData.props[propsId];
		if (props.ID != -1 && (propsId == 200 || propsId == 201))
		{
			GameObject goodsObject = UnityEngine.Object.Instantiate(MapGoodsPrefab);
			goodsObject.transform.GetComponent<UISprite>().spriteName = props.Icon.ToString();
			goodsObject.transform.parent = heroScript.transform.parent;
			goodsObject.transform.localScale = Vector3.one * 0.8f;
			goodsObject.transform.localPosition = heroScript.transform.localPosition;
			float speedX = 0f;
			float speedY = 15f;
			if (BattleMap.instance.gameType == GameType.JJCAmuseMode)
			{
				speedY *= 1.5f;
			}
			goodsObject.AddComponent<PropsFlyScript>().Init(speedX, speedY);
		}
	}

	/// <summary>
	/// Adds a marker 50 units above its parent, tagged Finger and tracked in cacheTargetObject for
	/// Clear. The material is copied so each marker can be changed without affecting the shared
	/// material.
	/// </summary>
	private void AddTargetItem(Transform father)
	{
		GameObject targetObject = UnityEngine.Object.Instantiate(TargetPrefab);
		targetObject.transform.parent = father;
		targetObject.transform.localPosition = new Vector3(0f, 50f, 0f);
		targetObject.transform.localScale = Vector3.one;
		targetObject.tag = "Finger";
		SpriteRenderer spriteRenderer = targetObject.gameObject.GetComponent<SpriteRenderer>();
		spriteRenderer.material = UnityEngine.Object.Instantiate(spriteRenderer.material);
		cacheTargetObject.Add(targetObject);
	}

	/// <summary>
	/// Maps a terrain number to a sprite name: -1 gives none, 0 the background, 1 to 5 run down
	/// from MapTerrain5 to MapTerrain1, 10 the barrier, and anything else MapTerrain.
	/// </summary>
	public string GetMapTerrainSpriteName(int mapTerrainNum)
	{
		string result = string.Empty;
		switch (mapTerrainNum)
		{
		case -1:
			result = string.Empty;
			break;
		case 0:
			result = "MapBg";
			break;
		case 1:
			result = "MapTerrain5";
			break;
		case 2:
			result = "MapTerrain4";
			break;
		case 3:
			result = "MapTerrain3";
			break;
		case 4:
			result = "MapTerrain2";
			break;
		case 5:
			result = "MapTerrain1";
			break;
		case 6:
			result = "MapTerrain";
			break;
		case 10:
			result = "MapTerrainBarrier";
			break;
		default:
			result = "MapTerrain";
			break;
		}
		return result;
	}

	/// <summary>
	/// Chooses a corner sprite and z rotation from which neighbours are solid. All four give
	/// Conner3, two adjacent sides give Conner1, and three give Conner2, each rotated in 90-degree
	/// steps. No neighbours, one neighbour or two opposite ones keep 1001 at 0 degrees, and JJC
	/// modes always clear the sprite.
	/// </summary>
	public void GetMapConnerSpriteName(UISprite uiSprite, bool left, bool down, bool right, bool up)
	{
		string spriteName = "1001";
		float angle = 0f;
		if (BattleMap.instance.gameType == GameType.JJCMode || BattleMap.instance.gameType == GameType.JJCGuidMode || BattleMap.instance.gameType == GameType.JJCAmuseMode)
		{
			spriteName = string.Empty;
		}
		else if (left && down && right && up)
		{
			spriteName = "Conner3";
		}
		else if (!left && !down && !right && !up)
		{
			spriteName = "1001";
		}
		else if (left && down && !right && !up)
		{
			spriteName = "Conner1";
			angle = -90f;
		}
		else if (!left && down && right && !up)
		{
			spriteName = "Conner1";
			angle = 0f;
		}
		else if (!left && !down && right && up)
		{
			spriteName = "Conner1";
			angle = 90f;
		}
		else if (left && !down && !right && up)
		{
			spriteName = "Conner1";
			angle = 180f;
		}
		else if (left && down && right && !up)
		{
			spriteName = "Conner2";
			angle = -90f;
		}
		else if (!left && down && right && up)
		{
			spriteName = "Conner2";
			angle = 0f;
		}
		else if (left && !down && right && up)
		{
			spriteName = "Conner2";
			angle = 90f;
		}
		else if (left && down && !right && up)
		{
			spriteName = "Conner2";
			angle = 180f;
		}
		uiSprite.spriteName = spriteName;
		uiSprite.gameObject.transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, angle));
	}

	/// <summary>
	/// A neighbour counts as solid when it lies inside the grid and its soil type is above 100. Up
	/// is y - 1 because rows grow downward, so solid cells only to the left and below give Conner1
	/// at -90 degrees.
	/// </summary>
	public void UpdateConner(int x_array, int y_array)
	{
		bool left = false;
		bool up = false;
		bool right = false;
		bool down = false;
		if (x_array - 1 < 0 || mapData[x_array - 1, y_array] / 1000 <= 100)
		{
			left = false;
		}
		else
		{
			left = true;
		}
		if (y_array - 1 < 0 || mapData[x_array, y_array - 1] / 1000 <= 100)
		{
			up = false;
		}
		else
		{
			up = true;
		}
		if (x_array + 1 >= map_width || mapData[x_array + 1, y_array] / 1000 <= 100)
		{
			right = false;
		}
		else
		{
			right = true;
		}
		if (y_array + 1 >= map_height || mapData[x_array, y_array + 1] / 1000 <= 100)
		{
			down = false;
		}
		else
		{
			down = true;
		}
		GetMapConnerSpriteName(mapItemArray[x_array, y_array].uiSprite, left, down, right, up);
	}

	/// <summary>
	/// Rounds the camera's local position to the nearest cell and calls ShowMap only when that cell
	/// differs from the last one. The old cell is passed along so that tiles leaving the window get
	/// hidden.
	/// </summary>
	public void JudgeNeedUpdateShowMap()
	{
		int x_coordinate = BattleMap.PositionToCoordinateX(Camera.main.transform.localPosition.x);
		int y_coordinate = BattleMap.PositionToCoordinateY(Camera.main.transform.localPosition.y);
		if (x_coordinate != x_coordinate_old || y_coordinate != y_coordinate_old)
		{
			ShowMap(x_coordinate_old, y_coordinate_old, x_coordinate, y_coordinate);
			x_coordinate_old = x_coordinate;
			y_coordinate_old = y_coordinate;
		}
	}

	/// <summary>
	/// True only for an in-grid cell whose soil type is 100 or lower. For example 100500 is empty,
	/// 101000 is not, and any cell outside the grid counts as not empty.
	/// </summary>
	public bool JudgeMapPointIsEmpty(int x_array, int y_array)
	{
		if (x_array >= 0 && x_array < map_width && y_array >= 0 && y_array < map_height && mapData[x_array, y_array] / 1000 <= 100)
		{
			return true;
		}
		return false;
	}

	public void SetShowDisX(int v)
	{
		show_x_dis = v;
	}

	public void SetShowDisY(int v)
	{
		show_y_dis = v;
	}

	/// <summary>
	/// Scans the union of the old and new windows, turning on tiles inside the new window and
	/// turning off the rest, and updates the depth label.
	/// </summary>
	public void ShowMap(int x_old, int y_old, int x_new, int y_new)
	{
		if (gameType == GameType.MeanMode || gameType == GameType.DedaronMode || gameType == GameType.CaveMode || gameType == GameType.JJCMode || gameType == GameType.JJCGuidMode || gameType == GameType.JJCAmuseMode)
		{
			// Start row 7 counts as 0 metres, so row 20 shows 13.
			heroCurrentM = ((y_new >= 7) ? (y_new - 7) : 0);
			heroM.text = heroCurrentM + " 米";
		}
		else
		{
			// Each endless level adds 100 rows below the 20-row prefix, so levelID 2 at row 50
			// gives 100 + 50 - 19 = 131. The best depth is raised from the previous call's value
			// before heroCurrentM is recomputed.
			int endlessM = (levelID - 1) * 100 + y_new - 19;
			if (heroCurrentM > HeroScript.instance.endLessM)
			{
				HeroScript.instance.endLessM = heroCurrentM;
			}
			heroCurrentM = ((endlessM >= 0) ? endlessM : 0);
			heroM.text = HeroScript.instance.endLessM + " 米";
			// The new-record tip fires once per run, and only when a previous best exists and is
			// passed.
			if (heroScript.endlessExceedHistoric && heroScript.endLessOldHistory > 0 && heroScript.endLessM > heroScript.endLessOldHistory)
			{
				heroScript.endlessExceedHistoric = false;
				ShowTips("新记录：X".Replace("X", heroScript.endLessM.ToString()));
				BattleMap.instance.chapterLogShow.gameObject.SetActive(true);
				BattleMap.instance.chapterLogShow.SetShow("NewRecord");
			}
			if (heroScript.endLessM > heroScript.endLessOldHistory)
			{
				TrophyScript.Instance.TrophyTrigger(TrophyScript.DEPTH_OF_DUG, heroScript.endLessM);
			}
		}
		// With show_x_dis 5 and a move from x 10 to 11, the scan covers columns 5 to 16, and
		// column 5, now outside the new window, is switched off.
		int x_begin = (x_old >= x_new) ? (x_new - show_x_dis) : (x_old - show_x_dis);
		int x_end = (x_old <= x_new) ? (x_new + show_x_dis) : (x_old + show_x_dis);
		int y_begin = (y_old >= y_new) ? (y_new - show_y_dis) : (y_old - show_y_dis);
		int y_end = (y_old <= y_new) ? (y_new + show_y_dis) : (y_old + show_y_dis);
		for (int i = x_begin; i <= x_end; i++)
		{
			if (i >= 0 && i < map_width)
			{
				for (int j = y_begin; j <= y_end; j++)
				{
					if (j >= 0 && j < map_height)
					{
						if (j >= y_new - show_y_dis && j <= y_new + show_y_dis && i >= x_new - show_x_dis && i <= x_new + show_x_dis)
						{
							if (mapItemArray[i, j] != null)
							{
								mapItemArray[i, j].gameObject.SetActive(true);
							}
						}
						else if (mapItemArray[i, j] != null)
						{
							mapItemArray[i, j].gameObject.SetActive(false);
						}
						// Monster rows change only on vertical moves. Rows inside the new window
						// are shown and other scanned rows are hidden, except in JJC modes, where
						// they are left as they are.
						if (y_old != y_new)
						{
							if (j >= y_new - show_y_dis && j <= y_new + show_y_dis)
							{
								for (int k = 0; k < monsterList[j].monsterList.Count; k++)
								{
									if (monsterList[j].monsterList[k] != null)
									{
										monsterList[j].monsterList[k].SetActive(true);
									}
								}
							}
							else
							{
								for (int l = 0; l < monsterList[j].monsterList.Count; l++)
								{
									if (monsterList[j].monsterList[l] != null)
									{
										if (gameType == GameType.JJCMode || gameType == GameType.JJCGuidMode || gameType == GameType.JJCAmuseMode)
										{
											continue;
										}
										monsterList[j].monsterList[l].SetActive(false);
									}
								}
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Needs instance and its tipsPrefab, so it works only after Awake and Start have run or with
	/// the prefab assigned in the Inspector.
	/// </summary>
	public static void ShowTips(GameObject go, string str)
	{
		GameObject tips = NGUITools.AddChild(go, instance.tipsPrefab);
		tips.transform.localPosition = Vector3.zero;
		tips.transform.localScale = Vector3.one;
		tips.AddComponent<ShowTips>().SetData(str);
	}

	/// <summary>
	/// Same as the overload above, but parented to the main camera.
	/// </summary>
	public static void ShowTips(string str)
	{
		GameObject tips = NGUITools.AddChild(Camera.main.gameObject, instance.tipsPrefab);
		tips.transform.localPosition = Vector3.zero;
		tips.transform.localScale = Vector3.one;
		tips.AddComponent<ShowTips>().SetData(str);
	}

	/// <summary>
	/// Also passes a size and a colour string to ShowTips.SetData.
	/// </summary>
	public static void ShowTips2(string str, int size, string color)
	{
		GameObject tips = NGUITools.AddChild(Camera.main.gameObject, instance.tipsPrefab);
		tips.transform.localPosition = Vector3.zero;
		tips.transform.localScale = Vector3.one;
		tips.AddComponent<ShowTips>().SetData(str, size, color);
	}

	/// <summary>
	/// Converts a cell to a local position, with x to the right and y going down as negative: (3,
	/// 2) gives (252, -168, 0) with 84-unit cells.
	/// </summary>
	public static Vector3 SetPosition(int x, int y)
	{
		float posX = BattleMap.box_width * x;
		float posY = BattleMap.box_height * y * -1f;
		return new Vector3(posX, posY, 0f);
	}

	/// <summary>
	/// Rounds to the nearest column: 130 / 84 truncates to 1, and the remainder 46 is at least half
	/// a cell, so the result is 2.
	/// </summary>
	public static int PositionToCoordinateX(float x)
	{
		int index = (int)(x / BattleMap.box_width);
		float remainder = x - index * BattleMap.box_width;
		int offset;
		if (remainder >= BattleMap.box_width * 0.5)
		{
			offset = 1;
		}
		else
		{
			offset = 0;
		}
		return index + offset;
	}

	/// <summary>
	/// Applies the same rounding to rows after flipping the sign, so -130 gives row 2 and -100
	/// gives row 1.
	/// </summary>
	public static int PositionToCoordinateY(float y)
	{
		int index = (int)(y * -1f / BattleMap.box_height);
		float remainder = y * -1f - index * BattleMap.box_height;
		int offset;
		if (remainder >= BattleMap.box_height * 0.5)
		{
			offset = 1;
		}
		else
		{
			offset = 0;
		}
		return index + offset;
	}

	/// <summary>
	/// Returns the column containing x by truncation, or -1 for any x at or left of 0.
	/// </summary>
	public static int PositionToCoordinateLeftX(float x)
	{
		if (x <= 0f)
		{
			return -1;
		}
		return (int)(x / BattleMap.box_width);
	}

	/// <summary>
	/// Returns the column to the right, so 130 gives 2.
	/// </summary>
	public static int PositionToCoordinateRightX(float x)
	{
		return (int)(x / BattleMap.box_width) + 1;
	}

	/// <summary>
	/// Returns the nearest row plus the row the position overlaps. For -100, the nearest row is 1
	/// at -84; the position is 16 below it, past the 12-unit tolerance, so y2 is 2. Within 12 units
	/// of the row, y2 equals y1.
	/// </summary>
	public static YY PositionToCoordinateLeftRightYY(float y)
	{
		YY result;
		result = new YY();
		result.y1 = BattleMap.PositionToCoordinateY(y);
		float rowY = result.y1 * BattleMap.box_height * -1f;
		if (y - rowY < -1f * BattleMap.heightBoxColliderLimit)
		{
			result.y2 = result.y1 + 1;
		}
		else if (y - rowY > 1f * BattleMap.heightBoxColliderLimit)
		{
			result.y2 = result.y1 - 1;
		}
		else
		{
			result.y2 = result.y1;
		}
		return result;
	}

	/// <summary>
	/// Returns the row containing y by truncation, or -1 for y at or above 0; -100 gives 1.
	/// </summary>
	public static int PositionToCoordinateUpY(float y)
	{
		if (y >= 0f)
		{
			return -1;
		}
		return (int)(y * -1f / BattleMap.box_height);
	}

	/// <summary>
	/// Returns the row below, so -100 gives 2.
	/// </summary>
	public static int PositionToCoordinateDownY(float y)
	{
		return (int)(y * -1f / BattleMap.box_height) + 1;
	}

	/// <summary>
	/// Returns the nearest column plus the overlapped one. For 100, the nearest column is 1 at 84;
	/// the position lies 16 to the right, past the 12-unit tolerance, so x2 is 2.
	/// </summary>
	public static XX PositionToCoordinateUpDownXX(float x)
	{
		XX result;
		result = new XX();
		result.x1 = BattleMap.PositionToCoordinateX(x);
		float columnX = BattleMap.box_width * result.x1;
		if (x - columnX < -1f * BattleMap.widthBoxColliderLimit)
		{
			result.x2 = result.x1 - 1;
		}
		else if (x - columnX > BattleMap.widthBoxColliderLimit)
		{
			result.x2 = result.x1 + 1;
		}
		else
		{
			result.x2 = result.x1;
		}
		return result;
	}
}
