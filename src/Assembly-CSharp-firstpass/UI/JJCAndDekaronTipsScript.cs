/*
 * Fills a quit-confirmation dialog's four labels with text for the current battle mode each time
 * the object is enabled.
 */
using UnityEngine;
public class JJCAndDekaronTipsScript : MonoBehaviour {
    public UILabel Title;
    public UILabel Dec;
    public UILabel Exit;
    public UILabel Cancel;

    void OnEnable()
    {
        // The three ranked variants share one text set. Any other mode leaves the labels with
        // whatever text they already held.
        if (BattleMap.instance.gameType == GameType.JJCMode || BattleMap.instance.gameType == GameType.JJCGuidMode || BattleMap.instance.gameType == GameType.JJCAmuseMode)
        {
            Title.text = "竞 技";
            Dec.text   = "你确定要中途放弃这次竞技比赛吗？";
            Exit.text = "退 出";
            Cancel.text = "取 消";
        }
        else if (BattleMap.instance.gameType == GameType.DedaronMode)
        {
            Title.text = "挑 战";
            Dec.text = "你确定要中途放弃这次挑战吗？";
            Exit.text = "退 出";
            Cancel.text = "取 消";
        }
        else if (BattleMap.instance.gameType == GameType.CaveMode)
        {
            Title.text = "矿 坑";
            Dec.text = "你确定要现在退出矿坑探险吗？";
            Exit.text = "退 出";
            Cancel.text = "取 消";
        }
      
    }


}
