/*
 * Shows a full-screen guide picture and pauses the battle while it is open. ShowPanel uses
 * UpdateView to pick a texture by guide type, then hides the main panel and sets BattleMap's
 * gameStop. The close button runs HidePanel, which resumes play only when no story, game-over or
 * JJC panel is showing. IsNeedGuidShow sends either a guide type or a prop id to ShowPanel, and
 * for a prop it loads that prop's picture first.
 */
#region using
using UnityEngine;
#endregion

public class GuideScript : MonoBehaviour
{
    public const int MAIN_GUIDE     = 1;
    public const int ENDLESS_GUIDE  = 2;
    public const int PROPS_GUIDE    = 3;
    public const int HURT_GUIDE     = 4;
    public const int NOO2_GUIDE     = 5;
    public const int DEAD_GUIDE     = 6;
    public const int DEAD_JJC_GUIDE = 7;

    public static GuideScript Instance;
    public GameObject UIGuide;

    private GuideValueScript m_value;
	/// <summary>
	/// Awake runs before OnEnable on the same component, so m_value is set before the close handler
	/// is attached.
	/// </summary>
	void Awake()
	{
		Instance = this;
		UIGuide.SetActive(false);
		m_value = UIGuide.GetComponent<GuideValueScript>();
		InitLbText();
	}
    void InitLbText()
    {
        m_value.lbClose.text = "点击关闭";
    }
    void OnEnable()
	{
		UIEventListener.Get(m_value.WordClose.gameObject).onClick += OnClickGuideClose;
	}
	/// <summary>
	/// Detaching here pairs with OnEnable, so enabling the component again does not stack a second
	/// handler.
	/// </summary>
	void OnDisable()
	{
		UIEventListener.Get(m_value.WordClose.gameObject).onClick -= OnClickGuideClose;
	}
	void OnDestroy()
	{
		UIEventListener.Get(m_value.WordClose.gameObject).onClick -= OnClickGuideClose;
	}
	void OnClickGuideClose(GameObject go)
	{
		AudioManager.instance.PlayClick();
		HidePanel();
	}
	public void ShowPanel()
	{
		ShowPanel(MAIN_GUIDE);
	}
	/// <summary>
	/// For an unknown type, UpdateView returns false, so the panel stays hidden and the game keeps
	/// running.
	/// </summary>
	public void ShowPanel(int ShowType)
	{
		if (UpdateView(ShowType))
		{
			GameControy.instance.HideMainPanel();
			UIGuide.gameObject.SetActive(true);
			BattleMap.instance.gameStop = true;
		}
	}
	/// <summary>
	/// The guide always closes. The pause and the hidden main panel stay in place while a story,
	/// game-over or JJC panel is active.
	/// </summary>
	public void HidePanel()
	{
		UIGuide.gameObject.SetActive(false);
		if (StoryScript.Instance.UIStory.activeInHierarchy)
		{
            return;
		}
		if (BattleMap.instance.gameOverPanelScript.gameObject.activeInHierarchy)
		{
            return;
		}
		if (JJCScript.Instance.UIPanel.activeInHierarchy)
		{
            return;
		}
        GameControy.instance.ShowMainPanel();
		BattleMap.instance.gameStop = false;
	}

	/// <summary>
	/// Loads the picture for a guide type from Resources/Guide onto MainGuide and reports whether
	/// the type is known. DEAD_GUIDE and DEAD_JJC_GUIDE share one picture.
	/// </summary>
	bool UpdateView(int ShowType)
	{
		switch (ShowType)
		{
			case MAIN_GUIDE:
				Texture2D oControlimg = (Texture2D)Resources.Load("Guide/WalkShow");
				m_value.MainGuide.GetComponent<UITexture>().mainTexture = oControlimg;
				return true;
			case ENDLESS_GUIDE:
				Texture2D oEndlessimg = (Texture2D)Resources.Load("Guide/EndlessMode");
				m_value.MainGuide.GetComponent<UITexture>().mainTexture = oEndlessimg;
				return true;
			// No texture is loaded here, because IsNeedGuidShow sets the prop picture before
			// calling ShowPanel with this type.
			case PROPS_GUIDE:
				return true;
			case HURT_GUIDE:
				Texture2D oHurtimg = (Texture2D)Resources.Load("Guide/HurtShow");
				m_value.MainGuide.GetComponent<UITexture>().mainTexture = oHurtimg;
				return true;
			case NOO2_GUIDE:
				Texture2D oNOO2img = (Texture2D)Resources.Load("Guide/PowerreplyShow");
                m_value.MainGuide.GetComponent<UITexture>().mainTexture = oNOO2img;
                return true;
			case DEAD_GUIDE:
				Texture2D oDeadimg = (Texture2D)Resources.Load("Guide/Lose");
				m_value.MainGuide.GetComponent<UITexture>().mainTexture = oDeadimg;
                return true;
			case DEAD_JJC_GUIDE:
				Texture2D oDeadJJCimg = (Texture2D)Resources.Load("Guide/Lose");
				m_value.MainGuide.GetComponent<UITexture>().mainTexture = oDeadJJCimg;
                return true;
			default:
				break;
		}
		return false;
	}

	//添加对道具预览
	public void IsNeedGuidShow(int PropsIdOrGuidType)
	{
        // The argument serves as both a guide type and a prop id. The values 4 and 5 open those
        // guides directly, and any other value indexes ConfigData.props.
        if (PropsIdOrGuidType == HURT_GUIDE || PropsIdOrGuidType == NOO2_GUIDE)
        {
            ShowPanel(PropsIdOrGuidType);
        }
        else
        {
            // Show names of two characters or fewer are skipped, so nothing opens.
            if (ConfigData.props[PropsIdOrGuidType].Show.Length > 2)
            {
                m_value.MainGuide.GetComponent<UITexture>().mainTexture = (Texture2D)Resources.Load("Guide/" + ConfigData.props[PropsIdOrGuidType].Show);
                ShowPanel(PROPS_GUIDE);
            }
        }
	}

}
