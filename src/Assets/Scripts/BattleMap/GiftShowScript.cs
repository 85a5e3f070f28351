/*
 * Shows a share-for-reward panel during battle until a share succeeds. Awake starts a chain of
 * coroutines that adds one to a counter about once a second, and after 300 counts it sets
 * IsCanShow. Update then opens the panel when the saved flag is unset, the task id is above 9, the
 * panel was closed fewer than 2 times, no guide is showing and heroCurrentM is 0 or less. Hiding
 * the panel restarts the 300-count wait. The OK button calls into the Android activity, and
 * MomentSucess grants the reward and saves the flag.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GiftShowScript : MonoBehaviour {
    public const string WECHAT_MOMENTS_TYPE = "wechatmoments";

    public static GiftShowScript Instance;
    public GameObject UIPanel;

    private GiftValueScript m_value;

    private float TimerForShow = 300f;
    private float CurrentTimerNum;
    private bool IsCanShow;
    IEnumerator coroutine;
    /// <summary>
    /// Only the close button raises this, and only Awake resets it, so after two closes this
    /// instance never shows the panel again.
    /// </summary>
    private int interval;//间隔邀请次数
    private bool TimerStart;
    void Awake()
    {
        interval = 0;
        Instance = this;
        UIPanel.SetActive(false);
        m_value = UIPanel.GetComponent<GiftValueScript>();
        InitLbText();
        StarTimerForShow();
    }

    void InitLbText()
    {
        m_value.lbBtnLook.text = "分享";
    }

    void OnEnable()
    {
        UIEventListener.Get(m_value.BtnOk.gameObject).onClick += OnClickOk;
        UIEventListener.Get(m_value.BtnClose.gameObject).onClick += OnClickClose;
    }

    void OnDisable()
    {
        UIEventListener.Get(m_value.BtnOk.gameObject).onClick -= OnClickOk;
        UIEventListener.Get(m_value.BtnClose.gameObject).onClick -= OnClickClose;
    }

    void OnDestroy()
    {
        UIEventListener.Get (m_value.BtnOk.gameObject).onClick -= OnClickOk;
        UIEventListener.Get(m_value.BtnClose.gameObject).onClick -= OnClickClose;
    }

    void OnClickOk(GameObject go)
    {
        AudioManager.instance.PlayClick();

        HidePanel();
        // Calls the Java method WeChatMoment on the current Unity activity through Unity's Android
        // bridge.
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("WeChatMoment","成功");
            }
        }
    }

    void OnClickClose(GameObject go)
    {
        AudioManager.instance.PlayClick();

        HidePanel();
        interval ++;
    }

    void MomentSucess ()
    {
        Dictionary<int, int> dic = new Dictionary<int, int>();

        GameDataScript.SetDaimond(GameDataScript.Daimond + 20);
        GameDataScript.SetMoney(GameDataScript.Money + 2000);

        dic.Add(201,20);
        dic.Add(200,2000);

        RewardScript.Instance.ShowPanel(dic,"wechat_rewards");
        // Saving 1 makes WechatB return false, so CheckIsNeedShowGift stops showing the panel, in
        // later sessions as well.
        PlayerPrefs.SetInt(WECHAT_MOMENTS_TYPE,1);
        BattleMap.ShowTips("分享成功");
    }

    public void StarTimerForShow()
    {
        // TimerStart is set even when WechatB returned false, so later calls never start the
        // coroutine.
        if (TimerStart)
        {
            return;
        }
        ReSetShowStatus();
        if (WechatB())
        {
            StartCoroutine(DoTimerForShow());
        }

        TimerStart = true;
    }

    public void ShowPanel()
    {
        UIPanel.gameObject.SetActive(true);
    }

    public void HidePanel()
    {
        ReSetShowStatus();
        UIPanel.gameObject.SetActive(false);
    }
	// Update is called once per frame
	void Update ()
    {
        CheckIsNeedShowGift();
	}

    public void CheckIsNeedShowGift()
    {
        if (!WechatB())
            return;
        if (IsCanShow)
        {
            if (GameDataScript.TaskId > 9 && interval < 2)
            {
                if (GuideScript.Instance.UIGuide.activeInHierarchy)
                    return;
                if (BattleMap.instance.heroCurrentM <= 0)
                    ShowPanel();
            }
        }
    }

    private void ReSetShowStatus()
    {
        IsCanShow = false;
        CurrentTimerNum = 0f;
        TimerForShow = 300f;
    }

    public bool WechatB()
    {
        // GetInt returns 0 for a missing key, so the panel stays allowed until MomentSucess saves
        // 1.
        if (PlayerPrefs.GetInt(WECHAT_MOMENTS_TYPE) == 1)
            return false;
        return true;
    }

    IEnumerator DoTimerForShow()
    {
        yield return new WaitForSeconds(1f);

        // Each pass starts a new coroutine before it ends, so the chain keeps running after
        // IsCanShow is set. Only the counting pauses, until ReSetShowStatus clears the flag.
        if (IsCanShow)
        {
            StartCoroutine(DoTimerForShow());
        }
        else
        {
            CurrentTimerNum++;
            if (CurrentTimerNum >= TimerForShow)
            {
                IsCanShow = true;
            }
            StartCoroutine(DoTimerForShow());
        }
    }
}
