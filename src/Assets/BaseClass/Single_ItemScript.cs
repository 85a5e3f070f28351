/*
 * Handles a pickup item on the battle map. SetData binds its Props record and icon, and
 * OnTriggerEnter runs when a collider named "Hero" touches it and adds the item, or a configured
 * substitute, to the bag. On success it updates the endless-mode counters, shows a tip, clears the
 * low digits of the cell in BattleMap.mapData and hides the item. If the bag is full, it shows a
 * tip on the parent object instead.
 */
using UnityEngine;

public class GoodItem : MonoBehaviour
{
    private Props props;
    public UISprite sprite;
    [HideInInspector]
    private bool isCanEnter;


    /// <summary>
    /// Must run before any trigger, because OnTriggerEnter reads props. It also replaces the
    /// inspector's sprite with this object's UISprite and sets IsCanEnter to true.
    /// </summary>
    public void SetData(Props props)
    {
        this.props = props;
        this.sprite = base.gameObject.GetComponent<UISprite>();
        this.sprite.spriteName = props.Icon.ToString();
        this.isCanEnter = true;
    }

    public bool IsCanEnter
    {
        get
        {
            return isCanEnter;
        }
        set { isCanEnter = value;}
    }

    private void OnTriggerEnter(Collider collider)
    {
        if (collider.gameObject.name == "Hero")
        {
            int Num = 1;
            int ID = this.props.ID;
            bool bCanEnter = false;
            // In guide mode this ID only ends the teaching step and hides the item, and nothing
            // goes into the bag.
            if (ID == 258 
                && BattleMap.instance.gameType == GameType.JJCGuidMode)
            {
                TaskScript.Instance.teachEnd = true;
                base.gameObject.SetActive(false);
                return;
            }

            if (props.Type == 12)
            {
                Props reference = ConfigData.props[props.ID];
                // Type 12 with SubType 1 gives item Para1 of the config entry in a random count.
                // The int overload of Random.Range excludes its upper bound, so the +1 makes Para3
                // inclusive: Para2=2 and Para3=5 give 2 to 5.
                if (props.SubType == 1)
                {
                    ID = (int)reference.Para1;
                    Num = Random.Range((int)reference.Para2,(int)reference.Para3 + 1);
                }
            }
            else if (props.Type == 18)
            {
                // Type 18 items stay active and keep their map cell after a pickup. If IsCanEnter
                // was set to false, this entry only sets it back to true and gives nothing.
                bCanEnter = true;
                if (!IsCanEnter)
                {
                    IsCanEnter = true;
                    return;    
                }
            }

            AudioManager.instance.PlayPickUpVoise();

            if (GameDataScript.BagPropsAdd(ID, Num))
            {
			
                if (BattleMap.instance.gameType == GameType.EndlessMode)
                {
                    if (ID == 201)
                    {
                        HeroScript.instance.endLessDiamond += Num;
                    }
                    else if (ID == 200)
                    {
                        HeroScript.instance.endLessGold += Num;
                    }
                }
                else
                {
                    // Outside endless mode, every successful pickup clears both counters.
                    HeroScript.instance.endLessDiamond = 0;
                    HeroScript.instance.endLessGold = 0;
                }
				
                string proName = props.Name;
                if (props.Type == 11)
                {
                    proName = props.Name + " ($" + props.Value.ToString() + ")";
                }
				
                if (props.Type != 18)
                    BattleMap.ShowTips(proName);
                //mapData回退原数据
                int x = BattleMap.PositionToCoordinateX(base.transform.parent.localPosition.x);
                int y = BattleMap.PositionToCoordinateY(base.transform.parent.localPosition.y);
                if (!bCanEnter)
                    BattleMap.instance.mapData[x, y] = BattleMap.instance.mapData[x, y] / 1000 * 1000;

                base.gameObject.SetActive(bCanEnter);
               
            }
            else if (props.Type == 11)
            {
                BattleMap.ShowTips(base.gameObject.transform.parent.gameObject, "矿石栏空间不足!");
            }
            else
            {
                BattleMap.ShowTips(base.gameObject.transform.parent.gameObject, "道具栏空间不足!");
            }
        }
    }
}
