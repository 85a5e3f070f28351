/*
 * Runs a pickup spot that rolls an item from a drop table, reveals it after a spawned effect and
 * gives it to the hero or an enemy that touches it. SetData must run first; it sets AiInit so
 * Update can act. Update turns IsNeedSelfTimer into a DoFlushTimer countdown, the countdown calls
 * FlushProps, the roll fills DropPropsId one second later and a pickup empties it again. For
 * SubType 2, emptying raises the flag again, so the spot keeps refilling.
 */
using UnityEngine;
using System.Collections.Generic;

public class FunctionJJCScript : MonoBehaviour
{
    private Props props;
    public UISprite sprite;
    protected GameObject FlushPre;
    /// <summary>
    /// 0 means the spot is empty, and OnTriggerStay ignores touches while it is.
    /// </summary>
    protected int DropPropsId;
    /// <summary>
    /// Update clears it and starts one countdown, so raising it twice before an Update still starts
    /// only one.
    /// </summary>
    protected bool IsNeedSelfTimer;
    protected bool AiInit = false;

    public void SetData(Props props)
    {
        SetData(props,true);
    }
    /// <summary>
    /// With IsSelfTimer false, SetData starts no countdown of its own.
    /// </summary>
    public void SetData(Props props,bool IsSelfTimer)
    {
        this.props = props;
        sprite = gameObject.GetComponent<UISprite>();
        sprite.spriteName = props.Icon.ToString();
        sprite.enabled = false;
        DropPropsId = 0;
        if (IsSelfTimer)
        {
            IsNeedSelfTimer = true;
            gameObject.tag = "jjcPropsOne";
        }else{            
            IsNeedSelfTimer = false;    
            gameObject.tag = "jjcPropsTwo";
        }  
        AiInit = true;
        FlushPre = (GameObject)Resources.Load("Effector/Prefab/FlushPre");
    }

    public bool IsInit()
    {
        return AiInit;
    }

    /// <summary>
    /// If an item is still shown, only a SubType 2 spot re-arms its countdown. A roll that gives an
    /// unknown prop id, such as the 0 from an empty table, leaves the spot empty. An unknown drop
    /// id only logs and re-arms nothing.
    /// </summary>
    public void FlushProps()
    {
        if (DropPropsId > 0)
        {
            if(props.SubType == 2)
            {
                IsNeedSelfTimer = true;
            }
        }else{
            int DropId = (int)props.Para1;
            if (ConfigData.drops.ContainsKey(DropId))
            {
                int PropsId = GetDropPropsId(DropId);
                if (ConfigData.props.ContainsKey(PropsId))
                {
                    sprite.spriteName = ConfigData.props[PropsId].Icon.ToString();
                    //生成特效            
                    GameObject go_instance = Instantiate(FlushPre);
                    go_instance.transform.parent = gameObject.transform.parent;
                    go_instance.transform.localPosition = transform.localPosition;
                    go_instance.tag = "JJCFlushEffect";
                    if(props.SubType == 2)
                    {
                        go_instance.transform.localScale = Vector3.one * 0.6f;
                    }else{
                        go_instance.transform.localScale = Vector3.one;
                    }
                    // DropPropsId stays 0 during the one-second effect, so nothing can be picked
                    // up until the icon appears.
                    StartCoroutine(DelayShowDropIcon(go_instance,PropsId));
                }else{
                    DropPropsId = 0;
                    sprite.enabled = false;
                    if(props.SubType == 2)
                    {
                        IsNeedSelfTimer = true;
                    }
                }
            }else{
                Debug.Log("FlushProps not exist DropId = " + DropId);
            }                
        }
    }
    private System.Collections.IEnumerator DelayShowDropIcon(GameObject go,int PropsId)
    {
        yield return new WaitForSeconds(1f);
        DropPropsId = PropsId;
        sprite.enabled = true;
        Destroy(go);
    }

    /// <summary>
    /// Rolls 0 to 100 inclusive against cumulative weights. With weights 30, 50 and 10, a roll of
    /// 25 gives item1, 60 gives item2 (at most 80), 85 gives item3 (at most 90) and 95 gives item4.
    /// A table whose total is not positive returns 0.
    /// </summary>
    protected int GetDropPropsId(int DropId)
    {
        Drop drop = ConfigData.drops[DropId];
        if(drop.total > 0)
        {
            int random = Random.Range(0,101);
            if(random <= drop.weight1)
            {
                return drop.item1;
            }else if(random <= drop.weight1 + drop.weight2){
                return drop.item2;
            }else if(random <= drop.weight1 + drop.weight2 + drop.weight3){
                return drop.item3;
            }else{
               return drop.item4;
            }
        }
        return 0;
    }

    private void StartTimer()
    {
        StartCoroutine(DoFlushTimer(props.Para2));
    }

    /// <summary>
    /// Checks every half second by starting itself again, and leaves Gap untouched while the battle
    /// is stopped. With Gap 1.2 the ticks see 1.2, 0.7, 0.2 and -0.3, so the flush happens at the
    /// fourth tick, two seconds in.
    /// </summary>
    private System.Collections.IEnumerator DoFlushTimer(float Gap)
    {
        yield return new WaitForSeconds(0.5f);
        if (BattleMap.instance.gameStop)
        {
            StartCoroutine(DoFlushTimer(Gap));
        }else{            
            if (Gap > 0)
            {                    
                Gap -= 0.5f;
                StartCoroutine(DoFlushTimer(Gap));
            }else{
                FlushProps();
            }
        }   
    }

    private void OnEnable()
    {
        // Reads props, so SetData must have run before the object is enabled.
        if (props.SubType == 2)
        {
            StartTimer();
        }
    }

    private void OnDestroy()
    {
        FlushPre = null;
        AiInit = false;
    }

    private void Update()
    {
        if(!AiInit)
        {
            return;
        }
        if (IsNeedSelfTimer)
        {
            IsNeedSelfTimer = false;
            StartTimer();            
        }
    }

    /// <summary>
    /// An empty spot or a refused pickup returns early, which leaves the item for a later physics
    /// step.
    /// </summary>
    private void OnTriggerStay(Collider collider)
    {
        if(DropPropsId == 0)
        {
            return;
        }
        if (collider.gameObject.name == "Hero")
        {
            if(!HeroScript.instance.GetJJCProps(DropPropsId))
            {
                return;
            }
            AudioManager.instance.PlayPickUpVoise();
            BattleMap.ShowTips(ConfigData.props[DropPropsId].Name);
            DropPropsId = 0;
            sprite.enabled = false;
            if(props.SubType == 2)
            {
                IsNeedSelfTimer = true;
            }
                        
        }else if (collider.gameObject.tag.Equals("MonsterEnemy"))
        {
            if(!collider.gameObject.GetComponent<EnemyAIScript>().GetJJCProps(DropPropsId))
            {
                return;
            }
            DropPropsId = 0;
            sprite.enabled = false;
            if(props.SubType == 2)
            {
                IsNeedSelfTimer = true;
            }
        }
    }
}
