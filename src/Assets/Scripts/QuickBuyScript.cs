/*
 * Offers one item for diamond purchase during battle, chosen from config by the player's
 * situation. While the game is not stopped and heroCurrentM is above zero, Update runs two
 * countdowns. Every 12 seconds ResetQuickBuy picks an item id and fills in the icon and price.
 * Every 10 seconds QuickBuyTween slides the item on or off screen. The pick tries task completion,
 * low blood, low oxygen, a nearby weapon and then a nearby monster, and takes the first candidate
 * the player does not already hold in PropsList. Clicking buys the item if there is bag space and
 * enough diamonds, then slides it out.
 */
using UnityEngine;
using System.Collections.Generic;


public class QuickBuyScript : MonoBehaviour 
{
	
	private const float QUICK_BUY_TIMER = 12.0f;		/// 速购道具刷新间隔
	private const float QUICK_BUY_TWEEN_GAP = 10.0f; 	///	出现效果间隔
	
	/// ====== 环境判断 ====== ///
	private const int ENV_QUICKBUY_TASK_FINISH  = 1; 	/// 检测任务是否完成
	private const int ENV_QUICKBUY_BLOOD_LOW  	= 2; 	/// 检测血量是否过低
	private const int ENV_QUICKBUY_OX_LOW  		= 3; 	/// 检测氧气含量是否过低
	private const int ENV_QUICKBUY_HAS_MONSTER 	= 4; 	/// 检测附近是否有怪物
	private const int ENV_QUICKBUY_HAS_WEAPONS 	= 5; 	/// 检测附近是否有武器
	
	/// ====== 状态参数 ====== ///
	private int currentQuickBuyIndex; 		/// 当前速购道具在随机列表里的位置
	private int currentQuickBuyId; 			/// 当前速购道具Id
	private float timerForQuickBuy; 		/// 倒计时
	private float timerForQuickBuyTween;	///	动画倒计时
	
	private QuickBuyValueScript m_value;
	private bool hasQuickBuy;
	
	private TweenPosition NguiTween;
	/// <summary>
	/// True while the item is off screen, which is the reversed end of the tween; QuickBuyTween
	/// flips it each time it plays.
	/// </summary>
	private bool outStatus;
	
	private List<int> RandItemList = new List<int>();

    void Awake () {
		
		currentQuickBuyIndex 	= 0;
		currentQuickBuyId		= 0;
		// Both timers start full, so the first pick comes after about 12 s. The first tween is due
		// after about 10 s but does nothing until an item exists.
		timerForQuickBuy 		= QUICK_BUY_TIMER;
		timerForQuickBuyTween 	= QUICK_BUY_TWEEN_GAP;
		
		m_value 				= transform.GetComponent<QuickBuyValueScript>();
		hasQuickBuy 			= false;

		NguiTween				= transform.GetComponent<TweenPosition>();
		outStatus 				= true;

	}
	
	// Update is called once per frame
	void Update () 
	{
		if(!BattleMap.instance.gameStop && BattleMap.instance.heroCurrentM>0)
		{
			
			if(timerForQuickBuy > 0)
			{
				timerForQuickBuy -= Time.deltaTime;
			}
			else
			{
				ResetQuickBuy();
			}
			
			if(timerForQuickBuyTween > 0)
			{
				timerForQuickBuyTween -= Time.deltaTime;
			}
			else
			{
				QuickBuyTween();
			}
			
		}
		else
		{
			//游戏停止时淡出

			if(!outStatus)
				OutToScreen();
		}
	}
	
	
	void OnEnable() 
	{
		// m_value is assigned in Awake, which Unity runs before this component's OnEnable.
		UIEventListener.Get(m_value.Item.gameObject).onClick  += OnClickQuickBuy;
	}
	
	void OnDisable()
	{
		UIEventListener.Get(m_value.Item.gameObject).onClick  -= OnClickQuickBuy;
	}

	void OnDestroy()
	{
		UIEventListener.Get(m_value.Item.gameObject).onClick  -= OnClickQuickBuy;
	}
	
	/// <summary>
	/// 单击速购道具的响应函数，传递点击对象
	/// </summary>
	/// <param name="go">Go.</param>
	void OnClickQuickBuy(GameObject go)
	{
		// Zero means no item was picked, so the click is ignored.
		if(currentQuickBuyId>0)
		{
			
			if(GameDataScript.BagCellLeft() > 0)
			{
				if(GameDataScript.Daimond >= ConfigData.props[currentQuickBuyId].QuickBuyNum)
				{
					AudioManager.instance.PlayBuy();
					GameDataScript.SetDaimond(GameDataScript.Daimond - ConfigData.props[currentQuickBuyId].QuickBuyNum);
					AnalyseScript.Instance.Buy(currentQuickBuyId, 1, ConfigData.props[currentQuickBuyId].QuickBuyNum);
										
					GameDataScript.BagPropsAdd(currentQuickBuyId, 1);
					
					// The item enters the use list with value 1 only when its SubType is 1 and it
					// is not already listed.
					if(!GameDataScript.UseList.ContainsValue(currentQuickBuyId))
					{
						
						if(ConfigData.props[currentQuickBuyId].SubType == 1)
							GameDataScript.SetUseList(currentQuickBuyId, 1);
						
					}
					
					BattleMap.ShowTips("购买成功!");
					BattleMap.instance.SaveBagProps();
					OutToScreen();
					
				}else
				{
					BattleMap.ShowTips("钻石不足！");
				}
			}
			else
			{
				BattleMap.ShowTips("道具栏空间不足!");
			}
		}
	}
	
	/// <summary>
	/// 重置快速购买对象内容
	/// </summary>
	public void ResetQuickBuy()
	{
		
		// The timer restarts before the pick, so a failed pick also waits 12 s before trying
		// again.
		timerForQuickBuy = QUICK_BUY_TIMER;
		
		// The picker writes currentQuickBuyId while it runs; this return value overwrites it, and
		// is 0 when every check fails.
		currentQuickBuyId = RandPlayerNeededQuickBuyId();
		
		if(currentQuickBuyId > 0)
		{
			ShowQuickBuyItem();
			hasQuickBuy = true;
		}
		else
		{
			hasQuickBuy = false;
		}
	
	}
	
	
	/// <summary>
	/// 根据玩家的状态随机出速购道具ID
	/// </summary>
	int RandPlayerNeededQuickBuyId()
	{
		
		/// 任务完成速购
		if(GameDataScript.TaskStatus == TaskScript.FINISH)
		{
			
			// Each check rolls a candidate and returns it only if it is nonzero and not already in
			// PropsList. Otherwise control falls through to the next check.
			currentQuickBuyId = RandItemIdFromCfg(ConfigData.QuickBuy[ENV_QUICKBUY_TASK_FINISH]);
			
			if(currentQuickBuyId > 0 && !GameDataScript.PropsList.ContainsKey(currentQuickBuyId))
				return currentQuickBuyId;
			
		}
		
		/// 血量紧急值速购
		if(HeroScript.instance.GetBloodPercent() <= ConfigData.QuickBuy[ENV_QUICKBUY_BLOOD_LOW].Para)
		{
			
			// Reached when the blood percent is at or below the Para threshold configured for the
			// blood-low entry.
			currentQuickBuyId = RandItemIdFromCfg(ConfigData.QuickBuy[ENV_QUICKBUY_BLOOD_LOW]);
			
			if(currentQuickBuyId > 0 && !GameDataScript.PropsList.ContainsKey(currentQuickBuyId))
				return currentQuickBuyId;
		}
		
		/// 氧气紧急值速购
		if(HeroScript.instance.GetOxygenPercent() <= ConfigData.QuickBuy[ENV_QUICKBUY_OX_LOW].Para)
		{
			
			currentQuickBuyId = RandItemIdFromCfg(ConfigData.QuickBuy[ENV_QUICKBUY_OX_LOW]);
			
			if(currentQuickBuyId > 0 && !GameDataScript.PropsList.ContainsKey(currentQuickBuyId))
				return currentQuickBuyId;

		}
		
		/// 怪物、武器状况速购
		int env = hasMonsterOrWeapon();
		
		/// 有武器，武器速购

		if(env == 2)
		{
			// The weapon entry is tried before the monster entry, and hasMonsterOrWeapon reports 2
			// when both are near.
			currentQuickBuyId = RandItemIdFromCfg(ConfigData.QuickBuy[ENV_QUICKBUY_HAS_WEAPONS]);
			
			if(currentQuickBuyId > 0 && !GameDataScript.PropsList.ContainsKey(currentQuickBuyId))
				return currentQuickBuyId;
		
		}
		
		/// 有怪物，怪物速购
		if(env == 1)
		{
			currentQuickBuyId = RandItemIdFromCfg(ConfigData.QuickBuy[ENV_QUICKBUY_HAS_MONSTER]);
			
			if(currentQuickBuyId > 0 && !GameDataScript.PropsList.ContainsKey(currentQuickBuyId))
				return currentQuickBuyId;
			
		}
		
		
		/// 末位，无速购
		return 0;
	}
	
	/// <summary>
	/// 判断附近是否有怪物或武器
	/// </summary>
	/// <returns>武器:2，怪物:1，都没有:0</returns>
	int hasMonsterOrWeapon()
	{
		// The capsule's two ends are both at this object's position with radius 2, which makes a
		// sphere swept zero distance. The mask covers every layer except UI.
		RaycastHit[] rayTargets = Physics.CapsuleCastAll(transform.position, transform.position, 2.0f, Vector3.forward, 0.0f, ~(1<<LayerMask.NameToLayer("UI")));

		bool hasMonster = false;

		///	检查目标
		for (int i = 0; i < rayTargets.Length ; i++ )
		{ 
			
			// Tag matching uses a substring test, so any tag containing "Monster" counts. A
			// monster only sets a flag so that a weapon found later in the array still wins.
			if(rayTargets[i].collider.gameObject.tag.Contains("Monster"))		// 是否有怪物标志
				hasMonster = true;
			
			if(rayTargets[i].collider.gameObject.tag.Contains("Weapon"))		// 是否有武器标志
				return 2;
	
		}
		
		if(hasMonster)
			return 1;
		
		return 0;
		
	}
	
	

	/// <summary>
	/// Only slots with an id above zero that also appear in FristGetProps enter the pool. For
	/// example, with Item1=101 and Item3=103 both listed, the pool is [101,103]. Random.Range(0,2)
	/// excludes 2 and gives index 0 or 1. An empty pool returns 0.
	/// </summary>
	int RandItemIdFromCfg(QuickBuy Qb)
	{
		RandItemList.Clear();
		
		/// 判断此道具是否是首次出现，首次出现的道具被添加到随机库里
		
		if(Qb.Item1 > 0 && GameDataScript.FristGetProps.Contains(Qb.Item1))
			RandItemList.Add(Qb.Item1);
		
		if(Qb.Item2 > 0 && GameDataScript.FristGetProps.Contains(Qb.Item2))
			RandItemList.Add(Qb.Item2);
		
		if(Qb.Item3 > 0 && GameDataScript.FristGetProps.Contains(Qb.Item3))
			RandItemList.Add(Qb.Item3);
		
		if(Qb.Item4 > 0 && GameDataScript.FristGetProps.Contains(Qb.Item4))
			RandItemList.Add(Qb.Item4);
		
		if(RandItemList.Count > 0)
		{
			currentQuickBuyIndex = Random.Range(0,RandItemList.Count); 
			return RandItemList[currentQuickBuyIndex];
		}
		
		return 0;
	}

	/// <summary>
	/// 将当前速购道具的图片和钻石价格显示出来
	/// </summary>
	void ShowQuickBuyItem()
	{
		
		// The config icon number is used as the sprite name.
		m_value.Icon.spriteName = ConfigData.props[currentQuickBuyId].Icon.ToString();
		
		m_value.Price.text = ConfigData.props[currentQuickBuyId].QuickBuyNum.ToString();
	}	
	
	/// <summary>
	///   QuickBuyTween 当有速购道具时执行动画
	///   进出屏幕
	/// </summary>
	void QuickBuyTween()
	{
		
		// While an item exists, each call toggles it in or out and restarts the 10 s gap. With no
		// item and the panel already out, the timer is not restarted, so this runs every frame
		// until a pick succeeds and then slides in at once.
		if(hasQuickBuy)
		{
			if(outStatus)
			{
				NguiTween.PlayForward();
				m_value.Des.gameObject.SetActive(true);
			}
			else
			{
				NguiTween.PlayReverse();
				m_value.Des.gameObject.SetActive(false);
			}
			
			outStatus = !outStatus;
			timerForQuickBuyTween = QUICK_BUY_TWEEN_GAP;
		}
		else
		{
			if(!outStatus)
			{
				OutToScreen();
			}
		}
		
	}
	
	/// <summary>
	/// Outs to screen.
	/// </summary>
	void OutToScreen()
	{
		// Restarting the gap keeps the item hidden for a full 10 s before it can slide back in.
		NguiTween.PlayReverse();
		outStatus = true;
		timerForQuickBuyTween = QUICK_BUY_TWEEN_GAP;
		m_value.Des.gameObject.SetActive(false);
	}
	
	
}
