/*
 * Holds the bag panel's widget references, read through BagScript's m_value as BagItemValueScript
 * does: tab and sell buttons, gold and diamond labels, the props page with its grid, cell prefab,
 * drop button and three quick slots, and the ore page with its grid, prefab, capacity and
 * total-price labels, plus caption labels.
 */
using UnityEngine;

public class BagValueScript : MonoBehaviour {

    public UIButton     Close;          // 关闭
    public UIButton     TagBag;         // 道具标签
    public UIButton     TagMine;        // 矿石标签
    public UIButton     Sell;           // 出售
    public GameObject   Resource;       // 充值入口
    public GameObject   BtnDrop;        // 丢弃

    public UILabel      Gold;           // 金币
    public UILabel      Daimond;        // 钻石

    public GameObject   Bag;            // 道具页
    public UIGrid       Grid;           // 道具表格
    public GameObject   PrefabBagItem;  // 道具格子（带BagItemValueScript）
    /// <summary>
    /// BagItemValueScript tells the three quick slots apart by comparing its own GameObject with
    /// these three references.
    /// </summary>
    public GameObject   Quick1;         // 快捷栏1（带BagItemValueScript）
    public GameObject   Quick2;         // 快捷栏2
    public GameObject   Quick3;         // 快捷栏3

    public GameObject   Mine;           // 矿石页
    public UIGrid       MineGrid;       // 矿石表格
    public GameObject   PrefabMineItem; // 矿石格子（带MineItemValueScript）
    public UILabel      MineBagLimit;   // 矿石仓库容量
    public UILabel      TotalPrice;     // 总价

    public UILabel      lbBagTitle;
    public UILabel      lbSell;
    public UILabel      lbTotal;
    public UILabel      lbTabProps;
    public UILabel      lbTabMine;
    public UILabel      lbDrop;
}
