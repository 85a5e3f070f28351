/*
 * Drives the in-map HUD: it turns screen touches into four direction flags on HeroScript, fills
 * three prop slots from a slot-to-prop-id map, and greys those slots with a cooldown overlay after
 * a use. It also sends NPC clicks, and a proximity talk button, to their panels after reporting
 * the visit to TaskScript. Other handlers cover paid revive, the quick-use tips panel and moving
 * to the next task. Listeners are added in OnEnable and removed in OnDisable and OnDestroy.
 * OnClickProps and ShowPropUseCd share the needShowCd flag, and other scripts reach the HUD
 * through the static instance set in Awake.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIEvent : MonoBehaviour {
	/// <summary>
	/// Set in Awake, so it points at the last UIEvent to wake; OnClickProps and Update also read
	/// fields through it rather than through this.
	/// </summary>
	public static UIEvent instance;

	/// <summary>
	/// OnCLickResurgeButton hides this sprite's parent object, not the sprite itself, after a paid
	/// revive.
	/// </summary>
	public UISprite resurgeButton;//复活按钮

	/// <summary>
	/// Update reads only the world positions of these four buttons, as anchors for its touch hit
	/// boxes, so moving them in the layout moves the touch zones.
	/// </summary>
	public UIButton left;
	public UIButton right;
	public UIButton up;
	public UIButton down;

	/// <summary>
	/// OnClickProps picks the slot by the pressed object's name, so these three buttons'
	/// GameObjects must be named "1", "2" and "3".
	/// </summary>
	public UIButton props1;
	public UISprite props1Sprite;
	public UILabel props1Num;
	/// <summary>
	/// ShowPropUseCd drives this sprite's fillAmount and turns it on and off; UpdatePropsUI does
	/// not touch it.
	/// </summary>
	public UISprite props1Cooldown;
	public UIButton props2;
	public UISprite props2Sprite;
	public UILabel props2Num;
	public UISprite props2Cooldown;
	public UIButton props3;
	public UISprite props3Sprite;
	public UILabel props3Num;
	public UISprite props3Cooldown;

	/// <summary>
	/// In JJCGuidMode slot 1 works only while this object is active, and the guided use hides it,
	/// so the guided use happens once.
	/// </summary>
	public GameObject propsGuidFinger;

	/// <summary>
	/// ShowUseTipsPanel writes the prop icon into a UISprite on this object's first child, so that
	/// child must carry one.
	/// </summary>
	public GameObject UseTipsPanel;

    public UIButton bagSprite;
    public UIButton close;
    public UISlider endLessFloor;
    public UIButton QuitDekaron;
    public UILabel LbExit;

    /// <summary>
    /// These NPC objects serve as click targets in OnEnable and as positions that OnClickTalk
    /// measures against the hero.
    /// </summary>
    public GameObject cunZhang;
    public GameObject Upgrade;
    public GameObject EndLess;
    public GameObject businessman;
    public GameObject girl;
    public GameObject Transfer;
    public GameObject Finger;

    /// <summary>
    /// While this is active, Update returns before reading touches, so direction flags are not
    /// refreshed during loading.
    /// </summary>
    public GameObject Loading;
    public UILabel LoadingTxt;
    public PowerPanel powerPanel;

    public UIButton MallBtn;
    public UILabel LbMallBtnName;
    public GameObject ResPanel;
    public UILabel MoneyNum;
    public UILabel DiamondNum;
    public UIButton TalkButton;

    /// <summary>
    /// Other scripts read UIEvent.instance, so this object must wake before they first use it.
    /// </summary>
    private void Awake()
    {
        instance = this;
    }

    private void InitLb()
    {
        LbExit.text = "退出";
    }

    //刷新金币和钻石
    public void FlushMoneyData()
    {
        MoneyNum.text = GameDataScript.Money.ToString();
        DiamondNum.text = GameDataScript.Daimond.ToString();
    }

    /// <summary>
    /// A request to show an already-visible panel returns early. A request to hide always goes
    /// through.
    /// </summary>
    public void ShowResPanel(bool Tag)
    {
        if (Tag && ResPanel.gameObject.activeInHierarchy)
            return;

        ResPanel.gameObject.SetActive(Tag);
    }

    //刷新道具栏
    public void UpdatePropsUI(Dictionary<int, int> UseList)
    {
        // In the guide mode all three slots are cleared whatever UseList holds, since that mode
        // drives the prop through propsGuidFinger instead.
        if (BattleMap.instance.gameType == GameType.JJCGuidMode)
        {
            props1Sprite.gameObject.SetActive(false);
            props1.GetComponent<BoxCollider>().enabled = false;
            props1Num.text = string.Empty;

            props2Sprite.gameObject.SetActive(false);
            props2.GetComponent<BoxCollider>().enabled = false;
            props2Num.text = string.Empty;

            props3Sprite.gameObject.SetActive(false);
            props3.GetComponent<BoxCollider>().enabled = false;
            props3Num.text = string.Empty;
            return;
        }

        // Disabling the BoxCollider is what stops NGUI from delivering presses to an empty slot;
        // hiding the sprite alone would leave it pressable.
        bool hasProps1 = false;
        if (UseList.ContainsKey(1))
        {
            int propsId = UseList[1];
            if (ConfigData.props.ContainsKey(propsId) && GameDataScript.PropsList.ContainsKey(propsId) && GameDataScript.PropsList[propsId] > 0)
            {
                Props p = ConfigData.props[propsId];
                props1Sprite.gameObject.SetActive(true);
                props1Sprite.spriteName = p.Icon.ToString();
                props1.GetComponent<BoxCollider>().enabled = true;
                props1Num.text = GameDataScript.PropsList[propsId].ToString();
                hasProps1 = true;
            }
        }
        if (!hasProps1)
        {
            props1Sprite.gameObject.SetActive(false);
            props1.GetComponent<BoxCollider>().enabled = false;
            props1Num.text = string.Empty;
        }

        bool hasProps2 = false;
        if (UseList.ContainsKey(2))
        {
            int propsId = UseList[2];
            if (ConfigData.props.ContainsKey(propsId) && GameDataScript.PropsList.ContainsKey(propsId) && GameDataScript.PropsList[propsId] > 0)
            {
                Props p = ConfigData.props[propsId];
                props2Sprite.gameObject.SetActive(true);
                props2Sprite.spriteName = p.Icon.ToString();
                props2.GetComponent<BoxCollider>().enabled = true;
                props2Num.text = GameDataScript.PropsList[propsId].ToString();
                hasProps2 = true;
            }
        }
        if (!hasProps2)
        {
            props2Sprite.gameObject.SetActive(false);
            props2.GetComponent<BoxCollider>().enabled = false;
            props2Num.text = string.Empty;
        }

        bool hasProps3 = false;
        if (UseList.ContainsKey(3))
        {
            int propsId = UseList[3];
            if (ConfigData.props.ContainsKey(propsId) && GameDataScript.PropsList.ContainsKey(propsId) && GameDataScript.PropsList[propsId] > 0)
            {
                Props p = ConfigData.props[propsId];
                props3Sprite.gameObject.SetActive(true);
                props3Sprite.spriteName = p.Icon.ToString();
                props3.GetComponent<BoxCollider>().enabled = true;
                props3Num.text = GameDataScript.PropsList[propsId].ToString();
                hasProps3 = true;
            }
        }
        if (!hasProps3)
        {
            props3Sprite.gameObject.SetActive(false);
            props3.GetComponent<BoxCollider>().enabled = false;
            props3Num.text = string.Empty;
        }
    }

    /// <summary>
    /// The prop buttons use onPress, which reports both press and release, while every other button
    /// uses onClick. Any button added here must also be removed in OnDisable and OnDestroy, or
    /// re-enabling the object would add a second copy of the handler.
    /// </summary>
    void OnEnable()
    {
        UIEventListener.Get(close.gameObject).onClick += OnCloseButton;
        UIEventListener.Get(QuitDekaron.gameObject).onClick += OnQuitDekaron;

        UIEventListener.Get(props1.gameObject).onPress += OnClickProps;
        UIEventListener.Get(props2.gameObject).onPress += OnClickProps;
        UIEventListener.Get(props3.gameObject).onPress += OnClickProps;

        UIEventListener.Get(cunZhang.gameObject).onClick += OnClickCZ;
        UIEventListener.Get(bagSprite.gameObject).onClick += OnClickBag;
        UIEventListener.Get(Upgrade.gameObject).onClick += OnClickUpgrade;
        UIEventListener.Get(EndLess.gameObject).onClick += OnClickEndLess;
        UIEventListener.Get(businessman.gameObject).onClick += OnClickBusiness;
        UIEventListener.Get(girl.gameObject).onClick += OnClickGirl;
        UIEventListener.Get(Transfer.gameObject).onClick += OnClickTransfer;

        UIEventListener.Get(UseTipsPanel.gameObject).onClick += OnClickUseTipsPanel;

        UIEventListener.Get(resurgeButton.gameObject).onClick += OnCLickResurgeButton;

        UIEventListener.Get(ResPanel.gameObject).onClick += OnClickRes;
        UIEventListener.Get(MallBtn.gameObject).onClick += OnClickMall;
        UIEventListener.Get(TalkButton.gameObject).onClick += OnClickTalk;
    }

    /// <summary>
    /// Mirrors OnEnable one for one so that a disable and enable cycle leaves a single handler on
    /// each button.
    /// </summary>
    void OnDisable()
    {
        UIEventListener.Get(close.gameObject).onClick -= OnCloseButton;
        UIEventListener.Get(QuitDekaron.gameObject).onClick -= OnQuitDekaron;

        UIEventListener.Get(props1.gameObject).onPress -= OnClickProps;
        UIEventListener.Get(props2.gameObject).onPress -= OnClickProps;
        UIEventListener.Get(props3.gameObject).onPress -= OnClickProps;

        UIEventListener.Get(cunZhang.gameObject).onClick -= OnClickCZ;
        UIEventListener.Get(bagSprite.gameObject).onClick -= OnClickBag;
        UIEventListener.Get(Upgrade.gameObject).onClick -= OnClickUpgrade;
        UIEventListener.Get(EndLess.gameObject).onClick -= OnClickEndLess;
        UIEventListener.Get(businessman.gameObject).onClick -= OnClickBusiness;
        UIEventListener.Get(girl.gameObject).onClick -= OnClickGirl;
        UIEventListener.Get(Transfer.gameObject).onClick -= OnClickTransfer;

        UIEventListener.Get(UseTipsPanel.gameObject).onClick -= OnClickUseTipsPanel;

        UIEventListener.Get(resurgeButton.gameObject).onClick -= OnCLickResurgeButton;

        UIEventListener.Get(ResPanel.gameObject).onClick -= OnClickRes;
        UIEventListener.Get(MallBtn.gameObject).onClick -= OnClickMall;
        UIEventListener.Get(TalkButton.gameObject).onClick -= OnClickTalk;
    }

    /// <summary>
    /// Removing a delegate that is not subscribed does nothing in C#, so repeating the removals
    /// after OnDisable has run causes no harm.
    /// </summary>
    void OnDestroy()
    {
        UIEventListener.Get(close.gameObject).onClick -= OnCloseButton;
        UIEventListener.Get(QuitDekaron.gameObject).onClick -= OnQuitDekaron;

        UIEventListener.Get(props1.gameObject).onPress -= OnClickProps;
        UIEventListener.Get(props2.gameObject).onPress -= OnClickProps;
        UIEventListener.Get(props3.gameObject).onPress -= OnClickProps;

        UIEventListener.Get(cunZhang.gameObject).onClick -= OnClickCZ;
        UIEventListener.Get(bagSprite.gameObject).onClick -= OnClickBag;
        UIEventListener.Get(Upgrade.gameObject).onClick -= OnClickUpgrade;
        UIEventListener.Get(EndLess.gameObject).onClick -= OnClickEndLess;
        UIEventListener.Get(businessman.gameObject).onClick -= OnClickBusiness;
        UIEventListener.Get(girl.gameObject).onClick -= OnClickGirl;
        UIEventListener.Get(Transfer.gameObject).onClick -= OnClickTransfer;

        UIEventListener.Get(UseTipsPanel.gameObject).onClick -= OnClickUseTipsPanel;

        UIEventListener.Get(resurgeButton.gameObject).onClick -= OnCLickResurgeButton;

        UIEventListener.Get(ResPanel.gameObject).onClick -= OnClickRes;
        UIEventListener.Get(MallBtn.gameObject).onClick -= OnClickMall;
        UIEventListener.Get(TalkButton.gameObject).onClick -= OnClickTalk;
    }

    /// <summary>
    /// Update rewrites these same four flags every frame while the HUD is active, so a value set
    /// here lasts only until the next Update.
    /// </summary>
    public void OnHoverLeftButton(GameObject go, bool isOver)
    {
        if (HeroScript.instance != null) HeroScript.instance.leftButton = isOver;
    }

    public void OnHoverRightButton(GameObject go, bool isOver)
    {
        if (HeroScript.instance != null) HeroScript.instance.rightButton = isOver;
    }

    public void OnHoverUpButton(GameObject go, bool isOver)
    {
        if (HeroScript.instance != null) HeroScript.instance.upButton = isOver;
    }

    public void OnHoverDownButton(GameObject go, bool isOver)
    {
        if (HeroScript.instance != null) HeroScript.instance.downButton = isOver;
    }

    //关闭菜单面板事件
    public void OnCloseButton(GameObject go)
    {
        AudioManager.instance.PlayClick();
        PauseScript.Instance.ShowPanel();
    }

    //放弃迪卡龙事件
    private void OnQuitDekaron(GameObject go)
    {
        AudioManager.instance.PlayClick();
        BattleMap.instance.gameOverPanelScript.gameObject.SetActive(true);
        GameOver.Instance.ShowDekaronButton();
    }


    /// <summary>
    /// WaitForSeconds uses scaled time, so the Cfg.Pause2 delay stretches if Time.timeScale is
    /// lowered. The hero may move and the teaching step ends only after it.
    /// </summary>
    System.Collections.IEnumerator delayChangeGuidStatus()
    {
        yield return new WaitForSeconds(TaskScript.Instance.Cfg.Pause2);
        TaskScript.Instance.teachEnd = true;
        TaskScript.Instance.canMove = true;
    }

    //使用道具事件
    public void OnClickProps(GameObject go,bool b)
    {
        if (!b)
        {
            return;
        }

        AudioManager.instance.PlayClick();

        if (BattleMap.instance.heroCurrentM <= 0 && GameType.StoryMode == BattleMap.instance.gameType)
        {
            BattleMap.ShowTips("地面不能使用！");
            return;
        }

        if (GameType.JJCGuidMode == BattleMap.instance.gameType)
        {
            // The guided use passes Cfg.Para1 with true to AttackByProps instead of calling
            // BagListPropsUse, so no bag item is spent here.
            if (go.name == "1" && instance.propsGuidFinger.gameObject.activeInHierarchy)
            {
                HeroScript.instance.AttackByProps(TaskScript.Instance.Cfg.Para1, true);
                instance.propsGuidFinger.SetActive(false);
                // Setting needShowCd is what lets ShowPropUseCd draw the overlay; without it the
                // method returns at once.
                needShowCd = true;

                StartCoroutine(delayChangeGuidStatus());
            }
            else
            {
                BattleMap.ShowTips("教学关卡不需要使用！");
                return;
            }
        }
        else
        {
            if (go.name == "1")
            {
                if (GameDataScript.UseList.ContainsKey(1) && HeroScript.instance.JudgePropsCanUse(GameDataScript.UseList[1]))
                {
                    int props = GameDataScript.BagListPropsUse(1);
                    if (props != -1 && HeroScript.instance != null)
                    {
                        HeroScript.instance.AttackByProps(props);
                        needShowCd = true;
                    }
                }
            }
            else if (go.name == "2")
            {
                if (GameDataScript.UseList.ContainsKey(2) && HeroScript.instance.JudgePropsCanUse(GameDataScript.UseList[2]))
                {
                    int props = GameDataScript.BagListPropsUse(2);
                    if (props != -1 && HeroScript.instance != null)
                    {
                        HeroScript.instance.AttackByProps(props);
                        needShowCd = true;
                    }
                }
            }
            else if (go.name == "3")
            {
                if (GameDataScript.UseList.ContainsKey(3) && HeroScript.instance.JudgePropsCanUse(GameDataScript.UseList[3]))
                {
                    int props = GameDataScript.BagListPropsUse(3);
                    if (props != -1 && HeroScript.instance != null)
                    {
                        HeroScript.instance.AttackByProps(props);
                        needShowCd = true;
                    }
                }
            }
        }
    }

    public void ShowPropUseCd()
    {
        if (!needShowCd)
            return;

        // Dividing by 1f only turns propsCD_temp into a float; the value goes straight into
        // fillAmount, where 1 is a full overlay and 0 an empty one. Example: propsCD_temp 0.25
        // fills each visible slot's overlay a quarter and sets its icon alpha to 0.5.
        float CD = HeroScript.instance.propsCD_temp / 1f;

        // Only slots whose icon is visible get the overlay, so empty slots stay blank during a
        // cooldown.
        if (props1Sprite.gameObject.activeInHierarchy)
        {
            if (!props1Cooldown.gameObject.activeInHierarchy)
                props1Cooldown.gameObject.SetActive(true);

            props1Cooldown.fillAmount = CD;
            props1Sprite.alpha = 0.5f;
        }

        if (props2Sprite.gameObject.activeInHierarchy)
        {
            if (!props2Cooldown.gameObject.activeInHierarchy)
                props2Cooldown.gameObject.SetActive(true);

            props2Cooldown.fillAmount = CD;
            props2Sprite.alpha = 0.5f;
        }

        if (props3Sprite.gameObject.activeInHierarchy)
        {
            if (!props3Cooldown.gameObject.activeInHierarchy)
                props3Cooldown.gameObject.SetActive(true);

            props3Cooldown.fillAmount = CD;
            props3Sprite.alpha = 0.5f;
        }

        // The reset covers all three slots, visible or not, so an icon hidden mid-cooldown still
        // gets its alpha back. Clearing needShowCd makes later calls return early until the next
        // successful use.
        if (CD <= 0)
        {
            props1Cooldown.gameObject.SetActive(false);
            props2Cooldown.gameObject.SetActive(false);
            props3Cooldown.gameObject.SetActive(false);
            props1Sprite.alpha = 1.0f;
            props2Sprite.alpha = 1.0f;
            props3Sprite.alpha = 1.0f;
            needShowCd = false;
        }
    }

    /// <summary>
    /// A revive costs 30 diamonds. With 45 the balance drops to 15, the cost of 30 is reported to
    /// AnalyseScript under the code "10002", the hero revives, and the button's parent is hidden.
    /// With 29 or fewer only a tip appears and nothing changes.
    /// </summary>
    public void OnCLickResurgeButton(GameObject go)
    {
        if (GameDataScript.Daimond >= 30)
        {
            GameDataScript.SetDaimond(GameDataScript.Daimond - 30);
            AnalyseScript.Instance.Cost("10002", 30);
            HeroScript.instance.Resurge();
            resurgeButton.parent.gameObject.SetActive(false);
        }
        else
        {
            BattleMap.ShowTips("钻石不足！");
        }
    }

    //打开充值
    public void OnClickRes(GameObject go)
    {
        RechargeScript.Instance.ShowPanel();
    }

    //打开商城
    public void OnClickMall(GameObject go)
    {
        RechargeScript.Instance.ShowPanel();
    }

    //进入村口
    private void OnClickCZ(GameObject go)
    {
        if (TaskScript.Instance.IsNpcHasTask(TaskScript.NPC_CZ))
            return;

        TaskScript.Instance.TaskTrigger(TaskScript.VISIT_NPC, TaskScript.NPC_CZ, 1);
        if (GameDataScript.TaskId > 16)
        {
            AudioManager.instance.PlayClick();
            JJCScript.Instance.ShowPanel();
        }
        else
        {
            BattleMap.ShowTips("你好！朋友！");
        }

    }

    /// <summary>
    /// Works only in story mode with heroCurrentM at zero or less. Active NPCs are checked in a
    /// fixed order, and the first within 0.19 world units of the hero, z included, gets its
    /// handler. Example: with the hero 0.15 from cunZhang and 0.1 from Upgrade, cunZhang wins
    /// because it is checked first. The handlers ignore the go passed to them.
    /// </summary>
    private void OnClickTalk(GameObject go)
    {
        if (BattleMap.instance.heroCurrentM <= 0 && GameType.StoryMode == BattleMap.instance.gameType)
        {
            AudioManager.instance.PlayClick();

            float dis;
            float range = 0.19f;

            if (cunZhang.gameObject.activeInHierarchy)
            {
                dis = Vector3.Distance(HeroScript.instance.transform.position, cunZhang.transform.position);
                if (dis <= range)
                {
                    OnClickCZ(go);
                    return;
                }
            }

            if (Upgrade.gameObject.activeInHierarchy)
            {
                dis = Vector3.Distance(HeroScript.instance.transform.position, Upgrade.transform.position);
                if (dis <= range)
                {
                    OnClickUpgrade(go);
                    return;
                }
            }

            if (EndLess.gameObject.activeInHierarchy)
            {
                dis = Vector3.Distance(HeroScript.instance.transform.position, EndLess.transform.position);
                if (dis <= range)
                {
                    OnClickEndLess(go);
                    return;
                }
            }

            if (businessman.gameObject.activeInHierarchy)
            {
                dis = Vector3.Distance(HeroScript.instance.transform.position, businessman.transform.position);
                if (dis <= range)
                {
                    OnClickBusiness(go);
                    return;
                }
            }

            if (girl.gameObject.activeInHierarchy)
            {
                dis = Vector3.Distance(HeroScript.instance.transform.position, girl.transform.position);
                if (dis <= range)
                {
                    OnClickGirl(go);
                    return;
                }
            }

            if (Transfer.gameObject.activeInHierarchy)
            {
                dis = Vector3.Distance(HeroScript.instance.transform.position, Transfer.transform.position);
                if (dis <= range)
                {
                    OnClickTransfer(go);
                    return;
                }
            }
        }
    }

    //打开背包
    private void OnClickBag(GameObject go)
    {
        // The bag is refused in the guide mode before the click sound, so a blocked press plays no
        // sound.
        if (BattleMap.instance.gameType == GameType.JJCGuidMode)
        {
            BattleMap.ShowTips("教学关卡不需要使用！");
            return;
        }

        AudioManager.instance.PlayClick();
        BagScript.Instance.ShowPanel();
    }

    //进入升级铁匠铺
    private void OnClickUpgrade(GameObject go)
    {
        // Same pattern as the other NPC handlers: skip if the NPC holds a task, report a VISIT_NPC
        // count of 1, then open this NPC's panel.
        if (TaskScript.Instance.IsNpcHasTask(TaskScript.NPC_GJ))
            return;

        TaskScript.Instance.TaskTrigger(TaskScript.VISIT_NPC, TaskScript.NPC_GJ, 1);

        AudioManager.instance.PlayClick();
        GrowScript.Instance.ShowPanel();
    }

    //进入选关洞口
    private void OnClickEndLess(GameObject go)
    {
        if (TaskScript.Instance.IsNpcHasTask(TaskScript.NPC_MXJ))
            return;

        TaskScript.Instance.TaskTrigger(TaskScript.VISIT_NPC, TaskScript.NPC_MXJ, 1);

        AudioManager.instance.PlayClick();
        CaveScript.Instance.ShowPanel();
    }

    //进入商店
    private void OnClickBusiness(GameObject go)
    {
        if (TaskScript.Instance.IsNpcHasTask(TaskScript.NPC_SR))
            return;

        TaskScript.Instance.TaskTrigger(TaskScript.VISIT_NPC, TaskScript.NPC_SR, 1);

        AudioManager.instance.PlayClick();
        // The bag opens on view 2 when MineList has entries and on view 1 otherwise. Once TaskId
        // is above 4 the shop panel is opened as well, so both may be shown together.
        if (GameDataScript.MineList.Count > 0)
        {
            BagScript.Instance.ShowPanel(2);
        }
        else
        {
            BagScript.Instance.ShowPanel(1);
        }

        if (GameDataScript.TaskId > 4)
            ShopScript.Instance.ShowPanel();
    }

    //进入战绩
    private void OnClickGirl(GameObject go)
    {
        if (TaskScript.Instance.IsNpcHasTask(TaskScript.NPC_NZJ))
            return;

        TaskScript.Instance.TaskTrigger(TaskScript.VISIT_NPC, TaskScript.NPC_NZJ, 1);

        AudioManager.instance.PlayClick();
        TrophyScript.Instance.ShowPanel();
    }

    //进入比拼
    private void OnClickTransfer(GameObject go)
    {
        if (TaskScript.Instance.IsNpcHasTask(TaskScript.NPC_CSM))
            return;

        TaskScript.Instance.TaskTrigger(TaskScript.VISIT_NPC, TaskScript.NPC_CSM, 1);

        AudioManager.instance.PlayClick();
        // The power panel is activated before Init is called on it. The main panel is then hidden
        // and the sign panel shown last.
        powerPanel.gameObject.SetActive(true);
        powerPanel.Init();
        GameControy.instance.HideMainPanel();

        SignScript.Instance.ShowPanel();
    }

    private void OnClickUseTipsPanel(GameObject go)
    {
        // The panel is hidden first, so a tap always dismisses it, even when the use below is
        // refused.
        HideUseTipsPanel();

        // An id of 0 or less means there is no prop to quick-use, and nothing further happens.
        int id = GameDataScript.QuickUsePropsId();
        if (id > 0)
        {
            AudioManager.instance.PlayClick();

            // Props of Type 7 or 8 are refused in endless, Dedaron, JJC, JJC amuse and cave modes.
            // The guide mode refuses every prop, and any other mode allows all types.
            if (BattleMap.instance.gameType == GameType.EndlessMode)
            {
                // ConfigData.props is indexed directly, so the id returned by QuickUsePropsId must
                // exist in it.
                Props p = ConfigData.props[id];
                if (p.Type == 7 || p.Type == 8)
                {
                    BattleMap.ShowTips("无尽关卡不能使用！");
                    return;
                }
            }
            else if (BattleMap.instance.gameType == GameType.DedaronMode)
            {
                Props p = ConfigData.props[id];
                if (p.Type == 7 || p.Type == 8)
                {
                    BattleMap.ShowTips("挑战关卡不能使用！");
                    return;
                }
            }
            else if (BattleMap.instance.gameType == GameType.JJCMode || BattleMap.instance.gameType == GameType.JJCAmuseMode)
            {
                Props p = ConfigData.props[id];
                if (p.Type == 7 || p.Type == 8)
                {
                    BattleMap.ShowTips("竞技关卡不能使用！");
                    return;
                }
            }
            else if (BattleMap.instance.gameType == GameType.JJCGuidMode)
            {
                BattleMap.ShowTips("教学关卡不需要使用！");
                return;
            }
            else if (BattleMap.instance.gameType == GameType.CaveMode)
            {
                Props p = ConfigData.props[id];
                if (p.Type == 7 || p.Type == 8)
                {
                    BattleMap.ShowTips("矿坑中不能使用！");
                    return;
                }
            }

            // The attack fires only when BagPropsUse reports that one unit was taken from the bag.
            if (GameDataScript.BagPropsUse(id, 1))
            {
                HeroScript.instance.AttackByProps(id);
            }
        }
    }

    public void ShowUseTipsPanel()
    {
        // When the id is 0 or less the panel is left in whatever state it already had; it is not
        // hidden here.
        int id = GameDataScript.QuickUsePropsId();
        if (id > 0)
        {
            Props p = ConfigData.props[id];

            UseTipsPanel.transform.GetChild(0).GetComponent<UISprite>().spriteName = p.Icon.ToString();
            UseTipsPanel.SetActive(true);
        }
    }

    public void HideUseTipsPanel()
    {
        UseTipsPanel.SetActive(false);
    }

    //野外图标
    public void ShowNpcFinger(Vector3 Postion){
        Finger.transform.localPosition = new Vector3(Postion.x, Postion.y + 168, Postion.z);
        Finger.SetActive(true);
    }
    public void HideNpcFinger(){
        Finger.SetActive(false);
    }

    //根据task任务重启
    public void RestartTask(int task)
    {
        if (task == 0)
        {
            GameDataScript.SetTaskStatus(TaskScript.NOT_ACCEPT);
            TaskScript.Instance.AcceptTask();
        }
        else if(ConfigData.Task.ContainsKey(task))
        {
            GameDataScript.SetTaskId(task);
            GameDataScript.SetTaskStatus(TaskScript.NOT_ACCEPT);
            TaskScript.Instance.AcceptTask();

            GameDataScript.ActivityAllFirstGetProps();
        }
    }

    //完成任务
    public void NextTask()
    {
        if (ConfigData.Task[GameDataScript.TaskId].NextTask> 0)
        {
            GameDataScript.SetTaskId(ConfigData.Task[GameDataScript.TaskId].NextTask);
        }
        else
        {
            // The int overload of Random.Range excludes its upper bound, so taskId falls in 900 to
            // 914.
            int taskId = Random.Range(900, 915);
            //不能与登录的任务一致，登录一致就+1，超出范围则-1
            if (taskId == PlayerPrefs.GetInt("levelID"))
            {
                // Example: if the roll equals the stored levelID, 905 becomes 906, but 914 becomes
                // 913 because 915 is past the top of the range.
                taskId = taskId + 1 > 914 ? taskId - 1 : taskId + 1;
            }
            Debug.Log("next task(900-915) :" + taskId);
            GameDataScript.SetTaskId(taskId);
        }

        // Both branches end the same way: the new task starts as NOT_ACCEPT and is accepted right
        // away.
        GameDataScript.SetTaskStatus(TaskScript.NOT_ACCEPT);
        TaskScript.Instance.AcceptTask();
    }

    /// <summary>
    /// Set by a successful prop use in OnClickProps and cleared by ShowPropUseCd when the cooldown
    /// reaches zero.
    /// </summary>
    private bool needShowCd = false;

    void Update()
    {
        // The flags start false each frame, so a direction stays on only while a touch is inside
        // its zone.
        bool bLeft = false;
        bool bRight = false;
        bool bUp = false;
        bool bDown = false;

        // These early returns leave HeroScript's flags untouched, so the hero keeps the last
        // directions written before the HUD hid or loading began.
        if (false == GameControy.instance.UI1.activeInHierarchy)
            return;

        if (instance.Loading.activeInHierarchy)
        {
            return;
        }

        // Each touch is converted to world space and tested against boxes around the button
        // anchors; the boxes are not symmetric. Example: a touch 0.1 right of and level with the
        // left button lies within -0.3 to 0.17 and -0.3 to 0.5, so it sets left.
        if (Input.touchCount > 0)
        {
            foreach (Touch item in Input.touches)
            {
                Vector3 mPos = Camera.main.ScreenToWorldPoint(item.position);
                float offsetX = mPos.x - left.transform.position.x;
                float offsetY = mPos.y - left.transform.position.y;
                float rOffsetX = mPos.x - right.transform.position.x;
                float rOffsetY = mPos.y - right.transform.position.y;
                float uOffsetX = mPos.x - up.transform.position.x;
                float uOffsetY = mPos.y - up.transform.position.y;
                float dOffsetX = mPos.x - down.transform.position.x;
                float dOffsetY = mPos.y - down.transform.position.y;
                // Left is tested before right and down before up, so one touch sets at most one
                // direction on each axis. With several touches, each later touch that hits a zone
                // overrides the earlier result for that axis.
                if (offsetX >= -0.3f && offsetX <= 0.17 && offsetY >= -0.3f && offsetY <= 0.5f)
                {
                    bLeft = true;
                    bRight = false;
                }
                else if (rOffsetX >= -0.17f && rOffsetX <= 0.5 && rOffsetY >= -0.2f && rOffsetY <= 0.5f)
                {
                    bLeft = false;
                    bRight = true;
                }

                if (dOffsetX >= -0.2f && dOffsetX <= 0.3 && dOffsetY >= -0.3f && dOffsetY <= 0.4f)
                {
                    bDown = true;
                    bUp = false;
                }
                else if (uOffsetX >= -0.3f && uOffsetX <= 0.3 && uOffsetY >= -0.3f && uOffsetY <= 0.3f)
                {
                    bDown = false;
                    bUp = true;
                }
            }
        }
        if (HeroScript.instance != null && GameControy.instance.UI1.gameObject.activeInHierarchy)
        {
            HeroScript.instance.leftButton = bLeft;
            HeroScript.instance.rightButton = bRight;
            HeroScript.instance.upButton = bUp;
            // Down is held false while the talk button is showing, so a touch on the down zone
            // cannot move the hero then.
            if (HeroScript.instance.ShowTalkButton)
            {
                HeroScript.instance.downButton = false;
            }
            else
            {
                HeroScript.instance.downButton = bDown;
            }
        }
    }
}
