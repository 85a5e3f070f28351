/*
 * Pause menu singleton: Awake hides the panel, caches its PauseValueScript and sets the fixed
 * captions. OnEnable attaches seven click handlers, and OnDisable and OnDestroy remove the same
 * set. ShowPanel and HidePanel toggle BattleMap.instance.gameStop, which freezes monster Update
 * while the menu is open. The load button sends the player on by game type.
 */
using UnityEngine;

public class PauseScript : MonoBehaviour 
{
    public static PauseScript Instance;
    public GameObject UIPause;
    private PauseValueScript m_value;

    void Awake()
    {
        Instance = this;
        UIPause.SetActive(false);
        // Must be set before OnEnable, which runs after Awake and reads every button through
        // m_value.
        m_value = UIPause.GetComponent<PauseValueScript>();
        // Both audio buttons are switched on here; nothing in this class hides either of them
        // afterward.
        m_value.OpenAudio.gameObject.SetActive(true);
        m_value.CloseAudio.gameObject.SetActive(true);

        InitLbText();
    }

    /// <summary>
    /// Sets fixed Chinese captions on every label, including the title.
    /// </summary>
    private void InitLbText()
    {
        m_value.Restart.text = "回主界面";
        m_value.LoadGame.text = "读取存档";

        m_value.OpenAudio.text = "开启音效";
        m_value.CloseAudio.text = "关闭音效";

        m_value.Activity.text = "活动兑换";
        m_value.QQ.text = "联系我们";

        m_value.lbTitle.text = "暂停";
    }
    void OnEnable()
    {
        UIEventListener.Get(m_value.Close.gameObject).onClick += new UIEventListener.VoidDelegate(OnClickClose);
        UIEventListener.Get(m_value.QQ.gameObject).onClick += new UIEventListener.VoidDelegate(OnClickQQUs);
        UIEventListener.Get(m_value.LoadGame.gameObject).onClick += new UIEventListener.VoidDelegate(OnClickLoadGame);
        UIEventListener.Get(m_value.Activity.gameObject).onClick += new UIEventListener.VoidDelegate(OnClickActGame);
        UIEventListener.Get(m_value.OpenAudio.gameObject).onClick += new UIEventListener.VoidDelegate(AudioOpenClick);
        UIEventListener.Get(m_value.CloseAudio.gameObject).onClick += new UIEventListener.VoidDelegate(AudioCloseClick);
        UIEventListener.Get(m_value.Restart.gameObject).onClick += new UIEventListener.VoidDelegate(ReStartClick);
    }

    void OnDisable()
    {
        UIEventListener.Get(m_value.Close.gameObject).onClick -= new UIEventListener.VoidDelegate(OnClickClose);
        UIEventListener.Get(m_value.QQ.gameObject).onClick -= new UIEventListener.VoidDelegate(OnClickQQUs);
        UIEventListener.Get(m_value.LoadGame.gameObject).onClick -= new UIEventListener.VoidDelegate(OnClickLoadGame);
        UIEventListener.Get(m_value.Activity.gameObject).onClick -= new UIEventListener.VoidDelegate(OnClickActGame);
        UIEventListener.Get(m_value.OpenAudio.gameObject).onClick -= new UIEventListener.VoidDelegate(AudioOpenClick);
        UIEventListener.Get(m_value.CloseAudio.gameObject).onClick -= new UIEventListener.VoidDelegate(AudioCloseClick);
        UIEventListener.Get(m_value.Restart.gameObject).onClick -= new UIEventListener.VoidDelegate(ReStartClick);
    }

    void OnDestroy()
    {
        UIEventListener.Get(m_value.Close.gameObject).onClick -= new UIEventListener.VoidDelegate(OnClickClose);
        UIEventListener.Get(m_value.QQ.gameObject).onClick -= new UIEventListener.VoidDelegate(OnClickQQUs);
        UIEventListener.Get(m_value.LoadGame.gameObject).onClick -= new UIEventListener.VoidDelegate(OnClickLoadGame);
        UIEventListener.Get(m_value.Activity.gameObject).onClick -= new UIEventListener.VoidDelegate(OnClickActGame);
        UIEventListener.Get(m_value.OpenAudio.gameObject).onClick -= new UIEventListener.VoidDelegate(AudioOpenClick);
        UIEventListener.Get(m_value.CloseAudio.gameObject).onClick -= new UIEventListener.VoidDelegate(AudioCloseClick);
        UIEventListener.Get(m_value.Restart.gameObject).onClick -= new UIEventListener.VoidDelegate(ReStartClick);
    }


    void OnClickClose(GameObject go)
    {
        AudioManager.instance.PlayClick();
        HidePanel();
    }
    void ReStartClick(GameObject go)
    {
        AudioManager.instance.PlayClick();
        HidePanel();
        GameControy.instance.RestartGame();
    }


    /// <summary>
    /// Replaces the label's own text, so the caption stays changed until Awake runs again.
    /// </summary>
    void OnClickQQUs(GameObject go)
    {
        AudioManager.instance.PlayClick();
        m_value.QQ.text = "QQ:10000000";
    }
    /// <summary>
    /// Hides the panel first, which also clears gameStop. Level and cave modes do nothing further
    /// when IsPlayerCanFight is false and otherwise begin the level again. Dedaron and the three
    /// JJC modes hand off to TaskScript, and any other mode only closes the menu.
    /// </summary>
    void OnClickLoadGame(GameObject go)
    {
        AudioManager.instance.PlayClick();
        HidePanel();
        if (BattleMap.instance.gameType == GameType.Level || BattleMap.instance.gameType == GameType.CaveMode)
        {
            if (!BattleMap.instance.IsPlayerCanFight())
                return;
            BattleMap.instance.FirstBeginLevelGame();
        }
        else if (BattleMap.instance.gameType == GameType.DedaronMode)
        {
			TaskScript.Instance.DekaronToLevel ();
        }
		else if (BattleMap.instance.gameType == GameType.JJCMode || 
		         BattleMap.instance.gameType == GameType.JJCGuidMode ||
		         BattleMap.instance.gameType == GameType.JJCAmuseMode)
		{
			TaskScript.Instance.JJCToLevel ();
		}
		
		
    }

    void OnClickActGame(GameObject go)
    {
        AudioManager.instance.PlayClick();
        ActivityScript.Instance.ShowPanel();
    }
    /// <summary>
    /// The click sound plays before audio is turned off so it can still be heard.
    /// </summary>
    void AudioCloseClick(GameObject go)
    {
        AudioManager.instance.PlayClick();
        AudioManager.instance.AudioClose();
    }
    /// <summary>
    /// Audio is turned on first so the click sound that follows is heard.
    /// </summary>
    void AudioOpenClick(GameObject go)
    {
        AudioManager.instance.AudioOpen();
        AudioManager.instance.PlayClick();
    }
    /// <summary>
    /// Hides the main panel and sets gameStop, which makes monster Update return early until
    /// HidePanel clears it.
    /// </summary>
    public void ShowPanel()
    {
        GameControy.instance.HideMainPanel();
        UIPause.gameObject.SetActive(true);
        BattleMap.instance.gameStop = true;
    }
    public void HidePanel()
    {
        UIPause.gameObject.SetActive(false);
        GameControy.instance.ShowMainPanel();
        BattleMap.instance.gameStop = false;
    }



   

}
