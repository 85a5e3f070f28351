/*
 * Keeps the player's saved state in static fields and dictionaries that the whole game reads and
 * writes, so nothing here needs an instance. Setters store a value, often save it to PlayerPrefs,
 * and refresh the hero or open UI panels. Item gains enter through BagPropsAdd, which branches on
 * the configured item type. It can credit currency, add to the item bag or the separate ore bag,
 * open a chest or move the hero, then fires task, UI and pickup effects. Bag capacity counts
 * summed quantities, not distinct ids. Use goes through BagPropsUse, and an emptied item frees its
 * quick-use slot in UseList (keys 1 to 3), which is refilled from another owned item.
 */
using System.Collections.Generic;
using System;
using UnityEngine;


public class GameDataScript  {
	public static int Money;
	public static int Daimond;
	public static int Power;             
	public static int LastPowerRecoverTs;
	/// <summary>
	/// Limit on the summed quantity of all entries in PropsList, checked by BagCellLeft;
	/// SetBagAdvLv derives it from the advanced bag level.
	/// </summary>
	public static int BagCellMax;		 
	/// <summary>
	/// Limit on the summed ore quantity in MineList; SetBagLv derives it from
	/// ConfigData.backpackCapacity.
	/// </summary>
	public static int MineCellMax;

	//基地装备等级
	public static int OxygenLv;							//防毒密闭基地装备等级
	public static int DefendLv;							//加厚基地装备等级
	public static int DugLv;								//钻头基地装备等级
	public static int BagLv;								//防毒包裹基地装备等级
	public static int FlyLv;
	public static int ShoesLv;
	
	//进阶装备等级
	public static int DugAdvLv;
	public static int OxygenAdvLv;
	public static int DefendAdvLv;
	public static int BagAdvLv;
	
	//任务数据
	public static int TaskId;
	public static int TaskStatus;
	public static int TaskTarget;
	public static int TaskTargetCur;
	public static int TaskTargetMax;
	public static int OldTaskId;
	public static int OldTaskStatus;
	public static int OldTaskTarget;
	public static int OldTaskTargetCur;
	public static int OldTaskTargetMax;
	
	//记录玩家进度
	public static int Story;
	
	//技能提示
	public static bool CzHint = false;
	public static bool CsmHint = false;
	public static bool GjHint = false;
	public static bool MxjHint = false;
	public static bool NzjHint = false;
	
	public static string Version;
	
	//道具列表[道具id, 数量]
	public static Dictionary<int, int> PropsList = new Dictionary<int, int>();	
	//矿物列表
	public static Dictionary<int, int> MineList = new Dictionary<int, int>();
	//消耗品列表，记录的是使用道具按键的位置，1， 2， 3
	public static Dictionary<int,int> UseList = new Dictionary<int,int>();
	
	//每个成就的当前进度记录
	public static Dictionary<int, int> TrophyCurrentValue = new Dictionary<int, int>();		//<成就ID,值>
	//每个成就的当前等级
	public static Dictionary<int, int> TrophyCurrentLv = new Dictionary<int, int>();			//<成就组ID, 成就等级>
	/// <summary>
	/// SetTrophyValue seeds this with 0 the first time an id appears.
	/// </summary>
	public static Dictionary<int, int> TrophyCurrentLvFinish = new Dictionary<int, int>();	//成就完成情况字典<成就id, 是否完成>
	//已完成的成就（每个成就需达到最后累计值）
	public static List<int> FinishTrophyList = new List<int>();	

	//玩家初次拿到的道具，用于刷进阶表
	public static List<int> FristGetProps = new List<int>();	
		
	
	//  below is getter and setter
	public static void SetVersion(string value) {
		Version = value;
	}
	public static void SetStory(int value) {
		Story = value;
	}	
	
	/// <summary>
	/// Accumulating form: the value is added to the current progress.
	/// </summary>
	public static void SetTrophyValue(int TrophyId, int AddValue) {
		SetTrophyValue(TrophyId , AddValue,false);
	}
	/// <summary>
	/// With Reset the stored value only rises, as a running maximum. With current 5, AddValue 3
	/// keeps 5 and AddValue 8 stores 8. Without Reset, 5 plus 3 stores 8. A new id stores AddValue
	/// in either mode and also gets level 1 and finish 0. Dictionary.Add throws on a duplicate key,
	/// so the id must not already be in TrophyCurrentLv or TrophyCurrentLvFinish.
	/// </summary>
	public static void SetTrophyValue(int TrophyId, int AddValue ,Boolean Reset) {
		if (TrophyCurrentValue.ContainsKey(TrophyId)) {
			int CurValue=TrophyCurrentValue[TrophyId];
			if(Reset)
			{
				if(AddValue>CurValue)
				{
					TrophyCurrentValue.Remove(TrophyId);
					TrophyCurrentValue.Add(TrophyId, AddValue);
				}
			}else{
				TrophyCurrentValue.Remove(TrophyId);
				TrophyCurrentValue.Add(TrophyId, CurValue + AddValue);
			}
		} else {
			TrophyCurrentValue.Add(TrophyId, AddValue);
			TrophyCurrentLv.Add(TrophyId,1);
			TrophyCurrentLvFinish.Add(TrophyId,0);
		}
	}
	
	/// <summary>
	/// Levels only go up: stored 2 with SetValue 3 becomes 3, and SetValue 1 is ignored. An absent
	/// id is stored as given.
	/// </summary>
	public static void SetTrophyLv(int TrophyId,int SetValue) {
		if (TrophyCurrentLv.ContainsKey(TrophyId)) {
			int curValue = TrophyCurrentLv[TrophyId];
			if (curValue < SetValue) {
				TrophyCurrentLv.Remove(TrophyId);
				TrophyCurrentLv.Add(TrophyId,SetValue);
			}
		}else {
			TrophyCurrentLv.Add(TrophyId,SetValue);
		}
	}
	
	/// <summary>
	/// Inserts or overwrites the flag unconditionally, unlike the level, which only rises.
	/// </summary>
	public static void SetTrophyCurrentLvFinish(int TrophyId,int SetValue) {
		if (TrophyCurrentLvFinish.ContainsKey(TrophyId)) {
			TrophyCurrentLvFinish.Remove(TrophyId);
			TrophyCurrentLvFinish.Add(TrophyId, SetValue);
		}else {
			TrophyCurrentLvFinish.Add(TrophyId, SetValue);
		}
	}

	/// <summary>
	/// Refreshes the main money display, then at most one open panel: the first active one in the
	/// order grow, shop, trophy, sign, JJC. The shop case refreshes BagScript. UIEvent.instance and
	/// every panel singleton before the matching one are read without null checks, so they must
	/// exist.
	/// </summary>
	public static void SetMoney(int value) {
		Money = value;
		PlayerPrefs.SetInt("Money", value);

		UIEvent.instance.FlushMoneyData();
		if(GrowScript.Instance.UIGrow.activeInHierarchy)
		{
			GrowScript.Instance.FlushMoneyData();
		}
		else if(ShopScript.Instance.UIShop.activeInHierarchy)
		{
			BagScript.Instance.FlushMoneyData();
		}
		else if(TrophyScript.Instance.UITrophy.activeInHierarchy)
		{
			TrophyScript.Instance.FlushMoneyData();
		}
		else if(SignScript.Instance.UIsign.activeInHierarchy)
		{
			SignScript.Instance.FlushMoneyData();
		}
		else if(JJCScript.Instance.UIPanel.activeInHierarchy)
		{
			JJCScript.Instance.FlushMoneyData();
		}
	}
	
	/// <summary>
	/// Same refresh chain as SetMoney, saved under its own PlayerPrefs key.
	/// </summary>
	public static void SetDaimond(int value) {
		Daimond = value;
		PlayerPrefs.SetInt("Daimond", value);

		UIEvent.instance.FlushMoneyData();
		
		if(GrowScript.Instance.UIGrow.activeInHierarchy)
		{
			GrowScript.Instance.FlushMoneyData();
		}
		else if(ShopScript.Instance.UIShop.activeInHierarchy)
		{
			BagScript.Instance.FlushMoneyData();
		}
		else if(TrophyScript.Instance.UITrophy.activeInHierarchy)
		{
			TrophyScript.Instance.FlushMoneyData();
		}
		else if(SignScript.Instance.UIsign.activeInHierarchy)
		{
			SignScript.Instance.FlushMoneyData();
		}
		else if(JJCScript.Instance.UIPanel.activeInHierarchy)
		{
			JJCScript.Instance.FlushMoneyData();
		}
	}
	
	public static void SetPower(int value) {
		Power = value;
	}
	
	public static void SetLastPowerRecoverTs(int value) {
		LastPowerRecoverTs = value;
	}
	
	/// <summary>
	/// BagLv is the lookup key into backpackCapacity, so it must be a valid entry. The derived ore
	/// capacity is saved together with the level.
	/// </summary>
	public static void SetBagLv(int value) {
		BagLv = value;
		MineCellMax = ConfigData.backpackCapacity[BagLv].OreCapacity;
		PlayerPrefs.SetInt("MineCellMax", MineCellMax);
		PlayerPrefs.SetInt("BagLv", BagLv);
	}
	
	public static void SetBagCellMax(int value) {
		BagCellMax = value;
	}
	
	public static void SetMineCellMax(int value) {
		MineCellMax = value;
	}

	/// <summary>
	/// Forwards false as the hero reset flag.
	/// </summary>
	public static void SetOxygenLv(int value) {
		SetOxygenLv(value, false);
	}
	/// <summary>
	/// The level is saved even when no hero exists; the hero is refreshed only if one does.
	/// </summary>
	public static void SetOxygenLv(int value, Boolean b) {
		OxygenLv = value;
		PlayerPrefs.SetInt("OxygenLv", OxygenLv);
		if(HeroScript.instance != null) {
			HeroScript.instance.ResetOxygenLevel(OxygenLv, b);
		}
	}

	public static void SetDefendLv(int value) {
		DefendLv = value;
		PlayerPrefs.SetInt("DefendLv", DefendLv);
		if(HeroScript.instance != null) {
			HeroScript.instance.ResetDefendUpgrade(DefendLv);
		}
	}

	public static void SetDugLv(int value) {
		DugLv = value;
		PlayerPrefs.SetInt("DugLv", DugLv);
		if(HeroScript.instance != null) {
			HeroScript.instance.ResetDugUpgrade(DugLv);
		}
	}
	
	public static void SetFlyLv(int value){
		FlyLv = value;
		PlayerPrefs.SetInt("FlyLv", FlyLv);
		if(HeroScript.instance != null) {
			HeroScript.instance.ResetFlyUpgrade(FlyLv);
		}
	}
	
	public static void SetShoesLv(int value){
		ShoesLv = value;
		PlayerPrefs.SetInt("ShoesLv", ShoesLv);
		if(HeroScript.instance != null) {
			HeroScript.instance.ResetShoeUpgrade(ShoesLv);
		}
	}

	/// <summary>
	/// Only saved; unlike the other advanced setters it does not touch the hero.
	/// </summary>
	public static void SetDugAdvLv(int value) {
		DugAdvLv = value;
		PlayerPrefs.SetInt("DugAdvLv", DugAdvLv);
	}
	
	public static void SetOxygenAdvLv(int value) {
		OxygenAdvLv = value;
		PlayerPrefs.SetInt("OxygenAdvLv", OxygenAdvLv);
		
		if(HeroScript.instance != null) {
			HeroScript.instance.ResetOxygenAdvLevel(OxygenAdvLv);
		}
	}
	
	public static void SetDefendAdvLv(int value) {
		DefendAdvLv = value;
		PlayerPrefs.SetInt("DefendAdvLv", DefendAdvLv);
		if(HeroScript.instance != null) {
			HeroScript.instance.ResetDefendAdvUpgrade(DefendAdvLv);
		}
	}
	
	/// <summary>
	/// Item bag capacity is the first parameter of the bag advanced entry at this level, saved
	/// right after.
	/// </summary>
	public static void SetBagAdvLv(int value) {
		BagAdvLv = value;
		PlayerPrefs.SetInt("BagAdvLv", BagAdvLv);
		BagCellMax = GrowScript.Instance.GetAdvancedTypePara(GrowScript.BAG_ADVANCED, BagAdvLv)[0];
		PlayerPrefs.SetInt("BagCellMax", BagCellMax);
	}
	
	public static void SetTaskId(int value) {
		TaskId = value;
	}
	
	public static void SetTaskStatus(int value) {
		TaskStatus = value;
	}
	
	public static void SetTaskTarget(int value) {
		TaskTarget = value;
	}
	
	public static void SetTaskTargetCur(int value) {
		TaskTargetCur = value;
	}
	
	public static void SetTaskTargetMax(int value) {
		TaskTargetMax = value;
	}
	
	// 添加道具
	public static bool BagPropsAdd(int PropsId, int num)
    {
		// Uses gain type 2 by default.
		return BagPropsAdd(PropsId, num, 2);
    }
    
    public static bool BagPropsAdd(int PropsId, int num, int GainType)
    {
		return BagPropsAdd(PropsId, num, GainType, false);
    }
	
	/// <summary>
	/// Returns true when the item was credited or its effect applied. Returns false for an unknown
	/// id, a num of 0 or less, or a full bag or ore bag. Types -1, 13 and 18 return inside the
	/// switch and skip the common tail with UpdatePropsUI; the other cases run it.
	/// </summary>
	public static bool BagPropsAdd(int PropsId, int num, int GainType, bool NeedNotCheckBag) //--NeedNotCheckBag==true是不需要判断包裹空间
	{
		if(ConfigData.props.ContainsKey(PropsId) && num > 0)
		{
			int type = ConfigData.props[PropsId].Type;
			switch(type)
			{ 
			// Currency type: id 200 adds to Money and id 201 adds to Daimond, recording GainType.
			// It returns here so the task trigger and pickup effect below do not fire twice.
			case -1:
				if(PropsId == 200) {
					SetMoney(Money + num);
					TrophyScript.Instance.TrophyTrigger(TrophyScript.GAIN_MONEY ,num);	
				}
				else if(PropsId == 201) {
					SetDaimond(Daimond + num);
					AnalyseScript.Instance.Gain(num, GainType);
				}
				TaskScript.Instance.TaskTrigger(TaskScript.GET_PROPS, PropsId, num);
				BattleMap.instance.ShowFlyGoods(PropsId);
				return true;
				
			case 1:
			case 2:
			case 10:
			case 16:
			case 17:
			case 19:
			case 20:
			case 23:
			case 26:
				// SubType 2 is applied to the hero at once instead of being stored. Without a hero
				// nothing is applied, but the tail still runs and returns true.
				if(ConfigData.props[PropsId].SubType == 2) //道具箱子判别
				{				
					if(HeroScript.instance != null) {
						HeroScript.instance.AttackByProps(PropsId, true);
						//设置玩家初次拿到的道具，用于刷进阶表
						AddIfFirstGetProps(PropsId);
					}			
				}else if(BagCellLeft() > 0 || NeedNotCheckBag)
				{
					AddToPropsList(PropsId, num);
					SynUseList(PropsId);
				}else
				{
					return false;
				}
				break;				
				
			// Ores go to MineList under the same one-free-unit check. SubType picks which trophy
			// counter grows.
			case 11:
				if(MineCellLeft() > 0)
				{
					AddToMineList(PropsId, num);
					if(ConfigData.props[PropsId].SubType ==1)
					{
						TrophyScript.Instance.TrophyTrigger(TrophyScript.GAIN_MINERAL, num);
					}
					else if(ConfigData.props[PropsId].SubType ==2)
					{
						TrophyScript.Instance.TrophyTrigger(TrophyScript.GAIN_MESS, num);
					}
					else if(ConfigData.props[PropsId].SubType ==3)
					{
						TrophyScript.Instance.TrophyTrigger(TrophyScript.GAIN_JEWELLERY, num);
					}
					else if(ConfigData.props[PropsId].SubType ==4)
					{
						TrophyScript.Instance.TrophyTrigger(TrophyScript.GAIN_YCBW, num);
					}	
					//提升洞穴最大历史		
					CaveScript.Instance.CaveBestHistory(PropsId);
				}else
				{
					return false;
				}
				break;	
				
			// SubType 2 opens a chest and stores nothing, so num is not used. Otherwise a random
			// amount from Para2 to Para3 is drawn; integer Random.Range excludes its upper end,
			// hence the +1. The amount times num is credited as money or diamonds by Para1. With
			// Para2 10, Para3 20 and num 2, the gain is 20 to 40.
			case 12:
				if(ConfigData.props[PropsId].SubType == 2) //宝箱判别
				{
					if(BagCellLeft() > 0 || NeedNotCheckBag){					
						ChestScript.Instance.OpenChest();
					}
					else
					{
						return false;	//这个时候try提示背包满，不加道具
					}					
				}
				else
				{
					int countRandom = UnityEngine.Random.Range((int)ConfigData.props[PropsId].Para2, (int)ConfigData.props[PropsId].Para3+1);
					if(ConfigData.props[PropsId].Para1 == 200) {
						SetMoney(Money + countRandom * num);
						TrophyScript.Instance.TrophyTrigger(TrophyScript.GAIN_MONEY ,countRandom * num);
					}
					else if(ConfigData.props[PropsId].Para1 == 201) {
						SetDaimond(Daimond + countRandom * num);
						AnalyseScript.Instance.Gain(countRandom * num);
					}
				}
				break;
				
			// Never stored in the bag, so no capacity check applies. It triggers the NPC task with
			// a count of 1 whatever num is.
			case 13:
				TaskScript.Instance.TaskTrigger(TaskScript.SAVE_NPC, PropsId, 1);
				if (PropsId == 465) {
					ShopScript.Instance.AddVipSeconds(4);
				}
				//拿到的是藏宝图，则不判断，直接加，因为不占背包
				//设置玩家初次拿到的道具，用于刷进阶表
				AddIfFirstGetProps(PropsId);
				BattleMap.instance.ShowFlyGoods(PropsId);
				return true;
			// Para1 is the key of a gate in GatePositionDic. If found, the hero moves to the
			// gate's parent position with vertical speed zeroed, and the gate is closed to entry.
			// Integer Random.Range(1, 6) yields 1 to 5, choosing one of five tips.
			case 18:
				int gatePosId = (int)(ConfigData.props[PropsId].Para1);
				if(BattleMap.instance.GatePositionDic.ContainsKey(gatePosId)) 
				{
					GoodItem gate = BattleMap.instance.GatePositionDic[gatePosId].transform.GetComponent<GoodItem>();
					gate.IsCanEnter = false;
					HeroScript.instance.transform.localPosition = gate.transform.parent.transform.localPosition;
					HeroScript.instance.ZeroUpDownSpeed();
					HeroScript.instance.isUseTrans = true;
					int index = UnityEngine.Random.Range(1, 6);
					string str = string.Empty;
					switch(index) {
					case 5:
						str = "哎呀！妈呀！";
						break;
					case 4:
						str = "飞一般的感觉！";
						break;	
					case 3:
						str = "好酷！！";
						break;	
					case 2:
						str = "哇塞！！";
						break;	
					case 1:
						str = "头好晕！";
						break;					
					}
					BattleMap.ShowTips(str);
				}
				else
				{
					BattleMap.ShowTips("看起来什么也没有发生！");
				}
				return true;
			// Other types are stored like regular items under the same capacity rule.
			default:
				if(BagCellLeft() > 0 || NeedNotCheckBag )
				{
					AddToPropsList(PropsId, num);
					SynUseList(PropsId);
				}else
				{
					return false;
				}
				break;
			}
		}else
		{
			Debug.Log("error param input PropsId=" + PropsId + " num = " + num);
			return false;
		}
		
		// Common tail for stored or applied items: refresh the quick-use bar, then fire the task
		// and pickup effect.
		if(UIEvent.instance != null)
		{
			UIEvent.instance.UpdatePropsUI(UseList);
		}
		TaskScript.Instance.TaskTrigger(TaskScript.GET_PROPS, PropsId, num);
		BattleMap.instance.ShowFlyGoods(PropsId);
		return true;
	}
	
	//计算背包剩余可放道具的格子数，是多余BagCellMax的数
	public static int BagCellLeft() {
		int listCount = 0;
		foreach(int propsNum in PropsList.Values)
		{
			listCount = listCount + propsNum;
		}
		return BagCellMax - listCount;
	}
	//计算背包剩余可放某道具的格子数
	public static int BagCellPropsLimit(int propsId) {
		int limit = ConfigData.props[propsId].Limitnum;
		if(limit > 0) {
			int p = 0;
			if(PropsList.ContainsKey(propsId)) {
				p = PropsList[propsId];
			}
			return Mathf.Min(Mathf.Max(0, limit - p), BagCellLeft());
		}
		return BagCellLeft();
	}
	
	public static int MineCellLeft() {
		return MineCellMax - MineListCount();		
	}
	
	public static int MineListCount() {
		int listCount = 0;
		foreach(int propsNum in MineList.Values)
		{
			listCount = listCount + propsNum;
		}
		return listCount;
	}
	
	/// <summary>
	/// Accumulates the quantity and records the first pickup, which can trigger a guide.
	/// </summary>
	private static void AddToPropsList(int PropsId, int num)
	{
		if(PropsList.ContainsKey(PropsId))
		{
			int count = PropsList[PropsId] + num;
			PropsList.Remove(PropsId);
			PropsList.Add(PropsId, count);
		}else
		{
			PropsList.Add(PropsId, num);
		}	
		
		//设置玩家初次拿到的道具，用于刷进阶表
		AddIfFirstGetProps(PropsId);
	}	
	
	//设置玩家初次拿到的道具，用于刷进阶表
    public static void AddIfFirstGetProps(int PropsId) {
		if(!FristGetProps.Contains(PropsId)) {
			FristGetProps.Add(PropsId); 
			GuideScript.Instance.IsNeedGuidShow(PropsId);
		}		
    }
	
	//活动时候，玩家初次拿到的道具，用于刷进阶表
    public static void ActivityAllFirstGetProps() {
		List<int > PropList = new List<int>();
		PropList.Add(202);
		PropList.Add(203);
		PropList.Add(204);
		PropList.Add(205);
		PropList.Add(206);
		PropList.Add(209);
		PropList.Add(211);
		PropList.Add(214);
		PropList.Add(220);
		PropList.Add(224);
		PropList.Add(253);
		PropList.Add(254);
		PropList.Add(255);
		PropList.Add(256);
		PropList.Add(257);
		PropList.Add(297);
		PropList.Add(469);
		PropList.Add(470);
		PropList.Add(471);
		PropList.Add(477);
		PropList.Add(520);
		
		foreach(int PropsId in PropList) {
			if(!FristGetProps.Contains(PropsId)) {
				FristGetProps.Add(PropsId);
			}		
		}
    }
	
	private static void AddToMineList(int PropsId, int num)
	{
		if(MineList.ContainsKey(PropsId))
		{
			int count = MineList[PropsId] + num;
			MineList.Remove(PropsId);
			MineList.Add(PropsId, count);
		}else
		{
			MineList.Add(PropsId, num);
		}		
	}
	
	/// <summary>
	/// Returns the id used, or -1 when there is no hero, the item cooldown is running, the slot is
	/// empty or the use fails.
	/// </summary>
	public static int BagListPropsUse(int position)
	{
		if(HeroScript.instance != null)
		{
			if(HeroScript.instance.propsCD_temp > 0f)
			{
				return -1;
			}
			if(UseList.ContainsKey(position))
			{
				int propsId = UseList[position];
				if(BagPropsUse(propsId, 1))
				{
					return propsId;
				}else
				{
					return -1;
				}
			}else
			{
				return -1;
			}
		}
		
		return -1;
	}
	
	/// <summary>
	/// Read-only peek at a slot: the item id, or -1 if empty.
	/// </summary>
	public static int IsBagListPropsCanUse(int position)
	{
		if(UseList.ContainsKey(position))
		{
			return UseList[position];
		}
		
		return -1;
	}
	
	/// <summary>
	/// Ore ids are removed through UseMineList and the method then returns false; other items
	/// return UsePropsList's result.
	/// </summary>
	public static bool BagPropsUse(int PropsId, int num)
	{
		
		if(ConfigData.props.ContainsKey(PropsId) && num > 0)
		{
			Props props = ConfigData.props[PropsId];
			
			int type = props.Type;
			// 矿石
			if(type == 11)
			{
				UseMineList(PropsId, num);				
			}else //道具
			{
				return UsePropsList(PropsId, num);
			}			
			
		}else
		{
			Debug.Log("error param input PropsId=" + PropsId + " num = " + num);
		}
		
		return false;
	}
	
	private static bool UsePropsList(int PropsId, int num)
	{
		return UsePropsList(PropsId, num, true);
	}


	/// <summary>
	/// b controls whether the use counts toward the trophy. Using num or more of what is held
	/// removes the entry and frees its slot. The freed slot goes to the first owned item not
	/// already in a slot.
	/// </summary>
	public static bool UsePropsList(int PropsId, int num, bool b)
	{
		if(PropsList.ContainsKey(PropsId))
		{
			int count = PropsList[PropsId] - num;
			if(b) {
				TrophyScript.Instance.TrophyTrigger(TrophyScript.USE_PROPS, num);
			}
			
			if(count > 0)
			{
				PropsList.Remove(PropsId);
				PropsList.Add(PropsId, count);
			}else
			{
				PropsList.Remove(PropsId);
				RemovePropsFromUseList(PropsId);
				
				// Filling a slot already refreshes the UI through SetUseList, so the bar is
				// redrawn here only when nothing was placed.
				if(!AddNewPropsToUseList())
				{
					ShowUseList();
				}		
			}
		}else
		{
			Debug.Log("no num props be use int PropsList! PropsId"+PropsId);
			return false;
		}
		
		if(UIEvent.instance != null)
		{
			UIEvent.instance.UpdatePropsUI(UseList);
		}
		return true;
	}
	
	/// <summary>
	/// Picks the first key in Dictionary enumeration order, which is not a guaranteed order.
	/// </summary>
	private static bool AddNewPropsToUseList()
	{
		foreach(int PropsId in PropsList.Keys)
		{
			if(!UseList.ContainsValue(PropsId))
			{
				SynUseList(PropsId);
				return true;
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// Removes ore like UsePropsList but with no slot or trophy handling; an absent id is only
	/// logged.
	/// </summary>
	private static void UseMineList(int PropsId, int num)
	{
		if(MineList.ContainsKey(PropsId))
		{
			int count = MineList[PropsId] - num;
			
			if(count > 0)
			{
				MineList.Remove(PropsId);
				MineList.Add(PropsId, count);
			}else
			{
				MineList.Remove(PropsId);
			}
		}else
		{
			Debug.Log("no num props be use in Minelist! PropsId"+PropsId);
		}		
	}
	
	public static void BagMineSell()
	{
		MineList.Clear();
	}
	
	/// <summary>
	/// Fixed priority 202, 203, 204, 211; returns 0 when none of them is owned.
	/// </summary>
	public static int QuickUsePropsId()
	{
		
		if(PropsList.Count > 0)
		{
			if(PropsList.ContainsKey(202))
			{
				return 202;
			}else if(PropsList.ContainsKey(203))
			{
				return 203;
			}else if(PropsList.ContainsKey(204))
			{
				return 204;
			}else if(PropsList.ContainsKey(211))
			{
				return 211;
			}
			return 0;
		}
		
		return 0;
	}
	
	public static void ShowUseList()
	{
		if(UIEvent.instance != null)
		{
			UIEvent.instance.UpdatePropsUI(UseList);
		}
	}
	
	/// <summary>
	/// Moving an item empties its old slot: an item in slot 1 set to slot 3 leaves slot 1 empty and
	/// replaces whatever was in slot 3.
	/// </summary>
	public static void SetUseList(int PropsId, int Index)
	{
		UseList.Remove(Index);
		RemovePropsFromUseList(PropsId);
		UseList.Add(Index, PropsId);
		
		
		if(UIEvent.instance != null)
		{
			UIEvent.instance.UpdatePropsUI(UseList);
		}
	}
	
	/// <summary>
	/// Only slot keys 1 to 3 are scanned.
	/// </summary>
	public static void RemovePropsFromUseList(int PropsId)
	{
		for(int i = 1; i < 4; i++)
		{
			if(UseList.ContainsKey(i) && UseList[i] == PropsId)
			{
				UseList.Remove(i);
			}
		}
	}
	
	//同步道具到使用道具列表
	public static void SynUseList(int PropsId)
	{
		int emptyIndex = 0;
		bool isInUseList = false;
		
		for(int i = 1; i < 4; i++)
		{
			if(UseList.ContainsKey(i)) //遍历道具使用栏
			{
				if(UseList[i] == PropsId) //如果道具已经在使用栏中，break
				{
					isInUseList = true;
				}
			}else //否则函数值赋予emptyIndex, 后面对其赋新道具值
			{
				if(emptyIndex == 0)
				{
					emptyIndex = i;
				}
			}
		}		
		
		if(!isInUseList && emptyIndex > 0)
		{
			SetUseList(PropsId, emptyIndex);
		}
	}
}
