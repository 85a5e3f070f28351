/*
 * Flies a rocket toward a target and explodes within 20 units of it. SetData aims at a regular
 * target and skips colliders that share the owner's tag. SetData2 aims at a home base and only
 * damages a "HomeTown" collider. Each Update turns the rocket toward the target and moves it
 * closer. If the target Transform is gone or inactive, it flies to the stored fallback position
 * instead. Attack clears beginBomb, damages what is in range, plays the sound and animation, then
 * removes the object after 1.7 seconds.
 */
using UnityEngine;
using System;

public class BombThree : MonoBehaviour
{
    private int PropsId;
    private Animator animator;
    private float currentUpDownSpeed = 400;
    private GameObject father;
    private bool beginBomb;
    private float bombBeginTime;
    private bool hasPlayAudio;
    private bool attackHomeBase;
    /// <summary>
    /// Live target to chase; targetPosition is used whenever this is destroyed or inactive.
    /// </summary>
    private Transform targetTransform;
    private Vector3 targetPosition;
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
    /// <summary>
    /// Regular mode: the owner's tag marks colliders the explosion skips.
    /// </summary>
    public void SetData(int value, Transform targetTransform,Vector3 targetPosition, GameObject go)
    {
        this.PropsId = value;
        this.targetTransform = targetTransform;
        this.targetPosition = targetPosition;
        this.father = go;
        attackHomeBase = false;
    }
    /// <summary>
    /// Home-base mode: only "HomeTown" colliders are affected, and at most one of them.
    /// </summary>
    public void SetData2(int value, Transform targetTransform, Vector3 targetPosition)
    {
        this.PropsId = value;
        this.targetTransform = targetTransform;
        this.targetPosition = targetPosition;
        // The rocket is its own owner here. By the time Attack runs, Start has set its tag to
        // "Bomb", so colliders tagged "Bomb", itself included, are skipped.
        this.father = this.gameObject;
        attackHomeBase = true;
    }
    void Attack()
    {   
        beginBomb = false;
        RaycastHit[] hits;
        Props props = ConfigData.props[PropsId];
        hits = Physics.CapsuleCastAll(transform.position, transform.position, props.DeathRange, Vector3.forward, 0, ~(1 << LayerMask.NameToLayer("UI")));
        for (int i = 0; i < hits.Length; i++)
        {
            // Tag comparison rather than reference comparison, so every object sharing the owner's
            // tag is spared.
            if (hits[i].collider.gameObject.tag == father.tag)
            {
                continue;
            }
            if (attackHomeBase)
            {
                if (hits[i].collider.gameObject.tag.Equals("HomeTown"))
                {
                    hits[i].collider.gameObject.GetComponent<HomeTownAIScript>().status.DieFuchtion(1);
                    // Break stops after the first home base hit, so a single rocket damages it
                    // only once.
                    break;
                }
            }
            else
            {
                if (hits[i].collider.gameObject.tag.Equals("MonsterEnemy"))
                {
                    hits[i].collider.gameObject.GetComponent<EnemyAIScript>().status.DieFuchtion(1);
                    if (props.SubType == 2)
                    {
                        hits[i].collider.gameObject.GetComponent<EnemyAIScript>().status.FrozenEffectFunction(props.Para1, props.Para3);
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

                    if (mapItemBox != null && mapItemBox.gameObject.activeInHierarchy)
                    {
                        if (mapItemBox.soil.Type > 0)
                        {
                            mapItemBox.ResetSoil(BattleMap.PositionToCoordinateX(mapItemBox.transform.localPosition.x), BattleMap.PositionToCoordinateY(mapItemBox.transform.localPosition.y), 3);
                        }
                    }
                    else if (monsterOneAI != null)
                    {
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
        }
        // Attack runs at most once because beginBomb is cleared before it is called, so the sound
        // plays once per rocket.
        AudioManager.instance.PlayBomb();
        animator.Play("Boom");
        Destroy(this.gameObject, 1.7f);
    }
    // Update is called once per frame
    void Update()
    {
        if (BattleMap.instance && BattleMap.instance.gameStop)
        {
            return;
        }
        if (!beginBomb)
        {
            return;
        }
        // Unity's overloaded != treats a destroyed Transform as null, so a destroyed target falls
        // through to the fixed-position branch.
        if (targetTransform != null && targetTransform.gameObject.activeSelf)
        {
            Vector3 dir = targetTransform.localPosition - this.transform.localPosition;
            // Atan2(x, y) measures the angle from the +y axis, and negating it turns the local up
            // axis toward the target. Example: dir (1, 0) gives 90°, so z becomes −90 and up
            // points along +x.
            this.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, -Mathf.Rad2Deg * Mathf.Atan2(dir.x, dir.y)));
            // MoveTowards covers at most 300 units per second and never overshoots the target.
            this.transform.localPosition = Vector3.MoveTowards(this.transform.localPosition, targetTransform.localPosition, 300 * Time.deltaTime);
            // The 20-unit threshold triggers the blast a little before contact. The target keeps
            // moving, so an exact hit might never happen.
            if (Vector3.Distance(this.transform.localPosition,targetTransform.localPosition) <= 20)
            {
                beginBomb = false;
                Attack();
            }
        }
        else
        {
            // Same steering and trigger as above, but toward the fixed position given in SetData.
            Vector3 dir = targetPosition - this.transform.localPosition;
            this.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, -Mathf.Rad2Deg * Mathf.Atan2(dir.x, dir.y)));
            this.transform.localPosition = Vector3.MoveTowards(this.transform.localPosition, targetPosition, 300 * Time.deltaTime);
            if (Vector3.Distance(this.transform.localPosition, targetPosition) <= 20)
            {
                beginBomb = false;
                Attack();
            }
        }
    }
}
