/*
 * Runs a story dialogue overlay: ShowPanel hides the main panel, opens UIStory and steps through
 * dialogue ids Begin to End from ConfigData.Dialogue, one per click on the panel. When the range
 * runs out, HidePanel either hands control to a PlayStory component on the same object or restores
 * the main panel, unless a pending main guide is shown instead. Some battle modes are paused while
 * the dialogue is open.
 */
using UnityEngine;

public class StoryScript : MonoBehaviour
{

    public static StoryScript Instance;
    public GameObject UIStory;

    private StoryValueScript m_value;
    private int dialogueEnd;
    private int CurrentDig;

    /// <summary>
    /// Instance points at whichever StoryScript awoke last; UIStory must carry a StoryValueScript,
    /// since every later step reads its widgets through m_value.
    /// </summary>
    void Awake()
    {
        Instance = this;
        this.UIStory.SetActive(false);
        m_value = UIStory.GetComponent<StoryValueScript>();
    }

    void OnEnable()
    {
        UIEventListener.Get(m_value.gameObject).onClick += OnClickDig;
    }
    void OnDisable()
    {
        UIEventListener.Get(m_value.gameObject).onClick -= OnClickDig;
    }
    void OnDestroy()
    {
        UIEventListener.Get(m_value.gameObject).onClick -= OnClickDig;
    }

    /// <summary>
    /// Clicks are dropped while the loading overlay is active, so the dialogue cannot advance
    /// behind it.
    /// </summary>
    void OnClickDig(GameObject go)
    {
        if (UIEvent.instance.Loading.activeInHierarchy == true)
        {
            return;
        }
        AudioManager.instance.PlayClick();
        ShowNextDig();
    }

    /// <summary>
    /// A zero or negative bound skips the story and opens the task panel instead. The listed modes
    /// are paused here and unpaused only on HidePanel's non-PlayStory paths.
    /// </summary>
    public void ShowPanel(int Begin,int End)
    {
        if (Begin > 0 && End > 0)
        {
            GameControy.instance.HideMainPanel();
            this.UIStory.gameObject.SetActive(true);
            InitDialogue(Begin, End);
            if (BattleMap.instance.gameType == GameType.JJCMode || BattleMap.instance.gameType == GameType.JJCGuidMode || BattleMap.instance.gameType == GameType.JJCAmuseMode || BattleMap.instance.gameType == GameType.DedaronMode)
            {
                BattleMap.instance.gameStop = true;
            }
        }
        else
        {
            TaskScript.Instance.ShowPanel();
        }
    }

    public void HidePanel()
    {
        if (this.gameObject.GetComponent<PlayStory>())
        {
            this.gameObject.GetComponent<PlayStory>().IsPlay = true;
            this.gameObject.GetComponent<PlayStory>().BeginStage();
            this.UIStory.gameObject.SetActive(false);
        }
        else
        {
            // A guide that takes over here has already hidden UIStory and cleared gameStop itself,
            // so the main panel stays hidden.
            if (IsShowGuidePanel(GuideScript.MAIN_GUIDE))
            {
                return;
            }
            GameControy.instance.ShowMainPanel();
            this.UIStory.gameObject.SetActive(false);
            BattleMap.instance.gameStop = false;
        }
    }

    public bool IsShowGuidePanel(int ShowType)
    {
        if (GuideScript.Instance != null)
        {
            if (ShowType == GuideScript.MAIN_GUIDE)
            {
                if (GameDataScript.TaskId == 2 && GameDataScript.TaskStatus == TaskScript.HAS_ACCEPT)
                {
                    GuideScript.Instance.ShowPanel(GuideScript.MAIN_GUIDE);
                    this.UIStory.gameObject.SetActive(false);
                    BattleMap.instance.gameStop = false;
                    return true;
                }
            }
            else if (ShowType == GuideScript.ENDLESS_GUIDE)
            {
                if (GameDataScript.TaskId == ConfigData.NPC[TaskScript.NPC_MXJ].OpenTask + 1 && GameDataScript.TaskStatus == TaskScript.HAS_ACCEPT)
                {
                    GuideScript.Instance.ShowPanel(GuideScript.ENDLESS_GUIDE);
                    return true;
                }
            }           
        } 
        return false;
    }

    private void InitDialogue(int B, int E)
    {
        dialogueEnd = E;
        CurrentDig = B;
        ShowNextDig();
    }

    //显示对话情况
    private void ShowNextDig()
    {
        // Example: ShowPanel(5, 7) shows entry 5 at once, clicks show 6 and 7, and the next click
        // finds 8 > 7 and closes. An id missing from ConfigData.Dialogue still advances the
        // counter but leaves the previous text on screen.
        if (CurrentDig <= dialogueEnd)
        {
            if (ConfigData.Dialogue.ContainsKey(CurrentDig))
            {
                Dialogue D = ConfigData.Dialogue[CurrentDig];
                // NPC_ZJ speaks from the left box; any other figure uses the right one.
                if (D.Figure == TaskScript.NPC_ZJ)
                {
                    m_value.DialogueBgL.gameObject.SetActive(true);
                    m_value.DialogueBgR.gameObject.SetActive(false);
          
                    m_value.LbDialoguL.text = ConfigData.NPC[D.Figure].Name;
                    m_value.player.spriteName = ConfigData.NPC[D.Figure].DialogueIcon;
                }
                else
                {
                    m_value.DialogueBgL.gameObject.SetActive(false);
                    m_value.DialogueBgR.gameObject.SetActive(true);
                    m_value.LbDialoguR.text = ConfigData.NPC[D.Figure].Name;
                    m_value.Npc.spriteName = ConfigData.NPC[D.Figure].DialogueIcon;
                }           
                m_value.Dialogue.text = TaskScript.Instance.SetColor(D.Dialogues, Color.white);
            }
            ++CurrentDig;
        }
        else
        {
            HidePanel();
        }
    }
}
