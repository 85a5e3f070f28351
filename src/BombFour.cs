/*
 * Moves a projectile in a straight line and destroys it on its first hit on a hero or monster, or
 * after a lifetime. SetData fixes the owner, the config entry and the direction. Each Update then
 * moves the projectile, sweeps a sphere of radius DeathRange around it and checks the hits. Hits
 * carrying the owner's tag are skipped. The first qualifying hit deals damage and destroys the
 * object at once.
 */
using UnityEngine;
using System;

public class BombFour : MonoBehaviour
{
    private Animator animator;
    private int PropsId;
    private GameObject father;
    private float bombBeginTime;
    private bool hasPlayAudio;
    private Vector3 attackPosition;
    private Vector3 nor;

    private float currentUpDownSpeed = 1;
    private float hurt = 1;
    private float desTime = 6;
    private float speed = .6f;
    // Use this for initialization
    void Start()
    {
        animator = this.gameObject.GetComponent<Animator>();
        animator.Play("Idle");
        bombBeginTime = 0;
        hasPlayAudio = false;
        this.gameObject.tag = "Bomb";
    }
    public void SetData(int PropsId,GameObject go, Vector3 postion, bool b = false)
    {
        this.PropsId = PropsId;
        this.father = go;
        this.attackPosition = postion;
        // The direction is fixed once, from the current local position toward the target, and is
        // never re-aimed. Until SetData runs it stays zero, and normalizing a zero vector gives
        // zero, so the bomb does not move.
        nor = attackPosition - this.transform.localPosition;
        if (b)
        {            
            speed = 1f;
        }
    }
    void Move()
    {
        // Translation is in world space at speed units per second; at the default 0.6 the bomb
        // covers 0.6 × 6 = 3.6 units before the 6-second lifetime ends.
        this.transform.Translate(nor.normalized * Time.deltaTime * speed, Space.World);
    }
    // Update is called once per frame
    void Update()
    {
        Move();
        bombBeginTime += Time.deltaTime;
        RaycastHit[] hits;
        Props props = ConfigData.props[PropsId];
        // Start and end points are equal and the distance is 0, so this is an overlap test of a
        // sphere of radius DeathRange at the bomb. The mask keeps every layer except "UI".
        hits = Physics.CapsuleCastAll(transform.position, transform.position, props.DeathRange, Vector3.forward, 0, ~(1 << LayerMask.NameToLayer("UI")));
        for (int i = 0; i < hits.Length; i++)
        {
            // Skips colliders sharing the owner's tag, so a bomb never hits its own side.
            if ((null != father) && hits[i].collider.tag == father.tag)
            {
                continue;
            }
            // A hero is only hurt when the prop's SubType is not 1; for SubType 1 the hero is
            // passed over.
            if (hits[i].collider.tag.Equals("Hero") && props.SubType != 1)
            {
                HeroScript.instance.status.DieFuchtion(hurt);
                Destroy(this.gameObject);
                return;
            }
            if (hits[i].collider.tag.Contains("Monster"))
            {
                if (hits[i].collider.GetComponent<MonsterOneAI>() != null)
                {
                    hits[i].collider.GetComponent<MonsterOneAI>().status.DieFuchtion(1);
                }
                else if (hits[i].collider.GetComponent<MonsterTwoAI>() != null)
                {
                    hits[i].collider.GetComponent<MonsterTwoAI>().status.DieFuchtion(1);
                }
                else if (hits[i].collider.GetComponent<EnemyAIScript>() != null)
                {
                    hits[i].collider.GetComponent<EnemyAIScript>().status.DieFuchtion(1);
                }
                else
                {
                    hits[i].collider.GetComponent<HeroScript>().status.DieFuchtion(1);
                }
                // Returning right after Destroy stops the loop, so one bomb damages at most one
                // target.
                Destroy(this.gameObject);
                return;
            }
        }
        // Reaching here means nothing was hit this frame; the bomb expires once it has existed
        // longer than desTime (6 seconds).
        if (bombBeginTime > desTime)
        {
            Destroy(this.gameObject);
        }
    }
}
