/*
 * Drives UI7 and the main HUD panels, and switches the UI layout between a normal and an enlarged
 * size. Awake registers the static instance and applies the normal layout. Start hides the HUD and
 * NPCs, shows UI7 and builds ConfigData behind a loading cover. The begin control starts level
 * play and swaps UI7 for the HUD. RestartGame does the reverse and puts the camera, hero, village
 * and background back where BattleMap recorded them. GameOver reaches ShowMainPanel through
 * instance.
 */
using System.Collections;
using UnityEngine;
public class GameControy : MonoBehaviour {
    public const string OFFICIAL_GAME = "official_game";
    public static GameControy instance;
    public GameObject UI1;
    public GameObject UI2;
    public GameObject UI3;
    public GameObject UI4;
    public GameObject UI5;
    public GameObject UI6;
    public GameObject UI7;
    public GameObject JJCBloodContent;
    public GameObject Zoom;
    public GameObject CampBlood1;
    public GameObject CampBlood3;
    public GameObject CampBlood4;
    public GameObject CampBlood5;
    public GameObject NormalBloodContet;
    public UILabel chapter;
    public GameObject NPCContainer;
    public GameObject BeginLoadClick;
    public UILabel MoreGame;
    public UILabel AboutUs;
    public GameObject LoadBack;
    public UILabel Version;
    public GameObject UIPanel;
    /// <summary>
    /// Awake replaces these inspector values with the normal set from SysConfigScript, and each
    /// layout switch overwrites them again.
    /// </summary>
    public float leftGap = 7f;
    public float rightGap = 8f;
    public float UpGap = 4f;
    public float DownGap = 4f;

	void Awake () 
    {
        // Resets the stored power value to 5 on every launch.
        PlayerPrefs.SetInt("power" , 5);
        instance = this;
        SetNormalUIRoot();
	}

    /// <summary>
    /// Enlarges the panel 1.5 times and switches UIRoot and BattleMap to the big sizes. The null
    /// checks let this run before the hero or the map has registered.
    /// </summary>
    public void SetBigUIRoot()
    {
        UIPanel.transform.localScale = Vector3.one * 1.5f;
        leftGap = SysConfigScript.UI_ROOT_WIDTH_BIG_LEFT_GAP;
        rightGap = SysConfigScript.UI_ROOT_WIDTH_BIG_RIGHT_GAP;
        UpGap = SysConfigScript.UI_ROOT_BIG_UP_GAP;
        DownGap = SysConfigScript.UI_ROOT_BIG_DOWN_GAP;
        gameObject.transform.GetComponent<UIRoot>().fitWidth = true;
        gameObject.transform.GetComponent<UIRoot>().manualWidth = SysConfigScript.UI_ROOT_BIG_WIDTH;
        gameObject.transform.GetComponent<UIRoot>().manualHeight = SysConfigScript.UI_ROOT_BIG_HIGHT;
        if(HeroScript.instance != null)
        {
            HeroScript.instance.isUseTrans = true;
        }        
        if(BattleMap.instance != null)
        {
            BattleMap.instance.SetShowDisX(SysConfigScript.UI_ROOT_BIG_SHOW_X_DIS);
            BattleMap.instance.SetShowDisY(SysConfigScript.UI_ROOT_BIG_SHOW_Y_DIS);
        }
    }

    /// <summary>
    /// Mirror of SetBigUIRoot with scale 1 and the normal sizes; both set the hero's isUseTrans to
    /// true.
    /// </summary>
    public void SetNormalUIRoot()
    {
        UIPanel.transform.localScale = Vector3.one;
        leftGap = SysConfigScript.UI_ROOT_WIDTH_LEFT_GAP;
        rightGap = SysConfigScript.UI_ROOT_WIDTH_RIGHT_GAP;
        UpGap = SysConfigScript.UI_ROOT_UP_GAP;
        DownGap = SysConfigScript.UI_ROOT_DOWN_GAP;
        gameObject.transform.GetComponent<UIRoot>().fitWidth = true;
        gameObject.transform.GetComponent<UIRoot>().manualWidth = SysConfigScript.UI_ROOT_WIDTH;
        gameObject.transform.GetComponent<UIRoot>().manualHeight = SysConfigScript.UI_ROOT_HIGHT;
        if(HeroScript.instance != null)
        {
            HeroScript.instance.isUseTrans = true;
        }
        
        if(BattleMap.instance != null)
        {
            BattleMap.instance.SetShowDisX(SysConfigScript.UI_ROOT_SHOW_X_DIS);
            BattleMap.instance.SetShowDisY(SysConfigScript.UI_ROOT_SHOW_Y_DIS);
        }
    }

    /// <summary>
    /// Shows and wires the two extra links. Each one calls a same-named method on the current
    /// Android activity through JNI, so these calls need an Android player.
    /// </summary>
    public void InitForEgame()
    {
        UIEventListener.Get(MoreGame.gameObject).onClick += ClickMoreGame;
        UIEventListener.Get(AboutUs.gameObject).onClick += ClickAboutUs;
        MoreGame.gameObject.SetActive(true);
        AboutUs.gameObject.SetActive(true);
    }

    void Start () 
    {
        Version.text = "v" + Application.version;
        HideMainPanel();
        HideAllNPC();
        UI7.SetActive(true);
        StartCoroutine(StartGameConfig());
	}
    /// <summary>
    /// Handlers are added on enable and removed on disable, so re-enabling never stacks duplicate
    /// subscriptions.
    /// </summary>
    void OnEnable()
    {
        UIEventListener.Get(BeginLoadClick).onClick += ClickBeginLoad;
        UIEventListener.Get(Zoom.gameObject).onClick += OnClickZoom;
    }
    void OnDisable()
    {
        UIEventListener.Get(BeginLoadClick).onClick -= ClickBeginLoad;
        UIEventListener.Get(Zoom.gameObject).onClick -= OnClickZoom;
    }
   void OnDestroy ()
   {
        UIEventListener.Get(BeginLoadClick).onClick -= ClickBeginLoad;
        UIEventListener.Get(Zoom.gameObject).onClick -= OnClickZoom;
        UIEventListener.Get(BeginLoadClick).onClick -= ClickBeginLoad;
    }

    /// <summary>
    /// The current manualWidth decides the toggle: the normal width switches to big, and any other
    /// width switches back to normal.
    /// </summary>
    void OnClickZoom(GameObject go)
    {
        AudioManager.instance.PlayClick();
        if (gameObject.transform.GetComponent<UIRoot>().manualWidth == SysConfigScript.UI_ROOT_WIDTH)
        {
            instance.SetBigUIRoot();
        }else{
            instance.SetNormalUIRoot();
        }
    }
    
    /// <summary>
    /// Only MeanMode saves before the reset, and the mode is then forced to MeanMode whatever it
    /// was.
    /// </summary>
    public void RestartGame()
    {
        if(BattleMap.instance.gameType == GameType.MeanMode)
        {
            BattleMap.instance.SaveGame();
        }
        Camera.main.transform.localPosition = BattleMap.instance.CamInitPos;
        BattleMap.instance.beforeGamePlaying = false;
        BattleMap.instance.gamePlaying = false;
        HideMainPanel ();
        HideAllNPC();
        UI7.SetActive (true);
        BattleMap.instance.heroScript.gameObject.transform.localPosition = BattleMap.instance.HeroInitPos;
        BattleMap.instance.villageObject.transform.localPosition = BattleMap.instance.NpcInitPos;
        BattleMap.instance.backGroundObject.transform.localPosition = BattleMap.instance.BgInitPos;
        BattleMap.instance.gameType = GameType.MeanMode;
        AudioManager.instance.PlayBackGroundMusic();
    }

    /// <summary>
    /// Does nothing until BattleMap has registered its instance. The click sound is skipped if
    /// AudioManager is missing.
    /// </summary>
    public void ClickBeginLoad(GameObject go)
    {
        if(BattleMap.instance)
        {
            if(AudioManager.instance != null)
            {
                AudioManager.instance.PlayClick();
            }
            BattleMap.instance.gameType = GameType.levelMode;            
            BattleMap.instance.FirstBeginLevelGame();
            BattleMap.instance.beforeGamePlaying = true;
            ShowMainPanel();
            ShowAllNPC();
            UI7.SetActive(false);
        }
    }

    private void ClickMoreGame(GameObject go)
    {
        // The using blocks release the JNI references to the player class and the activity after
        // each call.
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
        {
            jo.Call("MoreGame", "");
        }
    }

    private void ClickAboutUs(GameObject go)
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
        {
            jo.Call("AboutUs", "");
        }
    }

    public void ShowMainPanel ()
    {        
        GameDataScript.ShowUseList ();
        UI1.SetActive (true);
        UI2.SetActive (true);
        UI3.SetActive (true);
        UI4.SetActive (true);
        UI5.SetActive (true);
        UI6.SetActive (true);        
        TaskScript.Instance.ShowPanel();
        // The mall button appears from TaskId 10 on, while 9 still hides it. Its label is written
        // only when the button is being turned on.
        if(GameDataScript.TaskId > 9)
        {
            if(!UIEvent.instance.MallBtn.gameObject.activeInHierarchy)
            {
                UIEvent.instance.MallBtn.gameObject.SetActive(true);
                UIEvent.instance.LbMallBtnName.text = "商城";
            }            
        }else{            
            UIEvent.instance.MallBtn.gameObject.SetActive(false);
        }
    }
	
    public void HideMainPanel()
    {
        UI1.SetActive (false);
        UI2.SetActive (false);
        UI3.SetActive (false);
        UI4.SetActive (false);
        UI5.SetActive (false);
        UI6.SetActive (false);
    }
    public void ShowAllNPC()
    {
        NPCContainer.SetActive (true);
    }
    public void HideAllNPC()
    {
        NPCContainer.SetActive (false);
    }

    public void ShowNormalBlood()
    {
        JJCBloodContent.SetActive(false);
        NormalBloodContet.SetActive(true);
    }

    /// <summary>
    /// Swaps the normal health bars for the JJCBloodContent group and starts with all four
    /// CampBlood objects hidden.
    /// </summary>
    public void ShowJJCBlood()
    {
        NormalBloodContet.SetActive(false);
        JJCBloodContent.SetActive(true);
        CampBlood1.SetActive(false);
        CampBlood3.SetActive(false);
        CampBlood4.SetActive(false);
        CampBlood5.SetActive(false);
    }

    /// <summary>
    /// Shows the loading cover and waits 0.2 seconds so it can render. It then builds ConfigData in
    /// one synchronous call and hides the cover; the config tables are not ready until this step
    /// has run.
    /// </summary>
    public IEnumerator StartGameConfig()
    {
        LoadBack.SetActive(true);
        yield return new WaitForSeconds(0.2f);
        ConfigData.GenerateConfig();
        LoadBack.SetActive(false);
    } 
}
