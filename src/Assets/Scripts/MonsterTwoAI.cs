/*
 * Fires an aimed projectile at the hero while the hero is within ShootRange: time accumulates only
 * in range and, past attackTime, a ShootPrefab copy is spawned at this monster's cell centre,
 * rotated toward the hero and given a BombFour.
 */
using UnityEngine;

public class MonsterTwoAI : MonoBehaviour 
{
    public Status status;
    private float attackTime = 8;
	private float attackDis;
	public void init(Monster monster)
	{
		// Draws the firing interval once; without init the interval stays at 8 and attackDis stays
		// at 0, so it never fires.
		attackTime = Random.Range (monster.ShootTimeMin, monster.ShootTimeMax+1);
		attackDis = monster.ShootRange;
	}
	// Use this for initialization
	void Start () 
	{
        status = gameObject.AddComponent<Status>();
	}
    private float AttackCD;
	// Update is called once per frame
	void Update () 
	{
		if (Vector3.Distance(BattleMap.instance.heroScript.transform.localPosition, transform.localPosition) < attackDis)
		{
			AttackCD += Time.deltaTime;
			if (AttackCD > attackTime)
			{
				int x = BattleMap.PositionToCoordinateX(transform.localPosition.x);
				int y = BattleMap.PositionToCoordinateY(transform.localPosition.y);

				GameObject obj = GameObject.Instantiate(BattleMap.instance.ShootPrefab);
				obj.transform.parent = gameObject.transform.parent;
				obj.transform.localPosition = BattleMap.SetPosition(x, y);
				obj.transform.localScale = Vector3.one;
				Vector3 heroDirection = (BattleMap.instance.heroScript.transform.localPosition-
				                        transform.localPosition).normalized;
				// The negated atan2(x, y) turns local up toward the hero; a hero straight to the
				// right gives -90 degrees.
				obj.transform.rotation = Quaternion.Euler (new Vector3 (0, 0, -Mathf.Atan2(heroDirection.x, heroDirection.y)*Mathf.Rad2Deg));
                obj.AddComponent<BombFour>().SetData(494, gameObject, BattleMap.instance.heroScript.transform.localPosition, false);
				AttackCD = 0;
			}
		}
	}
}
