/*
 * Drives one grid-bound monster on the BattleMap: SetMonster sizes and configures it from a
 * Monster record, and Update then either runs its death countdown or makes it fall and patrol
 * through Move, which snaps it to a cell edge when the next cell is not empty. Each frame it keeps
 * itself listed in BattleMap.instance.monsterList under its current row, and it deactivates once
 * it is more than five rows from y_coordinate_old. OnTriggerStay handles contact with the object
 * named Hero: type 3 starts a delayed explosion through BoomMonsterToDie, PreToDie and
 * BoomOtherItem, and other types attack on a cooldown. On death it rolls a drop with
 * GetDropPropsId, grants rewards, clears its map cell and fires task triggers.
 */
using UnityEngine;
using System.Collections;

public class MonsterOneAI : MonoBehaviour 
{
    /// <summary>
    /// Animator state names passed to Animator.Play; they must match the state names in the child
    /// Animator's controller.
    /// </summary>
    private string Idle = "Idle";
    private string Die = "Die";
    private string ToDie = "ToDie";
    private string Left = "Left";
    private string Right = "Right";

	/// <summary>
	/// Grid cell passed to SetMonster; it is only read at death, to clear that cell in
	/// BattleMap.instance.mapData.
	/// </summary>
	private int x_borth_array;
	private int y_borth_array;
	public Monster monster;

	/// <summary>
	/// Fall speed in local units per second, applied as Move(0, -400 * deltaTime) while the cells
	/// below are empty.
	/// </summary>
	private float currentUpDownSpeed = 400;
	/// <summary>
	/// Base patrol speed; SetMonster multiplies it by monster.MoveSpeed, so MoveSpeed 1.5 gives
	/// 150.
	/// </summary>
	private float LeftRightSpeed = 100;
	/// <summary>
	/// Row of BattleMap.instance.monsterList this object is currently registered in; it starts at
	/// 0.
	/// </summary>
	private int MonsterListLayer;

	private Animator animator;
	private SpriteRenderer spriteRenderer;

	private bool toLeft = true;
    public Status status;

	/// <summary>
	/// Remaining hit points, copied from monster.Hp; Update removes one for each frame it sees
	/// status.isHurt.
	/// </summary>
	private int blood;

	/// <summary>
	/// Seconds the monster must stay blocked before it reverses; turnCD is reset to this on every
	/// frame it actually moves.
	/// </summary>
	private float TurnCDValue = 1; 
	private float turnCD;
	/// <summary>
	/// Must run before the first Update, because Update, OnTriggerStay and OnDisable all read
	/// monster.
	/// </summary>
	public void SetMonster(Monster monster, int x_borth_array, int y_borth_array)
	{
		this.x_borth_array = x_borth_array;
		this.y_borth_array = y_borth_array;
		this.monster = monster;
		blood = monster.Hp;
		LeftRightSpeed = LeftRightSpeed * monster.MoveSpeed;
		spriteRenderer = gameObject.GetComponentInChildren<SpriteRenderer>();
		// Gives this monster its own material copy so per-instance material changes do not reach
		// other sprites; OnDestroy releases it.
		spriteRenderer.material = Instantiate(spriteRenderer.material);
        gameObject.tag = "MonsterOne";
		// Flags are reset so a reused object can trigger its explosion again.
		HasPlayerIn = false;
		TimerForBoom = false;
		BoxCollider collider = gameObject.GetComponent<BoxCollider>();
		// The collider is a square of ActivateRange per side, and it sets how close the hero must
		// be for OnTriggerStay.
		collider.size = new Vector3(monster.ActivateRange, monster.ActivateRange, 0);
		gameObject.transform.GetChild(0).localScale = new Vector3(monster.Scal, monster.Scal, 1);
	}

	void OnDestroy()
	{
		// Releases the material copy made in SetMonster.
		Destroy(spriteRenderer.material);
	}

	// Use this for initialization
	void Start () 
	{
        animator = gameObject.GetComponentInChildren<Animator>();
        // Status is added at runtime, and BoomOtherItem and OnTriggerStay of other monsters read
        // it through this field.
        status = gameObject.AddComponent<Status>();
		
		animator.Play(Idle);
	}

    /// <summary>
    /// Probes the cell ahead of the leading edge, not the centre: with box_width 100 and
    /// widthBoxColliderLimit 10, moving right tests the cell 40 units right of the new centre. If
    /// that cell is empty the move is taken. Otherwise the monster snaps to its current cell's
    /// centre, pushed half the limit toward the motion (5 units here) on each moving axis, and an
    /// axis with zero motion keeps its current coordinate.
    /// </summary>
    private void Move(float x, float y)
    {
        Vector3 nextPositon = new Vector3(transform.localPosition.x + x, transform.localPosition.y + y, 0);

        float boxX = 0;
        float boxY = 0;


        if (x > 0)
        {
            boxX = BattleMap.box_width * 0.5f - BattleMap.widthBoxColliderLimit;
        }
        else if (x < 0)
        {
            boxX = (BattleMap.box_width * 0.5f - BattleMap.widthBoxColliderLimit) * -1;
        }

        if (y > 0)
        {
            boxY = BattleMap.box_height * 0.5f - BattleMap.heightBoxColliderLimit;
        }
        else if (y < 0)
        {
            boxY = (BattleMap.box_height * 0.5f - BattleMap.heightBoxColliderLimit) * -1;
        }

        int next_x_borth_array = BattleMap.PositionToCoordinateX(nextPositon.x + boxX);
        int next_y_borth_array = BattleMap.PositionToCoordinateY(nextPositon.y + boxY);

        if (BattleMap.instance.JudgeMapPointIsEmpty(next_x_borth_array, next_y_borth_array))
        {
            transform.localPosition = nextPositon;
        }
        else
        {
            int n_x = BattleMap.PositionToCoordinateX(transform.localPosition.x);
            int n_y = BattleMap.PositionToCoordinateY(transform.localPosition.y);

            Vector3 oldPosition = BattleMap.SetPosition(n_x, n_y);

            float x_f = 0;
            float y_f = 0;


            if (x > 0)
            {
                x_f = oldPosition.x + BattleMap.widthBoxColliderLimit * 0.5f;
            }
            else if (x < 0)
            {
                x_f = oldPosition.x + BattleMap.widthBoxColliderLimit * 0.5f * -1;
            }
            else
            {
                x_f = transform.localPosition.x;
            }

            if (y > 0)
            {
                y_f = oldPosition.y + BattleMap.heightBoxColliderLimit * 0.5f;
            }
            else if (y < 0)
            {
                y_f = oldPosition.y + BattleMap.heightBoxColliderLimit * 0.5f * -1;
            }
            else
            {
                y_f = transform.localPosition.y;
            }

            transform.localPosition = new Vector3(x_f, y_f, 0);
        }
    }

	/// <summary>
	/// Moves this object's registration from its old row list to the row y_array when the row
	/// changes, without adding duplicates. Separately, a row more than five away from
	/// BattleMap.instance.y_coordinate_old (for example 6 or -6) hides the boss bar for type 2 and
	/// deactivates the monster, and OnEnable clears its flags when it comes back.
	/// </summary>
	private void NeedUpdeteMonsterListLayer(int y_array)
	{
		if (MonsterListLayer != y_array && BattleMap.instance)
		{
			if (BattleMap.instance.monsterList [MonsterListLayer].monsterList.Contains (this.gameObject)) 
			{
				BattleMap.instance.monsterList [MonsterListLayer].monsterList.Remove (this.gameObject);
			}
			if (!BattleMap.instance.monsterList [y_array].monsterList.Contains (this.gameObject)) 
			{
				BattleMap.instance.monsterList [y_array].monsterList.Add (this.gameObject);
			}
			MonsterListLayer = y_array;
		}
		if (MonsterListLayer-BattleMap.instance.y_coordinate_old < -5 || MonsterListLayer-BattleMap.instance.y_coordinate_old > 5) 
		{
			if (monster.type == 2)
			{
				BattleMap.instance.bossBlood.gameObject.SetActive (false);
			}
			gameObject.SetActive (false);
		}
	}



    // Update is called once per frame
    void Update()
    {
		// While paused, nothing advances, including the death timer and attack cooldown.
		if (BattleMap.instance && BattleMap.instance.gameStop)
		{
			return;
		}
		if (monster.type == 2)
		{
			if (!BattleMap.instance.bossBlood.gameObject.activeSelf)
			{
				BattleMap.instance.bossBlood.gameObject.SetActive (true);
			}
			// Boss bar shows the remaining fraction, for example blood 30 of Hp 120 gives 0.25.
			BattleMap.instance.bossBlood.blood.fillAmount = (float)blood/monster.Hp;
		}

		if (monster.AI == 3)
		{
			// AI 3 monsters finish their death delay sooner, after 1.6 s instead of 2 s.
			delayDieTime = 1.6f;
		}
		else
		{
			delayDieTime = 2f;
		}

		Monster m = monster;
		// A hit that leaves blood above zero clears isHurt and ends the frame. Once blood reaches
		// zero isHurt stays set, so each later frame removes another point, adds deltaTime to
		// dieOverTime and plays Die until delayDieTime passes and cleanup runs.
		if (status.isHurt)
        {
			blood -= 1;
			if (blood > 0)
			{
				status.isHurt = false;
				return;
			}
			
			if (!status.isDie)
			{
				status.isDie = true;
			}
			if (status.dieOverTime < delayDieTime)
			{
				status.dieOverTime += Time.deltaTime;
			}
            else
            {
				if (BattleMap.instance.monsterList [MonsterListLayer].monsterList.Contains (this.gameObject)) 
				{
					BattleMap.instance.monsterList [MonsterListLayer].monsterList.Remove (this.gameObject);
				}
				int x = BattleMap.PositionToCoordinateX(transform.localPosition.x);
				int y = BattleMap.PositionToCoordinateY(transform.localPosition.y);

				// A drop needs both a map item in the death cell and a drop table for m.props, and
				// GetDropPropsId returning 0 skips it.
				if (BattleMap.instance.mapItemArray[x, y] != null && ConfigData.drops.ContainsKey(m.props))
				{
					int dropPropsId = GetDropPropsId(m.props);
					if (dropPropsId > 0 && ConfigData.props.ContainsKey(dropPropsId))
					{
						int index = 0;
						// Reuses the first inactive pooled goods object; only if all are active is
						// a new MapGoods instance created under the cell and added to the pool.
						for (index = 0; index < BattleMap.instance.cacheGoodsObject.Count; index++)
						{
							if (!BattleMap.instance.cacheGoodsObject[index].activeSelf)
								break;
						}
						GameObject go = null;
						if (index < BattleMap.instance.cacheGoodsObject.Count)
						{
							go = BattleMap.instance.cacheGoodsObject[index];
						}
						else
						{
							go = NGUITools.AddChild(BattleMap.instance.mapItemArray[x, y].gameObject, Resources.Load("MapGoods") as GameObject);
							BattleMap.instance.cacheGoodsObject.Add(go);
						}

						go.SetActive(true);
						go.transform.parent = BattleMap.instance.mapItemArray[x, y].transform;
						go.transform.localPosition = Vector3.zero;

						Props _props = ConfigData.props[dropPropsId];
						// A pooled object may still carry the component from its last use, so both
						// kinds are removed before the one matching the prop type is added.
						if (go.GetComponent<FunctionProps>())
						{
							Destroy(go.GetComponent<FunctionProps>());
						}
						if (go.GetComponent<GoodItem>())
						{
							Destroy(go.GetComponent<GoodItem>());
						}
						if (_props.Type == (int)PropType.FunctionProp)
						{
							FunctionProps fp = go.AddComponent<FunctionProps>();
							fp.SetData(_props);
						}
						else
						{
							GoodItem item = go.AddComponent<GoodItem>();
							item.SetData(_props);
						}

					}
				}
				if (ConfigData.props.ContainsKey(m.rewardProps))
				{
					// The reward prop goes straight into the bag, and a tip with its name is
					// spawned under this monster's parent.
					GameDataScript.BagPropsAdd(m.rewardProps, 1);

					GameObject tempObj = NGUITools.AddChild(gameObject.transform.parent.gameObject, BattleMap.instance.tipsPrefab);
					tempObj.transform.localPosition = Vector3.zero;
					tempObj.AddComponent<ShowTips>().SetData(ConfigData.props[m.rewardProps].Name);
				}

                int temp = BattleMap.instance.mapData[x_borth_array, y_borth_array];
                // Integer division keeps only the thousands and above, so 12345 becomes 12000 and
                // the low three digits of the cell code are cleared.
                BattleMap.instance.mapData[x_borth_array, y_borth_array] = temp / 1000 * 1000;
				if (m.type == 2)
				{
					HeroScript.instance.Victory();
				}
				// Type 3 monsters do not count as kills for tasks or trophies.
				if (m.type != 3)
				{
					TaskScript.Instance.TaskTrigger(TaskScript.KILL_MONSTER, m.ID, 1);
					TrophyScript.Instance.TrophyTrigger(TrophyScript.KILL_MONSTER, 1);
				}
                // Destroy takes effect at the end of the frame, so the Die animation call below
                // still runs.
                Destroy(gameObject);
            }
            animator.Play(Die);
        }
        else
        {
			int x_array = BattleMap.PositionToCoordinateX(transform.localPosition.x);
			int y_array = BattleMap.PositionToCoordinateY(transform.localPosition.y);
            Vector3 posit = BattleMap.SetPosition(x_array, y_array);
            int x_left_array = BattleMap.PositionToCoordinateLeftX(transform.localPosition.x);
            int x_Right_array = BattleMap.PositionToCoordinateRightX(transform.localPosition.x);

            YY yy = BattleMap.PositionToCoordinateLeftRightYY(transform.localPosition.y);
            int y_Down_array = BattleMap.PositionToCoordinateDownY(transform.localPosition.y);
            int y_Up_array = BattleMap.PositionToCoordinateUpY(transform.localPosition.y);

            XX xx = BattleMap.PositionToCoordinateUpDownXX(transform.localPosition.x);

            // Falls only when both columns under its width (xx.x1 and xx.x2) are empty in the row
            // below.
            bool AtDownHeight = BattleMap.instance.JudgeMapPointIsEmpty(xx.x1, y_Down_array) && BattleMap.instance.JudgeMapPointIsEmpty(xx.x2, y_Down_array);


            if (AtDownHeight)
            {
				// AI 3 monsters fall but never change animation or patrol.
				if (m.AI != 3)
					animator.Play(Idle);
                Move(0, currentUpDownSpeed * -1 * Time.deltaTime);
            }
            else
            {
				if (m.AI != 3)
				{
					// A side counts as open only if both rows the body spans (yy.y1 and yy.y2) are
					// empty, and the down point is true when the cell below that side is empty,
					// meaning a ledge.
					bool AtLeftWidth = BattleMap.instance.JudgeMapPointIsEmpty(x_left_array, yy.y1) && BattleMap.instance.JudgeMapPointIsEmpty(x_left_array, yy.y2);
					bool AtRightWidth = BattleMap.instance.JudgeMapPointIsEmpty(x_Right_array, yy.y1) && BattleMap.instance.JudgeMapPointIsEmpty(x_Right_array, yy.y2);
					bool AtLeftDownPoint = BattleMap.instance.JudgeMapPointIsEmpty(x_left_array, y_Down_array);
					bool AtRightDownPoint = BattleMap.instance.JudgeMapPointIsEmpty(x_Right_array, y_Down_array);

					if (turnCD > 0)
					{
						turnCD -= Time.deltaTime;
					}
					// Blocked on both sides: it stands idle and keeps its current direction.
					if (!AtLeftWidth && !AtRightWidth)
					{
						animator.Play(Idle);

					}
					else
					{
						if (toLeft)
						{
							// It walks only where the side is open and floor exists ahead, so it
							// never steps off a ledge. When it cannot walk, it reverses only after
							// turnCD has counted down from 1 s.
							if (AtLeftWidth && !AtLeftDownPoint)
							{
								animator.Play(Left);
								Move(LeftRightSpeed * Time.deltaTime * -1, 0);
								turnCD = TurnCDValue;
							}
							else
							{
								if (turnCD <= 0)
									toLeft = false;
							}
						}
						else
						{
							if (AtRightWidth && !AtRightDownPoint)
							{
								animator.Play(Right);
								Move(LeftRightSpeed * Time.deltaTime, 0);
								turnCD = TurnCDValue;
							}
							else
							{
								if (turnCD <= 0)
									toLeft = true;
							}
						}
					}
				}
            }



            // Uses the row computed before this frame's Move, so a row change is registered one
            // frame late.
            NeedUpdeteMonsterListLayer(y_array);
			// Attack cooldown advances only while the monster is alive and not hurt.
			AttackCD += Time.deltaTime;
        }
    }
	private bool HasPlayerIn;
	private bool TimerForBoom;

	/// <summary>
	/// Waits Activatetime seconds, then, if the fuse is still set, plays the bomb sound. If the
	/// monster was not already hurt, it kills itself through DieFuchtion and damages everything in
	/// range.
	/// </summary>
	IEnumerator PreToDie(bool force)
	{
		yield return new WaitForSeconds(monster.Activatetime);

		if (TimerForBoom == true)
		{

			bool isBoom = true;
			if (isBoom || force)
			{
				AudioManager.instance.PlayBomb();
				if (status.isHurt == false)
				{
					status.DieFuchtion(1f);
					BoomOtherItem();
				}
			}
			else
			{
				animator.Play(Idle);
				TimerForBoom = false;
			}
		}
	}

	private void BoomOtherItem()
	{
		// A capsule with equal start and end points and zero cast distance acts as a sphere of
		// radius DeathRange around the monster, tested against every layer except UI.
		RaycastHit[] hits = Physics.CapsuleCastAll(transform.position, transform.position, 
		                                           monster.DeathRange, Vector3.forward, 0, ~(1<<(LayerMask.NameToLayer ("UI"))));
		for (int i = 0; i < hits.Length; i++) 
		{
			if (hits[i].collider.gameObject == this.gameObject)
				continue;

			MonsterOneAI item = hits[i].collider.gameObject.GetComponent<MonsterOneAI>();
			MapItemBox itemBox = hits[i].collider.gameObject.GetComponent<MapItemBox>();

			// Active boxes whose soil Type is above 0 are reset with value 3; an inactive box
			// falls through to the monster and hero checks.
			if (itemBox != null && itemBox.gameObject.activeInHierarchy)
			{
				if (itemBox.soil.Type > 0)
				{
					itemBox.ResetSoil(BattleMap.PositionToCoordinateX(itemBox.transform.localPosition.x), 
					                  BattleMap.PositionToCoordinateY(itemBox.transform.localPosition.y), 3);
				}
			}
			else if (item != null && item.monster.AI == 3)
			{
				// Chains the blast to other AI 3 monsters that are not yet hurt, forcing their
				// explosion.
				if (item.status.isHurt == false)
				{
					item.BoomMonsterToDie(true);
				}
			}
			else if (hits[i].collider.gameObject.name == "Hero")
			{
				hits[i].collider.gameObject.GetComponent<Status>().DieFuchtion(1f);
			}
		}
	}
	/// <summary>
	/// Entry point for killing this monster from outside: AI 3 monsters explode, and others die
	/// through Status.DieFuchtion(1).
	/// </summary>
	public void MonsterToDie()
	{
		if (monster.AI == 3)
		{
			BoomMonsterToDie(true);
		}
		else
		{
			status.DieFuchtion(1);
		}
	}
    public void BoomMonsterToDie(bool force)
    {
        // Setting TimerForBoom stops OnTriggerStay from starting a second fuse while this one
        // runs.
        animator.Play(ToDie);
		TimerForBoom = true;
		StartCoroutine(PreToDie (force));
    }

    void OnTriggerStay(Collider collider)
	{
		// HasPlayerIn is overwritten by every collider that stays in the trigger, so it reflects
		// only the latest one.
		HasPlayerIn = collider.gameObject.name=="Hero";
		if (HasPlayerIn)
		{
			if (monster.type == 3)//mine
			{
				if (TimerForBoom == false)
				{
					BoomMonsterToDie(false);
				}
			}
			else if (AttackCD >= 1.5f && !status.isHurt)
			{
				AttackCD = 0;
                if (collider.gameObject.GetComponent<Status>().IsBurnEffect())
                {
                    status.DieFuchtion(1f);
                }
                else
                {
                    collider.gameObject.GetComponent<Status>().DieFuchtion(0);
                }
			}
		}
	}
    /// <summary>
    /// Seconds since the last attack; OnTriggerStay attacks and resets it once it reaches 1.5.
    /// </summary>
    private float AttackCD;
    private float delayDieTime = 2f;
	/// <summary>
	/// Hides the boss bar whenever a boss is disabled or destroyed.
	/// </summary>
	void OnDisable()
	{
		if (monster.type == 2)
		{
			BattleMap.instance.bossBlood.gameObject.SetActive (false);
		}
	}
	void OnEnable()
	{
		HasPlayerIn = false;
		TimerForBoom = false;
	}

	/// <summary>
	/// Picks an item by cumulative weight: the roll is uniform over 1 to total, since Random.Range
	/// with ints excludes the upper bound. With weights 3 and 5 and total 8, rolls 1 to 3 give
	/// item1 and 4 to 8 give item2. It returns 0 when total is not positive or the roll exceeds the
	/// sum of all ten weights.
	/// </summary>
	private int GetDropPropsId(int DropId)
	{
		Drop drop = ConfigData.drops [DropId];
		int random = 0;
		if (drop.total > 0)
		{
			int max = UnityEngine.Random.Range (1, drop.total+1);
			random += drop.weight1;
			
			if (max <= random)
			{
				return drop.item1;
			}
			random += drop.weight2;
			if (max <= random)
			{
				return drop.item2;
			} 
			random += drop.weight3;
			if (max <= random)
			{
				return drop.item3;
			}
			random += drop.weight4;
			if (max <= random)
			{
				return drop.item4;
			} 
			random += drop.weight5;
			if (max <= random)
			{
				return drop.item5;
			}
			random += drop.weight6;
			if (max <= random)
			{
				return drop.item6;
			} 
			random += drop.weight7;
			if (max <= random)
			{
				return drop.item7;
			}
			random += drop.weight8;
			if (max <= random)
			{
				return drop.item8;
			} 
			random += drop.weight9;
			if (max <= random)
			{
				return drop.item9;
			}
			random += drop.weight10;
			if (max <= random)
			{
				return drop.item10;
			} 
		}

		return 0;
	}
}
