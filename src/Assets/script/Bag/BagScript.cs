/*
 * Runs a two-tab inventory panel: tab 1 shows props as one grid cell per unit followed by empty
 * cells, and tab 2 shows ore stacks with per-stack prices, a running total and a sell button.
 * Awake registers the singleton, hides the panel and builds the prop tab. ShowPanel opens the
 * panel, sets BattleMap's gameStop flag and picks a tab, and HidePanel reverses this. Tab switches
 * go through ShowBagContainer or ShowMineContainer, which restyle the tab buttons and call
 * FlushBagData. FlushBagData rebuilds whichever grid CurrentTag names from GameDataScript, and the
 * ore rebuild recomputes MineTotalPrice, which OnClickSell later pays out.
 */
using UnityEngine;
using System.Collections.Generic;

public class BagScript : MonoBehaviour {

    /// <summary>
    /// Assigned in Awake; if a second instance wakes, it overwrites the first.
    /// </summary>
    public static BagScript Instance;

    // 背包主界面节点
    public GameObject UIBag;

    [HideInInspector]
    public int BagCellLeft;
    [HideInInspector]
    public int MineCellLeft;

    [HideInInspector]
    public int SelectId;            // 当前选中道具
    [HideInInspector]
    public UISprite SelectItemSprite;   // 当前选中道具的Sprite，便于修改Depth层级（主要是为了选中特效能显示在最上层）

    [HideInInspector]
    public BagValueScript m_value;
    
    /// <summary>
    /// ShowPanel and FlushBagData treat any value other than 1 as the ore tab.
    /// </summary>
    private int CurrentTag;         // 当前标签页，1.背包 2.矿石仓库
    /// <summary>
    /// Sum of price times count over all ore stacks, reset and rebuilt on every ore-tab refresh;
    /// selling does nothing while it is zero or below.
    /// </summary>
    private int MineTotalPrice;

    // Use this for initialization
    void Awake()
    {
        Instance = this;

        // The panel starts hidden, but the prop tab is still built below so the grid is filled
        // before the first ShowPanel.
        UIBag.SetActive(false);
        // Every later call reads its widgets through m_value, so it must be fetched before
        // InitLbText.
        m_value = UIBag.GetComponent<BagValueScript>();
        CurrentTag = 1;


        InitLbText();
        ShowBagContainer();

    }

    

    // 初始化文本
    private void InitLbText()
    {
        m_value.lbBagTitle.text = "背包";
        m_value.lbSell.text = "出售";
        m_value.lbTotal.text = "总计：";

        m_value.lbTabProps.text = "道具";
        m_value.lbTabMine.text = "矿石";
        m_value.lbDrop.text = "丢弃";
    }

    #region 消息监听
    /// <summary>
    /// Handlers are added on enable and removed in both OnDisable and OnDestroy; removing a
    /// delegate that is no longer in the list does nothing in C#.
    /// </summary>
    void OnEnable()
    {
        //事件监听
        UIEventListener.Get(m_value.Close.gameObject).onClick += OnClickClose;

        UIEventListener.Get(m_value.TagBag.gameObject).onClick += OnClickBag;
        UIEventListener.Get(m_value.TagMine.gameObject).onClick += OnClickMine;
        UIEventListener.Get(m_value.Sell.gameObject).onClick += OnClickSell;
        UIEventListener.Get(m_value.Resource.gameObject).onClick += OnClickResource;

        UIEventListener.Get(m_value.BtnDrop.gameObject).onClick += OnClickDrop;
    }

    void OnDisable()
    {
        //事件监听
        UIEventListener.Get(m_value.Close.gameObject).onClick -= OnClickClose;

        UIEventListener.Get(m_value.TagBag.gameObject).onClick -= OnClickBag;
        UIEventListener.Get(m_value.TagMine.gameObject).onClick -= OnClickMine;
        UIEventListener.Get(m_value.Sell.gameObject).onClick -= OnClickSell;
        UIEventListener.Get(m_value.Resource.gameObject).onClick -= OnClickResource;

        UIEventListener.Get(m_value.BtnDrop.gameObject).onClick -= OnClickDrop;
    }

    void OnDestroy()
    {
        //事件监听
        UIEventListener.Get(m_value.Close.gameObject).onClick -= OnClickClose;

        UIEventListener.Get(m_value.TagBag.gameObject).onClick -= OnClickBag;
        UIEventListener.Get(m_value.TagMine.gameObject).onClick -= OnClickMine;
        UIEventListener.Get(m_value.Sell.gameObject).onClick -= OnClickSell;
        UIEventListener.Get(m_value.Resource.gameObject).onClick -= OnClickResource;

        UIEventListener.Get(m_value.BtnDrop.gameObject).onClick -= OnClickDrop;
    }
    #endregion

    #region 点击事件
    void OnClickClose(GameObject go)
    {
        HidePanel();
    }

    void OnClickBag(GameObject go)
    {
        AudioManager.instance.PlayClick();
        CurrentTag = 1;
        ShowBagContainer();
    }

    void OnClickMine(GameObject go)
    {
        AudioManager.instance.PlayClick();
        CurrentTag = 2;
        ShowMineContainer();
    }

    void OnClickSell(GameObject go)
    {
        // The payout is the total from the last ore refresh, not a fresh sum, so the player gets
        // the price the panel showed.
        if (MineTotalPrice > 0)
        {
            AudioManager.instance.PlaySell();

            // 触发任务
            foreach (KeyValuePair<int, int> k in GameDataScript.MineList)
            {
                TaskScript.Instance.TaskTrigger(TaskScript.SELL_PROPS, k.Key, k.Value);
            }

            // 数据处理
            GameDataScript.BagMineSell();
            GameDataScript.SetMoney(GameDataScript.Money + MineTotalPrice);

            // 触发成就
            TrophyScript.Instance.TrophyTrigger(TrophyScript.GAIN_MONEY, MineTotalPrice);

            // 重置MineTotalPrice数据
            MineTotalPrice = 0;
            m_value.TotalPrice.text = "0";


            // The active tab is rebuilt from the updated data before the game is saved.
            FlushBagData();
            BattleMap.instance.SaveGame();
            // When TaskId is 3 the panel closes instead of showing the success tip.
            if (GameDataScript.TaskId != 3)
            {
                BattleMap.ShowTips("出售成功！");
            }
            else
            {
                HidePanel();
            }

        }
    }

    void OnClickResource(GameObject go)
    {
        AudioManager.instance.PlayClick();
        RechargeScript.Instance.ShowPanel();
    }

    // 点击丢弃
    void OnClickDrop(GameObject go)
    {
        // After an optional one-unit discard, OnClickBag always switches to the prop tab and
        // rebuilds it, even if nothing was selected.
        if (SelectId > 0)
        {
            AudioManager.instance.PlayClick();
            GameDataScript.UsePropsList(SelectId, 1, false);
        }
        OnClickBag(null);
    }
    #endregion

    public void ShowPanel()
    {
        ShowPanel(CurrentTag);
    }

    /// <summary>
    /// Any Ctag other than 1 opens the ore tab; gameStop stays true until one of the HidePanel
    /// overloads clears it.
    /// </summary>
    public void ShowPanel(int Ctag)
    {
        AudioManager.instance.PlayClick();
        GameControy.instance.HideMainPanel();

        // 根据标签页打开界面
        CurrentTag = Ctag;
        UIBag.SetActive(true);
        BattleMap.instance.gameStop = true;

        if (CurrentTag == 1)
        {
            ShowBagContainer();
        }
        else
        {
            ShowMineContainer();
        }
    }

    public void HidePanel()
    {
        HidePanel(true);
        BattleMap.instance.gameStop = false;
    }

    /// <summary>
    /// Also closes the shop if it is open; b decides whether the main panel is shown again.
    /// </summary>
    public void HidePanel(bool b)
    {
        AudioManager.instance.PlayClick();

        UIBag.SetActive(false);
        BattleMap.instance.gameStop = false;

        if (ShopScript.Instance.UIShop.gameObject.activeInHierarchy)
        {
            ShopScript.Instance.HidePanel(false);
        }

        if (b)
        {
            GameControy.instance.ShowMainPanel();
        }
    }

    #region 背包数据刷新

    // 钱、钻石的刷新
    public void FlushMoneyData()
    {
        m_value.Gold.text = GameDataScript.Money.ToString();
        m_value.Daimond.text = GameDataScript.Daimond.ToString();
    }

    /// <summary>
    /// If the ore tab is showing, this switches to the prop tab through OnClickBag, which also
    /// plays a click, instead of only refreshing.
    /// </summary>
    public void FlushPropsBagData()
    {
        if (CurrentTag == 1)
        {
            FlushBagData();
        }else{
            OnClickBag(null);
        }
    }

    // 背包Bag数据刷新
    public void FlushBagData()
    {
        FlushMoneyData();

        // The drop button is hidden on every rebuild, whichever tab is active.
        m_value.BtnDrop.SetActive(false);

        if (CurrentTag == 1)
        {
            FlushBagTag();
        }
        else
        {
            FlushMineTag();
        }
    }
    #region 背包Bag物品表格
    /// <summary>
    /// For example, PropsList {5:3} with 2 free cells gives three cells with ID 5 followed by two
    /// empty cells.
    /// </summary>
    private void FlushBagTag()
    {
        BagCellLeft = GameDataScript.BagCellLeft();
        int b = GameDataScript.BagCellLeft();

        // Old cells are only destroyed at the end of the frame, so the grid is laid out later
        // through repositionNow rather than right away.
        GridClear(m_value.Grid.transform);

        foreach (KeyValuePair<int, int> k in GameDataScript.PropsList)
        {
            AddItemToGrid(k.Key, k.Value);
        }
        for (int i = 0; i < b; i++)
        {
            AddItemToGrid(0, 0);
        }

        // 重刷指定对象
        m_value.Grid.repositionNow = true;

        FlushQuickUse();
    }

    // 刷新快捷栏
    public void FlushQuickUse()
    {
        // All three slots are cleared first, so a slot with no UseList key shows as empty; keys 1
        // to 3 map to Quick1 to Quick3 and other keys are ignored.
        ResetQuickBar();

        if (GameDataScript.UseList.ContainsKey(1))
        {
            DoInitQuickData(m_value.Quick1, GameDataScript.UseList[1]);
        }
        if (GameDataScript.UseList.ContainsKey(2))
        {
            DoInitQuickData(m_value.Quick2, GameDataScript.UseList[2]);
        }
        if (GameDataScript.UseList.ContainsKey(3))
        {
            DoInitQuickData(m_value.Quick3, GameDataScript.UseList[3]);
        }
    }

    // 重置快捷栏
    private void ResetQuickBar()
    {
        DoInitQuickData(m_value.Quick1, 0);
        DoInitQuickData(m_value.Quick2, 0);
        DoInitQuickData(m_value.Quick3, 0);
    }

    // 设置快捷栏的值
    private void DoInitQuickData(GameObject go, int Id)
    {
        BagItemValueScript itemValue = go.GetComponent<BagItemValueScript>();

        itemValue.ID = Id;

        if (Id > 0)
        {
            itemValue.Icon.spriteName = ConfigData.props[Id].Icon.ToString();
            itemValue.Icon.gameObject.SetActive(true);
        }
        else
        {
            itemValue.Icon.gameObject.SetActive(false);
        }

        // Marks this as a quick-bar slot, unlike the grid cells, which AddItemToGrid marks as in
        // the bag.
        itemValue.IsInBag = false;

        itemValue.Selected.gameObject.SetActive(false);
    }
    #endregion

    #region 矿石仓库表格
    private void FlushMineTag()
    {
        MineCellLeft = GameDataScript.MineCellLeft();
        GridClear(m_value.MineGrid.transform);

        // 总价清零
        MineTotalPrice = 0;

        foreach (KeyValuePair<int, int> k in GameDataScript.MineList)
        {
            AddItemToMineGrid(k.Key, k.Value);
        }

        // Sell is shown only when y_coordinate_old is at most 7 and the total is positive.
        if (BattleMap.instance.y_coordinate_old <= 7)
        {
            // 出售按钮显示状态由价格决定
            m_value.Sell.gameObject.SetActive(true);
            if (MineTotalPrice <= 0)
            {
                m_value.Sell.gameObject.SetActive(false);
            }
        }
        else
        {
            m_value.Sell.gameObject.SetActive(false);
        }

        // Shows the used count over the maximum, for example "4/20".
        m_value.MineBagLimit.text = GameDataScript.MineListCount().ToString() + "/" + GameDataScript.MineCellMax;
        m_value.TotalPrice.text = MineTotalPrice.ToString();

        // 重刷指定对象
        m_value.MineGrid.repositionNow = true;
    }
    #endregion
    #region 公共方法
    // 清除指定表格组件的所有子节点
    private void GridClear(Transform GridTra)
    {
        // The count is captured first, and GetChild(i) still works while looping because Destroy
        // does not detach children until the end of the frame.
        int i, n = GridTra.childCount;
        for (i = 0; i < n; i++)
        {
            Destroy(GridTra.GetChild(i).gameObject);
        }
    }

    // 添加背包物品预制体到表格
    private void AddItemToGrid(int k, int v)
    {
        if (k > 0)
        {
            if (v > 0)
            {
                GameObject goItem = Instantiate(m_value.PrefabBagItem);
                BagItemValueScript itemValue = goItem.GetComponent<BagItemValueScript>();

                itemValue.ID = k;
                itemValue.Icon.spriteName = ConfigData.props[k].Icon.ToString();

                itemValue.IsInBag = true;

                m_value.Grid.AddChild(goItem.transform);
                goItem.transform.localPosition = Vector3.one;
                goItem.transform.localScale = Vector3.one;

                AddItemToGrid(k, v - 1);
            }
        }
        else
        {
            GameObject goItem = Instantiate(m_value.PrefabBagItem);
            BagItemValueScript itemValue = goItem.GetComponent<BagItemValueScript>();

            itemValue.ID = 0;
            itemValue.Icon.spriteName = string.Empty;

            m_value.Grid.AddChild(goItem.transform);
            goItem.transform.localPosition = Vector3.one;
            goItem.transform.localScale = Vector3.one;
        }
    }

    // 添加矿石预制体到表格
    private void AddItemToMineGrid(int k, int v)
    {
        // Ids missing from ConfigData.props are skipped and add nothing to the total; unlike the
        // prop grid, each stack gets a single cell.
        if (k > 0 && ConfigData.props.ContainsKey(k))
        {
            // For example, Value 15 with v 4 gives a price of 60, which is added to
            // MineTotalPrice.
            int price = ConfigData.props[k].Value * v;

            MineTotalPrice += price;

            GameObject goItem = Instantiate(m_value.PrefabMineItem);
            MineItemValueScript itemValue = goItem.GetComponent<MineItemValueScript>();

            itemValue.Num.text = v.ToString();
            itemValue.Price.text = price.ToString();
            itemValue.Icon.spriteName = ConfigData.props[k].Icon.ToString();

            m_value.MineGrid.AddChild(goItem.transform);
            goItem.transform.localPosition = Vector3.one;
            goItem.transform.localScale = Vector3.one;

        }
    }
    #endregion
    #endregion

    /// <summary>
    /// The active tab gets a disabled button, the "Selected" sprite and depth 11 above the other
    /// tab at 10. FlushBagData then relies on the caller having set CurrentTag to 1 first, or it
    /// rebuilds the wrong grid.
    /// </summary>
    public void ShowBagContainer()
    {
        m_value.Mine.SetActive(false);
        m_value.Bag.SetActive(true);

        m_value.TagBag.enabled = false;
        m_value.TagBag.normalSprite = "Selected";
        m_value.TagBag.transform.GetComponent<UISprite>().depth = 11;

        m_value.TagMine.enabled = true;
        m_value.TagMine.normalSprite = "UnSelected";
        m_value.TagMine.transform.GetComponent<UISprite>().depth = 10;

        FlushBagData();
    }
    
    /// <summary>
    /// This relies on CurrentTag already being 2, for the same reason as in ShowBagContainer.
    /// </summary>
    public void ShowMineContainer()
    {
        m_value.Bag.SetActive(false);
        m_value.Mine.SetActive(true);

        m_value.TagBag.enabled = true;
        m_value.TagBag.normalSprite = "UnSelected";
        m_value.TagBag.transform.GetComponent<UISprite>().depth = 10;

        m_value.TagMine.enabled = false;
        m_value.TagMine.normalSprite = "Selected";
        m_value.TagMine.transform.GetComponent<UISprite>().depth = 11;
       
        FlushBagData();
    }
}
