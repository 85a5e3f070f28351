/*
 * Runs a single popup with three modes: shop purchase, resource shortage and an enter prompt.
 * Callers set ParamInt (a prop id) or ParamStr and then call ShowPanel with a mode string. That
 * string is stored in Title.text, and the click handlers branch on it. The purchase mode fills
 * m_ItemId, the price and the currency, which Max, Add and Sub recount through ChangeItemNumToBuy.
 * OnClickOk then uses these values to deduct money or diamonds and add the props. An m_ItemId of 0
 * marks that no purchase is pending.
 */
using UnityEngine;
using System.Collections.Generic;

public class PopMsgScript : MonoBehaviour {
	public const string ShowType1 = "商店购买";
	public const string ShowType2 = "资源不足";
	public const string ShowType3 = "友情提示";

	public static PopMsgScript Instance;

	public GameObject UIPop;

	[HideInInspector]
	public int ParamInt;
	[HideInInspector]
	public string ParamStr;

	private PopValueScript m_value;
	private int m_ItemId;
	private int m_ItemSellValue;
	private int m_ItemBuyNum;
	private int m_ItemCostType;
	private int m_ItemCostTotal;

	private static Dictionary<string, int> cw =null;

	/// <summary>
	/// m_value has to be fetched before InitLbText, which writes through it.
	/// </summary>
	void Awake()
	{
		Instance = this;
		UIPop.SetActive(false);

		m_value = UIPop.GetComponent<PopValueScript>();
		InitLbText();
	}
	
	void InitLbText(){
		m_value.lbMax.text="最大";
		m_value.lbCost.text="花费：";
		m_value.lbOk.text="确 定";
		m_value.lbCancel.text="取 消";
		m_value.lbWarnTitle.text=PopMsgScript.ShowType3;
	}

	/// <summary>
	/// Handlers are added on every enable and removed on disable, so they are not registered twice.
	/// </summary>
	void OnEnable()
	{
		UIEventListener.Get(m_value.Close.gameObject).onClick += OnClickClose;
		UIEventListener.Get(m_value.BtnOk.gameObject).onClick += OnClickOk;
		UIEventListener.Get(m_value.BtnEnter.gameObject).onClick += OnClickOk;
		UIEventListener.Get(m_value.BtnShop.gameObject).onClick += OnClickClose;

		UIEventListener.Get(m_value.Max.gameObject).onClick += OnClickMax;
		UIEventListener.Get(m_value.Add.gameObject).onClick += OnClickAdd;
		UIEventListener.Get(m_value.Sub.gameObject).onClick += OnClickSub;
	}

	void OnDisable()
	{
		UIEventListener.Get(m_value.Close.gameObject).onClick -= OnClickClose;
		UIEventListener.Get(m_value.BtnOk.gameObject).onClick -= OnClickOk;
		UIEventListener.Get(m_value.BtnEnter.gameObject).onClick -= OnClickOk;
		UIEventListener.Get(m_value.BtnShop.gameObject).onClick -= OnClickClose;
		
		UIEventListener.Get(m_value.Max.gameObject).onClick -= OnClickMax;
		UIEventListener.Get(m_value.Add.gameObject).onClick -= OnClickAdd;
		UIEventListener.Get(m_value.Sub.gameObject).onClick -= OnClickSub;
	}

	/// <summary>
	/// Removing a delegate that is not attached does nothing in C#, so repeating the removal after
	/// OnDisable is harmless.
	/// </summary>
	void OnDestroy()
	{
		UIEventListener.Get(m_value.Close.gameObject).onClick -= OnClickClose;
		UIEventListener.Get(m_value.BtnOk.gameObject).onClick -= OnClickOk;
		UIEventListener.Get(m_value.BtnEnter.gameObject).onClick -= OnClickOk;
		UIEventListener.Get(m_value.BtnShop.gameObject).onClick -= OnClickClose;
		
		UIEventListener.Get(m_value.Max.gameObject).onClick -= OnClickMax;
		UIEventListener.Get(m_value.Add.gameObject).onClick -= OnClickAdd;
		UIEventListener.Get(m_value.Sub.gameObject).onClick -= OnClickSub;
	}

	private void OnClickClose(GameObject go)
	{
		AudioManager.instance.PlayClick();
		HidePanel();
		
			// In enter-prompt mode, closing (which BtnShop also triggers) hides the JJC panel and
			// opens bag page 1 and the shop.
			if (m_value.Title.text == ShowType3) 
			{
				JJCScript.Instance.HidePanel();
				BagScript.Instance.ShowPanel(1);
				ShopScript.Instance.ShowPanel();
			}
	}
	
	private void OnClickOk(GameObject go)
	{
		AudioManager.instance.PlayClick();
		// In enter-prompt mode, OK confirms entry to JJC, and no purchase logic runs.
		if (m_value.Title.text == ShowType3)
		{
			JJCScript.Instance.JJCEnterOk = true;
			JJCScript.Instance.OnClickEnter(null);
			
			HidePanel();
			return;
		}
		
		// m_ItemId is zeroed by ShowLessRes and ShowEnterGuid, so in those modes OK only closes
		// the popup.
		if (m_ItemId > 0)
		{
			// Currency 1 deducts Money, and any other value deducts Daimond. For example, with a
			// cost of 150 and 100 money, the shortage view appears, m_ItemId becomes 0, and the
			// next OK just closes.
			if (m_ItemCostType == 1)
			{
				if (GameDataScript.Money >= m_ItemCostTotal)
				{
					GameDataScript.SetMoney(GameDataScript.Money - m_ItemCostTotal);

				}
				else
				{
					m_value.Msg.text = "金币不足！";
					ShowLessRes();
					return;
				}
			}
			else
			{
				if (GameDataScript.Daimond >= m_ItemCostTotal)
				{
					GameDataScript.SetDaimond(GameDataScript.Daimond - m_ItemCostTotal);

				}
				else
				{
					m_value.Msg.text = "钻石不足！";
					ShowLessRes();
					return;
				}
			}
			// Props are added only after payment succeeds, then the bag view is refreshed and
			// saved.
			GameDataScript.BagPropsAdd(m_ItemId, m_ItemBuyNum);

			AudioManager.instance.PlayBuy();
			BagScript.Instance.FlushPropsBagData();
			
			BattleMap.instance.SaveBagProps();
		}
		
		HidePanel();
	}
	
	private void OnClickMax(GameObject go)
	{
		AudioManager.instance.PlayClick();
		// Items of type 12 cap at 10, and all others cap at the bag cell limit.
		if (ConfigData.props[Instance.ParamInt].Type == 12)
		{
			m_ItemBuyNum = 10;
		}
		else
		{
			m_ItemBuyNum = GameDataScript.BagCellPropsLimit(Instance.ParamInt);
		}
		
		ChangeItemNumToBuy(m_ItemBuyNum, m_ItemSellValue);
	}

	private void OnClickAdd(GameObject go)
	{
		AudioManager.instance.PlayClick();
		int num = GameDataScript.BagCellPropsLimit(Instance.ParamInt);
		if (ConfigData.props[Instance.ParamInt].Type == 12)
		{
			num = 10;
		}
		m_ItemBuyNum = Mathf.Min(m_ItemBuyNum + 1, num);
		ChangeItemNumToBuy(m_ItemBuyNum, m_ItemSellValue);
	}
	
	private void OnClickSub(GameObject go)
	{
		AudioManager.instance.PlayClick();
		// The count never drops below 1.
		m_ItemBuyNum = Mathf.Max(m_ItemBuyNum - 1, 1);
		ChangeItemNumToBuy(m_ItemBuyNum, m_ItemSellValue);
	}

	private void ShowShopBuyTip()
	{
		m_value.BtnOk.gameObject.SetActive(true);
		m_value.Close.gameObject.SetActive(true);
		UIPop.transform.localPosition = new Vector3(-295, -31, 0);

		bool TrueVip = ShopScript.Instance.IsVip();

		Props item = ConfigData.props[ParamInt];
		m_value.Icon.spriteName = item.Icon.ToString();
		m_value.Name.text = item.Name;

		if (item.Limitnum > 0)
		{
			m_value.BuyLimit.text = item.Limitdescribe;
		}
		else
		{
			m_value.BuyLimit.text = string.Empty;
		}
		
		if (item.Currency == 1)
		{
			m_value.CostType.spriteName = "200";
		}
		else
		{
			m_value.CostType.spriteName = "201";
		}
		
		m_ItemCostType = item.Currency;

		// VIP buyers pay Value1, and others pay Value.
		m_ItemSellValue = TrueVip ? item.Value1 : item.Value;
		
		m_ItemBuyNum = 1;
		// Must be set before ChangeItemNumToBuy, which reads ConfigData.props[m_ItemId].
		m_ItemId = item.ID;
		
		// Resets the count to 1, so the popup always opens at one item.
		ChangeItemNumToBuy(m_ItemSellValue);
		
		m_value.LessResContainer.SetActive(false);
		m_value.ShopContainer.SetActive(true);
		m_value.EnterGuidContainer.SetActive(false);
	}
	
	
	private void ChangeItemNumToBuy(int price)
	{
		ChangeItemNumToBuy(1, price);
	}
	
	/// <summary>
	/// Clamps num to the range 1 to maxnum, then writes the count label, the total and the state.
	/// For example, with maxnum 99, num 3 and price 50, the label shows "3/99" and the total is
	/// 150. For type-2 items whose Para2 is 0, both the count and the limit are forced to 1.
	/// </summary>
	private void ChangeItemNumToBuy(int num, int price)
	{
		int maxnum = GameDataScript.BagCellPropsLimit(Instance.ParamInt);
		if (ConfigData.props[Instance.ParamInt].Type == 12)
		{
			maxnum = 10;
		}
		
		int truenum = num;
		if (num >= maxnum)
		{
			truenum = maxnum;
		}
		else if (num < 1)
		{
			truenum = 1;
		}
		
		if (ConfigData.props[m_ItemId].Type == 2)
		{
			if (ConfigData.props[m_ItemId].Para2 == 0)
			{
				truenum = maxnum = 1;
			}
		}
		
		m_value.BuyNum.text = truenum.ToString() + "/" + maxnum.ToString();
		m_value.TotalCost.text = (truenum * price).ToString();
		m_ItemCostTotal = truenum * price;
		m_ItemBuyNum = truenum;
	}
	
	private void ShowLessRes()
	{
		m_value.BtnOk.gameObject.SetActive(true);
		m_value.Close.gameObject.SetActive(true);

		m_ItemId = 0;
		
		m_value.LessResContainer.SetActive(true);
		m_value.ShopContainer.SetActive(false);
		m_value.EnterGuidContainer.SetActive(false);
	}
	
	private void ShowEnterGuid()
	{
		UIPop.transform.localPosition = Vector3.zero;
		m_ItemId = 0;
		
		m_value.LessResContainer.SetActive(false);
		m_value.ShopContainer.SetActive(false);
		m_value.EnterGuidContainer.SetActive(true);
		m_value.BtnOk.gameObject.SetActive(false);
		m_value.Close.gameObject.SetActive(false);
	}

	public void ShowPanel()
	{
		ShowPanel(ShowType1);
	}
	
	public void ShowPanel(string ShowType)
	{
		// Title text also serves as the mode flag that the click handlers compare against.
		m_value.Title.text = ShowType;
		switch (ShowType)
		{
		case ShowType1:
			m_value.lbOk.text="确 定";
			m_value.lbCancel.text="取 消";
			ShowShopBuyTip();
			break;
		case ShowType2:
			m_value.lbOk.text="确 定";
			m_value.lbCancel.text="取 消";
			m_value.Msg.text = ParamStr;
			ShowLessRes();
			
			break;
		case ShowType3:
			m_value.lbenter.text="直接开打";
			m_value.lbshop.text="前往商店";
			m_value.lbGuidMsg.text=ParamStr;
			ShowEnterGuid();
			break;
		// For an unknown type, the panel opens with only the title changed.
		default:
			
			break;
		}
		
		UIPop.SetActive(true);
	}
	
	public void HidePanel()
	{
		UIPop.SetActive(false);
	}
}
