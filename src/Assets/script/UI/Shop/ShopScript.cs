/*
 * Runs the shop panel. ShowPanel hides the main UI, rebuilds the item grid from ConfigData and
 * starts a once-per-second VIP countdown that runs while the panel stays active. VIP status lives
 * in PlayerPrefs as a begin timestamp plus a total length in seconds counted from that begin;
 * CheckVipLeftSeconds derives the time left and clears the length once it has run out. Grid prices
 * switch to the VIP price while VIP time remains. Clicking an item checks healing need and bag
 * space before passing the item ID to PopMsgScript, and HidePanel restores the main panel and
 * rechecks the task hint.
 */
using UnityEngine;
using System;
using System.Globalization;
using System.Collections;
using System.Collections.Generic;

public class ShopScript : MonoBehaviour
{
	/// <summary>
	/// Assigned in Awake to the last ShopScript that woke.
	/// </summary>
	public static ShopScript Instance;
	public GameObject UIShop;

    const string VIP_DEADLINE = "vip_deadline";
    const string VIP_BEGIN_DATE = "vip_begin_date";
    /// <summary>
    /// Durations in seconds for AddVipSeconds types 1 to 4: 3600, 86400, 259200 and 7200.
    /// </summary>
    const int VIP1_SECONDS = 60*60;
    const int VIP2_SECONDS = 24 * 60 * 60;
    const int VIP3_SECONDS = 3 * 24 * 60 * 60;
    const int VIP4_SECONDS = 2 * 60 * 60;

	private ShopValueScript m_value;
	/// <summary>
	/// Seconds elapsed since the VIP begin date, rewritten on every CheckVipLeftSeconds call.
	/// </summary>
	double diff;

	/// <summary>
	/// OnEnable reads m_value, so it has to be cached here first.
	/// </summary>
	void Awake()
	{
		Instance = this;
		UIShop.SetActive(false);
		m_value = UIShop.GetComponent<ShopValueScript>();
		InitLbText();
	}

    private void InitLbText()
    {
        m_value.lbTitle.text = "商店";
        m_value.lbRecharge.text = "充值";
        m_value.lbVipEx.text = "后特权失效";
    }

    #region Vip
    public string GetVipBeginDate()
    {
        // With no stored begin date the current time comes back, so the elapsed time reads as
        // about zero.
        return PlayerPrefs.GetString(VIP_BEGIN_DATE, DateTime.Now.ToString(CultureInfo.InvariantCulture));
    }

    public void SetVipBeginDate()
    {
        PlayerPrefs.SetString(VIP_BEGIN_DATE, DateTime.Now.ToString(CultureInfo.InvariantCulture));
    }

    /// <summary>
    /// The deadline is a length in seconds counted from the begin date, not an absolute time.
    /// </summary>
    public int GetVipDeadLine()
    {
        return PlayerPrefs.GetInt(VIP_DEADLINE, 0);
    }

    public void SetVipDeadLine(int seconds)
    {
        PlayerPrefs.SetInt(VIP_DEADLINE, seconds);
    }
    #endregion

    void OnEnable()
	{
		UIEventListener.Get(m_value.Recharge.gameObject).onClick += OnClickRecharge;
	}
	
	void OnDisable()
	{
		UIEventListener.Get(m_value.Recharge.gameObject).onClick -= OnClickRecharge;
	}
	
	/// <summary>
	/// Also detaches the click handlers of the grid items that are still present.
	/// </summary>
	void OnDestroy()
	{
		UIEventListener.Get(m_value.Recharge.gameObject).onClick -= OnClickRecharge;
		for (int i = 0; i < m_value.Grid.transform.childCount; i++)
		{
			UIEventListener.Get(m_value.Grid.transform.GetChild(i).gameObject).onClick -= OnClickBuy;
		}
	}

	void OnClickRecharge(GameObject go)
	{
		AudioManager.instance.PlayClick();
		HidePanel();
        RechargeScript.Instance.ShowPanel();
	}
	
	/// <summary>
	/// Stops with a message in two cases: a Type 2 item whose Para2 is 0 while health is full, or
	/// no free bag cell unless the item is Type 12. Otherwise the item ID goes to PopMsgScript
	/// through ParamInt.
	/// </summary>
	void OnClickBuy(GameObject go)
	{
		AudioManager.instance.PlayClick();
		ShopItemValueScript s = go.GetComponent<ShopItemValueScript>();

        //如果该物品是恢复药剂，且你已经满生命值，那么就提示他你不需要恢复
        if (ConfigData.props[s.ID].Type == 2)
        {
            if(ConfigData.props[s.ID].Para2==0 && HeroScript.instance.GetBloodPercent() >= 1)
            {
                PopMsgScript.Instance.ParamStr = "你不需要治疗！";
                PopMsgScript.Instance.ShowPanel("资源不足");
                return;
            }
        }

        if (GameDataScript.BagCellLeft() > 0 || ConfigData.props[s.ID].Type == 12) {
            PopMsgScript.Instance.ParamInt = s.ID;
            PopMsgScript.Instance.ShowPanel();
        }else {
            PopMsgScript.Instance.ParamStr = "道具栏空间不足!";
            PopMsgScript.Instance.ShowPanel("资源不足");
        }
    }

    public void ShowPanel()
    {
        ShowPanel(false);
    }
	
	public void ShowPanel(bool IsUp)
	{
		AudioManager.instance.PlayClick();
		GameControy.instance.HideMainPanel();
		UIShop.SetActive(true);
		UpdateView(IsUp);

        //启动获取vip系院的时间检查
        StartVipDeadlineTimer();
	}
	
	void UpdateView(bool IsUp)
	{
		// Destroy is deferred to the end of the frame, so childCount stays fixed during the loop
		// and the old items disappear only after the new ones are added.
		if (m_value.Grid.transform.childCount > 0)
		{
			for (int i = 0; i < m_value.Grid.transform.childCount; i++)
			{
				Destroy(m_value.Grid.transform.GetChild(i).gameObject);
			}
		}
		
		// With IsUp, items 225 to 227 are added first and always priced with Value, ignoring VIP,
		// with the free badge hidden.
		if(IsUp)
		{
            List<int> idList = new List<int> { 225, 226, 227 };
            foreach(int i in idList)
			{
				GameObject go = Instantiate(m_value.PrefabShopItem);
				ShopItemValueScript s = go.GetComponent<ShopItemValueScript>();
				s.ID = i;
				Props p = null;
				// Expects each ID to be present in ConfigData.props, because p is read straight
				// after.
				ConfigData.props.TryGetValue(i, out p);
				s.Icon.spriteName = p.Icon.ToString();
				s.ItemName.text   = p.Name;
				s.Des.text        = p.Description;
				s.Cost.text       = p.Value.ToString();
				s. IsFree.SetActive(false);

                if(p.Currency == 1)
                {
                    s.CostType.spriteName = "200";
                }else
                {
                    s.CostType.spriteName = "201";
                }

				m_value.Grid.AddChild(go.transform);
				go.transform.localPosition = Vector3.one;
				go.transform.localScale    = Vector3.one;
				UIEventListener.Get(go).onClick += OnClickBuy;
			}
		}
		
		bool IsVip = this.IsVip();

		foreach(Store s in ConfigData.store.Values)
		{
            // && binds tighter than ||: an entry shows if its ID is in FristGetProps, or if it is
            // 225 to 227 and IsUp is false, so they were not already added above.
            if (GameDataScript.FristGetProps.Contains(s.ID) || s.ID >= 225 && s.ID <= 227 && !IsUp)
			{
				GameObject go = Instantiate(m_value.PrefabShopItem);
				ShopItemValueScript value = go.GetComponent<ShopItemValueScript>();
				value.ID = s.ID;
				Props p = null;
				ConfigData.props.TryGetValue(s.ID, out p);
				value.Icon.spriteName = p.Icon.ToString();
				value.Des.text        = p.Description;
				value.ItemName.text   = p.Name;
                // Value1 applies while VIP time remains; a cost whose text is "0" shows the free
                // badge instead.
                value.Cost.text = IsVip ? p.Value1.ToString() : p.Value.ToString();
                if (value.Cost.text == "0")
                {
                    value.IsFree.SetActive(true);
                    value.LbFreeText.text = "免 费";
                }else
                {
                    value.IsFree.SetActive(false);
                }

                if (p.Currency == 1) 
                {
                    value.CostType.spriteName = "200";
                } else 
                {
                    value.CostType.spriteName = "201";
                }

				m_value.Grid.AddChild(go.transform);
				go.transform.localPosition = Vector3.one;
				go.transform.localScale    = Vector3.one;
				UIEventListener.Get(go).onClick += OnClickBuy;
			}
		}
		
		// Makes UIGrid lay out the new children on its next update.
		m_value.Grid.repositionNow = true;
	}

    public void StartVipDeadlineTimer()
    {
        StartCoroutine(UpdateVipCheckTimer(0));
    }

    /// <summary>
    /// The first pass waits 0 seconds and later passes 1 second. The chain ends when the panel is
    /// inactive, or when VIP time reaches zero, which also hides the timer. Each
    /// StartVipDeadlineTimer call starts its own chain.
    /// </summary>
    IEnumerator UpdateVipCheckTimer(float Gap)
    {
        yield return new WaitForSeconds(Gap);
        Gap = 1f;
        if (this.UIShop.gameObject.activeInHierarchy)
        {
            int seconds = CheckVipLeftSeconds();
            if (seconds > 0)
            {
                FormatTimerShow(seconds);
                StartCoroutine(UpdateVipCheckTimer(Gap));
            }
            else
                m_value.VipTimerGO.SetActive(false);
        }
    }

    /// <summary>
    /// 显示vip时间
    /// </summary>
    /// <param name="diff"></param>
    void FormatTimerShow(int diff)
    {
        // Example: 3725 seconds gives 1, 2 and 5, shown as "1:2:5" with no zero padding.
        int h = diff / 3600;
        int m = diff % 3600 / 60;
        int s = diff % 60;
        m_value.VipTimer.text = h.ToString() +":"+ m.ToString()+":"+s.ToString() ;

        m_value.VipTimerGO.SetActive(true);
    }

	public void HidePanel()
	{
		HidePanel(true);
	}
	
	/// <summary>
	/// Also closes an open bag, passing false to its HidePanel. b decides whether the main panel
	/// comes back, and the task hint is rechecked either way.
	/// </summary>
	public void HidePanel(bool b)
	{
		AudioManager.instance.PlayClick();
		UIShop.SetActive(false);
		if (BagScript.Instance.UIBag.gameObject.activeInHierarchy)
		{
			BagScript.Instance.HidePanel(false);
		}
		if (b)
		{
			GameControy.instance.ShowMainPanel();
		}

        TaskScript.Instance.CheckHintShow();
    }

    #region Vip 专属商人

    /// <summary>
    /// Can reset the stored deadline to 0 as a side effect of CheckVipLeftSeconds.
    /// </summary>
    public bool IsVip()
    {
        int leftseconds = CheckVipLeftSeconds();
        return leftseconds > 0;
    }

    /// <summary>
    /// While VIP is active the seconds are added to the current deadline and the begin date stays;
    /// otherwise a new window starts now. Types outside 1 to 4 add 0 seconds.
    /// </summary>
    public void AddVipSeconds(int AddType) {
        int Seconds = 0;
        switch (AddType) {
            case 1:
                Seconds = VIP1_SECONDS;
                break;
            case 2:
                Seconds = VIP2_SECONDS;
                break;
            case 3:
                Seconds = VIP3_SECONDS;
                break;
            case 4:
                Seconds = VIP4_SECONDS;
                break;
        }
        if (CheckVipLeftSeconds() == 0)
        {
            SetVipBeginDate();
            SetVipDeadLine(Seconds);
        }
        else
        {
            int sec = GetVipDeadLine();
            SetVipDeadLine(Seconds + sec);
        }
    }

    /// <summary>
    /// Example: deadline 3600 and 1000.7 seconds elapsed returns 3600 - 1000 = 2600, since the cast
    /// truncates. Once the elapsed time reaches the deadline, 0 is stored and returned.
    /// </summary>
    int CheckVipLeftSeconds()
    {
        if (GetVipDeadLine() > 0)
        {
            DateTime now = DateTime.Now;
            String lastBegin = GetVipBeginDate();
            // Written and parsed with the invariant culture, so the stored text reads back the
            // same on any device locale.
            diff = (now - DateTime.Parse(lastBegin, CultureInfo.InvariantCulture)).TotalSeconds;
            int VipDeadLine = GetVipDeadLine();
            if (diff >= VipDeadLine)
            {
                SetVipDeadLine(0);
                return 0;
            }
            return VipDeadLine - (int)diff;
        }else
        {
            return 0;
        }
    }
    #endregion
}
