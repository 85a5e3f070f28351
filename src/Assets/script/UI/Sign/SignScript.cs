/*
 * Runs the sign-in and challenge-stage panel. For sign-in, a sign level and a count of sign-ins at
 * that level are kept in PlayerPrefs. Each sign-in may grant a reward, counts toward the level's
 * Time total and restarts a six-hour wait, stored as an invariant-culture timestamp and counted
 * down once per second while the panel is open. Each ConfigData.dekaron entry becomes a grid item
 * with a stage level capped at LvMax and a persisted unlock flag. Selecting an item sets
 * currentId, which Enter, Unlock, GetDekaronTaskId and FinishDekaronLevel all act on.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Globalization;

public class SignScript : MonoBehaviour
{
	/// <summary>
	/// Stage keys append the stage ID, so stage 3 uses "dekaron_lv_pre3"; a lock value of 1 means
	/// unlocked.
	/// </summary>
	public const string DEKARON_LV_PRE = "dekaron_lv_pre";
    public const string DEKARON_LOCK_PRE = "dekaron_lock_pre";
    

    public const int DEKARON_WJ = 1;//无间道
    public const int DEKARON_CDZ = 2;//残丹洲
    public const int DEKARON_FK = 3;//法克自然
    public const int DEKARON_MG = 4;//迷宫陷阱
    public const int DEKARON_FX = 5;//法克邪线
    public const int DEKARON_MX = 6;//迷宫邪线

    public const string SIGN_LV = "sign_lv";
	public const string SIGN_TIMES = "sign_times";

    public const string LAST_TIMER_SECOND = "last_timer_second";
    //6小时间隔签到
    public const double TimerSpanSecond = 6*60*60;

    public static SignScript Instance;
	public GameObject UIsign;

	/// <summary>
	/// Selection sprite of the highlighted grid item, hidden again when another item is selected.
	/// </summary>
	[HideInInspector]
	public UISprite m_Selected;
	/// <summary>
	/// Stage level cap, and also the denominator of each item's progress slider.
	/// </summary>
	private int LvMax = 60;
	private SignValueScript m_value;
	private int currentId;
	/// <summary>
	/// Seconds since the last sign-in, set by CheckIsCanSign and read straight after by
	/// UpdateSignTimer.
	/// </summary>
	double diff;

    Texture2D EnterImg;

    void Awake()
	{
		Instance = this;
		UIsign.SetActive(false);
		m_value = UIsign.GetComponent<SignValueScript>();
		m_Selected = null;
		// The panel opens with the first stage selected.
		currentId = DEKARON_WJ;
		InitLbText();
	}

	private void InitLbText()
	{
		m_value.lbDekaronTitle.text = "挑战关卡";
		m_value.lbDearonEnter.text = "进 入";
		m_value.lbSignReward.text = "签到奖励";
		m_value.lbDekaronLvMax.text = "已通关";
		m_value.lbDekaronOr.text = "或";
		m_value.lbDekaronCost.text = "花费";
		m_value.lbDekaronUnlock.text = "解锁";
		m_value.lbDekaronBtnUnlock.text = "解锁";
	}

    public string GetTimerSecond() {
        // With no stored time the default DateTime is used, so the elapsed time is far past the
        // interval and signing is available at once.
        return PlayerPrefs.GetString(LAST_TIMER_SECOND, new DateTime().ToString(CultureInfo.InvariantCulture));
    }

    public void SetTimerSecond(string v) {
        PlayerPrefs.SetString(LAST_TIMER_SECOND, v);
    }

    /// <summary>
    /// The sign level starts at 1 and the count at 0 when nothing is stored.
    /// </summary>
    public int GetSignLv()
    {
		return PlayerPrefs.GetInt(SIGN_LV, 1);
    }
    
    public void SetSignLv(int v)
    {
		PlayerPrefs.SetInt(SIGN_LV, v);
    }
    
    public int GetSignTimes()
    {
		return PlayerPrefs.GetInt(SIGN_TIMES, 0);
    }
    
    public void SetSignTimes(int v)
    {
		PlayerPrefs.SetInt(SIGN_TIMES, v);
    }
    
    public int GetDekaronLv(int dekaronTypeId)
    {
        return PlayerPrefs.GetInt(DEKARON_LV_PRE + dekaronTypeId.ToString(), 0);
    }
    
    public void SetDekaronLv(int dekaronTypeId, int v)
    {
        PlayerPrefs.SetInt(DEKARON_LV_PRE + dekaronTypeId.ToString(), v);
    }

    public int GetDekaronUnLockState(int dekaronTypeId)
    {
        return PlayerPrefs.GetInt(DEKARON_LOCK_PRE + dekaronTypeId.ToString(), 0);
    }

    public void SetDekaronUnLockState(int dekaronTypeId, int v)
    {
        PlayerPrefs.SetInt(DEKARON_LOCK_PRE + dekaronTypeId.ToString(), v);
    }

    /// <summary>
    /// Clears the stage levels and unlock flags for IDs 1 to 6 plus the sign level and count; the
    /// last sign-in time is kept.
    /// </summary>
    public void DellAll()
    {
        PlayerPrefs.DeleteKey(DEKARON_LV_PRE + "1");
        PlayerPrefs.DeleteKey(DEKARON_LV_PRE + "2");
        PlayerPrefs.DeleteKey(DEKARON_LV_PRE + "3");
        PlayerPrefs.DeleteKey(DEKARON_LV_PRE + "4");
        PlayerPrefs.DeleteKey(DEKARON_LV_PRE + "5");
        PlayerPrefs.DeleteKey(DEKARON_LV_PRE + "6");

        PlayerPrefs.DeleteKey(DEKARON_LOCK_PRE + "1");
        PlayerPrefs.DeleteKey(DEKARON_LOCK_PRE + "2");
        PlayerPrefs.DeleteKey(DEKARON_LOCK_PRE + "3");
        PlayerPrefs.DeleteKey(DEKARON_LOCK_PRE + "4");
        PlayerPrefs.DeleteKey(DEKARON_LOCK_PRE + "5");
        PlayerPrefs.DeleteKey(DEKARON_LOCK_PRE + "6");

        PlayerPrefs.DeleteKey(SIGN_LV);
        PlayerPrefs.DeleteKey(SIGN_TIMES);
    }

    void OnEnable()
	{
		UIEventListener.Get(m_value.Close.gameObject).onClick += OnClickClose;
		UIEventListener.Get(m_value.Resource.gameObject).onClick += OnClickRecharge;
		UIEventListener.Get(m_value.BtnSign.gameObject).onClick += OnClickSign;
		UIEventListener.Get(m_value.BtnEnter.gameObject).onClick += OnClickEnter;
		UIEventListener.Get(m_value.BtnUnLock.gameObject).onClick += OnClickUnLock;
	}
	
	void OnDisable()
	{
		UIEventListener.Get(m_value.Close.gameObject).onClick -= OnClickClose;
		UIEventListener.Get(m_value.Resource.gameObject).onClick -= OnClickRecharge;
		UIEventListener.Get(m_value.BtnSign.gameObject).onClick -= OnClickSign;
		UIEventListener.Get(m_value.BtnEnter.gameObject).onClick -= OnClickEnter;
		UIEventListener.Get(m_value.BtnUnLock.gameObject).onClick -= OnClickUnLock;
	}

	void OnDestroy()
	{
		UIEventListener.Get(m_value.Close.gameObject).onClick -= OnClickClose;
		UIEventListener.Get(m_value.Resource.gameObject).onClick -= OnClickRecharge;
		UIEventListener.Get(m_value.BtnSign.gameObject).onClick -= OnClickSign;
		UIEventListener.Get(m_value.BtnEnter.gameObject).onClick -= OnClickEnter;
		UIEventListener.Get(m_value.BtnUnLock.gameObject).onClick -= OnClickUnLock;
	}

	void OnClickClose(GameObject go)
	{
		AudioManager.instance.PlayClick();
		HidePanel();
	}
	
	void OnClickRecharge(GameObject go)
	{
		AudioManager.instance.PlayClick();
		RechargeScript.Instance.ShowPanel();
	}

    /// <summary>
    /// Only accepts a level that exists in ConfigData.signLv. It zeroes the count and restarts the
    /// six-hour wait, which touches panel widgets.
    /// </summary>
    public void GMSetSignLv(int lv) {
        if (ConfigData.signLv.ContainsKey(lv))
        {
            SetSignTimes(0);
            SetSignLv(lv);
            ResetSignTimer();
        }else
        {
            BattleMap.ShowTips("错误的签到等级！");
        }
    }

	/// <summary>
	/// Example with Time 3: counts 0 and 1 become 1 and 2. At count 2 the third sign-in completes
	/// the level, so the count resets and the level rises if a next level exists. At the last level
	/// the count keeps rising past Time.
	/// </summary>
	void OnClickSign(GameObject go)
	{
		AudioManager.instance.PlayClick();
		int signLv = GetSignLv();
		int signTimes = GetSignTimes();
		SignLv s = ConfigData.signLv[signLv];
        // The reward is granted and shown only when Reward is 201.
        if (s.Reward == 201)
        {
            GameDataScript.BagPropsAdd(s.Reward, s.Num, 6);
            var signReward = new Dictionary<int, int>();
            signReward.Add(201, s.Num);
            RewardScript.Instance.ShowPanel(signReward, "sign_reward");
        }
		if(s.Time > signTimes+1)
		{
			SetSignTimes(signTimes+1);
		}else{
			if(ConfigData.signLv.ContainsKey(signLv+1))
			{
				SetSignTimes(0);
				SetSignLv(signLv+1);
                AnalyseScript.Instance.PlayerLv(signLv + 1);
				UpdateView();
                ResetSignTimer();
                return;//这里直接return，而不是跳出到下面的ResetSignTimer ，因为之前已经装了新的Timer
			}else{
				SetSignTimes(signTimes+1);
			}
		}
        // Refreshes the labels, then hides the button and restarts the wait.
        FlushMoneyData();
        FlushPlayerLvData();
        ResetSignTimer();
	}

    /// <summary>
    /// 把签到的按钮先退给关闭，然后设置重新计时
    /// </summary>
    void ResetSignTimer() {
        // The button stays hidden until the restarted countdown finds that 21600 seconds have
        // passed since this stored time.
        m_value.BtnSign.gameObject.SetActive(false);
        
        SetTimerSecond(DateTime.Now.ToString(CultureInfo.InvariantCulture));
        OpenSignTimer();
    }

    /// <summary>
    /// Returns silently, before the click sound, when BattleMap refuses a fight. Blocked stages
    /// show a tip; open ones close the panel and hand over to TaskScript.LevelToDekaron.
    /// </summary>
    void OnClickEnter(GameObject go)
	{
        if (!BattleMap.instance.IsPlayerCanFight())
            return;

		AudioManager.instance.PlayClick();
		if (CheckDevlopNotOpen()) {
			return;
		}
		HidePanel();
		TaskScript.Instance.LevelToDekaron();
	}

	/// <summary>
	/// True means entry is blocked: the level is at or above LevelOpen, the level equals LvMax, or
	/// ConfigData.Task has no entry for the next task ID. The LevelOpen test runs first, so its
	/// message wins when both hold.
	/// </summary>
	private bool CheckDevlopNotOpen() {
		bool pass = GetDekaronLv(currentId) >= ConfigData.dekaron[currentId].LevelOpen;
		bool isMax = GetDekaronLv(currentId) == LvMax;
		if (pass) {
			BattleMap.ShowTips("后续关卡,敬请期待！");
			return pass;
		}

        if (isMax)
        {
            BattleMap.ShowTips("已达最大挑战等级！");
            return isMax;
        }

		if (ConfigData.Task.ContainsKey(GetDekaronTaskId())) {		
			return false;
		}else {
			BattleMap.ShowTips("后续关卡,敬请期待！");
            return true;
        }
	}

	/// <summary>
	/// Spends the stage Cost in diamonds, stores the unlock flag and refreshes only that grid item.
	/// </summary>
	void OnClickUnLock(GameObject go) {
		Dekaron d = ConfigData.dekaron[currentId];
		if(GameDataScript.Daimond >= d.Cost)
		{
			AudioManager.instance.PlayBuy();
			GameDataScript.SetDaimond(GameDataScript.Daimond-d.Cost);
			AnalyseScript.Instance.Cost("10003", d.Cost);
			BattleMap.ShowTips("恭喜你,解锁成功！");
			SetDekaronUnLockState(currentId,1);
			UpdateView(currentId);
		}else{
			BattleMap.ShowTips("钻石不足！");
		}
	}

	/// <summary>
	/// Rebuilds the grid before starting the countdown; each call starts another countdown chain.
	/// </summary>
	public void ShowPanel()
	{
		AudioManager.instance.PlayClick();
		GameControy.instance.HideMainPanel();
		UIsign.SetActive(true);
		UpdateView();
		
		//检查签到时间
        OpenSignTimer();
	}
	
	/// <summary>
	/// 检查签到时间
	/// </summary>
	void OpenSignTimer() {
        StartCoroutine(UpdateSignTimer(0f));
	}
	
	/// <summary>
	/// Repeats every second while signing is unavailable and the panel is active. Once signing is
	/// available it shows the button and stops; it also stops when the panel is hidden.
	/// </summary>
	IEnumerator UpdateSignTimer(float Gap) {
		yield return new WaitForSeconds(Gap);
        Gap = 1f;
        if (UIsign.gameObject.activeInHierarchy)
        {
            if (CheckIsCanSign())
            {
                m_value.BtnSign.gameObject.SetActive(true);
                m_value.SignTimer.gameObject.SetActive(false);
            }
            else
            {
                // Time still to wait: diff 3600 gives 21600 - 3600 = 18000, shown as "5:0:0".
                FormatTimerShow((int)(TimerSpanSecond - diff));
                m_value.BtnSign.gameObject.SetActive(false);
                m_value.SignTimer.gameObject.SetActive(true);
                StartCoroutine(UpdateSignTimer(Gap));
            }
        }
	}
	
	bool CheckIsCanSign() {
		DateTime now = DateTime.Now;
        string lastBegin = GetTimerSecond();
		diff = (now - DateTime.Parse(lastBegin, CultureInfo.InvariantCulture)).TotalSeconds;
		return diff >= TimerSpanSecond ;
	}

    /// <summary>
    /// 刷新提示，显示到修罗殿功能画面上
    /// </summary>
	public void FlushCsmHint() {
		// Sets the hint flag from sign availability, which also refreshes diff, then lets
		// TaskScript redraw hints.
		if (CheckIsCanSign()) {
			GameDataScript.CsmHint = true;
		}else{
			GameDataScript.CsmHint = false;
		}

        TaskScript.Instance.CheckHintShow();
	}

	/// <summary>
	/// 显示格式，H:M:S 
	/// </summary>
	/// <param name="diff">Diff.</param>
	void FormatTimerShow(int diff) {
		int h = diff / 3600;
		int m = diff % 3600/60;
		int s = diff % 60;
		m_value.SignTimer.text = h.ToString() +":"+ m.ToString()+":"+s.ToString() ;
	}
	
	/// <summary>
	/// Refreshes only the grid item whose ID is cid, reselects it and updates money, stopping at
	/// the first match. Does nothing if no item matches.
	/// </summary>
	void UpdateView(int cid)
	{
		if (m_value.Grid.transform.childCount > 0)
		{
			int count = m_value.Grid.transform.childCount;
			for (int i = 0; i < count; i++)
			{
				if(cid == m_value.Grid.transform.GetChild(i).gameObject.GetComponent<SignItemValueScript>().ID){
					Dekaron data = ConfigData.dekaron[cid];
					SignItemValueScript script = m_value.Grid.transform.GetChild(i).gameObject.GetComponent<SignItemValueScript>();
					script.Title.text       = data.Name;
					int level = GetDekaronLv(data.ID);
					// Example: level 15 of 60 gives slider 0.25 and text "15/60".
					script.slider.value     = (float)level / LvMax ;
					script.sliderNum.text   = level.ToString() +"/"+ LvMax.ToString();
					// A stage at level 0 never shows the lock overlay.
					if(level == 0) {
                        script.LockBg.gameObject.SetActive(false);
                    }else {
                        script.LockBg.gameObject.SetActive(!IsCurrentIdUnLock(script.ID));
                    }
					OnDekaronItemSelect(m_value.Grid.transform.GetChild(i).gameObject);
					FlushMoneyData();
					m_value.Grid.repositionNow = true;
					return;
				}
			}
		}
	}
	
	/// <summary>
	/// Full rebuild. The item matching currentId is selected as it is created, which also plays the
	/// click sound.
	/// </summary>
	void UpdateView()
	{
		if (m_value.Grid.transform.childCount > 0)
		{
			for (int i = 0; i < m_value.Grid.transform.childCount; i++)
			{
				Destroy(m_value.Grid.transform.GetChild(i).gameObject);
			}
		}
		
		foreach(Dekaron data in ConfigData.dekaron.Values)
		{
			GameObject go = Instantiate(m_value.PrefabItem);
			SignItemValueScript script = go.GetComponent<SignItemValueScript>();
			script.ID = data.ID;
			if(script.ID == currentId) {
				OnDekaronItemSelect(go);
			}else{
				script.SelectSp.gameObject.SetActive(false);
			}
			script.Title.text       = data.Name;
			int level = GetDekaronLv(data.ID);
			script.slider.value     = (float)level / LvMax ;
			script.sliderNum.text   = level.ToString() +"/"+ LvMax.ToString();
			if(level == 0) {
				script.LockBg.gameObject.SetActive(false);
			}else {
				// IsCurrentIdUnLock may store an unlock here when the sign level already meets
				// UnlockLv.
				script.LockBg.gameObject.SetActive(!IsCurrentIdUnLock(script.ID));
			}
			m_value.Grid.AddChild(go.transform);
			go.transform.localPosition = Vector3.one;
			go.transform.localScale    = Vector3.one;
		}
		FlushPlayerLvData();
        FlushMoneyData();
		m_value.Grid.repositionNow = true;
	}
	
	public void FlushMoneyData()
    {
        m_value.Gold.text = (GameDataScript.Money).ToString();
        m_value.Daimond.text = (GameDataScript.Daimond).ToString();
    }

	private void FlushPlayerLvData() {
		int signLv = GetSignLv();
        SignLv curSignLv = ConfigData.signLv[signLv];
		m_value.PlayerLv.text = signLv.ToString();
		// Example: 2 sign-ins out of Time 5 gives 0.4 and "40%".
		float sliderValue = (float)GetSignTimes()/curSignLv.Time;
		m_value.LvSlider.value = sliderValue;
		m_value.LvSliderNum.text = ((int)(sliderValue*100)).ToString() + "%";
        m_value.SignRewords.text = curSignLv.Num.ToString();
    }
    
    /// <summary>
    /// Title tiers: below 20 uses Title1, then Title2 from 20, Title3 from 30, Title4 from 40 and
    /// Title5 from 50. A stage at level 0 or an unlocked stage shows the enter view; any other
    /// shows the unlock cost view. The highlight moves from the previous item to this one.
    /// </summary>
    public void OnDekaronItemSelect(GameObject go)
    {
		AudioManager.instance.PlayClick();
        SignItemValueScript s = go.GetComponent<SignItemValueScript>();
		Dekaron d = ConfigData.dekaron[s.ID];
		currentId = s.ID;
		int level = GetDekaronLv(currentId);
		string title = d.Title1;
		if(level >= 50)
		{
			title = d.Title5;
		}else if(level >= 40){
			title = d.Title4;
		}else if(level >= 30){
			title = d.Title3;
		}else if(level >= 20){
			title = d.Title2;
		}else if(level >= 10){
			title = d.Title1;
		}
		m_value.PlayerTitle.text = title;
		m_value.ConterTitle.text = d.Name;
		if(IsCurrentIdUnLock() || level == 0){
			ShowEnterConterData();
		}else{
			ShowNeedUnlockConterData();
		}
		if(m_Selected != null && m_Selected.gameObject.activeInHierarchy) {
			m_Selected.gameObject.SetActive(false);
		}
		m_Selected = s.SelectSp;
		s.SelectSp.gameObject.SetActive(true);
	}
	
	private bool IsCurrentIdUnLock() {
		return IsCurrentIdUnLock(currentId);
	}
	
	/// <summary>
	/// A stored 1 wins. Otherwise a sign level that reaches UnlockLv unlocks the stage and stores
	/// 1, so it stays unlocked even if the sign level is lowered later.
	/// </summary>
	private bool IsCurrentIdUnLock(int cid) {
		bool isUnLlock = GetDekaronUnLockState(cid) == 1 ? true : false;
		
		if(isUnLlock) {
			return isUnLlock;
		}else {		
			Dekaron d = ConfigData.dekaron[cid];
			int signLv = GetSignLv();
			if(signLv >= d.UnlockLv) {
				SetDekaronUnLockState(cid,1);
				return true;
			}else {				
				return false;
			}
		}
	}

	private void ShowEnterConterData() {
		m_value.CanEnter.gameObject.SetActive(true);
		m_value.NeedUnLock.gameObject.SetActive(false);
        // The image comes from Resources under "Sign/" plus the stage's Introduce name.
        EnterImg = Resources.Load("Sign/" + ConfigData.dekaron[currentId].Introduce) as Texture2D;
        m_value.EnterImg.GetComponent<UITexture>().mainTexture = EnterImg;
        m_value.EnterImg.gameObject.SetActive(true);
	}
	
	private void ShowNeedUnlockConterData() {
        m_value.EnterImg.gameObject.SetActive(false);
		m_value.CanEnter.gameObject.SetActive(false);
		m_value.NeedUnLock.gameObject.SetActive(true);
		// Fills the X placeholder with the stage's UnlockLv.
		m_value.UnLockLvNum.text = "达到  X  级解锁".Replace("X",ConfigData.dekaron[currentId].UnlockLv.ToString());
		m_value.UnLockCost.text = ConfigData.dekaron[currentId].Cost.ToString();
	}

	public void HidePanel()
	{
		HidePanel(true);
	}
	
	/// <summary>
	/// b decides whether the main panel returns; the sign hint is recomputed on every close.
	/// </summary>
	public void HidePanel(bool b)
	{
		UIsign.SetActive(false);
		if (b)
		{
			GameControy.instance.ShowMainPanel();
		}
		FlushCsmHint();
	}

	/// <summary>
	/// Example: TaskBegin 1000 and stage level 4 give 1005. The step is capped, so level 60 gives
	/// 1060.
	/// </summary>
	public int GetDekaronTaskId() {
		int levelCount = Math.Min(LvMax,GetDekaronLv(currentId) + 1);

		return ConfigData.dekaron[currentId].TaskBegin + levelCount;
	}

	/// <summary>
	/// Advances whichever stage currentId names at call time, never past LvMax.
	/// </summary>
	public void FinishDekaronLevel() {
		SetDekaronLv(currentId,Math.Min(LvMax,GetDekaronLv(currentId) + 1));
	}
}
