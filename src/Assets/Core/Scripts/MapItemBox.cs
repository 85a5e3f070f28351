/*
 * Tracks and draws one cell of the battle map's diggable grid. SetSprite binds a Soil and sets how
 * many dig points the cell has. ReduceSoil spends those points one dig at a time and swaps crack
 * overlays; when they run out it rewrites the cell in BattleMap.instance.mapData to the dug form
 * and refreshes the corner art of the cell and its dug neighbours. A mapData value keeps the soil
 * id in its low three digits and the state above them, so value / 1000 == 100 means dug. ResetSoil
 * clears a cell outright, and ReduceLinkedSoilByCondition spreads that clearing step by step to
 * touching cells of one soil id.
 */
using UnityEngine;
using System.Collections;

public class MapItemBox : MonoBehaviour {
    public Soil soil = null;

    public UISprite uiSprite;

    public UISprite uiLw;

    public int ID = 0;

    public int x = 0;

    public int y = 0;

    /// <summary>
    /// Dig points left. Zero or below makes ReduceSoil do nothing, and -1 is set for empty cells
    /// and for id 100.
    /// </summary>
    private int dugSoilHp = 7;

    /// <summary>
    /// Starting points, used as the divisor of the crack ratio. It stays at 7 unless SetSprite is
    /// given a diggable soil.
    /// </summary>
    private int dugSoilHpMax = 7;

	public void SetSprite(Soil soil)
    {
		this.soil = soil;
		// Id -1 is an empty cell: it gets no base sprite and no dig points.
		if (soil.ID == -1) {
			uiSprite.spriteName = string.Empty;
			uiLw.spriteName = "null";
			dugSoilHp = -1;
		} else {
			if(soil.ID == 100){ //还原砖
				dugSoilHp = -1;
			}else if(soil.Type == 0){
				// Type 0 soil gets zero points, so ReduceSoil returns at once.
				dugSoilHp = 0;
			}else { //是否需要哪种条件才可以挖动
				// Every other soil starts full, which puts the crack ratio at 1.
				dugSoilHp	= soil.Hp;	
				dugSoilHpMax 	= soil.Hp;
			}
			uiSprite.spriteName = soil.Icon1.ToString();
			uiLw.spriteName = "null";	
		}
    }

    /// <summary>
    /// Coroutine flood fill. After 0.2 s it clears each in-bounds side neighbour that is not yet
    /// dug and whose soil id equals conditionId. It then restarts itself from that neighbour, so
    /// the clearing spreads one ring per 0.2 s.
    /// </summary>
    public IEnumerator ReduceLinkedSoilByCondition(int x_array, int y_array, int conditionId)
    {


        yield return new WaitForSeconds(0.2f);
        // The first array index is bounded by map_width and the second by map_height.
        if (x_array - 1 >= 0 && BattleMap.instance.mapData[x_array - 1, y_array] / 1000 != 100 && BattleMap.instance.mapData[x_array - 1, y_array] % 1000 == conditionId)
        {


            // faceType 2 writes 100000, which fails the not-dug test, so a cleared cell is never
            // queued twice.
            ResetSoil(x_array - 1, y_array, 2);
            
            StartCoroutine(ReduceLinkedSoilByCondition(x_array - 1, y_array,conditionId));
        }
        if (y_array + 1 < BattleMap.map_height && BattleMap.instance.mapData[x_array, y_array + 1] / 1000 != 100 && BattleMap.instance.mapData[x_array, y_array + 1] % 1000 == conditionId)
        {

            ResetSoil(x_array, y_array + 1, 2);
           
            
            StartCoroutine(ReduceLinkedSoilByCondition(x_array, y_array + 1,conditionId));
        }
        if (x_array + 1 < BattleMap.map_width && BattleMap.instance.mapData[x_array + 1, y_array] / 1000 != 100 && BattleMap.instance.mapData[x_array + 1, y_array] % 1000 == conditionId)
        {


            ResetSoil(x_array + 1, y_array, 2);
            

            StartCoroutine(ReduceLinkedSoilByCondition(x_array + 1, y_array,conditionId));
        }
        if (y_array - 1 >= 0 && BattleMap.instance.mapData[x_array, y_array - 1] / 1000 != 100 && BattleMap.instance.mapData[x_array, y_array - 1] % 1000 == conditionId)
        {

           
            ResetSoil(x_array, y_array - 1, 2);
            
            StartCoroutine(ReduceLinkedSoilByCondition(x_array, y_array - 1, conditionId));
        }
    }

    /// <summary>
    /// isOver reports whether this dig cleared the cell.
    /// </summary>
    public void ReduceSoil(int x_array, int y_array, out bool isOver)
    {
        isOver = false;

        // Returns at no cost when the cell has no points left or was never diggable.
        if (dugSoilHp <= 0)
        {
            return;
        }
        // The first parameter of the dig advancement, at the player's current advancement level,
        // caps the soil level that can be dug.
        int maxDugSoilLv = GrowScript.Instance.GetAdvancedTypePara(GrowScript.DUG_ADVANCED, GameDataScript.DugAdvLv)[0];
        if (soil.Lv > maxDugSoilLv)
        {
            // The tip names the advancement needed for this soil level by putting it in place of
            // X.
            string strNEED = GrowScript.Instance.GetAdvancedNameByCfgAndLv(ConfigData.advanced[GrowScript.DUG_ADVANCED], soil.Lv);

            BattleMap.ShowTips(LangScript.MUST_USE_HIGHT_EQUIP.Replace("X", strNEED));
            return;
        }      

        //挖砖会减少局内道具 氧气或者食物等等。。

        HeroScript.instance.SetGrubTimeLimit(soil.Slow);
        HeroScript.instance.oxygen -= 1;
        // Each dig removes the hurt value of the player's current dig level. Example: 7 points and
        // hurt 2 give 5, then 3, then 1, then -1.
        dugSoilHp = dugSoilHp - ConfigData.dugUpgrade[GameDataScript.DugLv].hurt;

        // Float ratio of points left. In the example, 5/7 ≈ 0.71 shows Icon3, 3/7 ≈ 0.43 shows
        // Icon5, 1/7 ≈ 0.14 shows Icon7, and -1/7 clears the cell. Above 0.95 the overlay is left
        // unchanged.
        float interImageValue = (float)dugSoilHp / dugSoilHpMax;
        if (interImageValue <= 0)//删除这个砖添加空挖砖
        {
            uiSprite.spriteName = "1001";
            uiLw.spriteName = "null";

            int lastSoilID = BattleMap.instance.mapData[x_array, y_array] % 1000;
            // Adding 100000 makes the thousands part read 100 while the soil id stays in the low
            // three digits.
            BattleMap.instance.mapData[x_array, y_array] = 100000 + lastSoilID;
            foreach (Transform child in transform)
            {
                // Only type 2 soil reveals its children tagged as hidden goods.
                if (soil.Type == 2 && child.gameObject.tag == SysConfigScript.HIDE_GOODS)
                {
                    child.gameObject.SetActive(true);
                }
            }

            isOver = true;
        }
        else if (interImageValue <= 0.15)
        {
            uiLw.spriteName = soil.Icon7.ToString();
        }
        else if (interImageValue <= 0.3)
        {
            uiLw.spriteName = soil.Icon6.ToString();
        }
        else if (interImageValue <= 0.45)
        {
            uiLw.spriteName = soil.Icon5.ToString();
        }
        else if (interImageValue <= 0.6)
        {
            uiLw.spriteName = soil.Icon4.ToString();
        }
        else if (interImageValue <= 0.75)
        {
            uiLw.spriteName = soil.Icon3.ToString();
        }
        else if (interImageValue <= 0.85)
        {
            uiLw.spriteName = soil.Icon2.ToString();
        }
        else if (interImageValue <= 0.95)
        {
            uiLw.spriteName = "null";
        }
        // Corners are redrawn only after the cell itself is marked dug above, so the neighbours
        // see its new state.
        if (dugSoilHp <= 0)
        {
            if (x_array - 1 >= 0 && BattleMap.instance.mapData[x_array - 1, y_array] / 1000 == 100)
            {
                BattleMap.instance.UpdateConner(x_array - 1, y_array);
            }
            if (y_array + 1 < BattleMap.map_height && BattleMap.instance.mapData[x_array, y_array + 1] / 1000 == 100)
            {
                BattleMap.instance.UpdateConner(x_array, y_array + 1);
            }
            if (x_array + 1 < BattleMap.map_width && BattleMap.instance.mapData[x_array + 1, y_array] / 1000 == 100)
            {
                BattleMap.instance.UpdateConner(x_array + 1, y_array);
            }
            if (y_array - 1 >= 0 && BattleMap.instance.mapData[x_array, y_array - 1] / 1000 == 100)
            {
                BattleMap.instance.UpdateConner(x_array, y_array - 1);
            }
            BattleMap.instance.UpdateConner(x_array, y_array);
        }
    }

    /// <summary>
    /// The default clear uses faceType 1, which takes the general branch below.
    /// </summary>
    public void ResetSoil(int x_array, int y_array)
    {
        ResetSoil(x_array, y_array,1);
    }

    public void ResetSoil(int x_array, int y_array,int faceType)
    {
        // 1、陷阱引起的,下一级也是通道
        if (faceType == 3)
        {
            // faceType 3 clears the cell and zeroes its points.
            uiSprite.spriteName = "1001";
            uiLw.spriteName = "null";        
            int lastSoilID = BattleMap.instance.mapData[x_array, y_array] % 1000;
            //一级安全区处理结束和传送阵一样
            if (lastSoilID >= 260 && lastSoilID <= 266)
            {
                // Ids 260 to 266 lose their soil id, and any child GoodItem is hidden instead of
                // revealed.
                BattleMap.instance.mapData[x_array, y_array] = 100000 ;
                if (transform.GetComponentInChildren<GoodItem>() != null)
                {
                    transform.GetComponentInChildren<GoodItem>().gameObject.SetActive(false);
                }
            }
            else
            {
                BattleMap.instance.mapData[x_array, y_array] = 100000 + BattleMap.instance.mapData[x_array, y_array] % 1000;
                foreach (Transform child in transform)
                {
                    if (soil.Type == 2 && child.gameObject.tag == SysConfigScript.HIDE_GOODS)
                    {
                        child.gameObject.SetActive(true);
                    }
                }
            }            
            dugSoilHp = 0;
        }else if (faceType == 2)
        {          
            // faceType 2 acts on the box stored at mapItemArray[x_array, y_array], which need not
            // be this one. It drops the soil id and hides any goods rather than revealing them.
            BattleMap.instance.mapData[x_array, y_array] = 100000;          
            MapItemBox tempItemBox = BattleMap.instance.mapItemArray[x_array, y_array].transform.GetComponent<MapItemBox>();
            if (tempItemBox != null)
            {
                tempItemBox.uiSprite.spriteName = "1001";
                tempItemBox.uiLw.spriteName = "null";                
                tempItemBox.dugSoilHp = 0;
            }
            GoodItem hideGoods = BattleMap.instance.mapItemArray[x_array, y_array].transform.GetComponentInChildren<GoodItem>();
            if (hideGoods != null)
            {
                hideGoods.gameObject.SetActive(false);
            }                      
            dugSoilHp = 0;
        }
        else
        {
            // Any faceType other than 2 or 3 reveals type 2 hidden goods and keeps the soil id,
            // but leaves dugSoilHp as it was.
            foreach (Transform child in transform)
            {
                if (soil.Type == 2 && child.gameObject.tag == SysConfigScript.HIDE_GOODS)
                {
                    child.gameObject.SetActive(true);
                }
            }                      
            uiSprite.spriteName = "1001";
            BattleMap.instance.mapData[x_array, y_array] = 100000 + BattleMap.instance.mapData[x_array, y_array] % 1000;  
        }

        // Neighbour and own corners are refreshed only when this box's dugSoilHp is exactly 0.
        if(dugSoilHp == 0){
            if (x_array - 1 >= 0 && BattleMap.instance.mapData[x_array - 1, y_array] / 1000 == 100)
            {
                BattleMap.instance.UpdateConner(x_array - 1, y_array);
            }
            if (y_array + 1 < BattleMap.map_height && BattleMap.instance.mapData[x_array, y_array + 1] / 1000 == 100)
            {
                BattleMap.instance.UpdateConner(x_array, y_array + 1);
            }
            if (x_array + 1 < BattleMap.map_width && BattleMap.instance.mapData[x_array + 1, y_array] / 1000 == 100)
            {
                BattleMap.instance.UpdateConner(x_array + 1, y_array);
            }
            if (y_array - 1 >= 0 && BattleMap.instance.mapData[x_array, y_array - 1] / 1000 == 100)
            {
                BattleMap.instance.UpdateConner(x_array, y_array - 1);
            }
            BattleMap.instance.UpdateConner(x_array, y_array);
        }
        
    }

}
