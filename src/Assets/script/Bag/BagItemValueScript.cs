/*
 * Handles a tap on one bag cell or quick-bar slot, working through BagScript.Instance. In the bag
 * grid it moves the single selection: the chosen icon is raised one depth step, its highlight
 * shown and the drop button enabled. In a quick slot it puts the currently selected prop into that
 * slot, saves the bag and refreshes the quick bar.
 */
using UnityEngine;

public class BagItemValueScript : MonoBehaviour {

    public int          ID;             // 道具ID，0为空格子
    public UISprite     Icon;           // 道具图标
    public bool         IsInBag;        // true:背包格子 false:快捷栏格子
    public UISprite     Selected;       // 选中特效

    void Awake()
    {
        // Every cell starts unhighlighted; only OnClick turns the highlight on.
        Selected.gameObject.SetActive(false);
    }

    void OnClick()
    {
        BagScript bag = BagScript.Instance;
        AudioManager.instance.PlayClick();

        if (IsInBag)
        {
            // 取消之前的选中
            foreach (Transform child in bag.m_value.Grid.transform)
            {
                // Clears the highlight on every cell of the grid, this one included, before any
                // new selection.
                child.GetComponent<BagItemValueScript>().Selected.gameObject.SetActive(false);
            }
            if (bag.SelectItemSprite != null)
            {
                // Undoes the previous +1 depth raise, so at most one icon sits raised at a time.
                bag.SelectItemSprite.depth -= 1;
                bag.SelectItemSprite = null;
            }

            if (ID > 0)
            {
                // 选中背包道具
                bag.SelectId = ID;
                bag.SelectItemSprite = Icon;
                Icon.depth += 1;
                Selected.gameObject.SetActive(true);
                bag.m_value.BtnDrop.SetActive(true);
            }
            else
            {
                bag.SelectId = 0;
                bag.m_value.BtnDrop.SetActive(false);
            }
        }
        else
        {
            // 快捷栏：把选中的道具放进这一格
            if (bag.SelectId > 0 && GameDataScript.PropsList.ContainsKey(bag.SelectId))
            {
                int index = 0;
                // The slot is identified by comparing this object with the panel's three
                // quick-slot references; any other object keeps index 0 and nothing changes.
                if (gameObject == bag.m_value.Quick1)
                {
                    index = 1;
                }
                else if (gameObject == bag.m_value.Quick2)
                {
                    index = 2;
                }
                else if (gameObject == bag.m_value.Quick3)
                {
                    index = 3;
                }
                if (index > 0)
                {
                    GameDataScript.SetUseList(bag.SelectId, index);
                    BattleMap.instance.SaveBagProps();
                    bag.FlushQuickUse();
                }
            }
        }
    }
}
