/*
 * Drives an equipment growth panel with two tabs: level upgrades for six equipment kinds, and
 * grade advancement for four of them, paid in gold or diamonds kept in GameDataScript. ShowPanel
 * activates the panel and rebuilds the row list for the current tab through UpdateView, which
 * selects the row whose ID equals currentId. Selecting a row reads the config for its current
 * level or grade, stores costType and costValue, and updates the detail pane, buttons and preview
 * model. OnClickUpgrad spends those stored values, raises the level, then redraws only that row.
 * Every widget is reached through the GrowValueScript that Awake fetches from UIGrow.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class GrowScript : MonoBehaviour
{
	/// <summary>
	/// Equipment ids used as keys into ConfigData.grow and as level-row IDs; each switch that maps
	/// an id to a level sends any id outside the first five constants to the shoe branch.
	/// </summary>
	public const int OXYGEN=2; 	//氧气
	public const int DEFEND=3; 	//防护服
	public const int DUG=1; 	//铲子
	public const int BAG=4; 	//背包
	public const int FLY=5; 	//飞行器
	public const int SHOES=6; 	//靴子
	
	/// <summary>
	/// Grade ids reuse the numbers of DUG, OXYGEN, DEFEND and BAG, so currentId keeps pointing at
	/// the same equipment when the tab changes; only FLY and SHOES are remapped in
	/// OnClickAdvancedTag.
	/// </summary>
	public const int DUG_ADVANCED=1;
	public const int OXYGEN_ADVANCED=2;
	public const int DEFEND_ADVANCED=3;
	public const int BAG_ADVANCED=4;
	
	
	/// <summary>
	/// Highest level; a row's slider shows Lv/LvMax and its label (Lv-1)/(LvMax-1), so level 1
	/// reads 0/60 and level 61 reads 60/60 with a full bar. A price is looked up only while the
	/// level is below this.
	/// </summary>
	private int LvMax=61;
	/// <summary>
	/// Highest grade, matching the six per-grade columns of an Advanced entry; grade 1 draws an
	/// empty slider and grade 6 a full one.
	/// </summary>
	private int AdvMax=6;
	/// <summary>
	/// Assigned in Awake, so it stays null until this component has woken; other scripts open the
	/// panel through it.
	/// </summary>
	public static GrowScript Instance;
	public GameObject UIGrow;
	private GrowValueScript m_value;
	
	//升级所需属性值
	private int costType;
	/// <summary>
	/// Filled together with costType by OnGrowItemSelect or OnAdvItemSelect for the selected row
	/// and read by OnClickUpgrad; costType 1 means gold, 2 diamonds, and -1 a level whose config
	/// gives neither, which makes OnClickUpgrad do nothing.
	/// </summary>
	private int costValue;
	
	/// <summary>
	/// Kept across tab switches and reset to DUG by ShowPanel; the rebuild selects the row carrying
	/// this ID.
	/// </summary>
	private int currentId;		//当前选中装备的Id
	/// <summary>
	/// At most one preview exists, because ShowModel destroys it before creating the next.
	/// </summary>
	private GameObject model;	//预览模型
	
	/// <summary>
	/// Highlight sprite of the last selected row, hidden when another row is chosen; null until the
	/// first selection.
	/// </summary>
	[HideInInspector]
	public UISprite m_Selected;
	
	/// <summary>
	/// True on the level tab, false on the grade tab; it survives closing the panel, so ShowPanel
	/// reopens on the tab used last.
	/// </summary>
	private bool isUpgrade;
	
	/// <summary>
	/// Hides the panel at start and caches its GrowValueScript; without that component on UIGrow
	/// every later access through m_value fails.
	/// </summary>
	private void Awake()
	{
		Instance=this;
		UIGrow.SetActive(false);
		
		m_value=UIGrow.GetComponent<GrowValueScript>();	
		m_Selected=null;
		
		InitLbText();

		isUpgrade=true;
		m_value.lbUpgrade.text="升 级";
		m_value.lbAdvanced.text="升 阶";
	}
	
	private void InitLbText(){
		m_value.lbTitle.text="属性升级";
	}
	
	/// <summary>
	/// 注册object脚本的消息代理
	/// </summary>
	
	private void OnEnable(){
		// Both the recharge button and the resource display lead to the same top-up handler.
		UIEventListener.Get(m_value.Close.gameObject).onClick+=OnClickClose;
		UIEventListener.Get(m_value.Upgrad.gameObject).onClick+=OnClickUpgrad;
		
		UIEventListener.Get(m_value.Recharge.gameObject).onClick+=OnClickRecharge;
		UIEventListener.Get(m_value.resource.gameObject).onClick+=OnClickRecharge;
		UIEventListener.Get(m_value.TagUpgrade.gameObject).onClick+=OnClickUpgradeTag;
		UIEventListener.Get(m_value.TagAdvanced.gameObject).onClick+=OnClickAdvancedTag;
	}
	
	private void OnDisable(){
		// Removing a handler that is not attached has no effect on a C# delegate, so running both
		// this and OnDestroy leaves nothing doubled or broken.
		UIEventListener.Get(m_value.Close.gameObject).onClick-=OnClickClose;
		UIEventListener.Get(m_value.Upgrad.gameObject).onClick-=OnClickUpgrad;
		
		UIEventListener.Get(m_value.Recharge.gameObject).onClick-=OnClickRecharge;
		UIEventListener.Get(m_value.resource.gameObject).onClick-=OnClickRecharge;
		UIEventListener.Get(m_value.TagUpgrade.gameObject).onClick-=OnClickUpgradeTag;
		UIEventListener.Get(m_value.TagAdvanced.gameObject).onClick-=OnClickAdvancedTag;
	}
	
	private void OnDestroy(){
		UIEventListener.Get(m_value.Close.gameObject).onClick-=OnClickClose;
		UIEventListener.Get(m_value.Upgrad.gameObject).onClick-=OnClickUpgrad;
		
		UIEventListener.Get(m_value.Recharge.gameObject).onClick-=OnClickRecharge;
		UIEventListener.Get(m_value.resource.gameObject).onClick-=OnClickRecharge;
		UIEventListener.Get(m_value.TagUpgrade.gameObject).onClick-=OnClickUpgradeTag;
		UIEventListener.Get(m_value.TagAdvanced.gameObject).onClick-=OnClickAdvancedTag;
	}
	
	private void OnClickClose(GameObject go){
		AudioManager.instance.PlayClick();
		HidePanel();
	}
	
	private void OnClickUpgrad(GameObject go){		//升级
		// costType is -1 when the selected level's config gives no payment type, so the click is
		// ignored.
		if(costType>0){		//如果升级时可以升级(即等级未达到最高级)
			switch (costType) {
				case 1:		//升级所需为金币
					// The balance is checked before anything changes; on a shortfall the method
					// returns with no level gained.
					if(GameDataScript.Money>=costValue){	//玩家持有金币大于升级所需最低限度
						GameDataScript.SetMoney(GameDataScript.Money-costValue);
					}	else{
						//提示金币不足
						BattleMap.ShowTips("金币不足！");
						return;
					}
					
					break;
				
				// Every positive type other than 1 is charged in diamonds; the analytics code
				// logged depends on the active tab.
				default:		//升级所需为钻石
					if(GameDataScript.Daimond>=costValue){
						GameDataScript.SetDaimond(GameDataScript.Daimond-costValue);
						if (isUpgrade) {
							AnalyseScript.Instance.Cost ("10001", costValue);
						} else {
							AnalyseScript.Instance.Cost ("10006", costValue);
						}
					}	else{
						//提示钻石不足
						BattleMap.ShowTips("钻石不足！");
						return;
					}	
					break;
			}
			
			// Each Set call receives the level already incremented in the property, so DugLv 4
			// becomes 5 and 5 is passed on.
			if(isUpgrade){
				switch(currentId)	//判断点击的升级图标是那个
				{
				case OXYGEN:
					GameDataScript.SetOxygenLv(GameDataScript.OxygenLv=GameDataScript.OxygenLv+1,true);
					break;
				case DEFEND:
					GameDataScript.SetDefendLv(GameDataScript.DefendLv=GameDataScript.DefendLv+1);
					break;
				case DUG:
					GameDataScript.SetDugLv(GameDataScript.DugLv=GameDataScript.DugLv+1);
					break;
				case BAG:
					GameDataScript.SetBagLv(GameDataScript.BagLv=GameDataScript.BagLv+1);
					break;
				case FLY:
					GameDataScript.SetFlyLv(GameDataScript.FlyLv=GameDataScript.FlyLv+1);
					break;
				default:
					GameDataScript.SetShoesLv(GameDataScript.ShoesLv=GameDataScript.ShoesLv+1);
					break;
				}
				
				// The tip replaces the X placeholder with the configured name of the equipment.
				BattleMap.ShowTips("X 等级提升!".Replace("X",ConfigData.grow[currentId].Name));
				AudioManager.instance.PlayUpgrade();
				
				TaskScript.Instance.TaskTrigger(TaskScript.UPGRADE,1,1);
				//提升等级时进行成就判断
				int lowestLv=Mathf.Min(GameDataScript.OxygenLv,Mathf.Min(GameDataScript.DefendLv,Mathf.Min(GameDataScript.DugLv,Mathf.Min(GameDataScript.BagLv,Mathf.Min(GameDataScript.FlyLv,GameDataScript.ShoesLv)))));
				TrophyScript.Instance.TrophyTrigger((int)TROPHY_TYPE.TROPHY_ROLE_ALLUP,lowestLv);
			}else{
				// Only grade ids 1 to 4 have a case; any other id leaves every grade unchanged.
				switch(currentId)	//判断点击的升级图标是那个
				{
				case DUG:
					GameDataScript.SetDugAdvLv(GameDataScript.DugAdvLv=GameDataScript.DugAdvLv+1);
					break;
				case OXYGEN:
					GameDataScript.SetOxygenAdvLv(GameDataScript.OxygenAdvLv=GameDataScript.OxygenAdvLv+1);
					break;
				case DEFEND:
					GameDataScript.SetDefendAdvLv(GameDataScript.DefendAdvLv=GameDataScript.DefendAdvLv+1);
					break;
				case BAG:
					GameDataScript.SetBagAdvLv(GameDataScript.BagAdvLv=GameDataScript.BagAdvLv+1);
					break;
				}
				
				// The reward is the item configured for the grade just reached, because the grade
				// is read after the increment.
				Dictionary<int,int> reward=new Dictionary<int, int>(); //列表存储被显示的物品及其数量
				int itemId=GetAdvancedItemByCfgAndLv(ConfigData.advanced[currentId],GetAdvancedlvById(currentId));
				reward.Add(itemId,1);
				RewardScript.Instance.ShowPanel(reward,"advanced_rewards");
			}						
			// With TaskId 4 the panel closes instead; otherwise only the bought row is redrawn and
			// reselected, which recomputes price and button state for the new level.
			if(GameDataScript.TaskId!=4){
				UpdateView(currentId);
			}else{
				HidePanel();
			}
		}
	}
	
	/// <summary>
	/// Branches on the selected row's costType: gold opens the shop together with the bag panel,
	/// anything else opens the recharge panel. The growth panel closes first, which also reshows
	/// the main panel.
	/// </summary>
	private void OnClickRecharge(GameObject go){		//充值
		AudioManager.instance.PlayClick();
		HidePanel();
		if(costType==1){
			ShopScript.Instance.ShowPanel(true);
			BagScript.Instance.ShowPanel(1);
		}else{
			RechargeScript.Instance.ShowPanel();
		}
	}
	
	/// <summary>
	/// Flips the tab flag and title, then rebuilds the rows, without the tab styling applied by
	/// InitUpgradeGrid and InitAdvancedGrid.
	/// </summary>
	private void OnClickChange(GameObject go){		//属性升级换至升阶处图标
		AudioManager.instance.PlayClick();
		if(isUpgrade){
			isUpgrade=false;
			m_value.lbTitle.text="属性升阶";
		}else{
			isUpgrade=true;
			m_value.lbTitle.text="属性升级";
		}
		
		UpdateView();
	}
	
	/// <summary>
	/// Acts only when leaving the grade tab, so clicking the tab already shown changes nothing.
	/// </summary>
	private void OnClickUpgradeTag(GameObject go){
		AudioManager.instance.PlayClick();
		if(!isUpgrade){
			isUpgrade=true;
            InitUpgradeGrid();
		}
	}

	/// <summary>
	/// Disables the chosen tab's button and raises its sprite depth to 11 over the other's 10 so it
	/// draws in front, shows the level list and its backdrop, and hides the grade list and the
	/// current-grade text before rebuilding.
	/// </summary>
	private void InitUpgradeGrid(){
		m_value.lbTitle.text="属性升级";
		
		m_value.TagUpgrade.enabled=false;
		m_value.TagUpgrade.normalSprite="Selected";
		m_value.TagUpgrade.transform.GetComponent<UISprite>().depth=11;
		
		m_value.TagAdvanced.enabled=true;
		m_value.TagAdvanced.normalSprite="UnSelected";
		m_value.TagAdvanced.transform.GetComponent<UISprite>().depth=10;
		
		m_value.under1.SetActive(true);
		m_value.Scroll1.SetActive(true);
		
		m_value.under2.SetActive(false);
		m_value.Scroll2.SetActive(false);
		
		m_value.CurDec.gameObject.SetActive(false);
		
		UpdateView();
	}

	private void OnClickAdvancedTag(GameObject go){
		AudioManager.instance.PlayClick();
		// The remap has to happen before InitAdvancedGrid, whose rebuild selects the row whose ID
		// equals currentId.
		if(isUpgrade){
			isUpgrade=false;
			if(currentId==FLY||currentId==SHOES) currentId=DUG;	//飞行器和靴子没有品阶
			InitAdvancedGrid();
		}
	}
	
	/// <summary>
	/// Mirror of InitUpgradeGrid for the grade tab, additionally showing CurDec for the owned
	/// grade.
	/// </summary>
	private void InitAdvancedGrid(){		//属性进阶标签图标背景
		m_value.lbTitle.text="属性升阶";
		
		m_value.TagAdvanced.enabled=false;
		m_value.TagAdvanced.normalSprite="Selected";
		m_value.TagAdvanced.transform.GetComponent<UISprite>().depth=11;
		
		m_value.TagUpgrade.enabled=true;
		m_value.TagUpgrade.normalSprite="UnSelected";
		m_value.TagUpgrade.transform.GetComponent<UISprite>().depth=10;
		
		m_value.under1.SetActive(false);
		m_value.Scroll1.SetActive(false);
		
		m_value.under2.SetActive(true);
		m_value.Scroll2.SetActive(true);
		
		m_value.CurDec.gameObject.SetActive(true);
		
		UpdateView();
	}
	
	/// <summary>
	/// Starting on DUG gives the rebuild a row to select; UIGrow is activated before the tab setup
	/// because the selection code tests CanUpgrade.activeInHierarchy, which is false under any
	/// inactive parent.
	/// </summary>
	public void ShowPanel(){
		GameControy.instance.HideMainPanel();
		
		UIGrow.SetActive(true);
		currentId=DUG;
		
		if(isUpgrade){
			InitUpgradeGrid();
		}else{
			InitAdvancedGrid();
		}
	}
	
	public bool IsUpgrade(){
		return isUpgrade;
	}
	
	/// <summary>
	/// Redraws one existing row in place rather than rebuilding the grid: finds the child whose ID
	/// equals cid, rewrites slider and label from the current level, reselects it and refreshes
	/// money. If no child matches, nothing changes, the money labels included.
	/// </summary>
	private void UpdateView(int cid){		//更新视图 装备栏布布局不改变
		if(isUpgrade){		//属性等级
			//先判断装备栏是否有子项存在
			if(m_value.Grid1.transform.childCount>0){	//装备列表中有装备子项
				int count=m_value.Grid1.transform.childCount;
				for(int i=0;i<count;i++){
					if (cid== m_value.Grid1.transform.GetChild(i).gameObject.GetComponent<GrowItemScript>().ID){
						int Lv=GetGrowLvById(cid);
						m_value.Grid1.transform.GetChild(i).gameObject.GetComponent<GrowItemScript>().SliderLeft.value=(float)Lv/LvMax;	//滑条百分比调整
						m_value.Grid1.transform.GetChild(i).gameObject.GetComponent<GrowItemScript>().SliderValue.text=((Lv-1)+"/"+(LvMax-1));
						OnGrowItemSelect(m_value.Grid1.transform.GetChild(i).gameObject);
						FlushMoneyData();
						m_value.Grid1.repositionNow  = true;		//重置UIGrid的位置  装备位等级增加后都无变化
						return;
					}
				}
			}
		}else{		//属性品阶，
			if(m_value.Grid2.transform.childCount>0){	//装备列表中有装备子项
				int count=m_value.Grid2.transform.childCount;
				for(int i=0;i<count;i++){
					if (cid== m_value.Grid2.transform.GetChild(i).gameObject.GetComponent<GrowItemScript>().ID){
						int Lv=GetAdvancedlvById(cid);
						// Grade 3 gives (3-1)/(6-1)=0.4; the label is the grade name from config,
						// not a number.
						m_value.Grid2.transform.GetChild(i).gameObject.GetComponent<GrowItemScript>().SliderLeft.value=(float)(Lv-1)/(AdvMax-1);	//滑条百分比调整
						m_value.Grid2.transform.GetChild(i).gameObject.GetComponent<GrowItemScript>().SliderValue.text=
							GetAdvancedNameByCfgAndLv(ConfigData.advanced[cid],Lv);
						OnAdvItemSelect(m_value.Grid2.transform.GetChild(i).gameObject);
						FlushMoneyData();
						m_value.Grid2.repositionNow  = true;		//重置UIGrid的位置  装备位等级增加后都无变化
						return;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Full rebuild: clears the active tab's grid and creates one row per config entry unlocked by
	/// task progress, selecting the row matching currentId, which sets costType, costValue and the
	/// detail pane.
	/// </summary>
	private void UpdateView(){			//更新视图 装备栏布布局不改变
		if(isUpgrade){	//属性等级
			//先判断装备栏是否有子项存在
			if(m_value.Grid1.transform.childCount>0){	//装备列表中有装备子项
				int count=m_value.Grid1.transform.childCount;
				for(int i=0;i<count;i++){	//清空之前的装备子项
					// Destroy takes effect at the end of the frame, so the count read above stays
					// valid throughout this loop.
					Destroy (m_value.Grid1.transform.GetChild(i).gameObject);
				}
			}
		
			foreach(Grow g in ConfigData.grow.Values){
				// An entry appears only once TaskId exceeds its UnlockTask; with TaskId equal to
				// UnlockTask it is still skipped.
				if(GameDataScript.TaskId<=g.UnlockTask){ continue;}
				GameObject item=Instantiate(m_value.PrefabGrowItem);
				GrowItemScript scr=item.GetComponent<GrowItemScript>();
				scr.ID=g.Position;
				scr.Icon.spriteName= g.IconBig.ToString();

				// Selection runs before the row's slider is filled and before it joins the grid;
				// it only needs the row's ID and Selected sprite.
				if(scr.ID==currentId){
					OnGrowItemSelect (item);
				}else{
					scr.Selected.gameObject.SetActive(false);
				}
				
				int Lv=GetGrowLvById(scr.ID);
				scr.SliderLeft.value=(float)Lv/LvMax;	//滑条百分比调整
				scr.SliderValue.text=((Lv-1)+"/"+(LvMax-1));
				m_value.Grid1.AddChild(item.transform);
				// AddChild reparents the row; position and scale are then set relative to the
				// grid, and repositionNow lays the rows out afterwards.
				item.transform.localPosition = Vector3.one;
				item.transform.localScale = Vector3.one;
			}
		
			FlushMoneyData();
			m_value.Grid1.repositionNow  = true;		//重置UIGrid的位置
			
		}else{		//属性品次
			//先判断装备栏是否有子项存在
			if(m_value.Grid2.transform.childCount>0){	//装备列表中有装备子项
				int count=m_value.Grid2.transform.childCount;
				for(int i=0;i<count;i++){	//清空之前的装备子项
					Destroy (m_value.Grid2.transform.GetChild(i).gameObject);
				}
			}
			
			foreach(Advanced g in ConfigData.advanced.Values){
				if(GameDataScript.TaskId<=g.UnlockTask){ continue;}
				
				GameObject item=Instantiate(m_value.PrefabGrowItem);
				GrowItemScript scr=item.GetComponent<GrowItemScript>();
				scr.ID=g.ID;
				// The row shows the icon of the grade already owned, while the detail pane shows
				// the next grade.
				scr.Icon.spriteName=GetAdvancedIconByCfgAndLv(g,GetAdvancedlvById(g.ID));
				scr.BarColor.spriteName="Barblue";
				if(scr.ID==currentId){
					OnAdvItemSelect (item);
				}else{
					scr.Selected.gameObject.SetActive(false);
				}
				
				
				int Lv=GetAdvancedlvById(scr.ID);
				scr.SliderLeft.value=(float)(Lv-1)/(AdvMax-1);	//滑条百分比调整
				scr.SliderValue.text=GetAdvancedNameByCfgAndLv(g,Lv);
				m_value.Grid2.AddChild(item.transform);
				item.transform.localPosition = Vector3.one;
				item.transform.localScale = Vector3.one;
			}
			
			FlushMoneyData();
			m_value.Grid2.repositionNow  = true;		//重置UIGrid的位置
		}
	}
	
	/// <summary>
	/// Current level of an equipment id; any id other than the first five constants reads ShoesLv.
	/// </summary>
	private int GetGrowLvById(int Id){
		switch (Id) {
			case OXYGEN:
				return GameDataScript.OxygenLv;
			case DEFEND:
				return GameDataScript.DefendLv;
			case DUG:
				return GameDataScript.DugLv;
			case BAG:
				return GameDataScript.BagLv;
			case FLY:
				return GameDataScript.FlyLv;
			default:
				return GameDataScript.ShoesLv;
		}
	}
	
	/// <summary>
	/// Each equipment kind has its own config table keyed by level; UpgradeType at the current
	/// level says how the next level is paid.
	/// </summary>
	private int GetGrowCostTypeById(int Id, int Lv){
		switch (Id) {
			case OXYGEN:
			OxygenUpgrade oxy= ConfigData.oxygenUpgrade[Lv];
				return oxy.UpgradeType;
			case DEFEND:
			DefendUpgrade defend= ConfigData.defendUpgrade[Lv];
				return defend.UpgradeType;
			case DUG:
			DugUpgrade dug=ConfigData.dugUpgrade[Lv];
				return dug.UpgradeType;
			case BAG:
			BackpackCapacity bag=	ConfigData.backpackCapacity[Lv];
				return bag.UpgradeType;
			case FLY:
			FlyUpgrade fly=ConfigData.flyUpgrade[Lv];
				return fly.UpgradeType;
			default:
                ShoeUpgrade shoe = ConfigData.shoeUpgrade[Lv];
				return shoe.UpgradeType;
		}
	}
	
	/// <summary>
	/// Grade ids 1 to 4 read their own grade; any other id reads BagAdvLv as well.
	/// </summary>
	private int GetAdvancedlvById(int id){
		switch (id) {
            case DUG_ADVANCED:
                return GameDataScript.DugAdvLv;
            case OXYGEN_ADVANCED:
                return GameDataScript.OxygenAdvLv;
            case DEFEND_ADVANCED:
			    return GameDataScript.DefendAdvLv;
            case BAG_ADVANCED:
                return GameDataScript.BagAdvLv;
            default:
                return GameDataScript.BagAdvLv;

		}
	}
	
	/// <summary>
	/// Grades 1 to 6 map to the six icon fields; other values, such as the 7 that OnAdvItemSelect
	/// requests at full grade, fall back to Icon6.
	/// </summary>
	private string GetAdvancedIconByCfgAndLv(Advanced adv,int Lv){
		switch (Lv) {
            case 1:
                return adv.Icon1;
            case 2:
                return adv.Icon2;
            case 3:
                return adv.Icon3;
            case 4:
                return adv.Icon4;
            case 5:
                return adv.Icon5;
            case 6:
                return adv.Icon6;
		}
		//err
		return adv.Icon6;
	}
	
	/// <summary>
	/// Text for the owned grade, shown in CurDec; out-of-range grades use leftdetail6.
	/// </summary>
	private string GetAdvancedLeftdetailByCfgAndLv(Advanced adv,int Lv){
		switch (Lv) {
            case 1:
                return adv.leftdetail1;
            case 2:
                return adv.leftdetail2;
            case 3:
                return adv.leftdetail3;
            case 4:
                return adv.leftdetail4;
            case 5:
                return adv.leftdetail5;
            case 6:
                return adv.leftdetail6;
		}
		return adv.leftdetail6;
	}
	
	/// <summary>
	/// Price of advancing from grade Lv, since OnAdvItemSelect passes the owned grade; values
	/// outside 1 to 6 give 0.
	/// </summary>
	private int GetAdvancedCostByCfgAndLv(Advanced adv,int Lv){
		switch (Lv) {
            case 1:
                return adv.cost1;
            case 2:
                return adv.cost2;
            case 3:
                return adv.cost3;
            case 4:
                return adv.cost4;
            case 5:
                return adv.cost5;
            case 6:
                return adv.cost6;
		}
		return 0;
	}
	
	/// <summary>
	/// Description shown in the detail pane for the next grade; out-of-range grades use detail6.
	/// </summary>
	private string GetAdvancedDecByCfgAndLv(Advanced adv,int Lv){
		switch (Lv) {
            case 1:
                return adv.detail1;
            case 2:
                return adv.detail2;
            case 3:
                return adv.detail3;
            case 4:
                return adv.detail4;
            case 5:
                return adv.detail5;
            case 6:
                return adv.detail6;
		}
		return adv.detail6;
	}
	
	/// <summary>
	/// Grade name used both as a row's slider label and as the detail-pane title.
	/// </summary>
	public string GetAdvancedNameByCfgAndLv(Advanced adv,int Lv){
		switch (Lv) {
            case 1:
                return adv.Lv1;
            case 2:
                return adv.Lv2;
            case 3:
                return adv.Lv3;
            case 4:
                return adv.Lv4;
            case 5:
                return adv.Lv5;
            case 6:
                return adv.Lv6;
		}
		return adv.Lv6;
	}
	
	/// <summary>
	/// Item id rewarded on reaching grade Lv; OnClickUpgrad calls it after the increment.
	/// </summary>
	public int GetAdvancedItemByCfgAndLv(Advanced adv,int Lv){
		switch (Lv) {
            case 1:
                return adv.Item1;
            case 2:
                return adv.Item2;
            case 3:
                return adv.Item3;
            case 4:
                return adv.Item4;
            case 5:
                return adv.Item5;
            case 6:
                return adv.Item6;
		}
		return adv.Item6;
	}
	
	public void FlushMoneyData(){		//刷新金币和钻石数据
		m_value.Gold.text=GameDataScript.Money.ToString();
		m_value.Daimond.text=GameDataScript.Daimond.ToString();
	}
	
	/// <summary>
	/// The config key packs type and level as type*100+Lv, so type 3 at level 2 reads entry 302 and
	/// Lv must stay below 100 for keys not to overlap. Returns para1 then para2.
	/// </summary>
	public int[] GetAdvancedTypePara(int type,int Lv){
		Advancedtype adt=ConfigData.advancedtype[type*100+Lv];
		return new int[]{adt.para1,adt.para2};
	}
	/// <summary>
	/// 显示模型
	/// </summary>
	private void ShowModel(){
		// The hero prefab is loaded from Resources on every call.
		GameObject prefab=Resources.Load ("Effector/Prefab/HeroPrfeab") as GameObject;
		// Destroying the previous preview first keeps a single model under the Model anchor.
		if(model!=null){
			Destroy(model);
		}
		//预览模型固定距离
		model=GameObject.Instantiate(prefab);
		model.transform.parent=m_value.Model.transform;
		model.transform.position=m_value.Model.transform.position;
		// Z scale 0 flattens the model; its world position is copied from the anchor so it sits
		// exactly on it.
		model.transform.localScale=new Vector3(1,1,0);
		model.transform.GetComponent<Animator>().speed=0.8f;
		
		// The animation depends on tab and currentId; since grade ids reuse level ids, DUG and
		// DUG_ADVANCED both play the dig animation.
		if(isUpgrade){
			switch (currentId) {
				case OXYGEN:
					model.transform.GetComponent<Animator>().Play("Victory");
					break;
				case DEFEND:
					model.transform.GetComponent<Animator>().Play("Idle");
					break;
				case DUG:
	            	model.transform.GetComponent<Animator>().Play("DugR");
	                break;
				case BAG:
	                model.transform.GetComponent<Animator>().Play("Idle");
	                break;
				case FLY:
	                model.transform.GetComponent<Animator>().Play("FlyR");
	                break;
	            default:
	                model.transform.GetComponent<Animator>().Play("Right");
	                break;
			}
		}
		else{
			switch(currentId){
			case DUG_ADVANCED:
                model.transform.GetComponent<Animator>().Play("DugR");
                break;
            case OXYGEN_ADVANCED:
                model.transform.GetComponent<Animator>().Play("Victory");
                break;
            case DEFEND_ADVANCED:
                model.transform.GetComponent<Animator>().Play("Idle");
                break;
            case BAG_ADVANCED:
                model.transform.GetComponent<Animator>().Play("Idle");
                break;
            default:
                model.transform.GetComponent<Animator>().Play("Idle");
                break;
			}
		}
	}
	
	/// <summary>
	/// Makes the given row current: fills the detail pane from ConfigData.grow, rebuilds the
	/// preview, reads payment type and price for the row's current level, then sets the upgrade
	/// button, recharge button and highlight from the player's funds.
	/// </summary>
	public void OnGrowItemSelect(GameObject go){
		GrowItemScript scr=go.GetComponent<GrowItemScript>();
		Grow g= ConfigData.grow[scr.ID];
		m_value.Icon.spriteName=g.IconBig.ToString();
		m_value.Dec.text=g.Description;

		m_value.GrowName.text= g.Name;	//Name
		
		currentId=scr.ID;
		ShowModel();
		
		int Lv=GetGrowLvById(scr.ID);	
		costType=GetGrowCostTypeById(scr.ID,Lv);
		
		string lackType=string.Empty;
		// Type 1 shows the gold cost icon, type 2 the diamond one; any other type becomes -1 so
		// OnClickUpgrad refuses to spend.
		if(costType==1){
			m_value.CostIcon.spriteName="200";
			m_value.CanUpgrade.SetActive(true);
			m_value.MaxUpgrade.SetActive(false);
			costType=1;
			lackType="金币不足！";	
		}else if(costType==2){
			m_value.CostIcon.spriteName="201";
			m_value.CanUpgrade.SetActive(true);
			m_value.MaxUpgrade.SetActive(false);
			costType=2;
			lackType="钻石不足！";
		}else{
			costType=-1;
			lackType=string.Empty;
		}
		
		// Below LvMax the price comes from the same level-keyed table as the type; at LvMax the
		// max-level panel replaces the cost area.
		if(Lv<LvMax){
			switch (scr.ID) {
				case OXYGEN:
					OxygenUpgrade oxy= ConfigData.oxygenUpgrade[Lv];
					costValue=oxy.UpgradeCost;
					break;
				case DEFEND:
					DefendUpgrade defend= ConfigData.defendUpgrade[Lv];
					costValue=defend.UpgradeCost;
					break;
				case DUG:
					DugUpgrade dug=ConfigData.dugUpgrade[Lv];
					costValue=dug.UpgradeCost;
					break;
				case BAG:
					BackpackCapacity bag=	ConfigData.backpackCapacity[Lv];
					costValue=bag.UpgradeCost;
					break;
				case FLY:
					FlyUpgrade fly=ConfigData.flyUpgrade[Lv];
					costValue=fly.UpgradeCost;
					break;
				default:
		            ShoeUpgrade shoe = ConfigData.shoeUpgrade[Lv];
					costValue=shoe.UpgradeCost;
					break;
			}
			m_value.CostValue.text=costValue.ToString();
		}else{
			//满级后花费界面
			m_value.CanUpgrade.SetActive(false);
			m_value.lbMaxLv.text="已达最高等级!";
			m_value.MaxUpgrade.SetActive(true);
		}
		
		//判断金币钻石000的页面显示状态
		if(m_value.CanUpgrade.activeInHierarchy){
			if((costType==1 && GameDataScript.Money<costValue)||(costType==2 && GameDataScript.Daimond<costValue)){
				m_value.Upgrad.isEnabled=false;
				m_value.Upgrad.transform.GetComponentInChildren<UILabel>().text=lackType;
				m_value.Upgrad.transform.GetComponent<BoxCollider>().enabled=false;
				m_value.Recharge.SetActive(true);
				m_value.RechargeDec.text= (costType==1) ? "换金币":"买钻石";
				
			}else{
				m_value.Upgrad.isEnabled=true;
				m_value.Upgrad.transform.GetComponentInChildren<UILabel>().text="升级";
				m_value.Upgrad.transform.GetComponent<BoxCollider>().enabled=true;
				m_value.Recharge.SetActive(false);
				
			}
		}
		
		// 窗口灰动显示
		if(m_Selected!=null){
			if(m_Selected.gameObject.activeInHierarchy){
				m_Selected.gameObject.SetActive(false);
			}
		}
        m_Selected= scr.Selected;
        scr.Selected.gameObject.SetActive(true);
	}
	
	/// <summary>
	/// The detail pane previews the next grade (advLv+1) while the row icon and CurDec show the
	/// owned one; grade advances are always paid in diamonds, priced from the owned grade's cost
	/// column.
	/// </summary>
	public void OnAdvItemSelect(GameObject go){
		GrowItemScript scr=go.GetComponent<GrowItemScript>();
		Advanced g= ConfigData.advanced[scr.ID];
		
		int advLv=GetAdvancedlvById(scr.ID);
		m_value.Icon.spriteName=GetAdvancedIconByCfgAndLv(g,advLv+1);
		m_value.Dec.text=GetAdvancedDecByCfgAndLv(g,advLv+1);
		m_value.GrowName.text= GetAdvancedNameByCfgAndLv(g,advLv+1);	//Name
		
		scr.Icon.spriteName=GetAdvancedIconByCfgAndLv(g,advLv);
		m_value.CurDec.text=GetAdvancedLeftdetailByCfgAndLv(g,advLv);
		
		currentId=scr.ID;
		ShowModel();
		
		costType=2;
		string lackType=string.Empty;
		if(costType==2){
			m_value.CostIcon.spriteName="201";
			m_value.CanUpgrade.SetActive(true);
			m_value.MaxUpgrade.SetActive(false);
			lackType="钻石不足！";
		}
		
		// From grade 6 up, the max-grade panel replaces the cost area.
		if(advLv <AdvMax){
			costValue=GetAdvancedCostByCfgAndLv(g,advLv);
			m_value.CostValue.text=costValue.ToString();
		}else{
			//满级后花费界面
			m_value.CanUpgrade.SetActive(false);
			m_value.lbMaxLv.text="已达最高品阶";
			m_value.MaxUpgrade.SetActive(true);
		}
		
		//判断金币钻石000的页面显示状态
		if(m_value.CanUpgrade.activeInHierarchy){
			// Same button and recharge handling as for levels, compared against diamonds only.
			if(GameDataScript.Daimond<costValue){
				m_value.Upgrad.isEnabled=false;
				m_value.Upgrad.transform.GetComponentInChildren<UILabel>().text=lackType;
				m_value.Upgrad.transform.GetComponent<BoxCollider>().enabled=false;
				m_value.Recharge.SetActive(true);
				m_value.RechargeDec.text= "买钻石";
				
			}else{
				m_value.Upgrad.isEnabled=true;
				m_value.Upgrad.transform.GetComponentInChildren<UILabel>().text="升级";
				m_value.Upgrad.transform.GetComponent<BoxCollider>().enabled=true;
				m_value.Recharge.SetActive(false);
			}
		}
		
		// 窗口灰动显示
		if(m_Selected!=null){
			if(m_Selected.gameObject.activeInHierarchy){
				m_Selected.gameObject.SetActive(false);
			}
		}
        m_Selected= scr.Selected;
        scr.Selected.gameObject.SetActive(true);
	}
	
	/// <summary>
	/// Closing through this overload always reshows the main panel.
	/// </summary>
	public void HidePanel(){
		HidePanel(true);
	}
	
	/// <summary>
	/// With false the main panel stays hidden; either way the GjHint flag is cleared and task hints
	/// are rechecked.
	/// </summary>
	public void HidePanel(bool b){
		UIGrow.SetActive(false);
		if(b){
			GameControy.instance.ShowMainPanel();
		}
		GameDataScript.GjHint=false;
		TaskScript.Instance.CheckHintShow();
	}
}

/// <summary>
/// Scene references assigned in the Inspector; GrowScript reads every one of them through m_value.
/// </summary>
public class GrowValueScript : MonoBehaviour {
	public GameObject resource;
	public UILabel Gold;
	public UILabel Daimond;
	public GameObject PrefabGrowItem;
	public GameObject Scroll1;
	public GameObject Scroll2;
	/// <summary>
	/// Grid1 holds level rows and is shown with Scroll1 and under1; Grid2 holds grade rows with
	/// Scroll2 and under2; the tab setup keeps one set active at a time.
	/// </summary>
	public UIGrid Grid1;
	public UIGrid Grid2;
	public GameObject under1;
	public GameObject under2;
	/// <summary>
	/// Owned-grade text, visible only on the grade tab.
	/// </summary>
	public UILabel CurDec;
	public UIButton Close;
	/// <summary>
	/// The selection methods rewrite its label and toggle its collider to show shortage text and
	/// block clicks.
	/// </summary>
	public UIButton Upgrad;
	public UISprite Icon;
	public UILabel Dec;
	public UILabel GrowName;
	
	//成长界面动态显示关键代码
	public UISprite CostIcon;
	public UILabel CostValue;
    /// <summary>
    /// CanUpgrade and MaxUpgrade are always set to opposite states; CanUpgrade's activeInHierarchy
    /// gates the funds check.
    /// </summary>
    public GameObject CanUpgrade;
    public GameObject Recharge;
    public UILabel RechargeDec;
    public GameObject MaxUpgrade;
    public GameObject Model;
	
	public UIButton TagUpgrade;
	public UIButton TagAdvanced;
	
	//添加文字显示 文化兼容
	public UILabel lbUpgrade;
	public UILabel lbAdvanced;
	public UILabel lbTitle;
	public UILabel lbMaxLv;
}
