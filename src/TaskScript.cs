/*
 * Runs the task (quest) chain for the level, Dekaron and JJC game modes. It reads the current task
 * id, status and target counters from GameDataScript and task rows from ConfigData.Task. Status
 * moves forward as gameplay reports progress through TaskTrigger or NPC visits through
 * IsNpcHasTask, and finishing a task grants its reward and picks the next id. Entering a JJC or
 * Dekaron run copies the five task fields into GameDataScript's Old* fields, and the matching
 * return method copies them back, so each entry must be paired with its return. Several timers are
 * coroutines that restart themselves and wait while BattleMap.instance.gameStop is true. The same
 * component shows the task text, highlights and unlocks village NPCs, steers the hero's target
 * arrow and steps the JJC guide tutorial from ConfigData.teach.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Awake stores the component in the static Instance field, so other scripts reach it as
/// TaskScript.Instance; if a second instance wakes, it replaces the first.
/// </summary>
public class TaskScript : MonoBehaviour {
    /// <summary>
    /// Values stored in GameDataScript.TaskStatus. A task goes NOT_ACCEPT, then HAS_ACCEPT, then
    /// FINISH. In level mode FinishTask then moves to the next id and sets it back to NOT_ACCEPT.
    /// </summary>
    public const int NOT_ACCEPT = 0;
    public const int HAS_ACCEPT = 1;
    public const int FINISH = 2;

    // NpcId
    public const int NULL = 0;
    /// <summary>
    /// NPC ids are compared with a task's Access and Delivery fields and with VISIT_NPC targets.
    /// LightNpcColor and UnLockNpcShow handle only NPC_CZ, NPC_SR, NPC_GJ, NPC_MXJ, NPC_NZJ and
    /// NPC_CSM; the other ids get no highlight or unlock handling here.
    /// </summary>
    public const int NPC_CZ = 1;
    public const int NPC_EB = 2;
    public const int NPC_SR = 3;
    public const int NPC_GJ = 4;
    public const int NPC_MXJ = 5;
    public const int NPC_NZJ = 6;
    public const int NPC_ZJ = 7;
    public const int NPC_MW = 8;
    public const int NPC_CM = 9;
    public const int NPC_TZJR = 10;
    public const int NPC_CSM = 11;

    //TaskType
    public const int GET_PROPS = 1;
    /// <summary>
    /// Compared with Task.Type (held in TaskType) and with the OpType given to TaskTrigger. UPGRADE
    /// and ENDLESS are not in TaskTrigger's counted list, so a matching trigger of either type
    /// finishes the task at once, whatever its Target and Num.
    /// </summary>
    public const int KILL_MONSTER = 2;
    public const int SAVE_NPC = 3;
    public const int VISIT_NPC = 4;
    public const int SELL_PROPS = 5;
    public const int UPGRADE = 6;
    public const int ENDLESS = 7;
    public const int JJC_TASK = 8;

    /// <summary>
    /// In Access, Delivery or Type, -1 means that part is absent. An Access of -1 makes
    /// CheckTaksStatus accept the task by itself, and a Delivery of -1 makes it finish by itself. A
    /// task with both Delivery and Type at -1 is treated as dialogue only and is finished as soon
    /// as it is found accepted.
    /// </summary>
    public const int NO_TASK = -1;

    /// <summary>
    /// Arguments for LevelToJJC(int), each choosing the JJC game type and the starting task id for
    /// the run.
    /// </summary>
    public const int JJC_FIGHT = 1;
    public const int JJC_GUID = 2;
    public const int JJC_AMUSE = 3;

    public static TaskScript Instance;

    public GameObject UITask;

    /// <summary>
    /// Cached copy of GameDataScript.TaskId, refreshed at the start of CheckTaksStatus, AcceptTask
    /// and FinishTask. DoTimerForMapStory reads it two seconds later, so it sees whatever id the
    /// most recent of those calls loaded.
    /// </summary>
    private int CurrentTid;
    /// <summary>
    /// These three hold the task last passed to InitTaskParam. After a level-mode FinishTask that
    /// is already the next task, which is what IsNpcHasTask and ShowTaskTips then compare against.
    /// </summary>
    private int AcceptNpcId;
    private int FinishNpcId;
    private int TaskType;

    /// <summary>
    /// Seconds left in the back-to-surface countdown. TaskTrigger loads it from Task.Backtoground,
    /// and DoDelayBackToSurface takes one off per tick.
    /// </summary>
    private int DelayTime;
    /// <summary>
    /// The TaskValueScript on UITask; its TaskDec label shows the task text, or an empty string
    /// when the id is not in the table.
    /// </summary>
    private TaskValueScript m_value;

    /// <summary>
    /// Gate for the DoTimerFlushProps chain. JJCToLevel clears it, so any pending chain stops at
    /// its next one-second tick and does not start again.
    /// </summary>
    private bool jjcTimerOpen = false;
    /// <summary>
    /// Set when AcceptTask refuses a task because its Unlocknum is not yet reached. While it is
    /// set, LightNpcColor does nothing and InitNpcName keeps the NPC finger visible. The next
    /// IsNpcHasTask on the accept NPC clears it and returns false instead of trying again.
    /// </summary>
    public bool Acceptfaill = false;

    /// <summary>
    /// Set by FinishTask when a Dekaron or JJC run ends and cleared by DelayBackToLevel after the
    /// return to the level. Any FinishTask call in between returns at once, so a run is never
    /// finished twice.
    /// </summary>
    private bool canNotFinish = false;

    /// <summary>
    /// Cursor into ConfigData.teach for the JJC guide. inExecute stays true while one executeTeach
    /// step runs, and DoTeachPropsUses waits for it to fall before starting the next step.
    /// </summary>
    private int teachId = 0;
    private bool inExecute = false;
    /// <summary>
    /// Per-step phase flags of executeTeach. teachBegin is set once the begin dialogue is handled.
    /// The step keeps polling until teachEnd is true, and within this class teachEnd is only ever
    /// reset to false.
    /// </summary>
    public bool teachBegin = false;
    public bool teachEnd = false;
    /// <summary>
    /// The teach row of the step executeTeach is running now.
    /// </summary>
    public Teach Cfg;

    /// <summary>
    /// amuseRate builds up across RandomJJCJAmuse calls until a roll succeeds and is reset only
    /// then. amuseLastId keeps the reward row chosen last time so SelectAmuseTaskId can avoid
    /// repeating it.
    /// </summary>
    private float amuseRate = 0.0f;
    private int amuseLastId = 0;
    private int amuseTaskId = 0;
    private int amuseRecordCount = 0;
    private float amuseRand = 0.0f;

    /// <summary>
    /// NPC names read from ConfigData.NPC on the first InitNpcName call. LightNpcColor reuses them
    /// when it recolours the labels.
    /// </summary>
    private string npcCzName;
    private string npcSrName;
    private string npcGjName;
    private string npcMxjName;
    private string npcNzjName;
    private string npcCsmName;

    /// <summary>
    /// While false, UpdataView does nothing. TaskTrigger clears it for the back-to-surface
    /// countdown, and DoDelayBackToSurface sets it again.
    /// </summary>
    public bool updateViewFlag = true;

    /// <summary>
    /// Timers used by Update, in seconds. A hidden arrow is offered again after 30 seconds, and a
    /// shown arrow is hidden after 3 seconds.
    /// </summary>
    private float showArrowCd = 30.0f;
    private float hideArrowCd = 3.0f;
    private string tipsStr = string.Empty;
    /// <summary>
    /// Checked by executeTeach before each poll. A teach step's Canmove value sets it, and
    /// JJCTeachStart resets it to true.
    /// </summary>
    public bool canMove = true;

    /// <summary>
    /// UITask is activated first and its TaskValueScript is then cached for ShowTaskTips and
    /// CheckTaksStatus.
    /// </summary>
    private void Awake() {
        Instance = this;
        UITask.SetActive(true);
        m_value = UITask.GetComponent<TaskValueScript>();
        updateViewFlag = true;
    }

    /// <summary>
    /// Example: with the arrow hidden, showArrowCd runs down from 30, and at about 30 s
    /// ShowTargetArrow(true) runs (level mode only). If that shows the arrow, hideArrowCd runs down
    /// and hides it near 33 s. Each counter is reset only when it fires, so the next cycle starts
    /// from a full 30 or 3 seconds.
    /// </summary>
    private void Update() {
        // Until the hero exists, neither timer counts down.
        if (HeroScript.instance == null) {
            return;
        }

        if (!HeroScript.instance.TargetArrow.gameObject.activeInHierarchy) {
            if (showArrowCd > 0) {
                showArrowCd -= Time.deltaTime;
            } else {
                showArrowCd = 30.0f;
                if (BattleMap.instance.gameType == GameType.levelMode) {
                    ShowTargetArrow(true);
                }
            }
        } else {
            if (hideArrowCd > 0) {
                hideArrowCd -= Time.deltaTime;
            } else {
                hideArrowCd = 3.0f;
                ShowTargetArrow(false);
            }
        }
    }

    /// <summary>
    /// Makes InitNpcName load names from config and write the plain labels only once.
    /// </summary>
    private bool fristInit = true;

    /// <summary>
    /// Only level, Dekaron and JJC fight modes show and refresh the panel. The JJC guide and amuse
    /// modes hide it.
    /// </summary>
    public void ShowPanel() {
        if (IsLevelMode() || IsDekaronMode() || IsJJCMode()) {
            UITask.gameObject.SetActive(true);
            UpdataView();
        } else {
            UITask.gameObject.SetActive(false);
        }
    }

    public void HidePanel() {
        UITask.gameObject.SetActive(false);
    }

    /// <summary>
    /// On the first story stage (Story 0), a PlayStory component is added and BeginStage starts
    /// only when none exists yet. While IsPlay is true the task check is skipped. Each call that
    /// gets through starts a new CheckTaksStatus coroutine.
    /// </summary>
    public void UpdataView () {
        if (updateViewFlag) {
            if (GameDataScript.Story == 0) {
                if (!gameObject.GetComponent<PlayStory>()) {
                    gameObject.AddComponent<PlayStory>().BeginStage();
                }

                if (gameObject.GetComponent<PlayStory>().IsPlay) {
                    return;
                }
            }

            StartCoroutine(CheckTaksStatus());
        }
    }

    /// <summary>
    /// After 0.1 s this loads the current task, applies at most one automatic transition and then
    /// redraws the task text. An id missing from the table only logs and blanks the text, keeping
    /// the previous task parameters.
    /// </summary>
    private IEnumerator CheckTaksStatus() {
        yield return new WaitForSeconds(0.1f);

        CurrentTid = GameDataScript.TaskId;

        //新手引导项不提示
        if (CurrentTid == 1 && GameDataScript.TaskStatus == NOT_ACCEPT) {
            // AcceptTask may still refuse on Unlocknum, but either way yield break skips the text
            // refresh.
            AcceptTask();
            yield break;
        } else if (ConfigData.Task.ContainsKey(CurrentTid)) {
            Task TaskCfg = ConfigData.Task[CurrentTid];
            //先定任务
            InitTaskParam(TaskCfg);

            // Only one of these four branches runs per call. When a branch finishes a level-mode
            // task, FinishTask moves to the next id with status NOT_ACCEPT. That next task is not
            // accepted in this call; the following UpdataView does it.
            if (GameDataScript.TaskStatus == NOT_ACCEPT && TaskCfg.Access == NO_TASK) {
                AcceptTask();
            } else if (GameDataScript.TaskStatus == FINISH && TaskCfg.Delivery == NO_TASK) {
                FinishTask();
            } else if (GameDataScript.TaskStatus == HAS_ACCEPT && FinishNpcId == NO_TASK 
                && TaskType == NO_TASK) {
                //对话任务
                GameDataScript.SetTaskStatus(FINISH);
                // The status must be FINISH before the call, because FinishTask returns at once
                // for any other status.
                FinishTask();
            } else if (GameDataScript.TaskStatus == HAS_ACCEPT && TaskType != NO_TASK
                    && GameDataScript.TaskTargetCur == GameDataScript.TaskTargetMax) {
                //后设置提供任务，首次进入界面变为完成状态
                GameDataScript.SetTaskStatus(FINISH);
                // This is an equality test: current 3 of max 3 is finished here, while current 4
                // of max 3 is not.
                FinishTask();
            }

            //有任务刷新
            if (ConfigData.Task.ContainsKey(GameDataScript.TaskId)) TaskCfg = ConfigData.Task[GameDataScript.TaskId];
            // The row is looked up again because FinishTask may have changed TaskId, so after a
            // finish the text describes the next task.
            ShowTaskTips(TaskCfg);

        } else {
            Debug.Log("not exist taskid " + CurrentTid);
            m_value.TaskDec.text = string.Empty;
        }        
    }

    /// <summary>
    /// Must run before any comparison with AcceptNpcId, FinishNpcId or TaskType, since those fields
    /// are only filled here.
    /// </summary>
    private void InitTaskParam(Task TaskCfg) {
        AcceptNpcId = TaskCfg.Access;
        FinishNpcId = TaskCfg.Delivery;
        TaskType = TaskCfg.Type;
    }

    /// <summary>
    /// These mode tests read BattleMap.instance.gameType on each call, so they follow the switches
    /// LevelToJJC, LevelToDekaron and the return methods make.
    /// </summary>
    private bool IsLevelMode() {
        return BattleMap.instance.gameType == GameType.levelMode;
    }

    private bool IsDekaronMode() {
        return BattleMap.instance.gameType == GameType.DedaronMode;
    }

    private bool IsJJCMode() {
        return BattleMap.instance.gameType == GameType.JJCMode;
    }

    private bool IsJJCGuidMode() {
        return BattleMap.instance.gameType == GameType.JJCGuidMode;
    }

    private bool IsJJCAmuseMode() {
        return BattleMap.instance.gameType == GameType.JJCAmuseMode;
    }

    /// <summary>
    /// Does nothing unless the mode is one of the five and the status is NOT_ACCEPT.
    /// ConfigData.Task is indexed directly, so the current id must be in the table.
    /// </summary>
    public void AcceptTask() {
        //GameDataScript目的是处理需要保的数据，避免使用本地缓存
        CurrentTid = GameDataScript.TaskId;

        if (IsLevelMode() || IsDekaronMode() || IsJJCMode() || IsJJCGuidMode() || IsJJCAmuseMode()) {
            if (GameDataScript.TaskStatus == NOT_ACCEPT) {
                Task TaskCfg = ConfigData.Task[CurrentTid];
                //先定任务
                InitTaskParam(TaskCfg);

                // Gate example: Unlocknum 3 with a JJC level maximum of 2 shows the refusal
                // dialogue, sets Acceptfaill and CzHint, refreshes red dots and points the finger
                // at cunZhang, leaving the status NOT_ACCEPT. An Unlocknum of 0 skips the gate.
                if (TaskCfg.Unlocknum > 0 && JJCScript.Instance.GetJJCLvMax() < TaskCfg.Unlocknum) {
                    StoryScript.Instance.ShowPanel(TaskCfg.DialogueB, TaskCfg.DialogueE);
                    Acceptfaill = true;
                    GameDataScript.CzHint = true;
                    CheckHintShow();

                    //箭头指向村长
                    UIEvent.instance.ShowNpcFinger(UIEvent.instance.cunZhang.transform.localPosition);
                    return;
                }

                Debug.Log("accept task :" + CurrentTid);
                AnalyseScript.Instance.AnalyseTrigger("accept_task", CurrentTid);

                // Accepting sets the target id to Para, the count to 0 and the goal to ParaNum.
                // TaskTrigger compares against these values from then on.
                GameDataScript.SetTaskStatus(HAS_ACCEPT);
                GameDataScript.SetTaskTarget(TaskCfg.Para);
                GameDataScript.SetTaskTargetCur(0);
                GameDataScript.SetTaskTargetMax(TaskCfg.ParaNum);

                // Only level mode shows the accept dialogue at once. The other modes get it two
                // seconds later from DoTimerForMapStory, and only when ChangeChapter is 1.
                if (IsLevelMode()) {
                    StoryScript.Instance.ShowPanel(TaskCfg.AccessDialogueBegin, TaskCfg.AccessDialogueEnd);
                } 

                //切章节
                if (TaskCfg.ChangeChapter == 1) {
                    // The loading panel sets gameStop while LevelID loads, and AfterLoading clears
                    // it after 2 s. The mode-specific timers start first, so the JJC props timer
                    // is already counting behind the panel.
                    ShowLoadingPanel(true);
                    BattleMap.instance.NextLevel(TaskCfg.LevelID);

                    if (IsLevelMode()) {
                        TrophyScript.Instance.TrophyTrigger(TrophyScript.CHAPTER_FINISH,1);
                    } else if (IsJJCMode() || IsJJCAmuseMode()) {
                        TimerForFlushProps();
                        TimerForMapStory();
                    } else if (IsJJCGuidMode() || IsDekaronMode()) {
                        TimerForMapStory();
                    }

                    StartCoroutine(AfterLoading());
                }
            }
        }
    }

    /// <summary>
    /// Shows the loading panel with a random tip and hides it two seconds later.
    /// </summary>
    public void ChangeToLoading() {
        ShowLoadingPanel(true);
        StartCoroutine(AfterLoading());
    }

    private void TimerForMapStory() {
        StartCoroutine(DoTimerForMapStory());
    }

    /// <summary>
    /// Waits the same 2 s as AfterLoading, so the usable list and accept dialogue appear as loading
    /// ends. The row comes from CurrentTid as it is when the wait finishes. In the JJC guide mode
    /// this also starts the teach sequence.
    /// </summary>
    private IEnumerator DoTimerForMapStory() {
        yield return new WaitForSeconds(2.0f);
        GameDataScript.ShowUseList();
        Task TaskCfg = ConfigData.Task[CurrentTid];
        StoryScript.Instance.ShowPanel(TaskCfg.AccessDialogueBegin, TaskCfg.AccessDialogueEnd);
        if (IsJJCGuidMode()) {
            JJCTeachStart();
        }
    }

    /// <summary>
    /// Opens the gate and starts the countdown with the refresh gap JJCScript gives.
    /// </summary>
    private void TimerForFlushProps() {
        jjcTimerOpen = true;
        StartCoroutine(DoTimerFlushProps(JJCScript.Instance.GetPropsFlushGap()));
    }

    /// <summary>
    /// Ticks once a second and takes one off Gap. Example: Gap 3 reaches 0 on the third tick, so
    /// props refresh about 3 s after the start, and a Gap of 0.5 refreshes on the first tick. After
    /// a refresh the chain restarts with a fresh gap. It stops if the gate closes, the mode leaves
    /// JJC, or no object tagged jjcPropsTwo is found.
    /// </summary>
    private IEnumerator DoTimerFlushProps(float Gap) {
        yield return new WaitForSeconds(1.0f);

        if (jjcTimerOpen) {
            if (IsJJCAmuseMode() || IsJJCGuidMode() || IsJJCMode()) {
                Gap--;
                if (Gap > 0) {
                    StartCoroutine(DoTimerFlushProps(Gap));
                    yield break;
                } else {
                    int num = JJCScript.Instance.FlushPropsNum();
                    GameObject[] Goarr = GameObject.FindGameObjectsWithTag("jjcPropsTwo");
                    int maxIndex = Goarr.Length;
                    if (maxIndex > 0) {
                        // If num covers every object, all of them refresh. Otherwise a run of num
                        // objects from a random start wraps around the array. Example: 5 objects,
                        // num 3, start 4 gives indices 4, 0, 1. A num of 0 or less refreshes none.
                        if (num >= maxIndex) {
                            foreach (GameObject go in Goarr) {
                                go.transform.GetComponent<FunctionJJCScript>().FlushProps();
                            }
                        } else {
                            int beginIndex = UnityEngine.Random.Range(0, maxIndex);
                            int endIndex = beginIndex + num;
                            for (int i = beginIndex; i < endIndex; i++) {
                                int index = i;
                                if (i >= maxIndex) {
                                    index = i % maxIndex;
                                }
                                Goarr[index].transform.GetComponent<FunctionJJCScript>().FlushProps();
                            }
                        }

                        StartCoroutine(DoTimerFlushProps(JJCScript.Instance.GetPropsFlushGap()));
                        yield break;
                    } else {
                        // With no tagged objects the chain logs and ends here without being
                        // started again.
                        Debug.Log("error jjcPropsFlush list is not have go");
                    }
                }
            } 
        }
    }

    /// <summary>
    /// Relies on Unity's Android player: it takes the current activity from UnityPlayer and calls
    /// its Java method StartAdActivity with the string "1". The using blocks dispose both Java
    /// references.
    /// </summary>
    public void ShowAd() {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
            using (AndroidJavaObject context = jc.GetStatic<AndroidJavaObject>("currentActivity")) {
                context.Call("StartAdActivity", "1");
            }
        }
    }

    /// <summary>
    /// Two seconds after loading starts, this hides the panel and clears gameStop so paused
    /// coroutines continue.
    /// </summary>
    private IEnumerator AfterLoading() {
        yield return new WaitForSeconds(2.0f);
        ShowLoadingPanel(false);
    }

    /// <summary>
    /// Random.Range with int arguments excludes the maximum, so the tip key runs from 1 to Count: a
    /// Count of 10 gives 1 to 10. ConfigData.Tips must therefore be keyed 1 to Count. Setting
    /// gameStop pauses the self-restarting coroutines here that wait on it.
    /// </summary>
    public void ShowLoadingPanel(bool flag) {
        if (flag) {
            int tips = UnityEngine.Random.Range(1, ConfigData.Tips.Count + 1); 
            UIEvent.instance.LoadingTxt.text = ConfigData.Tips[tips].Description;
            BattleMap.instance.gameStop = true;
        } else {
            BattleMap.instance.gameStop = false;
        }

        UIEvent.instance.Loading.gameObject.SetActive(flag);
    }

    /// <summary>
    /// The items were already added to the bag by FinishTask; this only shows the reward panel 2.5
    /// s later.
    /// </summary>
    private IEnumerator GetDekaronTaskRewards(Dictionary<int, int> dic) {
        yield return new WaitForSeconds(2.5f);
        RewardScript.Instance.ShowPanel(dic, "dekaron_reward");
    }

    /// <summary>
    /// Acts only on status FINISH. A Dekaron finish grants the reward, notifies SignScript and
    /// returns to the level later. A JJC fight or amuse finish reports to JJCScript and returns
    /// later, while the JJC guide returns at once. A level finish picks the next id, resets the
    /// status, grants the reward and announces unlocks.
    /// </summary>
    public void FinishTask() {
        if (canNotFinish) {
            return;
        }
        if (IsLevelMode() || IsDekaronMode() || IsJJCMode() || IsJJCGuidMode() || IsJJCAmuseMode()) {
            if (GameDataScript.TaskStatus == FINISH) {
                CurrentTid = GameDataScript.TaskId;
                Task TaskCfg = ConfigData.Task[CurrentTid];

                Debug.Log("finish task :" + CurrentTid);
                AnalyseScript.Instance.AnalyseTrigger("finish_task", CurrentTid);
                if (IsDekaronMode()) {
                    if (TaskCfg.Reward > 0 && TaskCfg.RewardNum > 0) {
                        GameDataScript.BagPropsAdd(TaskCfg.Reward, TaskCfg.RewardNum, 8, true);
                        Dictionary<int, int> dic = new Dictionary<int, int>();
                        dic.Add(TaskCfg.Reward, TaskCfg.RewardNum);
                        StartCoroutine(GetDekaronTaskRewards(dic));
                    }
                    StoryScript.Instance.ShowPanel(TaskCfg.DeliveryDialogueBegin, TaskCfg.DeliveryDialogueEnd);
                    SignScript.Instance.FinishDekaronLevel();
                    // Set before the delayed return starts, so repeated FinishTask calls during
                    // the wait return early.
                    canNotFinish = true;
                    StartCoroutine(DelayBackToLevel(BattleMap.instance.gameType));
                } else if (IsJJCMode() || IsJJCAmuseMode()) {
                    StoryScript.Instance.ShowPanel(TaskCfg.DeliveryDialogueBegin, TaskCfg.DeliveryDialogueEnd);
                    JJCScript.Instance.FinishJJCFight(true);
                    canNotFinish = true;
                    StartCoroutine(DelayBackToLevel(BattleMap.instance.gameType));
                } else if (IsJJCGuidMode()) {
                    JJCToLevel();
                } else {
                    // Next id: a positive NextTask wins. Otherwise, below 900, the finished id is
                    // saved as levelMax and a random id from 900 to 914 is drawn (915 excluded).
                    // If the draw equals the saved levelID it moves up one, or down to 913 when it
                    // was 914. From 900 on, only a positive NextTask on the saved levelMax task
                    // leaves that random pool.
                    if (TaskCfg.NextTask > 0) {
                        GameDataScript.SetTaskId(TaskCfg.NextTask);
                    } else {
                        if (CurrentTid < 900) {
                            PlayerPrefs.SetInt("levelMax", CurrentTid);

                            //(900 ~ 914)随机任务
                            int tmpId = UnityEngine.Random.Range(900, 915);
                            // Example: a draw of 905 equal to levelID becomes 906, and a draw of
                            // 914 equal to it becomes 913.
                            if (tmpId == PlayerPrefs.GetInt("levelID")){
                                tmpId = (tmpId + 1 > 914) ? tmpId - 1 : tmpId + 1;
                            }
                            GameDataScript.SetTaskId(tmpId);
                        } else {
                            int nextTaskId = ConfigData.Task[PlayerPrefs.GetInt("levelMax")].NextTask;
                            if (nextTaskId > 0) {
                                GameDataScript.SetTaskId(nextTaskId);
                            } else {
                                //(900 ~ 914)随机任务
                                int tmpId = UnityEngine.Random.Range(900, 915);
                                if (tmpId == PlayerPrefs.GetInt("levelID")) {
                                    tmpId = (tmpId + 1 > 914) ? tmpId - 1 : tmpId + 1;
                                }
                                GameDataScript.SetTaskId(tmpId);
                            }
                        }
                    }
                    
                    // The reward and the dialogue still come from the finished task's row held in
                    // TaskCfg, while the status already belongs to the new id.
                    GameDataScript.SetTaskStatus(NOT_ACCEPT);
                    if (TaskCfg.Reward > 0 && TaskCfg.RewardNum > 0) {
                        GameDataScript.BagPropsAdd(TaskCfg.Reward, TaskCfg.RewardNum, 8, true);
                        Dictionary<int, int> dic = new Dictionary<int, int>();
                        dic.Add(TaskCfg.Reward, TaskCfg.RewardNum);
                        RewardScript.Instance.ShowPanel(dic, "task_reward");
                    }

                    // The new task's NPCs and type are loaded, so the next IsNpcHasTask and
                    // ShowTaskTips use them. If the new id is missing, the finished task's values
                    // stay.
                    if (ConfigData.Task.ContainsKey(GameDataScript.TaskId)) {
                        Task NewTaskCfg = ConfigData.Task[GameDataScript.TaskId];
                        InitTaskParam(NewTaskCfg);
                    }

                    //对话
                    StoryScript.Instance.ShowPanel(TaskCfg.DeliveryDialogueBegin, TaskCfg.DeliveryDialogueEnd);
                    // CurrentTid still holds the finished id while TaskId has moved on. NPCs whose
                    // OpenTask equals the finished id are therefore both shown and announced.
                    UnLockNpcShow(CurrentTid);
                }

            }
        }
    }

    /// <summary>
    /// Polls every second while gameStop is set, then returns to the level for the mode captured at
    /// finish time. Other modes only clear canNotFinish.
    /// </summary>
    private IEnumerator DelayBackToLevel(GameType Gtype) {
        yield return new WaitForSeconds(1.0f);

        if (BattleMap.instance.gameStop) {
            StartCoroutine(DelayBackToLevel(Gtype));
        } else {
            switch (Gtype) {
                case GameType.JJCMode:
                case GameType.JJCGuidMode:
                case GameType.JJCAmuseMode:
                    JJCToLevel();
                    break;
                case GameType.DedaronMode:
                    DekaronToLevel();
                    break;
                default:
                    break;
            }
            canNotFinish = false;
        }
    }
    
    /// <summary>
    /// Only an accepted task whose Target is 1 can show the arrow. TargetXY is split at "," into x
    /// and y, and the hero's old coordinates are subtracted. The arrow shows when the horizontal
    /// gap is over 4 or the vertical gap over 7. Otherwise, and for any other status or target, the
    /// arrow is hidden.
    /// </summary>
    public void ShowTargetArrow(bool show) {
        if (show) {
            if (GameDataScript.TaskStatus == HAS_ACCEPT) {
                if (ConfigData.Task[GameDataScript.TaskId].Target == 1) {
                    //寻找指定位置
                    string[] strXY = ConfigData.Task[GameDataScript.TaskId].TargetXY.Split(',');
                    // Example: target (10,20) with the hero at (3,18) gives x 7 and y 2. Since 7
                    // is over 4 and larger than 2, it points right. Target (3,30) with the hero at
                    // (5,20) gives x -2 and y 10. As 2 is not larger than 10 and y is not
                    // negative, it points down.
                    int x = int.Parse(strXY[0]) - BattleMap.instance.x_coordinate_old;
                    int y = int.Parse(strXY[1]) - BattleMap.instance.y_coordinate_old;

                    float showX = Mathf.Abs(x);
                    float showY = Mathf.Abs(y);

                    if (showX > max_X_OffSet_Const || showY > max_Y_OffSet_Const) {
                        // A horizontal direction needs the horizontal gap to be strictly larger,
                        // so equal gaps fall to up or down. A negative y counts as up. The arrow
                        // is reparented to the hero's matching direction object with a zero local
                        // position, and rotated -90, 90, 180 or 0 degrees for left, right, up and
                        // down.
                        if (x <= 0) {
                            if (showX > showY) {
                                tipsStr = "我应该去左边看看！";
                                HeroScript.instance.TargetArrow.transform.rotation = Quaternion.Euler(new Vector3(0, 0, -90));
                                HeroScript.instance.TargetArrow.transform.parent = HeroScript.instance.leftGo.transform;
                                HeroScript.instance.TargetArrow.transform.localPosition = Vector3.zero;
                            } else if (y < 0) {
                                tipsStr = "我应该去上面看看！";
                                HeroScript.instance.TargetArrow.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 180));
                                HeroScript.instance.TargetArrow.transform.parent = HeroScript.instance.upGo.transform;
                                HeroScript.instance.TargetArrow.transform.localPosition = Vector3.zero;
                            } else {
                                tipsStr = "我应该去下面看看！";
                                HeroScript.instance.TargetArrow.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
                                HeroScript.instance.TargetArrow.transform.parent = HeroScript.instance.downGo.transform;
                                HeroScript.instance.TargetArrow.transform.localPosition = Vector3.zero;
                            }
                        } else {
                            if (showX > showY) {
                                tipsStr = "我应该去右边看看！";
                                HeroScript.instance.TargetArrow.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 90));
                                HeroScript.instance.TargetArrow.transform.parent = HeroScript.instance.rightGo.transform;
                                HeroScript.instance.TargetArrow.transform.localPosition = Vector3.zero;
                            } else if (y < 0) {
                                tipsStr = "我应该去上面看看！";
                                HeroScript.instance.TargetArrow.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 180));
                                HeroScript.instance.TargetArrow.transform.parent = HeroScript.instance.upGo.transform;
                                HeroScript.instance.TargetArrow.transform.localPosition = Vector3.zero;
                            } else {
                                tipsStr = "我应该去下面看看！";
                                HeroScript.instance.TargetArrow.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
                                HeroScript.instance.TargetArrow.transform.parent = HeroScript.instance.downGo.transform;
                                HeroScript.instance.TargetArrow.transform.localPosition = Vector3.zero;
                            }
                        }

                        // The chosen direction sentence is also shown through chapterLogShow.
                        BattleMap.instance.chapterLogShow.gameObject.SetActive(true);
                        BattleMap.instance.chapterLogShow.SetLabelShow(tipsStr);
                    } else {
                        HeroScript.instance.TargetArrow.SetActive(false);
                        return;
                    }
                } else {
                    HeroScript.instance.TargetArrow.SetActive(false);
                    return;
                }
            } else {
                HeroScript.instance.TargetArrow.SetActive(false);
                return;
            }
        }

        // Reached only for a hide request, or after a direction has been set for a show request.
        HeroScript.instance.TargetArrow.gameObject.SetActive(show);
    }

    /// <summary>
    /// Level mode only. The visit is first counted as VISIT_NPC progress, so a visit task whose
    /// target is also the delivery NPC can finish and be handed in during the same visit. It
    /// returns true when it started an accept or a finish, even if AcceptTask then refused on
    /// Unlocknum.
    /// </summary>
    public bool IsNpcHasTask(int NpcId) {
        if (IsLevelMode()) {
            TaskTrigger(VISIT_NPC, NpcId, 1);
            if (GameDataScript.TaskStatus != HAS_ACCEPT) {
                if (NpcId == AcceptNpcId && GameDataScript.TaskStatus == NOT_ACCEPT) {
                    // After a refusal, the next visit only clears the flag and returns false, and
                    // the one after that tries to accept again.
                    if (Acceptfaill) {
                        Acceptfaill = false;
                        return false;
                    }
                    
                    AcceptTask();
                    return true;
                } else if (NpcId == FinishNpcId && GameDataScript.TaskStatus == FINISH) {
                    FinishTask();
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Counts only when a task is accepted and OpType equals its type. Counted types also need
    /// Target to match the stored target. Example: max 5, current 4 and Num 2 give 6, which reaches
    /// the max, so the status becomes FINISH. Below the max, only the pickup sound plays.
    /// </summary>
    public void TaskTrigger(int OpType, int Target, int Num) {
        if (IsLevelMode() || IsDekaronMode() || IsJJCMode() || IsJJCGuidMode() || IsJJCAmuseMode()) {
            if (GameDataScript.TaskStatus == HAS_ACCEPT && OpType == TaskType) {
                if (OpType == GET_PROPS || OpType == KILL_MONSTER || OpType == SAVE_NPC || OpType == SELL_PROPS
                    || OpType == VISIT_NPC || OpType == JJC_TASK) {
                    if (GameDataScript.TaskTarget == Target) {
                        GameDataScript.SetTaskTargetCur(GameDataScript.TaskTargetCur + Num);

                        //任务是否完成
                        if (GameDataScript.TaskTargetCur >= GameDataScript.TaskTargetMax) {
                            // A Subtype of 1 shows the timed-task start text instead of the normal
                            // completion message. The message id differs between level mode and
                            // the other modes.
                            GameDataScript.SetTaskStatus(FINISH);
                            AudioManager.instance.PlayWin();

                            BattleMap.instance.chapterLogShow.gameObject.SetActive(true);

                            if (ConfigData.Task[GameDataScript.TaskId].Subtype == 1) {
                                BattleMap.instance.chapterLogShow.SetLabelShow("计时任务开始！");
                            } else {
                                string id = BattleMap.instance.gameType == GameType.levelMode ?
                                    "complete" : "complete1";
                                BattleMap.instance.chapterLogShow.SetShow(id);
                            }
                        } else {
                            AudioManager.instance.PlayPickUp2Voise();
                        }
                    }

                } else {
                    GameDataScript.SetTaskStatus(FINISH);
                    AudioManager.instance.PlayWin();
                    BattleMap.instance.chapterLogShow.gameObject.SetActive(true);

                    string id = BattleMap.instance.gameType == GameType.levelMode ?
                                "complete" : "complete1";
                    BattleMap.instance.chapterLogShow.SetShow(id);
                }


                // Only these four types go on to the surface delay or the view refresh; VISIT_NPC,
                // SELL_PROPS and the finish-at-once types stop here.
                if (OpType == GET_PROPS || OpType == KILL_MONSTER || 
                    OpType == SAVE_NPC || OpType == JJC_TASK) {
                    if (GameDataScript.TaskStatus == FINISH) {
                        //延时回到地面
                        if (ConfigData.Task[GameDataScript.TaskId].Backtoground > 0) {
                            // With Backtoground over 0, the text is refreshed once and UpdataView
                            // is frozen until DoDelayBackToSurface ends, so the countdown runs
                            // before the next transition.
                            DelayTime = ConfigData.Task[GameDataScript.TaskId].Backtoground;
                            ShowTaskTips(ConfigData.Task[GameDataScript.TaskId]);
                            Instance.updateViewFlag = false;
                            StartCoroutine(DoDelayBackToSurface());
                            return;
                        }
                    }

                    if (GameControy.instance.UI1.activeInHierarchy) {
                        UpdataView();
                    }
                }

            }
        }
    }

    /// <summary>
    /// Gaps, in map coordinate units, that ShowTargetArrow needs before showing the arrow: over 4
    /// horizontally or over 7 vertically.
    /// </summary>
    private const float max_X_OffSet_Const = 4.0f;
    private const float max_Y_OffSet_Const = 7.0f;

    /// <summary>
    /// Ticks once a second and waits while gameStop is set. The message text depends on the mode,
    /// and X in it is replaced by the seconds left.
    /// </summary>
    private IEnumerator DoDelayBackToSurface() {
        yield return new WaitForSeconds(1.0f);

        if (BattleMap.instance.gameStop) {
            StartCoroutine(DoDelayBackToSurface());
        } else {
            if (DelayTime > 0) {
                string str = string.Empty;
                if (BattleMap.instance.gameType == GameType.DedaronMode) {
                    str = "X 秒后离开挑战关卡！";
                } else if (BattleMap.instance.gameType == GameType.JJCMode || 
                    BattleMap.instance.gameType == GameType.JJCGuidMode ||
                    BattleMap.instance.gameType == GameType.JJCAmuseMode) {
                    str = "X 秒后离开竞技关卡！";
                } else {
                    str = "X 秒后回到地面！";
                }

                // The countdown runs only below the surface (heroCurrentM over 0) or in a JJC
                // mode. In level or Dekaron mode at the surface, it stops early and the view is
                // re-enabled.
                if ((BattleMap.instance.heroCurrentM > 0) || IsJJCGuidMode() 
                    || IsJJCMode() || IsJJCAmuseMode()) {
                    //竞技、指引、深海区域自动回到地面，需要提示
                    if (DelayTime % 5 == 0) {
                        // On multiples of 5 the full sentence shows, otherwise just the number.
                        // Example: from 10 that gives the sentence, then 9 down to 6, then the
                        // sentence at 5.
                        BattleMap.ShowTips2(str.Replace("X", DelayTime.ToString()), 64, "#EADB12FF");
                    } else {
                        BattleMap.ShowTips2(DelayTime.ToString(), 52, "#EADB12FF");
                    }
                    DelayTime--;

                    AudioManager.instance.PlaySecond(); //添加计时音效
                    StartCoroutine(DoDelayBackToSurface());
                } else {
                    Instance.updateViewFlag = true;
                    UpdataView();
                }
            } else {
                //首次进入地下直接回地面
                if (BattleMap.instance.gameType == GameType.levelMode && 
                    BattleMap.instance.heroCurrentM > 0) {
                    // With no countdown left, level mode below the surface resumes play through
                    // GoOnGame. The view flag is set again only when UI1 is active.
                    BattleMap.instance.GoOnGame();
                }

                if (GameControy.instance.UI1.activeInHierarchy) {
                    Instance.updateViewFlag = true;
                    UpdataView();
                }
            }
        }
    }

    /// <summary>
    /// StartCoroutine runs DoTeachPropsUses only up to its first 0.1 s wait. The cursor, inExecute
    /// and canMove set on the following lines are therefore in place before the coroutine reads
    /// them.
    /// </summary>
    public void JJCTeachStart() {
        StartCoroutine(DoTeachPropsUses());
        teachId = 1;
        inExecute = false;
        canMove = true;
    }

    /// <summary>
    /// Every 0.1 s, outside the guide mode it ends. While paused or while a step runs, it waits.
    /// Otherwise it starts step teachId, advances the cursor and continues. Example: teach rows 1
    /// to 4 run one after another, and the chain ends at id 5 because no row exists.
    /// </summary>
    private IEnumerator DoTeachPropsUses() {
        yield return new WaitForSeconds(0.1f);
        if (!IsJJCGuidMode()) yield break;

        if (BattleMap.instance.gameStop || inExecute) {
            StartCoroutine(DoTeachPropsUses());
        }
        else {
            if (ConfigData.teach.ContainsKey(teachId)) {
                teachBegin = false;
                teachEnd = false;
                inExecute = true;
                StartCoroutine(executeTeach(teachId));
                teachId++;
                StartCoroutine(DoTeachPropsUses());
            }
        }
    }

    /// <summary>
    /// The teachId parameter keeps the step this coroutine was started for, while DoTeachPropsUses
    /// has already moved the field on. Polls every 0.1 s, waiting while paused or while canMove is
    /// false.
    /// </summary>
    private IEnumerator executeTeach(int teachId) {
        yield return new WaitForSeconds(0.1f);
        if (!IsJJCGuidMode()) yield break;

        if (BattleMap.instance.gameStop || !canMove) {
            StartCoroutine(executeTeach(teachId));
        } else {
            Cfg = ConfigData.teach[teachId];
            if (!teachBegin) {
                // The begin dialogue needs both ids positive and the story panel not shown
                // already. The step is marked begun either way.
                if (Cfg.DialogueB1 > 0 && Cfg.DialogueB2 > 0 &&
                    !StoryScript.Instance.UIStory.gameObject.activeInHierarchy) {
                    StoryScript.Instance.ShowPanel(Cfg.DialogueB1, Cfg.DialogueB2);
                }
                teachBegin = true;
                StartCoroutine(executeTeach(teachId));
            } else {
                // Once teachEnd is true, the end dialogue shows under the same conditions and
                // inExecute is cleared, which lets DoTeachPropsUses start the next step.
                if (teachEnd) {
                    if (Cfg.DialogueE1 > 0 && Cfg.DialogueE2 > 0 &&
                        !StoryScript.Instance.UIStory.gameObject.activeInHierarchy) {
                        StoryScript.Instance.ShowPanel(Cfg.DialogueE1, Cfg.DialogueE2);
                    }
                    inExecute = false;
                } else {
                    // Example: a step with Canmove 0 sets canMove false, and its next poll then
                    // waits at the canMove check, doing nothing, until canMove is true again.
                    canMove = (Cfg.Canmove == 1) ? true : false;

                    // Role 1 steps place a guide finger. Other roles move every MonsterEnemy that
                    // has an EnemyAIScript: Type 1 to coordinates (Para1, Para2), Type 3 to the
                    // tile of the object tagged Bomb. The action is repeated on every poll until
                    // teachEnd.
                    if (Cfg.Role == 1) {
                        if (Cfg.Type == 1) {
                            GreateFinger(1, Cfg);
                        } else if (Cfg.Type == 2) {
                            GreateFinger(2, Cfg);
                        }
                    } else {
                        if (Cfg.Type == 1) {
                            GameObject[] enemys = GameObject.FindGameObjectsWithTag("MonsterEnemy");
                            foreach (GameObject go in enemys) {
                                if (go.transform.GetComponent<EnemyAIScript>() != null) {
                                    Vector3 position = BattleMap.SetPosition(Cfg.Para1, Cfg.Para2);
                                    go.transform.GetComponent<EnemyAIScript>().FllowPos(position);
                                }
                            }
                        } else if (Cfg.Type == 3) {
                            GameObject BombGo = GameObject.FindGameObjectWithTag("Bomb");
                            if (BombGo != null) {
                                GameObject[] enemys = GameObject.FindGameObjectsWithTag("MonsterEnemy");
                                foreach (GameObject go in enemys) {
                                    if (go.transform.GetComponent<EnemyAIScript>() != null) {
                                        int bombX = BattleMap.PositionToCoordinateX(BombGo.transform.localPosition.x);
                                        int bombY = BattleMap.PositionToCoordinateY(BombGo.transform.localPosition.y);

                                        Vector3 position = BattleMap.SetPosition(bombX, bombY);
                                        go.transform.GetComponent<EnemyAIScript>().FllowPos(position);
                                    }
                                }
                            }
                        }
                    }

                    StartCoroutine(executeTeach(teachId));
                }

            }
        }
    }

    /// <summary>
    /// Type 1 adds goods item 258 at (Para1, Para2) only when no object tagged Finger exists, so
    /// repeated polls do not stack fingers. Other types fill the props1 slot with count "3" and the
    /// icon of props row Para1, enable its collider and show the guide finger.
    /// </summary>
    private void GreateFinger(int fingerType, Teach Cfg) {
        if (fingerType == 1) {
            GameObject Finger = GameObject.FindGameObjectWithTag("Finger");
            if (Finger == null) {
                BattleMap.instance.AddGoodsItem(258, Cfg.Para1, Cfg.Para2);
            }
        } else {
            UIEvent.instance.props1Num.text = "3";
            UIEvent.instance.props1Sprite.spriteName = ConfigData.props[Cfg.Para1].Icon.ToString();
            UIEvent.instance.props1.GetComponent<BoxCollider>().enabled = true;
            UIEvent.instance.props1Sprite.gameObject.SetActive(true);
            UIEvent.instance.propsGuidFinger.SetActive(true);
        }
    }

    /// <summary>
    /// When JJCScript.JJC_Is_Guid() is false, the guide run starts. Otherwise a roll picks an amuse
    /// run or a normal fight.
    /// </summary>
    public void LevelToJJC() {
        if (JJCScript.Instance.JJC_Is_Guid()) {
            if (RandomJJCJAmuse()) {
                LevelToJJC(JJC_AMUSE);
            } else {
                LevelToJJC(JJC_FIGHT);
            }
        } else {
            LevelToJJC(JJC_GUID);
        }
    }

    /// <summary>
    /// Resets the per-roll values only; amuseRate is kept so the chance keeps growing between
    /// calls.
    /// </summary>
    private void initAmuseRandParam() {
        amuseTaskId = 0;
        amuseRecordCount = ConfigData.reward.Count;
        amuseRand = 0.0f;
    }

    /// <summary>
    /// Each call adds reward row 1's Weight to the rate and then draws from 0 to 1. Example: with
    /// Weight 0.2, the first call has rate 0.2 and a draw of 0.5 fails. The second has rate 0.4 and
    /// a draw of 0.3 succeeds, resetting the rate to 0. It returns true only when SelectAmuseTaskId
    /// gives a positive id.
    /// </summary>
    private bool RandomJJCJAmuse() {
        initAmuseRandParam();
        if (amuseRecordCount > 0) {
            if (amuseRate == 0.0f) {
                amuseRate = ConfigData.reward[1].Weight;
            } else {
                amuseRate += ConfigData.reward[1].Weight;
            }

            amuseRand = Random.Range(0.0f, 1.0f);
            if (amuseRand <= amuseRate) {
                //触发任务
                amuseRate = 0.0f;
                amuseTaskId = SelectAmuseTaskId();
            }
        }

        return amuseTaskId > 0;
    }

    /// <summary>
    /// Picks a row from 1 to Count, assuming rows are keyed that way. Hitting the last row moves to
    /// the next row, or else the previous one. Example: Count 4, last 2, draw 2 gives row 3, and
    /// last 4, draw 4 gives row 3. The task id is then drawn from Taskmin to Taskmax inclusive, or
    /// 0 when the row is missing.
    /// </summary>
    private int SelectAmuseTaskId() {
        int id = Random.Range(1, amuseRecordCount + 1);
        if (id == amuseLastId) {
            if (ConfigData.reward.ContainsKey(id + 1)) {
                amuseLastId = id + 1;
            } else if (ConfigData.reward.ContainsKey(id - 1)) {
                amuseLastId = id - 1;
            }
        } else {
            amuseLastId = id;
        }

        if (ConfigData.reward.ContainsKey(amuseLastId)) {
            return UnityEngine.Random.Range(ConfigData.reward[amuseLastId].Taskmin,
                                    ConfigData.reward[amuseLastId].Taskmax + 1);
        } else {
            return 0;
        }
    }

    /// <summary>
    /// In level mode the game is saved first. The five task fields are then copied to the Old*
    /// fields, which JJCToLevel restores. The mode is set before AcceptTask because AcceptTask
    /// branches on it. The guide run always uses task 1900, and the amuse run uses the id chosen by
    /// RandomJJCJAmuse.
    /// </summary>
    public void LevelToJJC(int type) {
        if (BattleMap.instance.gameType == GameType.levelMode) {
            BattleMap.instance.SaveGame();
        }

        GameDataScript.OldTaskId = GameDataScript.TaskId;
        GameDataScript.OldTaskStatus = GameDataScript.TaskStatus;
        GameDataScript.OldTaskTarget = GameDataScript.TaskTarget;
        GameDataScript.OldTaskTargetCur = GameDataScript.TaskTargetCur;
        GameDataScript.OldTaskTargetMax = GameDataScript.TaskTargetMax;

        if (type == JJC_FIGHT) {
            GameDataScript.SetTaskId(JJCScript.Instance.GetJJCTaskId());
            BattleMap.instance.gameType = GameType.JJCMode;
        } else if (type == JJC_GUID) {
            GameDataScript.SetTaskId(1900);
            BattleMap.instance.gameType = GameType.JJCGuidMode;
            JJCScript.Instance.JJC_Play_Guid();
        } else if (type == JJC_AMUSE) {
            GameDataScript.SetTaskId(amuseTaskId);
            BattleMap.instance.gameType = GameType.JJCAmuseMode;
        }
               
        GameDataScript.SetTaskStatus(NOT_ACCEPT);
        
        GameControy.instance.SetBigUIRoot();
        AcceptTask();
    }

    public void JJCToLevel() {
        JJCToLevel(JJC_FIGHT);
    }

    /// <summary>
    /// The normal UI root is restored and the loading panel shown, which pauses play. The props
    /// timer gate is closed, and the saved Old* fields are assigned straight back to the task
    /// fields. Level mode is then restarted, and two 2 s coroutines follow: one decides between
    /// accepting and the JJC panel, the other hides the loading panel.
    /// </summary>
    public void JJCToLevel(int type) {
        GameControy.instance.SetNormalUIRoot();
        ShowLoadingPanel(true);
        jjcTimerOpen = false;

        GameDataScript.TaskId = GameDataScript.OldTaskId;
        GameDataScript.TaskStatus = GameDataScript.OldTaskStatus;
        GameDataScript.TaskTarget = GameDataScript.OldTaskTarget;
        GameDataScript.TaskTargetCur = GameDataScript.OldTaskTargetCur;
        GameDataScript.TaskTargetMax = GameDataScript.OldTaskTargetMax;

        BattleMap.instance.gameType = GameType.levelMode;
        BattleMap.instance.BeginGameLevel();

        StartCoroutine(AfterShowJJCPanel());
        StartCoroutine(AfterLoading());
    }

    /// <summary>
    /// After 2 s, a restored level task that is not yet accepted and whose Unlocknum is now reached
    /// is accepted instead of showing the JJC panel. Example: Unlocknum 3 with a JJC level maximum
    /// of 3 accepts. Unlocknum 0 always shows the panel.
    /// </summary>
    private IEnumerator AfterShowJJCPanel() {
        yield return new WaitForSeconds(2.0f);

        bool showPanel = true;

        if (GameDataScript.TaskStatus == NOT_ACCEPT) {
            Task TaskCfg = ConfigData.Task[GameDataScript.TaskId];
            if (TaskCfg.Unlocknum > 0 && JJCScript.Instance.GetJJCLvMax() >= TaskCfg.Unlocknum) {
                AcceptTask();
                showPanel = false;
            }
        }

        if (showPanel) {
            JJCScript.Instance.ShowPanel();
        }
    }

    /// <summary>
    /// Uses the same save-and-copy step as LevelToJJC, with the task id given by SignScript. The
    /// Dekaron mode is set before AcceptTask so the mode-specific branches apply.
    /// </summary>
    public void LevelToDekaron() {
        if (BattleMap.instance.gameType == GameType.levelMode) {
            BattleMap.instance.SaveGame();
        }

        GameDataScript.OldTaskId = GameDataScript.TaskId;
        GameDataScript.OldTaskStatus = GameDataScript.TaskStatus;
        GameDataScript.OldTaskTarget = GameDataScript.TaskTarget;
        GameDataScript.OldTaskTargetCur = GameDataScript.TaskTargetCur;
        GameDataScript.OldTaskTargetMax = GameDataScript.TaskTargetMax;

        GameDataScript.SetTaskId(SignScript.Instance.GetDekaronTaskId());
        GameDataScript.SetTaskStatus(NOT_ACCEPT);
        BattleMap.instance.gameType = GameType.DedaronMode;

        AcceptTask();
    }

    /// <summary>
    /// Restores the copied task fields and restarts level mode, opens the SignScript panel, and
    /// hides the loading panel two seconds later.
    /// </summary>
    public void DekaronToLevel() {
        ShowLoadingPanel(true);

        GameDataScript.TaskId = GameDataScript.OldTaskId;
        GameDataScript.TaskStatus = GameDataScript.OldTaskStatus;
        GameDataScript.TaskTarget = GameDataScript.OldTaskTarget;
        GameDataScript.TaskTargetCur = GameDataScript.OldTaskTargetCur;
        GameDataScript.TaskTargetMax = GameDataScript.OldTaskTargetMax;

        BattleMap.instance.gameType = GameType.levelMode;
        BattleMap.instance.BeginGameLevel();

        SignScript.Instance.ShowPanel();

        StartCoroutine(AfterLoading());

    }

    /// <summary>
    /// Text follows the status, in yellow, or green once finished. An accepted task with a goal
    /// over 1 adds the count, e.g. "(2/5)". The "-1" start value, and a config text of "-1"
    /// (SetColor passes it through), both leave the label and the NPC highlights untouched.
    /// </summary>
    private void ShowTaskTips(Task taskCfg) {
        string taskTips = "-1";
        
        switch (GameDataScript.TaskStatus) {
                case NOT_ACCEPT: 
                    taskTips = SetColor(taskCfg.DescriptionBefore, Color.yellow);
                    break;
                case HAS_ACCEPT: 
                    if (GameDataScript.TaskTargetMax > 1) {
                        taskTips = SetColor(taskCfg.Description
                                        + "(" + GameDataScript.TaskTargetCur + "/"
                                        + GameDataScript.TaskTargetMax + ")", Color.yellow);
                    } else {
                        taskTips = SetColor(taskCfg.Description, Color.yellow);
                    }
                    break;
                case FINISH:
                    taskTips = SetColor(taskCfg.DescriptionAfter, Color.green);
                    break;
                default:
                    break;
        }

        if (taskTips != "-1") {
            m_value.TaskDec.text  = taskTips;
            InitNpcName();

            // With no accept or delivery NPC in play, the highlight follows the task type: the
            // VISIT_NPC target, or a fixed NPC for selling, upgrading, ENDLESS and JJC tasks.
            if (GameDataScript.TaskStatus == NOT_ACCEPT && AcceptNpcId > 0) {
                LightNpcColor(AcceptNpcId);
            } else if (GameDataScript.TaskStatus == FINISH && FinishNpcId > 0) {
                LightNpcColor(FinishNpcId);
            } else {
                switch (TaskType) {
                    case VISIT_NPC: LightNpcColor(GameDataScript.TaskTarget); break;
                    case SELL_PROPS: LightNpcColor(NPC_SR); break;
                    case UPGRADE: LightNpcColor(NPC_GJ); break;
                    case ENDLESS: LightNpcColor(NPC_MXJ); break;
                    case JJC_TASK: LightNpcColor(NPC_CZ); break;
                    default:
                        break;
                }
            }
        }
    }

    /// <summary>
    /// After a refused accept this does nothing, so the finger stays on cunZhang. Otherwise it
    /// moves the single NPC finger and colours that NPC's name label yellow. Ids without a case are
    /// ignored.
    /// </summary>
    private void LightNpcColor(int NpcId) {
        if (Acceptfaill) {
            return;
        }
        switch (NpcId) {
            // The name label is child 0 for cunZhang and Transfer and child 1 for the others,
            // matching the red-dot child indices CheckHintShow uses.
            case NPC_CZ:
                UIEvent.instance.ShowNpcFinger(UIEvent.instance.cunZhang.transform.localPosition);
                UIEvent.instance.cunZhang.transform.GetChild(0).GetComponent<UILabel>().text = 
                                       SetColor(npcCzName, Color.yellow);
                break;
            case NPC_SR:
                UIEvent.instance.ShowNpcFinger(UIEvent.instance.businessman.transform.localPosition);
                UIEvent.instance.businessman.transform.GetChild(1).GetComponent<UILabel>().text =
                                       SetColor(npcSrName, Color.yellow);
                break;
            case NPC_GJ:
                UIEvent.instance.ShowNpcFinger(UIEvent.instance.Upgrade.transform.localPosition);
                UIEvent.instance.Upgrade.transform.GetChild(1).GetComponent<UILabel>().text =
                                       SetColor(npcGjName, Color.yellow);
                break;
            case NPC_MXJ:
                UIEvent.instance.ShowNpcFinger(UIEvent.instance.EndLess.transform.localPosition);
                UIEvent.instance.EndLess.transform.GetChild(1).GetComponent<UILabel>().text =
                                       SetColor(npcMxjName, Color.yellow);
                break;
            case NPC_NZJ:
                UIEvent.instance.ShowNpcFinger(UIEvent.instance.girl.transform.localPosition);
                UIEvent.instance.girl.transform.GetChild(1).GetComponent<UILabel>().text =
                                       SetColor(npcNzjName, Color.yellow);
                break;
            case NPC_CSM:
                UIEvent.instance.ShowNpcFinger(UIEvent.instance.Transfer.transform.localPosition);
                UIEvent.instance.Transfer.transform.GetChild(0).GetComponent<UILabel>().text =
                                       SetColor(npcCsmName, Color.yellow);
                break;
            default:
                break;
        }
    }

    #region 引导提示时显示NPC的位置 修改NPC的翻译[调用翻译功能造成卡死]
    /// <summary>
    /// Names are read and written as plain labels only on the first call. Every call hides the
    /// finger unless an accept was refused, so ShowTaskTips clears it before LightNpcColor places
    /// it again.
    /// </summary>
    private void InitNpcName() {
        if (fristInit) {
            npcCzName = ConfigData.NPC[NPC_CZ].Name;
            npcSrName = ConfigData.NPC[NPC_SR].Name;
            npcGjName = ConfigData.NPC[NPC_GJ].Name;
            npcMxjName = ConfigData.NPC[NPC_MXJ].Name;
            npcNzjName = ConfigData.NPC[NPC_NZJ].Name;
            npcCsmName = ConfigData.NPC[NPC_CSM].Name;

            UIEvent.instance.cunZhang.transform.GetChild(0).GetComponent<UILabel>().text = npcCzName;
            UIEvent.instance.Upgrade.transform.GetChild(1).GetComponent<UILabel>().text = npcGjName;
            UIEvent.instance.EndLess.transform.GetChild(1).GetComponent<UILabel>().text = npcMxjName;
            UIEvent.instance.businessman.transform.GetChild(1).GetComponent<UILabel>().text = npcSrName;
            UIEvent.instance.girl.transform.GetChild(1).GetComponent<UILabel>().text = npcNzjName;
            UIEvent.instance.Transfer.transform.GetChild(0).GetComponent<UILabel>().text = npcCsmName;

            fristInit = false;
        }
        if (!Acceptfaill) {
            UIEvent.instance.HideNpcFinger();
        }
    }
    #endregion

    #region 主界面解锁
    /// <summary>
    /// Passing -1 updates NPC visibility and red dots; a message appears only for config entries
    /// whose OpenTask or UnlockTask equals -1.
    /// </summary>
    public void UnLockNpcShow() {
        UnLockNpcShow(-1);
    }

    /**
     * Opentask:新手引导, 任务到达指定Id时会战斗界面飘字提示
     * */
    public void UnLockNpcShow(int Opentask) {
        if (ConfigData.NPC[NPC_CZ].OpenTask < GameDataScript.TaskId) {
            UIEvent.instance.cunZhang.SetActive(true);
            if (ConfigData.NPC[NPC_CZ].OpenTask == Opentask) {
                BattleMap.instance.chapterLogShow.gameObject.SetActive(true);
                BattleMap.instance.chapterLogShow.SetLabelShow("X 解锁".Replace("X",
                    ConfigData.NPC[NPC_CZ].Name));
            }
        } else {
            UIEvent.instance.cunZhang.SetActive(false);
        }


        if (ConfigData.NPC[NPC_CSM].OpenTask < GameDataScript.TaskId) {
            UIEvent.instance.Transfer.SetActive(true);
            if (ConfigData.NPC[NPC_CSM].OpenTask == Opentask) {
                BattleMap.instance.chapterLogShow.gameObject.SetActive(true);
                BattleMap.instance.chapterLogShow.SetLabelShow("X 解锁".Replace("X",
                    ConfigData.NPC[NPC_CSM].Name));
            }
        } else {
            UIEvent.instance.Transfer.SetActive(false);
        }

        if (ConfigData.NPC[NPC_SR].OpenTask < GameDataScript.TaskId) {
            UIEvent.instance.businessman.SetActive(true);
            if (ConfigData.NPC[NPC_SR].OpenTask == Opentask) {
                BattleMap.instance.chapterLogShow.gameObject.SetActive(true);
                BattleMap.instance.chapterLogShow.SetLabelShow("X 解锁".Replace("X", 
                    ConfigData.NPC[NPC_SR].Name));
            }
        } else {
            UIEvent.instance.businessman.SetActive(false);
        }

        if (ConfigData.NPC[NPC_GJ].OpenTask < GameDataScript.TaskId) {
            UIEvent.instance.Upgrade.SetActive(true);
            if (ConfigData.NPC[NPC_GJ].OpenTask == Opentask) {
                BattleMap.instance.chapterLogShow.gameObject.SetActive(true);
                BattleMap.instance.chapterLogShow.SetLabelShow("X 解锁".Replace("X",
                    ConfigData.NPC[NPC_GJ].Name));
            }
        } else {
            UIEvent.instance.Upgrade.SetActive(false);
        }

        if (ConfigData.NPC[NPC_MXJ].OpenTask < GameDataScript.TaskId) {
            UIEvent.instance.EndLess.SetActive(true);
            if (ConfigData.NPC[NPC_MXJ].OpenTask == Opentask) {
                BattleMap.instance.chapterLogShow.gameObject.SetActive(true);
                BattleMap.instance.chapterLogShow.SetLabelShow("X 解锁".Replace("X",
                    ConfigData.NPC[NPC_MXJ].Name));
            }
        } else {
            UIEvent.instance.EndLess.SetActive(false);
        }

        if (ConfigData.NPC[NPC_NZJ].OpenTask < GameDataScript.TaskId) {
            UIEvent.instance.girl.SetActive(true);
            if (ConfigData.NPC[NPC_NZJ].OpenTask == Opentask) {
                BattleMap.instance.chapterLogShow.gameObject.SetActive(true);
                BattleMap.instance.chapterLogShow.SetLabelShow("X 解锁".Replace("X",
                    ConfigData.NPC[NPC_NZJ].Name));
            }
        } else {
            UIEvent.instance.girl.SetActive(false);
        }

        //成长提示
        if (ConfigData.grow[GrowScript.OXYGEN].UnlockTask == Opentask) {
            // The grow entries use the same match on UnlockTask and also set GjHint, which drives
            // the Upgrade red dot in CheckHintShow.
            BattleMap.instance.chapterLogShow.gameObject.SetActive(true);
            BattleMap.instance.chapterLogShow.SetLabelShow("X 解锁".Replace("X",
                ConfigData.grow[GrowScript.OXYGEN].Name));
            GameDataScript.GjHint = true;
        }

        if (ConfigData.grow[GrowScript.DEFEND].UnlockTask== Opentask) {
            BattleMap.instance.chapterLogShow.gameObject.SetActive(true);
            BattleMap.instance.chapterLogShow.SetLabelShow("X 解锁".Replace("X",
                ConfigData.grow[GrowScript.DEFEND].Name));
            GameDataScript.GjHint = true;
        }

        if (ConfigData.grow[GrowScript.DUG].UnlockTask == Opentask) {
            BattleMap.instance.chapterLogShow.gameObject.SetActive(true);
            BattleMap.instance.chapterLogShow.SetLabelShow("X 解锁".Replace("X",
                ConfigData.grow[GrowScript.DUG].Name));
            GameDataScript.GjHint = true;
        }

        if (ConfigData.grow[GrowScript.BAG].UnlockTask == Opentask) {
            BattleMap.instance.chapterLogShow.gameObject.SetActive(true);
            BattleMap.instance.chapterLogShow.SetLabelShow("X 解锁".Replace("X",
                ConfigData.grow[GrowScript.BAG].Name));
            GameDataScript.GjHint = true;
        }

        if (ConfigData.grow[GrowScript.FLY].UnlockTask == Opentask) {
            BattleMap.instance.chapterLogShow.gameObject.SetActive(true);
            BattleMap.instance.chapterLogShow.SetLabelShow("X 解锁".Replace("X",
                ConfigData.grow[GrowScript.FLY].Name));
            GameDataScript.GjHint = true;
        }

        if (ConfigData.grow[GrowScript.SHOES].UnlockTask == Opentask) {
            BattleMap.instance.chapterLogShow.gameObject.SetActive(true);
            BattleMap.instance.chapterLogShow.SetLabelShow("X 解锁".Replace("X",
                ConfigData.grow[GrowScript.SHOES].Name));
            GameDataScript.GjHint = true;
        }

        // Runs last because the red dots depend on which NPC objects the steps above just
        // activated.
        CheckHintShow();
    }

    /***
     * 检查红色提示
    */
    public void CheckHintShow() {
        // Only NPCs active in the hierarchy get their red dot updated. The businessman's dot shows
        // when MineList is not empty, EndLess's when cave entries remain, and the rest follow
        // GameDataScript hint flags.
        bool flag;
        //有新东西查看是否已查看，显示红点
        //有新商品
        if (UIEvent.instance.businessman.activeInHierarchy) {
            flag = GameDataScript.MineList.Count > 0 ? true : false;
            UIEvent.instance.businessman.transform.GetChild(2).gameObject.SetActive(flag);
        }


        if (UIEvent.instance.Upgrade.activeInHierarchy) {
            UIEvent.instance.Upgrade.transform.GetChild(2).gameObject.SetActive(GameDataScript.GjHint);
        }

        if (UIEvent.instance.EndLess.activeInHierarchy) {
            flag = CaveScript.Instance.GetCaveCanEnterTimes() > 0 ? true : false;
            UIEvent.instance.EndLess.transform.GetChild(2).gameObject.SetActive(flag);
        }

        if (UIEvent.instance.girl.activeInHierarchy) {
            UIEvent.instance.girl.transform.GetChild(2).gameObject.SetActive(GameDataScript.NzjHint);
        }

        if (UIEvent.instance.Transfer.activeInHierarchy) {
            UIEvent.instance.Transfer.transform.GetChild(1).gameObject.SetActive(GameDataScript.CsmHint);
        }

        if (UIEvent.instance.cunZhang.activeInHierarchy) {
            UIEvent.instance.cunZhang.transform.GetChild(1).gameObject.SetActive(GameDataScript.CzHint);
        }
    }
    #endregion

    /// <summary>
    /// Wraps the text as "[" + hex + "]" + text + "[-]". The hex comes from c.ToHexStringRGB(). A
    /// text of "-1" comes back unchanged, so ShowTaskTips can still detect it.
    /// </summary>
    public string SetColor(string inStr, Color c) {
        if (inStr != "-1") {
            return "[" + c.ToHexStringRGB().ToString() + "]" + inStr + "[-]";
        } else {
            return inStr;
        }
    }
}
