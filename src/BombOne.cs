/*
 * Drops a bomb that falls until the grid cells beneath it are blocked, waits 2 seconds while
 * resting, then explodes once. Update reads BattleMap's cell lookup every frame to decide between
 * falling and counting down. When the countdown ends it clears beginBomb, so later Updates return
 * early and Attack runs only once. Attack damages every target inside DeathRange rather than just
 * the first, can freeze them and clears soil blocks. The object is then removed after the
 * explosion animation has had time to play.
 */
using UnityEngine;
using System;

public class BombOne : MonoBehaviour
{
    private int PropsId;
    private Animator animator;
    /// <summary>
    /// Fall speed in local units per second; at 60 frames per second that is about 6.7 units per
    /// frame.
    /// </summary>
    private float currentUpDownSpeed = 400;
    private GameObject father;
    /// <summary>
    /// Stays true from Start until the explosion; once false, Update does nothing more.
    /// </summary>
    private bool beginBomb;
    private float bombBeginTime;
    private bool hasPlayAudio;
    //初始化
    void Start()
    {
        animator = this.gameObject.GetComponent<Animator>();
        animator.Play("Idle");
        bombBeginTime = 0;
        hasPlayAudio = false;
        beginBomb = true;
        this.gameObject.tag = "Bomb";
    }
    public void SetData(int PropsId, GameObject go)
    {
        this.PropsId = PropsId;
        this.father = go;
    }
    /// <summary>
    /// Unlike BombFour, the loop never returns early, so every collider in range is processed in
    /// one pass.
    /// </summary>
    void Attack()
    {        
        RaycastHit[] hits;
        Props props = ConfigData.props[PropsId];
        hits = Physics.CapsuleCastAll(transform.position, transform.position, props.DeathRange, Vector3.forward, 0, ~(1 << LayerMask.NameToLayer("UI")));
        for (int i = 0; i < hits.Length; i++)
        {
            if ((null != father) && hits[i].collider.gameObject.tag == father.tag)
            {
                continue;
            }
            if (hits[i].collider.gameObject.tag.Equals("MonsterEnemy"))
            {
                hits[i].collider.gameObject.GetComponent<EnemyAIScript>().status.DieFuchtion(1);
                // SubType 2 adds a freeze effect on top of the 1 damage, using the prop's Para1
                // and Para3 values.
                if (props.SubType == 2)
                {
                    hits[i].collider.gameObject.GetComponent<EnemyAIScript>().status.FrozenEffectFunction(props.Para1,props.Para3);
                }
            }
            else if (hits[i].collider.gameObject.tag.Equals("Hero"))
            {
                HeroScript.instance.status.DieFuchtion(1);
                if (props.SubType == 2)
                {
                    HeroScript.instance.status.FrozenEffectFunction(props.Para1, props.Para3);
                }
            }
            else
            {
                MonsterOneAI monsterOneAI = hits[i].collider.gameObject.GetComponent<MonsterOneAI>();
                MapItemBox mapItemBox = hits[i].collider.gameObject.GetComponent<MapItemBox>();
                
                // Only active boxes whose soil Type is above 0 are reset; passing 3 as the third
                // argument covers every box the blast reaches.
                if (mapItemBox != null && mapItemBox.gameObject.activeInHierarchy)
                {
                    if (mapItemBox.soil.Type > 0)
                    {
                        mapItemBox.ResetSoil(BattleMap.PositionToCoordinateX(mapItemBox.transform.localPosition.x), BattleMap.PositionToCoordinateY(mapItemBox.transform.localPosition.y), 3);
                    }
                }
                else if (monsterOneAI != null)
                {
                    // MonsterOneAI with AI 3 is not damaged normally; BoomMonsterToDie is called
                    // instead, and only if the monster is not already hurt, so one blast does not
                    // trigger it twice.
                    if (monsterOneAI.monster.AI == 3)
                    {
                        if (!monsterOneAI.status.isHurt)
                        {
                            monsterOneAI.BoomMonsterToDie(true);
                        }
                    }
                    else
                    {
                        monsterOneAI.status.DieFuchtion(1);
                        if (props.SubType == 2)
                        {
                            monsterOneAI.status.FrozenEffectFunction(props.Para1, props.Para3);
                        }
                    }
                }
            }
        }
        // The 1.7-second delay keeps the object alive long enough for the "Boom" animation to
        // play.
        Destroy(this.gameObject, 1.7f);
    }
    void Move(float x,float y)
    {
        this.transform.localPosition += new Vector3(x, y, 0);
    }
    // Update is called once per frame
    void Update()
    {
        // While the map reports gameStop, nothing advances, neither the fall nor the countdown.
        if (BattleMap.instance && BattleMap.instance.gameStop)
        {
            return;
        }
        if (!beginBomb)
        {
            return;
        }
        int x = BattleMap.PositionToCoordinateX(this.transform.localPosition.x);
        int y = BattleMap.PositionToCoordinateY(this.transform.localPosition.y);
        Vector3 position = BattleMap.SetPosition(x, y);
        int UILeftX = BattleMap.PositionToCoordinateLeftX(this.transform.localPosition.x);
        int UIRightX = BattleMap.PositionToCoordinateRightX(this.transform.localPosition.x);
        YY UIYY = BattleMap.PositionToCoordinateLeftRightYY(this.transform.localPosition.y);
        int UIUpY = BattleMap.PositionToCoordinateUpY(this.transform.localPosition.y);
        int UIDownY = BattleMap.PositionToCoordinateDownY(this.transform.localPosition.y);
        XX UIUpDownXX = BattleMap.PositionToCoordinateUpDownXX(this.transform.localPosition.x);

        // The bomb can straddle two columns. It keeps falling only if the cells below it in both
        // columns are empty, so either column being blocked stops it.
        bool upDownIsEmpty = BattleMap.instance.JudgeMapPointIsEmpty(UIUpDownXX.x1, UIDownY) && BattleMap.instance.JudgeMapPointIsEmpty(UIUpDownXX.x2, UIDownY);
        if (upDownIsEmpty)
        {
            this.Move(0,currentUpDownSpeed * -1 * Time.deltaTime);
        }
        else
        {
            // The timer only grows while the bomb is resting and is never reset. If the cells
            // below open up again, the bomb falls and resumes the count where it left off.
            bombBeginTime += Time.deltaTime;
            if (bombBeginTime > 2)
            {
                // The flag makes sure the explosion sound plays at most once.
                if (!hasPlayAudio)
                {
                    hasPlayAudio = true;
                    AudioManager.instance.PlayBomb();
                }
                beginBomb = false;
                animator.Play("Boom");
                Attack();
            }
        }
    }

   
}
