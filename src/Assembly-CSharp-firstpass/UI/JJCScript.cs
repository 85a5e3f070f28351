/*
 * Runs the ranked-mode panel and supplies per-level tuning to battles. The current level, score
 * and guide flag are kept in PlayerPrefs under the three key constants. The level is used as a key
 * into ConfigData.cup, and that Cup record drives both the panel (entry cost, progress bar, level
 * list) and the AI and reward getters read during a match. m_value is cached in Awake, which Unity
 * runs before OnEnable hooks the buttons. After a fight, FinishJJCFight changes the score, grants
 * rewards, re-evaluates the level and queues a delayed reward panel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class JJCScript : MonoBehaviour 
{
    /// <summary>
    /// Assigned in Awake so other scripts can reach the panel; a second instance would overwrite
    /// it.
    /// </summary>
    public static JJCScript Instance;
    public const string JJC_LV = "jjc_lv";
    public const string JJC_MMR = "jjc_mmr";
    public const string JJC_GUID = "jjc_guid";
    public GameObject UIPanel;
    private JJCValueScript m_value;
    /// <summary>
    /// When true, the next OnClickEnter skips the bag check once; CheckAndShowEnterJJC clears it on
    /// that call.
    /// </summary>
    public  bool JJCEnterOk;

    private int GetJJCLv()
    {
        // Guide mode ignores the stored level and reads cup entry 100, so every level-based getter
        // needs that key to exist.
        if (BattleMap.instance.gameType == GameType.JJCGuidMode) {
            return 100;
        }
        // A missing key yields level 1.
        return PlayerPrefs.GetInt(JJC_LV, 1);
    }

    private void SetJJCLv(int v)
    {
        PlayerPrefs.SetInt(JJC_LV, v);
    }

    private int GetJJCmmr()
    {
        return PlayerPrefs.GetInt(JJC_MMR, 0);
    }

    private void SetJJCmmr(int v)
    {
        PlayerPrefs.SetInt(JJC_MMR, v);
    }

    private int GetJJCGuid()
    {
        return PlayerPrefs.GetInt(JJC_GUID, 0);
    }
    private void SetJJCGuid(int v)
    {
        PlayerPrefs.SetInt(JJC_GUID, v);
    }

    /// <summary>
    /// After deletion the getters fall back to their defaults: level 1, score 0 and guide not
    /// played.
    /// </summary>
    public void DellAll()
    {
        PlayerPrefs.DeleteKey(JJC_LV);
        PlayerPrefs.DeleteKey(JJC_MMR);
        PlayerPrefs.DeleteKey(JJC_GUID);
    }

    private void  Awake()
    {
        Instance = this;
        UIPanel.SetActive(false);
        // Every handler and InitLbText dereferences m_value, so UIPanel must carry a
        // JJCValueScript.
        m_value = UIPanel.GetComponent<JJCValueScript>();
        InitLbText();
        
    }
    private void InitLbText()
    {
        m_value.lbJjcTitle.text = "竞技模式";
        m_value.lbJjcRank.text = "排位";
        m_value.lbJjcMmr.text = "积分：";
        m_value.lbJjcFight.text = "对战";
        m_value.lbJjcGuit.text = "新手教学";
    }

    private void  OnEnable()
    {
        // OnDisable removes these handlers so re-enabling does not subscribe them twice.
        UIEventListener.Get(m_value.Enter.gameObject).onClick += OnClickEnter;//进入竞技
        UIEventListener.Get(m_value.Guid.gameObject).onClick += OnClickGuid;//进入教学
        UIEventListener.Get(m_value.Close.gameObject).onClick += OnClickClose;//关闭面板
        UIEventListener.Get(m_value.resource.gameObject).onClick +=OnClickRecharge;
    }

    private void OnDisable()
    {
        UIEventListener.Get(m_value.Enter.gameObject).onClick -= OnClickEnter;
        UIEventListener.Get(m_value.Guid.gameObject).onClick -= OnClickGuid;
        UIEventListener.Get(m_value.Close.gameObject).onClick -= OnClickClose;
        UIEventListener.Get(m_value.resource.gameObject).onClick -= OnClickRecharge;
    }

    private void OnDestroy()
    {
        // Removing a handler a second time after OnDisable leaves the delegate unchanged.
        UIEventListener.Get(m_value.Enter.gameObject).onClick -= OnClickEnter;
        UIEventListener.Get(m_value.Guid.gameObject).onClick -= OnClickGuid;
        UIEventListener.Get(m_value.Close.gameObject).onClick -= OnClickClose;
        UIEventListener.Get(m_value.resource.gameObject).onClick -= OnClickRecharge;
    }

    private void OnClickClose(GameObject go)
    {
        AudioManager.instance.PlayClick();
        HidePanel();
    }

    private void OnClickRecharge(GameObject go)
    {
        AudioManager.instance.PlayClick();
        HidePanel();
        RechargeScript.Instance.ShowPanel();
    }
    public void OnClickGuid(GameObject go)
    {
        AudioManager.instance.PlayClick();
        HidePanel();
        // Passes TaskScript's guide constant; the paid entry path calls LevelToJJC with no
        // argument.
        TaskScript.Instance.LevelToJJC(TaskScript.JJC_GUID);
    }
    public void OnClickEnter(GameObject go)
    {
        AudioManager.instance.PlayClick();

        // A shown pop-up consumes the click before any cost is charged.
        if (CheckAndShowEnterJJC()) return;

        Cup c = ConfigData.cup[GetJJCLv()];
        // A Cost of 200 charges Money, 201 charges Daimond, and any other code charges nothing. If
        // funds are short, a tip is shown and the method returns while the panel is still open.
        // Example: Costnum 50 with Money 40 shows the tip and deducts nothing.
        if (c.Cost == 200)
        {
            if (c.Costnum <= GameDataScript.Money)
                GameDataScript.SetMoney(GameDataScript.Money - c.Costnum);
            else
            {
                BattleMap.ShowTips("金币不足！");
                return;
            }
        }
        else if (c.Cost == 201)
        {
            if (c.Costnum <= GameDataScript.Daimond)
            {
                GameDataScript.SetDaimond(GameDataScript.Daimond - c.Costnum);
                AnalyseScript.Instance.Cost("10005", c.Costnum);
            }
            else
            {
                BattleMap.ShowTips("钻石不足！");
                return;
            }
        }

        // Runs only after a successful charge: it clears the hint flag, refreshes the task hints
        // and the currency labels, then leaves the panel.
        GameDataScript.CzHint = false;
        TaskScript.Instance.CheckHintShow();
        FlushMoneyData();
        HidePanel();

        //跳转逻辑
        TaskScript.Instance.LevelToJJC();

    }

    /// <summary>
    /// 是否弹窗
    /// </summary>
    private bool CheckAndShowEnterJJC()
    {
        // The return value tells the caller to stop. The flag path returns false once and resets
        // the flag, so a caller can bypass the bag warning for exactly one entry.
        if (JJCEnterOk) { JJCEnterOk = false; return false; }

        // Free bag cells left means the pop-up is shown and entry is halted.
        if (GameDataScript.BagCellLeft() > 0)
        {
            PopMsgScript.Instance.ParamStr = "背包道具不满，胜率不高哦！赶紧去商店补充道具吧！";
            PopMsgScript.Instance.ShowPanel("友情提示");
            return true;
        }

        return false;

    }


    public void ShowPanel()
    {
        GameControy.instance.HideMainPanel();
        UIPanel.SetActive(true);

        UpdateView();
    }

    public void HidePanel()
    {
        UIPanel.SetActive(false);
        GameControy.instance.ShowMainPanel();
    }
    private void  UpdateView()
    {
        //Finger
        m_value.Finger.gameObject.SetActive(GameDataScript.TaskStatus == TaskScript.NOT_ACCEPT);

        FlushJJCData();
        FlushLeftData();
        FlushMoneyData();
    }


    ////左侧数据刷新
    private void  FlushLeftData()
    {
        // The list is built once. The first call finds the grid empty and creates one item per Cup
        // whose Show is nonzero; later calls only toggle CurrentBg. Example: at level 3, items
        // with MyLv 1 to 3 show it.
        if(m_value.Grid.transform.childCount>0)
        {
            JJCItemValueScript value ;
            int curJjcLv = GetJJCLv() ; 
            for(int i=0;i<m_value.Grid.transform.childCount;i++)
            {
                value = m_value.Grid.transform.GetChild(i).GetComponent<JJCItemValueScript>();
                value.CurrentBg.gameObject.SetActive(value.MyLv <= curJjcLv);
            }
        }
        else
        {
            int curJjcLv = GetJJCLv() ;
            GameObject obj;          
            foreach (Cup c in ConfigData.cup.Values)
            {
                if (c.Show == 0) continue;
                obj = GameObject.Instantiate(m_value.PrefabItem);
                JJCItemValueScript value = obj.GetComponent<JJCItemValueScript>();
                value.MyLv = c.ID;
                value.LeftTag.spriteName = c.Icon;
                value.TitleName.text = c.Name;
                value.Dec.text = "--" + c.Unlock + "--";
                value.RightTag.spriteName = c.Dificon;
                value.RightTagTxt.text = c.Difficult;
				value.RewardTag.spriteName = c.Reward.ToString();
                value.winRewardsDec.text = "获胜奖励:";
                // Both branches use the same text, with X replaced by Fallnum or, when Fallnum is
                // 0 or less, by 0.
                if (c.Fallnum > 0)
                {
                    value.LevelUpDec.text = "达到X晋级".Replace("X", c.Fallnum.ToString());
                }
                else
				{
                    value.LevelUpDec.text = "达到X晋级".Replace("X", 0.ToString());
				}
                value.CurrentBg.gameObject.SetActive(value.MyLv<=curJjcLv);
                m_value.Grid.AddChild(obj.transform);
                obj.transform.localPosition = Vector3.one;
                obj.transform.localScale = Vector3.one;
            }
        }
        // Asks the NGUI grid to lay out its children again after items are added or toggled.
        m_value.Grid.repositionNow = true;
    }

    private void FlushJJCLv()
    {
        // Recursively moves the level until the score fits. It promotes while the score is at
        // least Upgradenum and a next key exists, and demotes while the score is below Fallnum,
        // never going below 1. Example: level 2 needs 100 and level 3 needs 200; a score of 250
        // climbs to 3 and then to 4 if that key exists.
        int curLv = GetJJCLv();//获得当前竞技等级
        int curMMr = GetJJCmmr();//获得竞技mmr值
        Cup cup = ConfigData.cup[curLv];//获得竞技等级配置
        if (curMMr >= cup.Upgradenum)//分值大于等于升级分值 升级
        {
            if (ConfigData.cup.ContainsKey(curLv + 1))//检测是否能升级
            {
                curLv += 1;
                SetJJCLv(curLv);
                FlushJJCLv();//执行下一次检测
            }
        }
        else if (curMMr < cup.Fallnum)//分值小于降级分数 降级
        {
            curLv = curLv - 1 < 1 ? 1 : curLv - 1;
            SetJJCLv(curLv);
            FlushJJCLv();// 执行下一次检测
        }
    }


    //右侧数据刷新
    private void FlushJJCData()
    {
        int curLv = GetJJCLv();//获得当前竞技等级
        int curMMr = GetJJCmmr();//获得竞技mmr值
        Cup cup = ConfigData.cup[curLv];//获得竞技等级配置
        Cup nextCup;
        m_value.Jf.text = curMMr.ToString();
        // The bar fraction is (score − Fallnum) / Upgradenum, or score / Upgradenum when Fallnum
        // is 0 or less. Example: score 150, Fallnum 100, Upgradenum 300 gives 50/300 ≈ 0.17 and
        // text "150/300".
        float downTmp = cup.Fallnum > 0 ? curMMr - cup.Fallnum : curMMr;
        float upTmp = cup.Upgradenum;
        m_value.slider.value = downTmp / upTmp;
        m_value.sliderTxt.text = curMMr.ToString() + "/" + upTmp.ToString();
        m_value.CurTag.spriteName = cup.Icon.ToString();
        m_value.CurTilte.text = cup.Name;
        // At the highest configured level the next-level icon and title are blanked.
        if (ConfigData.cup.ContainsKey(curLv + 1))
        {
            nextCup = ConfigData.cup[curLv + 1];
            m_value.NextTag.spriteName = nextCup.Icon.ToString();
            m_value.NextTilte.text = nextCup.Name;
        }
        else
        {
            m_value.NextTag.spriteName = string.Empty;
            m_value.NextTilte.text = string.Empty;
        }
        // The text depends only on whether Cost is 200.
        m_value.Dec.text = cup.Cost == 200 ? "此段位获胜将获得大量金币" : "此段位获胜将获得大量钻石";
        m_value.CostTag.spriteName = cup.Cost.ToString();
        m_value.enterCost.text = cup.Costnum.ToString();
    }

    public void FlushMoneyData()
    {
        m_value.Gold.text = GameDataScript.Money.ToString();
        m_value.Daimond.text = GameDataScript.Daimond.ToString();
    }

    public bool JJC_Is_Guid()
    {
        return GetJJCGuid() > 0;
    }

    public void JJC_Play_Guid()
    {
        // The flag is written once; later calls see it set and do nothing.
        if (!JJC_Is_Guid())
        {
            SetJJCGuid(1);
        }
    }  

    public float JJCAiEcho()
    {
        int curLv = GetJJCLv();
        Cup cup = ConfigData.cup[curLv];

        // The upper bound gets +1 because integer Random.Range excludes its maximum. The value is
        // then divided by 1000, so bounds 500 and 800 give 0.5 to 0.8.
        float R = Random.Range(cup.Aireactionmin, cup.Aireactionmax + 1);

        return R / 1000;
    }

    public float JJCAiSpeed()
    {
        int curLv = GetJJCLv();
        Cup cup = ConfigData.cup[curLv];

        return Random.Range(cup.Aispeedmin, cup.Aispeedmax);
    }

    public int JJCAiHp()
    {
        int curLv = GetJJCLv();
        Cup cup = ConfigData.cup[curLv];
        return Random.Range(cup.Aihpmin, cup.Aihpmax + 1);
    }

    public int JJCAiBaseHp(int Camp)
    {
        int curLv = GetJJCLv();
        Cup cup = ConfigData.cup[curLv];
        // Camp 1 gets the player base HP; every other camp value gets the monster base HP.
        if (Camp == 1)
        {
            return cup.Playerbasehp;
        }
        else
        {
            return cup.Monsterbasehp;
        }
    }

    public int JJCAiSkillID()
    {
        int curLv = GetJJCLv();
        return ConfigData.cup[curLv].Aiskill;
    }

    public int JJCAiSkillCD()
    {
        int curLv = GetJJCLv();
        Cup cup = ConfigData.cup[curLv];
        return Random.Range(cup.Aicdmin, cup.Aicdmax + 1);
    }

    /// <summary>
    /// Adds the Reward item to the bag right away, in an amount drawn from the win or the lose
    /// range. It returns the item id and amount as strings, which FinishJJCFight parses back into
    /// its reward dictionary.
    /// </summary>
    public string[] JJCRewords(bool IsWin)
    {
        int curLv = GetJJCLv();
        Cup cup = ConfigData.cup[curLv];
        string[] rewards = new string[2];
        if (IsWin)
        {
            int Val = Random.Range(cup.Minnum, cup.Maxnum + 1);
            GameDataScript.BagPropsAdd(cup.Reward, Val);            
            rewards[0] = cup.Reward.ToString();
            rewards[1] = Val.ToString();
        }
        else
        {
            int Val = Random.Range(cup.RewardloseMin, cup.RewardloseMax + 1);
            GameDataScript.BagPropsAdd(cup.Reward, Val);
            rewards[0] = cup.Reward.ToString();
            rewards[1] = Val.ToString();
        }
        return rewards;
    }

    public float JJCAiAttackPlayerRate()
    {
        int curLv = GetJJCLv();
        return ConfigData.cup[curLv].Attackchance;
    }

    public int GetJJCLvMax()
    {
        // Returns the current level, which is 100 in guide mode.
        return GetJJCLv();
    }

    public int GetJJCTaskId()
    {
        int curLv = GetJJCLv();
        Cup cup = ConfigData.cup[curLv];
        return Random.Range(cup.Taskmin, cup.Taskmax + 1);
    }


    public void FinishJJCFight(bool IsWin)
    {
        int curLv = GetJJCLv();
        int curMMr = GetJJCmmr();
        Cup cup = ConfigData.cup[curLv];
        Dictionary<int, int> dic = new Dictionary<int, int>();

        // Only JJCMode changes the score. On a loss the drawn value is added, not subtracted, and
        // the total is clamped at 0.
        if (BattleMap.instance.gameType == GameType.JJCMode)
        {
            if (IsWin)
            {
                int R = Random.Range(cup.Getmin, cup.Getmax + 1);
                SetJJCmmr(curMMr + R);
                // The score change is stored under key 474 next to the item rewards shown later.
                dic.Add(474, R);
            }
            else
            {
                int R = Random.Range(cup.Lossmin, cup.Lossmax + 1);
                SetJJCmmr(Mathf.Max(0, curMMr + R));
                dic.Add(474, R);
            }
        }

        string[] WordsArr = JJCRewords(IsWin);
        // Dictionary.Add throws on a repeated key, so the reward id must differ from 474 and from
        // the unlock item added below.
        dic.Add(int.Parse(WordsArr[0]), int.Parse(WordsArr[1]));
        // Re-evaluating the level after the score change means newcup below reflects any promotion
        // from this fight.
        FlushJJCLv();

        if (BattleMap.instance.gameType == GameType.JJCMode && IsWin)
        {
            TrophyScript.Instance.TrophyTrigger(TrophyScript.JJC_WIN, 1);
            TrophyScript.Instance.TrophyTrigger(TrophyScript.JJC_MMR, GetJJCmmr());

            //获得一个解锁道具
            Cup newcup = ConfigData.cup[GetJJCLv()];
            // Grants the new level's unlock item only if it is not already in FristGetProps.
            if (newcup.Unlockprop > 0 && !GameDataScript.FristGetProps.Contains(newcup.Unlockprop))
            {
                GameDataScript.BagPropsAdd(newcup.Unlockprop, 1, 0, true);
                dic.Add(newcup.Unlockprop, 1);
                StartCoroutine(ShowJJCUnlockProps("X 解锁".Replace("X", ConfigData.props[newcup.Unlockprop].Name)));
            }
        }

        // The reward panel opens about 3 seconds of unpaused time later; see ShowJJCTaskRewards.
        StartCoroutine(ShowJJCTaskRewards(dic, 2.5f));
    }

    IEnumerator ShowJJCUnlockProps(string str)
    {
        // Waits 2.5 seconds so the unlock text follows the fight result.
        yield return new WaitForSeconds(2.5f);
        BattleMap.instance.chapterLogShow.SetLabelShow(str);
    }

    IEnumerator ShowJJCTaskRewards(Dictionary<int, int> dic, float Gap)
    {
        // Polls every 0.5 s by starting a new copy of itself. While gameStop is set, Gap does not
        // fall. Tracing Gap 2.5: it falls to 2.0, 1.5, 1.0, 0.5 and 0.0, and the sixth call shows
        // the panel, about 3.0 s of unpaused waiting in all.
        yield return new WaitForSeconds(0.5f);
        if (BattleMap.instance.gameStop)
        {
            StartCoroutine(ShowJJCTaskRewards(dic, Gap));
        }
        else if (Gap > 0)
        {
            Gap -= 0.5f;
            StartCoroutine(ShowJJCTaskRewards(dic, Gap));
        }
        else
        {
            RewardScript.Instance.ShowPanel(dic, "jjc_reward");
        }
    }



    public float GetPropsFlushGap()
    {
        int curLv = GetJJCLv();

        // Amuse mode uses its own refresh interval; every other mode uses Interval.
        if (BattleMap.instance.gameType == GameType.JJCAmuseMode)
        {
            return ConfigData.cup[curLv].Amuseinterval;
        }
        else
        {
            return ConfigData.cup[curLv].Interval;
        }
    }

    public int FlushPropsNum()
    {
        int curLv = GetJJCLv();
        Cup cup = ConfigData.cup[curLv];
        // Weighted pick over 1..Totalweight using running sums. Example: weights 10, 20, 30, 20
        // with total 100 give R 1–10 → 1, 11–30 → 2, 31–60 → 3, 61–80 → 4 and 81–100 → 5. Count 5
        // gets whatever weight remains.
        int R = Random.Range(1, cup.Totalweight + 1);

        if (R <= cup.PropWeight1)
        {
            return 1;
        }
        else if (R <= cup.PropWeight1 + cup.PropWeight2)
        {
            return 2;
        }
        else if (R <= cup.PropWeight1 + cup.PropWeight2 + cup.PropWeight3)
        {
            return 3;
        }
        else if (R <= cup.PropWeight1 + cup.PropWeight2 + cup.PropWeight3 + cup.PropWeight4)
        {
            return 4;
        }
        else
        {
            return 5;
        }

    }

    public void GMSetJJCLv(int ParamLv)
    {
        // A value of 0 sets the score to the current level's Upgradenum and steps up one level if
        // a next key exists. FlushJJCLv is not called here.
        if (ParamLv == 0)
        {
            int Lv = GetJJCLv();
            SetJJCmmr(ConfigData.cup[Lv].Upgradenum);
            if (ConfigData.cup.ContainsKey(Lv + 1))
            {
                SetJJCLv(Lv + 1);
            }
            UpdateView();
        }
        else if (ParamLv > 0)
        {
            // An unknown positive level changes nothing but still refreshes the view, and negative
            // values do nothing. Level 1 starts at score 0; higher levels start at Fallnum + 1,
            // just above demotion.
            if (ConfigData.cup.ContainsKey(ParamLv))
            {
                SetJJCLv(ParamLv);

                if (ParamLv == 1)
                    SetJJCmmr(0);
                else
                    SetJJCmmr(ConfigData.cup[ParamLv].Fallnum + 1);
            }
            UpdateView();
        }
    }


}
