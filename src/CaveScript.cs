/*
 * Runs the cave panel and cave runs: it lists every Preciousmode cave with its rewards, best find
 * and remaining entries, starts a cave or endless run through BattleMap, and returns to the level
 * afterwards. A daily counter in PlayerPrefs limits cave entries, and a best prop per cave is
 * stored there too. currentCaveId, set when a cave is entered, ties a run together:
 * GenerateCaveMap picks Randmap rules by it and CaveBestHistory files finds under it.
 * GenerateCaveMap rewrites BattleMap.mapData in place, with FreeCells choosing target cells and
 * RollItem choosing each item.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// 洞穴（宝藏模式）：洞穴列表和无尽模式入口；每天可进入的次数；洞穴里随机放置的物品；每个洞穴的最佳收获。
///
/// 随机物品（GenerateCaveMap，地图读入之后、物品生成之前改 BattleMap.mapData）：
///   Randmap 中 type == 当前洞穴（Preciousmode.ID）的每一行是这个洞穴的放置规则：
///     paraK   (K = 1..30)：第 K 层（Randscence ID == K，行 min..max）放哪个物品池（Randitem ID，0 为不放）；
///     empyt   ：1 = 空格子（土 <= 100）也可以放，0 = 只放在实心土里；
///     prohibit：这种土（土的ID）上不放，0 = 没有限制；
///     Total   ：这条规则最多放几个，0 = 不限。
///   Randitem 是一个物品池：放 min..max 次；每次在 0..Total-1 里掷一个数，按 weightK 落到 paraK
///   （道具 2xx/4xx 或怪物 3xx 的ID），超出所有权重就是这次不放（Total 为 0 时用权重之和）。
///   只放在没有物品的格子里，英雄出生的格子 (18,7) 不放。
/// </summary>
public class CaveScript : MonoBehaviour
{
    /// <summary>
    /// PlayerPrefs keys: the date of the last counted entry, the entries used on that date, and a
    /// prefix the cave ID is appended to for that cave's best prop id, e.g. cave 2 gives
    /// "cave_best_2".
    /// </summary>
    public const string CAVE_ENTER_DATE = "cave_enter_date";
    public const string CAVE_ENTER_TIMES = "cave_enter_times";
    public const string CAVE_BEST_PRE = "cave_best_";

    //每天可进入洞穴的次数
    public const int CAVE_TIMES_PER_DAY = 3;

    /// <summary>
    /// Set in Awake; other scripts reach the panel through this instance.
    /// </summary>
    public static CaveScript Instance;
    public GameObject UICave;

    [HideInInspector]
    public CaveValueScript m_value;

    /// <summary>
    /// The cave entered last, 0 until one is entered; it marks the selected list row and is read by
    /// GenerateCaveMap and CaveBestHistory.
    /// </summary>
    private int currentCaveId;

    void Awake()
    {
        Instance = this;
        UICave.SetActive(false);
        // Fetched here so InitLbText and OnEnable, which Unity calls after Awake on an active
        // object, can reach the panel's widgets.
        m_value = UICave.GetComponent<CaveValueScript>();
        currentCaveId = 0;
        InitLbText();
    }

    private void InitLbText()
    {
        m_value.lbTitle.text = "洞穴";
        m_value.lbEndless.text = "无尽模式";
    }

    void OnEnable()
    {
        // Handlers are added on enable and removed on disable, so toggling the object does not
        // register them twice.
        UIEventListener.Get(m_value.Close.gameObject).onClick += OnClickClose;
        UIEventListener.Get(m_value.BtnEndless.gameObject).onClick += OnClickEndless;
    }

    void OnDisable()
    {
        UIEventListener.Get(m_value.Close.gameObject).onClick -= OnClickClose;
        UIEventListener.Get(m_value.BtnEndless.gameObject).onClick -= OnClickEndless;
    }

    void OnDestroy()
    {
        // Removing a delegate that is not in the list leaves the list as it is, so repeating the
        // removal after OnDisable changes nothing.
        UIEventListener.Get(m_value.Close.gameObject).onClick -= OnClickClose;
        UIEventListener.Get(m_value.BtnEndless.gameObject).onClick -= OnClickEndless;
    }

    void OnClickClose(GameObject go)
    {
        AudioManager.instance.PlayClick();
        HidePanel();
    }

    //无尽模式
    void OnClickEndless(GameObject go)
    {
        // Refused before the click sound plays, so a blocked tap is silent.
        if (!BattleMap.instance.IsPlayerCanFight())
            return;

        AudioManager.instance.PlayClick();
        // A level run is saved before switching modes; from any other mode nothing is saved.
        if (BattleMap.instance.gameType == GameType.levelMode)
        {
            BattleMap.instance.SaveGame();
        }
        BattleMap.instance.FirstBeginEndlessGame();
        HidePanel();
    }

    public void ShowPanel()
    {
        AudioManager.instance.PlayClick();
        GameControy.instance.HideMainPanel();
        UICave.SetActive(true);
        UpdateView();
    }

    public void HidePanel()
    {
        UICave.SetActive(false);
        GameControy.instance.ShowMainPanel();
    }

    private void UpdateView()
    {
        // Old rows are destroyed first; Unity's Destroy takes effect at the end of the frame, so
        // childCount and GetChild stay valid for the whole loop.
        int n = m_value.Grid.transform.childCount;
        for (int i = 0; i < n; i++)
        {
            Destroy(m_value.Grid.transform.GetChild(i).gameObject);
        }

        // Read once, so every row and the header show the same daily count.
        int times = GetCaveCanEnterTimes();
        foreach (Preciousmode data in ConfigData.preciousmode.Values)
        {
            GameObject go = Instantiate(m_value.PrefabItem);
            CaveItemValueScript script = go.GetComponent<CaveItemValueScript>();
            script.ID = data.ID;
            script.CaveName.text = data.Name;
            SetPropsIcon(script.Item1, data.reward1);
            SetPropsIcon(script.Item2, data.reward2);
            SetPropsIcon(script.Item3, data.reward3);
            script.Equip1.spriteName = data.equip1;
            // Highlights the cave entered last, so reopening the panel after ExitCaveGame marks it
            // again.
            script.SelectSp.SetActive(data.ID == currentCaveId);

            // A stored id that is a props key shows that prop's name; any other value shows none.
            int best = PlayerPrefs.GetInt(CAVE_BEST_PRE + data.ID, 0);
            if (ConfigData.props.ContainsKey(best))
            {
                script.lbCaveGain.text = "最佳收获：" + ConfigData.props[best].Name;
            }
            else
            {
                script.lbCaveGain.text = "最佳收获：无";
            }
            script.lbCaveUse.text = "剩余次数：" + times;

            m_value.Grid.AddChild(go.transform);
            go.transform.localPosition = Vector3.one;
            go.transform.localScale = Vector3.one;
        }
        // Asks UIGrid to lay out the newly added children.
        m_value.Grid.repositionNow = true;

        m_value.lbTimes.text = "今日剩余次数：" + times + "/" + CAVE_TIMES_PER_DAY;
        m_value.lbEndlessBest.text = "最佳纪录：" + PlayerPrefs.GetInt("endLess", 0) + " 米";
    }

    private void SetPropsIcon(UISprite sprite, int propsId)
    {
        // A reward id that is not a props key hides its icon slot instead of showing a sprite.
        if (ConfigData.props.ContainsKey(propsId))
        {
            sprite.spriteName = ConfigData.props[propsId].Icon;
            sprite.gameObject.SetActive(true);
        }
        else
        {
            sprite.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 点洞穴：今天还有次数就进去
    /// </summary>
    public void OnCaveItemSelect(GameObject go)
    {
        AudioManager.instance.PlayClick();
        CaveItemValueScript s = go.GetComponent<CaveItemValueScript>();
        if (!ConfigData.preciousmode.ContainsKey(s.ID))
            return;

        // The highlight moves to the tapped cave before any check, so it changes even when entry
        // is refused below.
        foreach (Transform child in m_value.Grid.transform)
        {
            CaveItemValueScript item = child.GetComponent<CaveItemValueScript>();
            if (item != null)
            {
                item.SelectSp.SetActive(item == s);
            }
        }

        if (!BattleMap.instance.IsPlayerCanFight())
            return;

        if (GetCaveCanEnterTimes() <= 0)
        {
            BattleMap.ShowTips("今天的进入次数已用完！");
            return;
        }

        Preciousmode cave = ConfigData.preciousmode[s.ID];
        // A cave whose map is not in ConfigData.level is refused without using an entry.
        if (!ConfigData.level.ContainsKey(cave.map))
        {
            BattleMap.ShowTips("后续洞穴,敬请期待！");
            return;
        }

        // The entry is counted only once every check has passed; currentCaveId is set here, before
        // the cave game starts, and GenerateCaveMap and CaveBestHistory read it.
        UseEnterTimes();
        currentCaveId = cave.ID;
        if (BattleMap.instance.gameType == GameType.levelMode)
        {
            BattleMap.instance.SaveGame();
        }
        BattleMap.instance.FirstBeginCaveGame(cave.map);
        HidePanel();
    }

    private string Today()
    {
        // Local date as a fixed-format string; once the calendar day changes the stored date no
        // longer matches, which resets the count.
        return DateTime.Now.ToString("yyyy-MM-dd");
    }

    /// <summary>
    /// 今天还能进入洞穴的次数
    /// </summary>
    public int GetCaveCanEnterTimes()
    {
        // A stored date other than today means no entries yet today. Otherwise, with 2 used the
        // result is 3 - 2 = 1, and with 4 used Max keeps it at 0.
        if (PlayerPrefs.GetString(CAVE_ENTER_DATE, string.Empty) != Today())
        {
            return CAVE_TIMES_PER_DAY;
        }
        return Mathf.Max(0, CAVE_TIMES_PER_DAY - PlayerPrefs.GetInt(CAVE_ENTER_TIMES, 0));
    }

    private void UseEnterTimes()
    {
        // The first entry of a new day rewrites the date and starts the count at 1, dropping the
        // old day's count.
        if (PlayerPrefs.GetString(CAVE_ENTER_DATE, string.Empty) != Today())
        {
            PlayerPrefs.SetString(CAVE_ENTER_DATE, Today());
            PlayerPrefs.SetInt(CAVE_ENTER_TIMES, 1);
        }
        else
        {
            PlayerPrefs.SetInt(CAVE_ENTER_TIMES, PlayerPrefs.GetInt(CAVE_ENTER_TIMES, 0) + 1);
        }
    }

    /// <summary>
    /// 离开洞穴，回到主关卡
    /// </summary>
    public void ExitCaveGame()
    {
        TaskScript.Instance.ChangeToLoading();

        // gameType is set back to levelMode before BeginGameLevel runs, then the cave list is
        // reopened.
        BattleMap.instance.gameType = GameType.levelMode;
        BattleMap.instance.BeginGameLevel();

        ShowPanel();
    }

    /// <summary>
    /// 在洞穴里拿到矿石：比这个洞穴的最佳收获值钱就记下来
    /// </summary>
    public void CaveBestHistory(int propsId)
    {
        // Only finds during a cave run count, and only for a configured cave and a known prop.
        if (BattleMap.instance == null || BattleMap.instance.gameType != GameType.CaveMode)
            return;
        if (!ConfigData.preciousmode.ContainsKey(currentCaveId) || !ConfigData.props.ContainsKey(propsId))
            return;

        string key = CAVE_BEST_PRE + currentCaveId;
        int best = PlayerPrefs.GetInt(key, 0);
        // A stored id that is not a props key is replaced outright; otherwise the new prop needs a
        // strictly higher Value, so an equal value keeps the earlier find.
        if (!ConfigData.props.ContainsKey(best) || ConfigData.props[propsId].Value > ConfigData.props[best].Value)
        {
            PlayerPrefs.SetInt(key, propsId);
        }
    }

    public void DellAll()
    {
        // Clears the daily counter and the best find of every configured cave; other keys are left
        // as they are.
        PlayerPrefs.DeleteKey(CAVE_ENTER_DATE);
        PlayerPrefs.DeleteKey(CAVE_ENTER_TIMES);
        foreach (int id in ConfigData.preciousmode.Keys)
        {
            PlayerPrefs.DeleteKey(CAVE_BEST_PRE + id);
        }
    }

    /// <summary>
    /// 按 Randmap / Randitem / Randscence 往读入的洞穴地图里放随机物品（规则见类说明）
    /// </summary>
    public void GenerateCaveMap()
    {
        int[,] map = BattleMap.instance.mapData;
        // Only Randmap rows whose type matches the current cave apply; rows for other caves are
        // skipped.
        foreach (Randmap rm in ConfigData.randmap.Values)
        {
            if (rm.type != currentCaveId)
                continue;

            // Index k holds the pool for layer k + 1, matching Randscence IDs 1..30.
            int[] pools = new int[] { rm.para1, rm.para2, rm.para3, rm.para4, rm.para5, rm.para6, rm.para7, rm.para8, rm.para9,
                rm.para10, rm.para11, rm.para12, rm.para13, rm.para14, rm.para15, rm.para16, rm.para17,
                rm.para18, rm.para19, rm.para20, rm.para21, rm.para22, rm.para23, rm.para24, rm.para25,
                rm.para26, rm.para27, rm.para28, rm.para29, rm.para30 };
            // Counted across all layers of this rule, so Total caps the rule as a whole rather
            // than each layer.
            int placed = 0;
            for (int k = 0; k < pools.Length; k++)
            {
                // A layer with no pool, an unknown pool or no Randscence row is skipped.
                if (pools[k] <= 0 || !ConfigData.randitem.ContainsKey(pools[k]) || !ConfigData.randscence.ContainsKey(k + 1))
                    continue;

                Randitem pool = ConfigData.randitem[pools[k]];
                // Free cells are recomputed from the map for each layer, so cells filled by
                // earlier layers or rules drop out through FreeCells' item check.
                List<int> cells = FreeCells(map, ConfigData.randscence[k + 1], rm);
                // Integer Random.Range excludes its upper bound, hence max + 1: min 2 and max 4
                // give 2, 3 or 4 tries.
                int count = UnityEngine.Random.Range(pool.min, pool.max + 1);
                for (int n = 0; n < count && cells.Count > 0; n++)
                {
                    if (rm.Total > 0 && placed >= rm.Total)
                        break;
                    // An empty roll still uses up one try, so a pool can place fewer items than
                    // count.
                    int itemId = RollItem(pool);
                    if (itemId <= 0)
                        continue;
                    int c = UnityEngine.Random.Range(0, cells.Count);
                    int cell = cells[c];
                    // The chosen cell is removed, so one pool never writes the same cell twice.
                    cells.RemoveAt(c);
                    // Inverts FreeCells' x + y * map_width encoding.
                    int x = cell % BattleMap.map_width;
                    int y = cell / BattleMap.map_width;
                    // Keeps the soil part and replaces the item part; RollItem only returns ids
                    // below 1000, so the soil is never disturbed.
                    map[x, y] = (map[x, y] / 1000) * 1000 + itemId;
                    placed++;
                }
            }
        }
    }

    //这一层里可以放物品的格子（x + y * map_width）
    private List<int> FreeCells(int[,] map, Randscence band, Randmap rm)
    {
        List<int> cells = new List<int>();
        // The layer's row range is clamped to the map, so a band past the edge is cut short and an
        // inverted band yields no cells.
        int yBegin = Mathf.Max(0, band.min);
        int yEnd = Mathf.Min(BattleMap.map_height - 1, band.max);
        for (int y = yBegin; y <= yEnd; y++)
        {
            for (int x = 0; x < BattleMap.map_width; x++)
            {
                if (x == 18 && y == 7)
                    continue;
                // Each map value packs a soil ID times 1000 plus an item ID; for example 105302
                // splits into soil 105 and item 302.
                int soil = map[x, y] / 1000;
                int item = map[x, y] % 1000;
                if (item != 0)
                    continue;
                // A prohibit of 0 turns this check off.
                if (rm.prohibit > 0 && soil == rm.prohibit)
                    continue;
                if (rm.empyt == 0 && soil <= 100)
                    continue;
                cells.Add(x + y * BattleMap.map_width);
            }
        }
        return cells;
    }

    //按权重抽一个物品，抽空或物品不存在返回0
    private int RollItem(Randitem pool)
    {
        int[] weights = new int[] { pool.weight1, pool.weight2, pool.weight3, pool.weight4, pool.weight5, pool.weight6,
            pool.weight7, pool.weight8, pool.weight9, pool.weight10, pool.weight11, pool.weight12,
            pool.weight13, pool.weight14, pool.weight15, pool.weight16, pool.weight17, pool.weight18,
            pool.weight19, pool.weight20, pool.weight21, pool.weight22, pool.weight23, pool.weight24,
            pool.weight25, pool.weight26, pool.weight27, pool.weight28, pool.weight29, pool.weight30 };
        int[] items = new int[] { pool.para1, pool.para2, pool.para3, pool.para4, pool.para5, pool.para6, pool.para7,
            pool.para8, pool.para9, pool.para10, pool.para11, pool.para12, pool.para13, pool.para14,
            pool.para15, pool.para16, pool.para17, pool.para18, pool.para19, pool.para20, pool.para21,
            pool.para22, pool.para23, pool.para24, pool.para25, pool.para26, pool.para27, pool.para28,
            pool.para29, pool.para30 };
        // A positive pool.Total replaces the weight sum as the roll range: weights 3, 5 and 2 with
        // Total 20 leave rolls 10..19 as no item, while a Total below the sum makes the later
        // weights unreachable.
        int total = pool.Total;
        if (total <= 0)
        {
            // Without a Total the positive weights are summed; if none is positive, nothing is
            // placed.
            for (int i = 0; i < weights.Length; i++)
            {
                total += Mathf.Max(0, weights[i]);
            }
        }
        if (total <= 0)
            return 0;

        // Walks the weights, subtracting each one passed: weights 3 and 5 with roll 6 pass the
        // first (6 >= 3, leaving 3) and land on the second (3 < 5).
        int ran = UnityEngine.Random.Range(0, total);
        for (int i = 0; i < weights.Length; i++)
        {
            // Zero or negative weights are never chosen and take no share of the range.
            if (weights[i] <= 0)
                continue;
            if (ran < weights[i])
            {
                int id = items[i];
                // An id outside 1..999, or unknown to both the props and monster tables, yields no
                // item rather than an unusable map value.
                if (id > 0 && id < 1000 && (ConfigData.props.ContainsKey(id) || ConfigData.monster.ContainsKey(id)))
                {
                    return id;
                }
                return 0;
            }
            ran -= weights[i];
        }
        // Reached when the roll lies past every weight.
        return 0;
    }
}
