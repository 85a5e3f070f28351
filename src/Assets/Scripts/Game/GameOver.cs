/*
 * Shows the end-of-run panel and sends the player back to the right place for the mode that just
 * ended. SetData prepares the panel for the current BattleMap mode: endless runs get a reward
 * screen and wait for confirm, while the other listed modes arm a three-second auto-click. Every
 * close click goes through OnClickOver, whose hasClick flag lets StarLoad start only once per
 * SetData. StarLoad and the separate back-to-game button call the mode's exit routine and hide the
 * panel.
 */
using System.Collections;
using UnityEngine;

public class GameOver : MonoBehaviour {
    public static GameOver Instance;
    public GameObject levelModel;
    public UISprite gameOverType;
    private int type;
    public UILabel isloading;
    /// <summary>
    /// Reset by SetData and set by the first OnClickOver, so the auto-click and a player tap can't
    /// both run StarLoad.
    /// </summary>
    private bool hasClick = false;
    public GameObject endLess;
    public UILabel reach;
    public UILabel diamond;
    public UILabel god;
    public UIButton confirm;
    public GameObject dekaron;
    public UIButton backToGame;
    public UIButton CancelbackToGame;

    void Awake()
    {
        Instance = this;
        UIEventListener.Get(levelModel.gameObject).onClick += OnClickOver;
        UIEventListener.Get(confirm.gameObject).onClick += OnClickOver;
        UIEventListener.Get(backToGame.gameObject).onClick += OnClickBackToGame;
        UIEventListener.Get(CancelbackToGame.gameObject).onClick += OnCancelbackToGame;
    }

    /// <summary>
    /// Shows dekaron and disables the colliders of both close controls, so neither of them can
    /// trigger OnClickOver.
    /// </summary>
    public void ShowDekaronButton()
    {
        GameOver.Instance.dekaron.SetActive(true);
        levelModel.gameObject.GetComponent<Collider>().enabled = false;
        confirm.gameObject.GetComponent<Collider>().enabled = false;
    }

    public void SetData(int type)
    {
        hasClick = false;
        isloading.gameObject.SetActive (false);
        this.type = type;
        // Only type 0 changes the title sprite and plays the game-over sound; other values keep
        // whatever sprite is already set.
        if (type == 0)
        {
            gameOverType.spriteName = "Gameover";
            AudioManager.instance.PlayGameover();
        }
        if (BattleMap.instance.gameType == GameType.EndlessMode)
        {
            // Scans down from the reached distance to 50 and uses the first configured row. With
            // rows at 50, 100 and 150 and an endLessM of 137, row 100 is used. Below 50, or with
            // no row, the earlier endLessDiamond and endLessGold values are kept. Random.Range on
            // ints excludes the upper bound, hence the +1 so that the max can be rolled.
            for (int i = HeroScript.instance.endLessM; i >= 50; i--)
            {
                if(ConfigData.endlessProduce.ContainsKey(i))
                {
                    EndlessProduce produce = ConfigData.endlessProduce[i];
                    HeroScript.instance.endLessDiamond = UnityEngine.Random.Range(produce.DiamondsMin,produce.DiamondsMax + 1);
                    HeroScript.instance.endLessGold = UnityEngine.Random.Range(produce.GoldMin,produce.GoldMax + 1);
                    break;
                }
            }
            // The rewards are added to bag ids 201 and 200 before they are displayed.
            GameDataScript.BagPropsAdd(201, HeroScript.instance.endLessDiamond);
            GameDataScript.BagPropsAdd(200, HeroScript.instance.endLessGold);
            endLess.gameObject.SetActive(true);
            UIEvent.instance.endLessFloor.gameObject.SetActive(false);
            // Endless mode accepts only confirm and has no auto-click, so the panel waits for the
            // player.
            levelModel.gameObject.GetComponent<Collider>().enabled = false;
            confirm.gameObject.GetComponent<Collider>().enabled = true;
            reach.text = HeroScript.instance.endLessM.ToString();
            diamond.text = HeroScript.instance.endLessDiamond.ToString();
            god.text = HeroScript.instance.endLessGold.ToString();
            // The stored endLess record only ever rises.
            if(PlayerPrefs.GetInt("endLess", 0) < HeroScript.instance.endLessM)
            {
                PlayerPrefs.SetInt("endLess", HeroScript.instance.endLessM);
            }
            dekaron.gameObject.SetActive(false);
        }else if (BattleMap.instance.gameType == GameType.MeanMode)
        {
            endLess.gameObject.SetActive(false);
            levelModel.gameObject.GetComponent<Collider>().enabled = true;
            confirm.gameObject.GetComponent<Collider>().enabled = false;
            dekaron.gameObject.SetActive(false);
            // The other modes accept clicks on levelModel and also close by themselves after three
            // seconds. A mode outside these branches gets neither.
            StartCoroutine(AutoClick());
        }else if(BattleMap.instance.gameType == GameType.DedaronMode || BattleMap.instance.gameType == GameType.CaveMode)
        {
            endLess.gameObject.SetActive(false);
            UIEvent.instance.QuitDekaron.gameObject.SetActive(false);
            levelModel.gameObject.GetComponent<Collider>().enabled = true;
            confirm.gameObject.GetComponent<Collider>().enabled = false;
            dekaron.gameObject.SetActive(false);
            StartCoroutine(AutoClick());
        }else if(BattleMap.instance.gameType == GameType.JJCMode ||
                 BattleMap.instance.gameType == GameType.JJCGuidMode ||
                 BattleMap.instance.gameType == GameType.JJCAmuseMode)
        {
            endLess.gameObject.SetActive(false);
            UIEvent.instance.QuitDekaron.gameObject.SetActive(false);
            levelModel.gameObject.GetComponent<Collider>().enabled = true;
            confirm.gameObject.GetComponent<Collider>().enabled = false;
            dekaron.gameObject.SetActive(false);
            GuideScript.Instance.ShowPanel(GuideScript.DEAD_JJC_GUIDE);
            StartCoroutine(AutoClick());
        }
    }

    private IEnumerator AutoClick()
    {
        yield return new WaitForSeconds(3f);
        OnClickOver(null);
    }

    private void OnClickOver(GameObject go)
    {
        if (!hasClick)
        {
            AudioManager.instance.PlayClick();
            hasClick = true;
            StartCoroutine(StarLoad());
        }
    }

    /// <summary>
    /// Hides the panel and hands control back to the level for the challenge modes; for any other
    /// mode it only hides the panel.
    /// </summary>
    private void OnClickBackToGame(GameObject go)
    {
        AudioManager.instance.PlayClick();
        gameObject.SetActive(false);
        if (BattleMap.instance.gameType == GameType.DedaronMode)
        {
            TaskScript.Instance.DekaronToLevel();
        }else if(BattleMap.instance.gameType == GameType.CaveMode)
        {
            CaveScript.Instance.ExitCaveGame();
        }else if(BattleMap.instance.gameType == GameType.JJCMode)
        {
            TaskScript.Instance.JJCToLevel();
        }else if(BattleMap.instance.gameType == GameType.JJCGuidMode)
        {
            TaskScript.Instance.JJCToLevel(TaskScript.JJC_GUID);
        }else if(BattleMap.instance.gameType == GameType.JJCAmuseMode)
        {
            TaskScript.Instance.JJCToLevel(TaskScript.JJC_AMUSE);
        }
    }

    private void OnCancelbackToGame(GameObject go)
    {
        AudioManager.instance.PlayClick();
        gameObject.SetActive(false);
    }

    /// <summary>
    /// WaitForSeconds(0) still defers the work to a later frame.
    /// </summary>
    IEnumerator StarLoad()
    {
        yield return new WaitForSeconds(0);
        if (BattleMap.instance.gameType == GameType.EndlessMode)
        {
            BattleMap.instance.gameType = GameType.levelMode;
            isloading.gameObject.SetActive(true);
            isloading.text = string.Empty;
            yield return new WaitForSeconds(0.1f);
            BattleMap.instance.BeginGameLevel();
            AnalyseScript.Instance.AnalyseTrigger("endless_level_out", 999);
        }else if(BattleMap.instance.gameType == GameType.CaveMode)
        {
            // Deactivating this object stops its coroutines, so branches that hide the panel
            // before yielding end at that yield and never reach the closing ShowMainPanel.
            gameObject.SetActive(false);
            CaveScript.Instance.ExitCaveGame();
            yield return null;
        }else if (BattleMap.instance.gameType == GameType.MeanMode)
        {
            // A MeanMode game over with a type other than 0 does nothing here and falls through to
            // the closing lines.
            if (type == 0)
            {
                isloading.gameObject.SetActive(true);
                isloading.text = string.Empty;
                yield return new WaitForSeconds(0.1f);
                BattleMap.instance.DieToTop();
                GuideScript.Instance.ShowPanel(GuideScript.DEAD_GUIDE);
                gameObject.SetActive(false);
                yield return null;
            }
        }else if(BattleMap.instance.gameType == GameType.DedaronMode)
        {
            gameObject.SetActive(false);
            TaskScript.Instance.DekaronToLevel();
            yield return null;
        }else if(BattleMap.instance.gameType == GameType.JJCMode)
        {
            gameObject.SetActive(false);
            // JJCMode and JJCAmuseMode report FinishJJCFight(false) before leaving; JJCGuidMode
            // does not.
            JJCScript.Instance.FinishJJCFight(false);
            TaskScript.Instance.JJCToLevel();
            yield return null;
        }else if(BattleMap.instance.gameType == GameType.JJCAmuseMode)
        {
            gameObject.SetActive(false);
            JJCScript.Instance.FinishJJCFight(false);
            TaskScript.Instance.JJCToLevel(TaskScript.JJC_AMUSE);
            yield return null;
        }else if(BattleMap.instance.gameType == GameType.JJCGuidMode)
        {
            gameObject.SetActive(false);
            TaskScript.Instance.JJCToLevel(TaskScript.JJC_GUID);
            yield return null;
        }
        // Only the endless branch, MeanMode with a type other than 0 and unhandled modes get here
        // without first hiding the panel.
        gameObject.SetActive(false);
        GameControy.instance.ShowMainPanel();
    }
}
