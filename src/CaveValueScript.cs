/*
 * Holds the cave panel's grid, item prefab, close and endless buttons, and its labels.
 */
using UnityEngine;

public class CaveValueScript : MonoBehaviour
{
    public UIGrid Grid = null;              // 洞穴列表
    public GameObject PrefabItem = null;    // 洞穴格子（带CaveItemValueScript）
    public UIButton Close = null;           // 关闭
    public UIButton BtnEndless = null;      // 无尽模式
    public UILabel lbTitle = null;          // 标题
    public UILabel lbEndless = null;        // 无尽模式按钮文字
    public UILabel lbEndlessBest = null;    // 无尽模式最佳纪录
    public UILabel lbTimes = null;          // 今日剩余进入次数
}
