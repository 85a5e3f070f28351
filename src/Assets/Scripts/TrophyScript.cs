/*
 * Runs the achievement panel and tracks achievement progress. TrophyTrigger stores a new value for
 * a trophy type, and CheckTrophyLvFinish compares that value with the current tier's threshold,
 * setting a finish flag and refreshing the item. Clicking a finished item calls OnItemClick, which
 * pays that tier's diamonds, moves the trophy up one tier and re-checks the new tier. Tier, value
 * and flag are kept in the GameDataScript dictionaries keyed by trophy type and saved through
 * BattleMap; tiers run 1 to 5, and 6 means done.
 */
using UnityEngine;
using System.Collections.Generic;

public class TrophyScript : MonoBehaviour
{
	/// <summary>
	/// Trophy type IDs, used as keys into ConfigData.trophy and the GameDataScript trophy
	/// dictionaries.
	/// </summary>
	public const int GAIN_MONEY = 1;
	public const int KILL_MONSTER = 2;
	public const int DUG_SOIL = 3;
	public const int GAIN_MINERAL = 4;
	public const int DEPTH_OF_DUG = 5;
	public const int ENDLESS_MAX_DUG_TIMES = 6;
	public const int DEATH_TIMES = 7;
	public const int ALL_SKILL_LV = 8;
	public const int USE_PROPS = 9;
	public const int CHAPTER_FINISH = 10;
	public const int GAIN_JEWELLERY = 11;
	public const int GAIN_MESS = 12;
	public const int GAIN_CHESE = 13;
	public const int GAIN_YCBW = 14;
	public const int JJC_WIN = 15;
	public const int JJC_MMR = 16;

	/// <summary>
	/// Set in Awake; other scripts, such as the item buttons, reach the panel through it.
	/// </summary>
	public static TrophyScript Instance;
	public GameObject UITrophy;
	/// <summary>
	/// Cached from UITrophy in Awake, which Unity runs before OnEnable, so the handler wiring there
	/// can use it.
	/// </summary>
	TrophyValueScript m_value = null;

	void Awake()
	{
		Instance = this;
		UITrophy.SetActive(false) ;
		m_value = UITrophy.GetComponent<TrophyValueScript>();
		InitLbText();
	}

	private void InitLbText()
	{
		m_value.lbTitle.text = "成就";
		m_value.lbClose.text = "关 闭";
	}

	void OnEnable()
	{
		// Handlers are added on enable and removed on disable, so toggling this object does not
		// stack duplicate click handlers.
		UIEventListener.Get(m_value.close.gameObject).onClick += OnClickClose;
		UIEventListener.Get(m_value.Resource.gameObject).onClick += OnClickResource;
		
	}
	
	void OnDisable()
	{
		UIEventListener.Get(m_value.close.gameObject).onClick -= OnClickClose;	
		UIEventListener.Get(m_value.Resource.gameObject).onClick -= OnClickResource;
		
	}
	
	void OnDestroy()
	{
		// Removing a delegate that is not attached does nothing in C#, so repeating the removal
		// after OnDisable has no effect.
		UIEventListener.Get(m_value.close.gameObject).onClick -= OnClickClose;
		UIEventListener.Get(m_value.Resource.gameObject).onClick -= OnClickResource;
	}
	

	
	/// <summary>
	/// Claims the reward for the clicked item's current tier. Tier n pays numN diamonds, moves the
	/// trophy to tier n+1 and re-evaluates the finish flag; for example, tier 1 with num1 = 20 adds
	/// 20 diamonds and sets tier 2. Any other tier pays nothing and opens no popup, but the method
	/// still saves and hides the finger.
	/// </summary>
	public void OnItemClick(GameObject go)
	{
		AudioManager.instance.PlayClick();
		TrophyItemValueScript gs = go.GetComponent<TrophyItemValueScript>();
		Trophy tro = ConfigData.trophy[gs.ID];
		Dictionary<int , int> rewardDic = new Dictionary<int, int>();

		switch(GameDataScript.TrophyCurrentLv[gs.ID])
		{
		case 1:
				GameDataScript.SetDaimond(GameDataScript.Daimond+tro.num1);
			AnalyseScript.Instance.Gain(tro.num1, 5);
				GameDataScript.SetTrophyLv(gs.ID, 2);
			SetTrophyLvfinish(gs.ID,2);
				// Redraws the same item in place, so its stars, text and background match the new
				// tier.
				ShowTrophyItem(gs.ID,gs);
			FlushMoneyData();
			m_value.Grid.repositionNow = true;
			rewardDic.Add(201, tro.num1);
				break;
		case 2:
				GameDataScript.SetDaimond(GameDataScript.Daimond+tro.num2);
			AnalyseScript.Instance.Gain(tro.num2, 5);
				GameDataScript.SetTrophyLv(gs.ID, 3);
			SetTrophyLvfinish(gs.ID,3);
				ShowTrophyItem(gs.ID,gs);
			FlushMoneyData();
			m_value.Grid.repositionNow = true;
			rewardDic.Add(201, tro.num2);
				break;
		case 3:
				GameDataScript.SetDaimond(GameDataScript.Daimond+tro.num3);
			AnalyseScript.Instance.Gain(tro.num3, 5);
				GameDataScript.SetTrophyLv(gs.ID, 4);
			SetTrophyLvfinish(gs.ID,4);
				ShowTrophyItem(gs.ID,gs);
			FlushMoneyData();
			m_value.Grid.repositionNow = true;
			rewardDic.Add(201, tro.num3);

				break;
		case 4:
				GameDataScript.SetDaimond(GameDataScript.Daimond+tro.num4);
			AnalyseScript.Instance.Gain(tro.num4, 5);
				GameDataScript.SetTrophyLv(gs.ID, 5);
			SetTrophyLvfinish(gs.ID,5);
				ShowTrophyItem(gs.ID,gs);
			FlushMoneyData();
			m_value.Grid.repositionNow = true;
			rewardDic.Add(201, tro.num4);

				break;
		case 5:
				GameDataScript.SetDaimond(GameDataScript.Daimond+tro.num5);
			AnalyseScript.Instance.Gain(tro.num5, 5);
				GameDataScript.SetTrophyLv(gs.ID, 6);
			SetTrophyLvfinish(gs.ID,6);
				ShowTrophyItem(gs.ID,gs);
			FlushMoneyData();
			m_value.Grid.repositionNow = true;
			rewardDic.Add(201, tro.num5);

				break;
				
		default:
			break;
        }

        BattleMap.instance.SaveTrophy();
		if(m_value.finger.gameObject.activeInHierarchy)
		{
			m_value.finger.SetActive(false);
		}

		// Only a paid tier adds an entry, so the reward popup is skipped when nothing was paid.
		if(rewardDic.Count > 0)
		{
			RewardScript.Instance.ShowPanel(rewardDic,"trophy_reward");
		}
    }

	/// <summary>
	/// Recomputes the finish flag for the tier just entered. The flag is cleared first because
	/// CheckTrophyLvFinish only marks a tier finished while the flag is 0; the previous tier's 1
	/// would otherwise block it. Tier 6 leaves the flag at 0.
	/// </summary>
	private void SetTrophyLvfinish(int TrophyId, int TrophyLv)
	{
		GameDataScript.SetTrophyCurrentLvFinish(TrophyId,0);
		if(TrophyLv < 6 && CheckTrophyLvFinish(TrophyId,TrophyLv))
		{
			GameDataScript.SetTrophyCurrentLvFinish(TrophyId,1);
		}
		else
		{
			GameDataScript.SetTrophyCurrentLvFinish(TrophyId,0);
		}
	}

	void OnClickClose(GameObject go)
	{
		AudioManager.instance.PlayClick();

		HidePanel();
	}

	void OnClickResource(GameObject go)
	{
		AudioManager.instance.PlayClick();

		RechargeScript.Instance.ShowPanel();
	}

	public void ShowPanel()
	{
		GameControy.instance.HideMainPanel();
		UITrophy.gameObject.SetActive(true);

		UpdateView();
	}


	/// <summary>
	/// Clears the achievement hint flag that CheckTrophyLvFinish sets, then asks TaskScript to
	/// re-evaluate its hint display.
	/// </summary>
	public void HidePanel()
	{
		UITrophy.gameObject.SetActive(false);
		GameControy.instance.ShowMainPanel();
		GameDataScript.NzjHint = false;
		TaskScript.Instance.CheckHintShow();
	}

	#region 成就事件

	/// <summary>
	/// Records AddValue for a trophy type, then checks the current tier. It does nothing until
	/// TaskId passes the OpenTask of the NPC_NZJ entry. It also does nothing when the type is
	/// missing from config, is disabled, or is past tier 5. A type with no stored tier counts as
	/// tier 1.
	/// </summary>
	public void TrophyTrigger(int TrophyType ,int AddValue)
	{
		if(GameDataScript.TaskId > ConfigData.NPC[TaskScript.NPC_NZJ].OpenTask)
		{
			if(!ConfigData.trophy.ContainsKey(TrophyType)){
				return;
			}
			if(ConfigData.trophy[TrophyType].Enable != 1){
				return;
			}

			int CurrentLv = 1;
			if(GameDataScript.TrophyCurrentLv.ContainsKey(TrophyType)){
				CurrentLv = GameDataScript.TrophyCurrentLv[TrophyType];
				if(CurrentLv > 5){
					return ;
				}
			}

			// These four types call SetTrophyValue with the extra true argument; all other types
			// use the two-argument form.
			if(TrophyType == ENDLESS_MAX_DUG_TIMES || TrophyType == DEPTH_OF_DUG ||
				TrophyType == ALL_SKILL_LV || TrophyType == JJC_MMR){
				GameDataScript.SetTrophyValue(TrophyType, AddValue, true);
			}else{
				GameDataScript.SetTrophyValue(TrophyType, AddValue);
			}

			CheckTrophyLvFinish(TrophyType, CurrentLv);
		}
	}


	/// <summary>
	/// Returns true only when the stored value has reached the given tier's rank and the finish
	/// flag is still 0, so a flagged tier is not announced twice. For example, rank2 = 50 with a
	/// value of 62 at tier 2 gives true. On success it sets the flag, refreshes the item, raises
	/// the hint, shows a banner with the trophy name in place of X, and saves. Tiers outside 1 to 5
	/// return false.
	/// </summary>
	private bool CheckTrophyLvFinish(int TrophyType , int TrophyLv)
	{
		int TrophyValue = GameDataScript.TrophyCurrentValue[TrophyType];
		Trophy tro = ConfigData.trophy[TrophyType];
		bool isfinish = false;
		
		switch(TrophyLv)
		{
		case 1:
			if(tro.rank1 <= TrophyValue && GameDataScript.TrophyCurrentLvFinish[TrophyType] == 0){
				isfinish = true;
			}
			break;
		case 2:
			if(tro.rank2 <= TrophyValue && GameDataScript.TrophyCurrentLvFinish[TrophyType] == 0){
				isfinish = true;		
			}
			break;
		case 3:
			if(tro.rank3 <= TrophyValue && GameDataScript.TrophyCurrentLvFinish[TrophyType] == 0){
				isfinish = true;
			}
			break;
		case 4:
			if(tro.rank4 <= TrophyValue && GameDataScript.TrophyCurrentLvFinish[TrophyType] == 0){
				isfinish = true;
			}
			break;
		case 5:
			if(tro.rank5 <= TrophyValue && GameDataScript.TrophyCurrentLvFinish[TrophyType] == 0){
				isfinish = true;
			}
			break;
		}

		if(isfinish)
		{
			GameDataScript.SetTrophyCurrentLvFinish(TrophyType,1);
			UpdateView(TrophyType);
			GameDataScript.NzjHint = true;
			TaskScript.Instance.CheckHintShow();
			BattleMap.instance.chapterLogShow.gameObject.SetActive(true);
			BattleMap.instance.chapterLogShow.SetLabelShow("X 成就达成".Replace("X",tro.Name));
			BattleMap.instance.SaveTrophy();
		}
		return isfinish;
	}

	#endregion 

	/// <summary>
	/// Refreshes the single grid item whose ID matches; if the grid holds no such item, nothing
	/// changes.
	/// </summary>
	private void UpdateView(int TroId)
	{
		int itemcount = m_value.Grid.transform.childCount;
		for(int i = 0 ; i < itemcount ; ++i){
			if(TroId == m_value.Grid.transform.GetChild(i).gameObject.GetComponent<TrophyItemValueScript>().ID){
				ShowTrophyItem(TroId,m_value.Grid.transform.GetChild(i).gameObject.GetComponent<TrophyItemValueScript>());
				m_value.Grid.repositionNow = true;
				break;
			}
		}

	}


	/// <summary>
	/// Rebuilds the whole list. Items whose finish flag is 1 are added first, and they turn the
	/// finger on. Then every enabled trophy without a positive flag is added, so an item with flag
	/// 1 appears only once.
	/// </summary>
	private void UpdateView()
	{
		if(m_value.Grid.transform.childCount > 0)
		{
			for(int i = 0 ; i < m_value.Grid.transform.childCount;++i)
			{
				// Destroy is deferred to the end of the frame, so childCount stays the same while
				// this loop runs.
				Destroy(m_value.Grid.transform.GetChild(i).gameObject);
			}
		}


		m_value.finger.SetActive(false);
		foreach(KeyValuePair<int , int> pair in GameDataScript.TrophyCurrentLvFinish)
		{
			if(pair.Value == 1)
			{
				GameObject item = Instantiate(m_value.PrefabItem);
				TrophyItemValueScript gs = item.GetComponent<TrophyItemValueScript>();
				ShowTrophyItem(pair.Key, gs);

				m_value.Grid.AddChild(item.transform);
				item.transform.localPosition = Vector3.one;
				item.transform.localScale = Vector3.one;
				if(!m_value.finger.gameObject.activeInHierarchy)
				{
					m_value.finger.SetActive(true);
				}
			}
		}

		foreach(Trophy tro in ConfigData.trophy.Values)
		{
			if(GameDataScript.TrophyCurrentLvFinish.ContainsKey(tro.ID) && GameDataScript.TrophyCurrentLvFinish[tro.ID] > 0)
			{
				continue;
			}
			if(tro.Enable != 1){
				continue;
			}
			GameObject item = Instantiate(m_value.PrefabItem);
			TrophyItemValueScript gs = item.GetComponent<TrophyItemValueScript>();
			ShowTrophyItem(tro.ID, gs);

			m_value.Grid.AddChild(item.transform);
			item.transform.localPosition = Vector3.one;
			item.transform.localScale = Vector3.one;
		}

		FlushMoneyData();
		m_value.Grid.repositionNow = true;
	}

	/// <summary>
	/// Copies the current Money and Daimond values into the header labels; OnItemClick calls it
	/// after paying diamonds.
	/// </summary>
	public void FlushMoneyData()
	{
		m_value.MoneyNum.text = GameDataScript.Money.ToString();
		m_value.DiamondNum.text = GameDataScript.Daimond.ToString();
	}

	/// <summary>
	/// 刷新UIItem
	/// </summary>
	private void ShowTrophyItem(int ID , TrophyItemValueScript gs)
	{
		// Binds the item to ID and draws its current tier. Tier n shows n-1 stars, the reward
		// numN, and the description with X replaced by value/rankN; a value of 12 against rank2 =
		// 50 gives 12/50. Bg2 replaces Bg once the value reaches the rank.
		gs.ID = ID;
		Trophy tro = ConfigData.trophy[ID];
		// Seeds a 0 value so that the later TrophyCurrentValue lookups find an entry.
		if(!GameDataScript.TrophyCurrentValue.ContainsKey(ID))
		{
			GameDataScript.SetTrophyValue(ID, 0);	
		}
		gs.Title.text = tro.Name;
		gs.Finish.gameObject.SetActive(false);

		gs.Rewards.gameObject.SetActive(true);
		switch(GameDataScript.TrophyCurrentLv[ID])
		{
		case 1:
				gs.star1.gameObject.SetActive(false);
				gs.star2.gameObject.SetActive(false);
				gs.star3.gameObject.SetActive(false);
				gs.star4.gameObject.SetActive(false);
				gs.star5.gameObject.SetActive(false);
				gs.Dec.text = tro.Description.Replace("X",GameDataScript.TrophyCurrentValue[ID].ToString()+"/"+tro.rank1);
				gs.RewardsValue.text = "X"+tro.num1.ToString();
				if(tro.rank1 > GameDataScript.TrophyCurrentValue[ID]){
					gs.Bg.gameObject.SetActive(true);
					gs.Bg2.gameObject.SetActive(false);
				}else{
					gs.Bg2.gameObject.SetActive(true);
					gs.Bg.gameObject.SetActive(false);
				}
				break;
		case 2:
				gs.star1.gameObject.SetActive(true);
				gs.star2.gameObject.SetActive(false);
				gs.star3.gameObject.SetActive(false);
				gs.star4.gameObject.SetActive(false);
				gs.star5.gameObject.SetActive(false);
				gs.Dec.text = tro.Description.Replace("X",GameDataScript.TrophyCurrentValue[ID].ToString()+"/"+tro.rank2);
				gs.RewardsValue.text = "X"+tro.num2.ToString();
				if(tro.rank2 > GameDataScript.TrophyCurrentValue[ID]){
					gs.Bg.gameObject.SetActive(true);
					gs.Bg2.gameObject.SetActive(false);
				}else{
					gs.Bg2.gameObject.SetActive(true);
					gs.Bg.gameObject.SetActive(false);
				}
				break;
		case 3:
				gs.star1.gameObject.SetActive(true);
				gs.star2.gameObject.SetActive(true);
				gs.star3.gameObject.SetActive(false);
				gs.star4.gameObject.SetActive(false);
				gs.star5.gameObject.SetActive(false);
				gs.Dec.text = tro.Description.Replace("X",GameDataScript.TrophyCurrentValue[ID].ToString()+"/"+tro.rank3);
				gs.RewardsValue.text = "X"+tro.num3.ToString();
				if(tro.rank3 > GameDataScript.TrophyCurrentValue[ID]){
					gs.Bg.gameObject.SetActive(true);
					gs.Bg2.gameObject.SetActive(false);
				}else{
					gs.Bg2.gameObject.SetActive(true);
					gs.Bg.gameObject.SetActive(false);
				}
				break;
		case 4:
				gs.star1.gameObject.SetActive(true);
				gs.star2.gameObject.SetActive(true);
				gs.star3.gameObject.SetActive(true);
				gs.star4.gameObject.SetActive(false);
				gs.star5.gameObject.SetActive(false);
				gs.Dec.text = tro.Description.Replace("X",GameDataScript.TrophyCurrentValue[ID].ToString()+"/"+tro.rank4);
				gs.RewardsValue.text = "X"+tro.num4.ToString();
				if(tro.rank4 > GameDataScript.TrophyCurrentValue[ID]){
					gs.Bg.gameObject.SetActive(true);
					gs.Bg2.gameObject.SetActive(false);
				}else{
					gs.Bg2.gameObject.SetActive(true);
					gs.Bg.gameObject.SetActive(false);
				}
				break;
		case 5:
				gs.star1.gameObject.SetActive(true);
				gs.star2.gameObject.SetActive(true);
				gs.star3.gameObject.SetActive(true);
				gs.star4.gameObject.SetActive(true);
				gs.star5.gameObject.SetActive(false);
				gs.Dec.text = tro.Description.Replace("X",GameDataScript.TrophyCurrentValue[ID].ToString()+"/"+tro.rank5);
				gs.RewardsValue.text = "X"+tro.num5.ToString();
				if(tro.rank5 > GameDataScript.TrophyCurrentValue[ID]){
					gs.Bg.gameObject.SetActive(true);
					gs.Bg2.gameObject.SetActive(false);
				}else{
					gs.Bg2.gameObject.SetActive(true);
					gs.Bg.gameObject.SetActive(false);
				}
				break;
		// Any tier past 5 draws as completed: all stars, the Finish label, no reward, and Bg
		// instead of Bg2, so clicks are ignored.
		default:
				gs.star1.gameObject.SetActive(true);
				gs.star2.gameObject.SetActive(true);
				gs.star3.gameObject.SetActive(true);
				gs.star4.gameObject.SetActive(true);
				gs.star5.gameObject.SetActive(true);
				gs.Bg.gameObject.SetActive(true);
				gs.Bg2.gameObject.SetActive(false);
				gs.Finish.gameObject.SetActive(true);
				gs.Rewards.gameObject.SetActive(false);
				gs.Dec.text = string.Empty;
				break;
		}
	}
}
