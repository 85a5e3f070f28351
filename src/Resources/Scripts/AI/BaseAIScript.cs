/*
 * Drives a grid-based AI combatant or base in one of two modes chosen by monster.AI, 4 or 5, and
 * also handles its health, carried bag prop and skill use. aiInit must run before Unity calls
 * Start, because Start reads monster.Camp; Start then adds the Status component that Update relies
 * on. Each frame Update handles damage and death, or calls RoutingStatus. RoutingStatus steps
 * movement and, once per think interval, dispatches on aiStatus. Thinking picks a target and runs
 * an A* search over BattleMap cells. The resulting cell ids are queued in PathQueue and consumed
 * cell by cell by ActionMove.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class BaseAIScript : MonoBehaviour {

	/// <summary>
	/// Animator state names passed to animator.Play; each must match a state in the child Animator
	/// controller.
	/// </summary>
	public const string Idle = "Idle";
	public const string Left = "Left";
	public const string Right = "Right";
	public const string Fly = "Fly";
	public const string Fall = "Fall";
	public const string DugL = "DugL";
	public const string DugR = "DugR";
	public const string DugD = "DugD";
	public const string FlyL = "FlyL";
	public const string FlyR = "FlyR";
	public const string Die = "Die";
	public const string VictoryP = "Victory";

	/// <summary>
	/// Vertical movement speed in local units per second; aiInit resets it to 100 and then scales
	/// or zeroes it by mode.
	/// </summary>
	protected float currentUpDownSpeed = 100;
	
	protected float LeftRightSpeed = 100;
	
	protected AIStatus aiStatus;
	
	protected bool toLeftRight = true;
	
	protected bool AiStarted;

	/// <summary>
	/// Countdown to the next state-machine dispatch in RoutingStatus; it is refilled from
	/// AiInitEcho. Mode 5 never sets either value, so both stay 0 and the dispatch runs every
	/// frame.
	/// </summary>
	protected float AiEcho;

	protected float AiInitEcho;

	protected int AiSkill;
	
	/// <summary>
	/// Countdown in seconds until StatusUse fires; AiSkillCdInit is the value it refills to.
	/// </summary>
	protected float AiSkillCd;

	protected float AiSkillCdInit;
	
	/// <summary>
	/// Grid cell the unit was spawned on; respawn returns here, and StatusDie clears map data at
	/// this cell.
	/// </summary>
	protected int x_borth_array;
	
	protected int y_borth_array;
	
	/*monster*/
	protected Monster monster;
	
	protected float delayDieTime = 2;
	
	/// <summary>
	/// Index of the BattleMap.monsterList row this object is currently registered in, kept in step
	/// with grid Y by NeedUpdeteMonsterListLayer.
	/// </summary>
	protected int MonsterListLayer;
	
	protected Animator animator;
	
	protected SpriteRenderer spriteRenderer;
	
	protected bool BeginMove;
	
	public Status status;
	
	/// <summary>
	/// Current and maximum hit points; each hurt frame costs one point, and the health bars show
	/// blood/bloodMax.
	/// </summary>
	protected int blood = 0;
	
	protected int bloodMax = 0;
	
	/// <summary>
	/// Ensures the bar colours are copied from the sprite only once per init instead of on every
	/// sync.
	/// </summary>
	private bool isSetColor = false;
	
	protected GameObject MyBloodGo;
	
	protected GameObject MyBaseGo;
	
	/// <summary>
	/// Cooldown that must pass below zero before CanGetPropsFromOther returns true; Update counts
	/// it down.
	/// </summary>
	public float GetPropsCd;

	/// <summary>
	/// Config id of the carried bag prop, or 0 when empty; a non-zero value slows Move by 25% and
	/// steers AiThinking.
	/// </summary>
	protected int BagPropsId;
	
	protected UISprite Bag;
	
	
	public Animator CurelEffector;
	
	public Animator SpeedEffector;
	
	public Animator StopEffector;
	
	public Animator FrozenEffector;
	
	public Animator InvincibleEffector;
	
	public Animator MarkedEffector;
	
	
	private float HeroScalX = 0.85f;
	
	private float HeroScalY = 0.8f;
	
	private MoveType moveType = MoveType.fllowHero;
	
	
			
	/// <summary>
	/// A* open and closed sets keyed by cell id; they are cleared at the start of every search.
	/// </summary>
	private Dictionary<string,AStartCell> OpenDic = new Dictionary<string, AStartCell>();

	private Dictionary<string,AStartCell> CloseDic = new Dictionary<string, AStartCell>();
	
	/// <summary>
	/// Set by StatusMoving and AiThinking but not read by any of this class's methods.
	/// </summary>
	private bool NeedResterTarget;
	
	/// <summary>
	/// Id and coordinates of the current search's goal cell; the id uses the same "c"+x+"-"+y
	/// format that AStartCell ids must match.
	/// </summary>
	private string Bid;

	private int Bx;
	
	private int By;
	
	/// <summary>
	/// Cell ids from the path, start cell first; ActionMove dequeues them one at a time.
	/// </summary>
	private Queue PathQueue;
	
	/// <summary>
	/// Path built goal-first, with ids joined by '_', written by WriteLowestPath.
	/// </summary>
	private string RetPath;
	
	/// <summary>
	/// Cell currently being walked to; (0,0) means there is no target yet, which makes ActionMove
	/// dequeue the next cell.
	/// </summary>
	private int targetX;
	
	private int targetY;
	
	/// <summary>
	/// Shorthand for aiInit that also assigns a random display name in mode 4.
	/// </summary>
	protected void aiInit(Monster monster,int x,int y){
		aiInit(monster,x,y,true);
	}
	
	/// <summary>
	/// Resets the unit for a fresh life. Update also calls it on respawn with changeName false, in
	/// which case status already exists and the bag and buffs are reset.
	/// </summary>
	protected void aiInit(Monster monster, int x, int y, bool changeName)
	{
		ChangeStatus(AIStatus.thinking);
		x_borth_array = x;
		y_borth_array = y;

		this.monster = monster;
		currentUpDownSpeed = 100;
		LeftRightSpeed = 100;
		// The material is copied once so that per-object changes don't alter the shared material
		// used by other units.
		if (spriteRenderer == null) {
			spriteRenderer = gameObject.GetComponentInChildren<SpriteRenderer>();
			spriteRenderer.material = Instantiate(spriteRenderer.material);
		}
		
		BoxCollider collider = gameObject.GetComponent<BoxCollider>();
		// The box collider is square, with ActivateRange as its side; the Z size is 0.
		collider.size = new Vector3(monster.ActivateRange, monster.ActivateRange, 0);
		BeginMove = false;
		GetPropsCd = 2;
		isSetColor = false;
		// Mode 5 units stay in place with zero speed, use a fixed 5 s skill cooldown and take
		// their HP from JJCAiBaseHp.
		if (monster.AI == 5)
		{
			gameObject.transform.GetChild(0).localScale = new Vector3(monster.Scal, monster.Scal, 1);
			currentUpDownSpeed = 0;
			LeftRightSpeed = 0;

			MyBaseGo = gameObject;
			AiSkill = 0;
			AiSkillCd = 5;
			AiSkillCdInit = 5;
			blood = JJCScript.Instance.JJCAiBaseHp(monster.Camp);
			bloodMax = blood;
		}
		else if (monster.AI == 4)
		{
			// Mode 4 units take their think interval, skill, HP and a speed multiplier from
			// JJCScript. For example, a rate of 1.5 gives 150 units/s both horizontally and
			// vertically.
			gameObject.transform.localScale = new Vector3(HeroScalX, HeroScalY, 1);
			float JJCAiR = JJCScript.Instance.JJCAiEcho();
			AiEcho = JJCAiR;
			AiInitEcho = JJCAiR;
			
			AiSkill = JJCScript.Instance.JJCAiSkillID();
			AiSkillCd = JJCScript.Instance.JJCAiSkillCD();
			AiSkillCdInit = AiSkillCd;
			blood = JJCScript.Instance.JJCAiHp();
			bloodMax = blood;
			float speedRate = JJCScript.Instance.JJCAiSpeed();
			LeftRightSpeed *= speedRate;
			currentUpDownSpeed *= speedRate;
			
			FindBaseEnemyGo();
			
			AiEffectScript aiEff = transform.GetComponent<AiEffectScript>();
			Bag = aiEff.Bag;
			BagPropsId = 0;
			Bag.gameObject.SetActive(false);
			// Random.Range with ints excludes the upper bound, so camp 3 draws a rank entry from
			// 1–100, camp 4 from 101–200 and camp 5 from 201–400.
			if (changeName == true) {
				switch(monster.Camp){
				case 3:
					int randomR = Random.Range(1,101);
					aiEff.EnemyName.text = ConfigData.rank[randomR].Name;
					break;
				case 4:
					int randomG = Random.Range(101,201);
					aiEff.EnemyName.text = ConfigData.rank[randomG].Name;
					break;
				case 5:
					int randomB = Random.Range(201,401);
					aiEff.EnemyName.text = ConfigData.rank[randomB].Name;
					break;
				}
			}
			
			CurelEffector = aiEff.CurelEffector;
			SpeedEffector = aiEff.SpeedEffector;
			StopEffector = aiEff.StopEffector;
			FrozenEffector = aiEff.FrozenEffector;	
			InvincibleEffector = aiEff.InvincibleEffector;
			MarkedEffector = aiEff.MarkedEffector;

			// status is null on the first init, because Start has not yet added it, so this block
			// runs only on respawn. If the unit's base already has no HP, the unit comes back at 0
			// blood; MyBloodGo was found by the earlier init.
			if(status != null){
				status.ResetAll();
				if(MyBaseGo != null){
					if(MyBaseGo.transform.GetComponent<HomeTownAIScript>().blood <= 0){
						EnemyBloodScript eb = MyBloodGo.GetComponent<EnemyBloodScript>();
						eb.enemySlider.value = 0;
						eb.baseBlood.text = "0";
						blood = 0;
					}
				}
			}
		}
		
		// Uses the first direct child tagged EnemyBlood as the health-bar object.
		foreach (Transform child in transform) {
			if(child.gameObject.tag == "EnemyBlood"){
				MyBloodGo = child.gameObject;
				break;
			}
		}
		
		// DoSynBlood restarts itself every second, so stopping all coroutines first keeps a
		// respawn from stacking a second sync loop.
		StopAllCoroutines();
		TimerSynBlood();
		
		// Nothing runs in Update until this 5-second delay has passed.
		StartCoroutine(SetAiStarted());
	}
	
	/// <summary>
	/// Sets AiStarted after a 5-second real-time wait and never clears it.
	/// </summary>
	IEnumerator SetAiStarted()
	{
		yield return new WaitForSeconds(5);
		AiStarted = true;
	}

	
	/// <summary>
	/// Caches the first HomeTown whose EnemyCamp() equals this unit's camp; it does nothing once
	/// MyBaseGo is set.
	/// </summary>
	private void FindBaseEnemyGo(){
		if(MyBaseGo != null){
			return;
		}

		GameObject[] goList = GameObject.FindGameObjectsWithTag("HomeTown");
		foreach(GameObject hgo in goList){
			if(hgo.transform.GetComponent<HomeTownAIScript>().EnemyCamp() == monster.Camp){
				MyBaseGo = hgo;
				break;
			}
		}
	}
	
	/// <summary>
	/// With probability JJCAiAttackPlayerRate, it returns the HomeTown whose EnemyCamp() is 1, or
	/// null if there is none. Otherwise it returns the nearest HomeTown of a different camp. For
	/// example, a rate of 0.3 with a roll of 0.2 chooses camp 1.
	/// </summary>
	private GameObject FindLastBaseEnemyGo(){
		float rate = Random.Range(0,1.0f);
		bool attackToPlayer = false;
		if(JJCScript.Instance.JJCAiAttackPlayerRate() > rate){
			attackToPlayer = true;
		}

		float lastDis = -1;
		GameObject lastGo = null;
		GameObject[] goList = GameObject.FindGameObjectsWithTag("HomeTown");
		foreach(GameObject hgo in goList){
			if(attackToPlayer == true){
				if(hgo.transform.GetComponent<HomeTownAIScript>().EnemyCamp() == 1){
					lastGo = hgo;
					break;
				}
			}else{
				if(hgo.transform.GetComponent<HomeTownAIScript>().EnemyCamp() != monster.Camp){
					if(lastDis == -1){
						lastDis = Vector3.Distance(transform.localPosition, hgo.transform.localPosition);
						lastGo = hgo;
					}else{
						float dis = Vector3.Distance(transform.localPosition, hgo.transform.localPosition);
						if(dis < lastDis){
							lastDis = dis;
							lastGo = hgo;
						}
					}
				}
			}
		}
		return lastGo;
	}
	
	/// <summary>
	/// Runs after aiInit: caches the Animator, adds the Status component and tints the sprite by
	/// camp. Only camps 3, 4 and 5 get a tint.
	/// </summary>
	protected void Start()
	{
		animator = gameObject.GetComponentInChildren<Animator>();
		
		status = gameObject.AddComponent<Status>();
		animator.Play(Idle);
		switch(monster.Camp){
		case 3:
			gameObject.GetComponentInChildren<SpriteRenderer>().color = new Color(1.0f, 0.349f, 0f);
			break;
		case 4:
			gameObject.GetComponentInChildren<SpriteRenderer>().color = new Color(0.404f, 1f,0f);
			break;
		case 5:
			gameObject.GetComponentInChildren<SpriteRenderer>().color = new Color(0, 0.651f,1f);
			break;
		}
	}

	
	
	/// <summary>
	/// The A* path moves in four directions, so each step changes either X or Y. A change in X
	/// selects horizontal motion and otherwise motion is vertical.
	/// </summary>
	private void isToLeftRight(int mx,int tx){
		if(mx != tx){
			toLeftRight = true;
		}else{
			toLeftRight = false;
		}
	}
	
	/// <summary>
	/// 移动
	/// </summary>
	protected void ActionMove()
	{

		// Current grid cell; it is used to choose the axis and to test the cell at ay+1 for the
		// Fly animation.
		int ax = BattleMap.PositionToCoordinateX(transform.localPosition.x);
		int ay = BattleMap.PositionToCoordinateY(transform.localPosition.y);

		Vector3 MovePos = BattleMap.SetPosition(targetX,targetY);

        float dis = Vector3.Distance(transform.localPosition, MovePos);
       
        // A waypoint counts as reached within 10 units, and the unit is then snapped onto its cell
        // centre. This absorbs the overshoot from frame-sized steps. The (0,0) case covers the
        // first frame after a new path, when no waypoint has been taken yet.
        if (dis <= 10 || (targetX==0 && targetY==0))
        {
            if(targetX > 0){
				transform.localPosition = BattleMap.SetPosition(targetX,targetY);
			}
			// The first id dequeued is the start cell itself, which the unit was already snapped
			// to in DoFindMovePath.
			if(PathQueue.Count > 0){
				string key = (string)PathQueue.Dequeue();
				AStartCell cell = CloseDic[key];
				targetX = cell.X;
				targetY = cell.Y;
				isToLeftRight(ax,targetX);
			}else{
				// The path is finished: idle or fly depending on whether cell (ax, ay+1) is empty,
				// clear the target, and return to thinking so the next decision can pick a new
				// goal.
				if(BattleMap.instance.JudgeMapPointIsEmpty(ax,ay+1) == true){
					animator.Play(Fly);
				}else{
					animator.Play(Idle);
				}
				targetX = 0;
				targetY = 0;
				ChangeStatus(AIStatus.thinking);
				if(BattleMap.instance.gameType == GameType.JJCGuidMode
							&& moveType == MoveType.fllowPos){
					TaskScript.Instance.teachEnd = true;
					TaskScript.Instance.canMove = true;
				}
			}
        }
        else if (toLeftRight == true)
        {
			
            if (MovePos.x > transform.localPosition.x)
            {
				if(BattleMap.instance.JudgeMapPointIsEmpty(ax,ay+1) == true){
					animator.Play(Fly);
				}else{
					animator.Play(Right);
				}
                
                // The sprite is flipped through a negative X scale; the health bar is rotated 180°
                // so it is not shown mirrored.
                transform.localScale = new Vector3(-HeroScalX, HeroScalY, 1);
				MyBloodGo.transform.eulerAngles = new Vector3(0, -180, 0);
                Move(LeftRightSpeed * Time.deltaTime, 0);
            }
            else if (MovePos.x < transform.localPosition.x)
            {
				if(BattleMap.instance.JudgeMapPointIsEmpty(ax,ay+1) == true){
					animator.Play(Fly);
				}else{
					animator.Play(Left);
				}
                
                transform.localScale = new Vector3(HeroScalX, HeroScalY, 1);
				MyBloodGo.transform.eulerAngles = new Vector3(0, 0, 0);
                Move(LeftRightSpeed * Time.deltaTime * (-1), 0);
            }
        }
        else if (MovePos.y < transform.localPosition.y)
        {
            animator.Play(Fall);
            Move(0, currentUpDownSpeed * (-1) * Time.deltaTime);
        }
        else if(MovePos.y > transform.localPosition.y)
        {
            animator.Play(Fly);
            Move(0, currentUpDownSpeed * Time.deltaTime);
        }

    }
	
	/// <summary>
	/// 移动计算
	/// </summary>
	/// <param name="x">The x coordinate.</param>
	/// <param name="y">The y coordinate.</param>
	protected void Move(float x, float y)
	{
		/// <summary>
		/// 加力
		/// </summary>
		if (status.IsSpeedEffect())
		{
			// The modifiers are applied in order. For example, a 2-unit step becomes 2.5 with a
			// speed buff, 0 when stunned, then is scaled by the frozen rate, and is multiplied by
			// 0.75 while a bag prop is carried (2.5 → 1.875).
			x *= 1.25f;
			y *= 1.25f;
		}
		
		/// <summary>
		/// 晕眩
		/// </summary>
		if (status.IsStopEffect())
		{
			x = 0;
			y = 0;
		}
		
		/// <summary>
		/// 冰冻
		/// </summary>
		if (status.IsFrozenEffect())
		{
			float rate = status.FrozenEFFectSpeedRate();
			x *= rate;
			y *= rate;
		}
		if (BagPropsId > 0)
		{
			x *= 0.75f;
			y *= 0.75f;
		}
		Vector3 Targetpos = new Vector3(transform.localPosition.x + x, transform.localPosition.y + y, 0);
		transform.localPosition = Targetpos;

	}

	/// <summary>
	/// 需要重新计算所在列
	/// </summary>
	protected void NeedUpdeteMonsterListLayer()
	{
		// Moves this object between BattleMap row lists when its grid Y changes, so each object
		// stays in only one row list.
		int newy = BattleMap.PositionToCoordinateY(transform.localPosition.y);
		if(MonsterListLayer != newy && BattleMap.instance){
			if(BattleMap.instance.monsterList[MonsterListLayer].monsterList.Contains(gameObject)){
				BattleMap.instance.monsterList[MonsterListLayer].monsterList.Remove(gameObject);
			}
			if(!BattleMap.instance.monsterList[newy].monsterList.Contains(gameObject)){
				BattleMap.instance.monsterList[newy].monsterList.Add(gameObject);
			}
			MonsterListLayer = newy;
		}
	}

	
	
	/// <summary>
	/// 改变状态
	/// </summary>
	/// <param name="status">Status.</param>
	protected void ChangeStatus(AIStatus status)
	{
		// Re-entering the current state is ignored. Leaving moving clears BeginMove, which stops
		// ActionMove from running until StatusMoving sets it again.
		if(aiStatus == status){
			return;
		}
		if(aiStatus == AIStatus.moving){
			BeginMove = false;
		}
		aiStatus = status;
	}
	
	protected void ChangeMoveStatus(MoveType status){
		moveType = status;
	}
	/// <summary>
	/// 状态机
	/// </summary>
	protected void RoutingStatus()
	{
		// Movement runs every frame, but decisions only run when AiEcho expires.
		if(BeginMove){
			ActionMove();
		}
		// In mode 4, while the unit is alive, it uses a skill each time AiSkillCd runs out and
		// then refills the cooldown.
		if(monster.AI == 4 && status.isDie == false){
			if(AiSkillCd > 0){
				AiSkillCd -= Time.deltaTime;
			}else{
				AiSkillCd = AiSkillCdInit;
				StatusUse();
			}
		}
		if (AiEcho > 0)
		{
			AiEcho -= Time.deltaTime;
		}
		else
		{
			AiEcho = AiInitEcho;
			switch (aiStatus)
			{
			case AIStatus.idle:
				StatusIdle();
				break;
			case AIStatus.thinking:
				StatusThinking();
				break;
			case AIStatus.moving:
				StatusMoving();
				break;
			case AIStatus.die:
				StatusDie();
				break;
			}
		}

	}
	
	/// <summary>
	/// 空闲
	/// </summary>
	protected void StatusIdle()
	{

	}
	
	/// <summary>
	/// 移动
	/// </summary>
	protected void StatusMoving()
	{

		// Enables per-frame ActionMove along the queued path.
		BeginMove = true;
		switch(moveType){
		case MoveType.fllowHero:
			NeedResterTarget = true;
			break;
		case MoveType.fllowNpc:
			NeedResterTarget = true;
			break;
		case MoveType.eatProps:
			NeedResterTarget = true;
			break;
		default:
			NeedResterTarget = false;
			break;
		}
	}

	/// <summary>
	/// 思考
	/// </summary>
	protected void StatusThinking()
	{
		// Mode 5 units never path; they drop to idle after their first think.
		if(monster.AI == 5){
			ChangeStatus(AIStatus.idle);
			return;
		}

		// In guide mode autonomous thinking is off; movement there comes only through the public
		// FllowPos.
		if(BattleMap.instance.gameType == GameType.JJCGuidMode){
			return;
		}

		AiThinking();
	}

	/// <summary>
	/// The priority is: a carried bag prop first (type 21 heads to the own-camp base, type 22 to
	/// the base chosen by FindLastBaseEnemyGo), then the nearest visible jjcPropsTwo, then bags or
	/// a hero who carries one, then jjcPropsOne, and otherwise a random walk. If no path is found,
	/// the state stays thinking and is tried again on the next tick.
	/// </summary>
	private void AiThinking(){
		NeedResterTarget = false;
		if(BagPropsId > 0){
			int type = ConfigData.props[BagPropsId].Type;
			if(type == 21){
				if(MyBaseGo == null){
					FindBaseEnemyGo();
				}
				FllowNpc(MyBaseGo);
				return;
			}else if(type == 22){
				GameObject farHome = FindLastBaseEnemyGo();
				if(farHome != null){
					FllowNpc(farHome);
					return;
				}
			}
		}

		// The tagged objects are children, so the parent is used as the target.
		GameObject[] gos = GameObject.FindGameObjectsWithTag("jjcPropsTwo");
		if(gos != null && gos.Length > 0){
			GameObject go = FindLastObj(gos,1);
			if(go != null){
				EatProps(go.transform.parent.gameObject);
				return;
			}
		}
		
		GameObject[] gosbags = GameObject.FindGameObjectsWithTag("Bag");
		if(gosbags.Length > 0){//近处有包，拾取
			GameObject go = FindLastObj(gosbags);
			if(go != null){
				// When the hero also holds a bag, the unit goes for whichever is closer: the free
				// bag or the hero.
				if(HeroScript.instance.BagPropsId > 0){
					float dis1 = Vector3.Distance(transform.position, go.transform.parent.transform.position);
					float dis2 = Vector3.Distance(transform.position, HeroScript.instance.gameObject.transform.position);
					if(dis1 < dis2){
						FllowNpc(go.transform.parent.gameObject);
					}else{
						FllowHero();
					}
				}else{
					FllowNpc(go.transform.parent.gameObject);
				}
				return;
			}else{//英雄有包的话，追英雄
				if(HeroScript.instance.BagPropsId > 0){
					FllowHero();
					return;
				}
			}
		}
		
		GameObject[] gosty2 = GameObject.FindGameObjectsWithTag("jjcPropsOne");
		if(gosty2 != null && gosty2.Length > 0){
			GameObject go = FindLastObj(gosty2,1);
			if(go != null){
				EatProps(go.transform.parent.gameObject);
				return;
			}
		}
		
		WalkAround();
	}

	private GameObject FindLastObj(GameObject[] go){
		return FindLastObj(go,0);
	}
	
	/// <summary>
	/// Returns the nearest active object by world position, or null if none qualify. Type 1 also
	/// skips objects whose FunctionJJCScript sprite is disabled. Objects at equal distance keep the
	/// one found first.
	/// </summary>
	private GameObject FindLastObj(GameObject[] go,int Type){
		float lastDis = -1;
		GameObject lastGo = null;
		
		foreach(GameObject g in go){
			if(!g.activeInHierarchy){
				continue;
			}
			if(Type == 1){
				if(!g.GetComponent<FunctionJJCScript>().sprite.enabled){
					continue;
				}
			}
			if(lastDis == -1){
				lastDis = Vector3.Distance(transform.position, g.transform.position);
				lastGo = g;
			}else{
				float dis = Vector3.Distance(transform.position, g.transform.position);
				if(dis < lastDis){
					lastDis = dis;
					lastGo = g;
				}
			}
		}
		return lastGo;
	}
	
	/// <summary>
	/// FllowHero, FllowPos, FllowNpc and EatProps convert both positions to grid cells and differ
	/// only in the MoveType they record.
	/// </summary>
	private void FllowHero(){
		int ax = BattleMap.PositionToCoordinateX(transform.localPosition.x);
		int ay = BattleMap.PositionToCoordinateY(transform.localPosition.y);
		int bx = BattleMap.PositionToCoordinateX(HeroScript.instance.transform.localPosition.x);
		int by = BattleMap.PositionToCoordinateY(HeroScript.instance.transform.localPosition.y);
		DoFindMovePath(ax,ay,bx,by,MoveType.fllowHero);
	}
	
	public void FllowPos(Vector3 vec){
		int ax = BattleMap.PositionToCoordinateX(transform.localPosition.x);
		int ay = BattleMap.PositionToCoordinateY(transform.localPosition.y);
		int bx = BattleMap.PositionToCoordinateX(vec.x);
		int by = BattleMap.PositionToCoordinateY(vec.y);
		DoFindMovePath(ax,ay,bx,by,MoveType.fllowPos);
	}
	
	private void FllowNpc(GameObject go){
		int ax = BattleMap.PositionToCoordinateX(transform.localPosition.x);
		int ay = BattleMap.PositionToCoordinateY(transform.localPosition.y);
		int bx = BattleMap.PositionToCoordinateX(go.transform.localPosition.x);
		int by = BattleMap.PositionToCoordinateY(go.transform.localPosition.y);
		DoFindMovePath(ax,ay,bx,by,MoveType.fllowNpc);
	}
	
	private void EatProps(GameObject go){
		int ax = BattleMap.PositionToCoordinateX(transform.localPosition.x);
		int ay = BattleMap.PositionToCoordinateY(transform.localPosition.y);
		int bx = BattleMap.PositionToCoordinateX(go.transform.localPosition.x);
		int by = BattleMap.PositionToCoordinateY(go.transform.localPosition.y);
		DoFindMovePath(ax,ay,bx,by,MoveType.eatProps);
	}
	
	private void WalkAround(){
		int ax = BattleMap.PositionToCoordinateX(transform.localPosition.x);
		int ay = BattleMap.PositionToCoordinateY(transform.localPosition.y);
		// Random.Range with ints excludes the maximum, so the goal lies in columns 10 to
		// map_width-11 and rows 10 to map_height-11.
		int bx = Random.Range(10,BattleMap.map_width-10);
		int by = Random.Range(10,BattleMap.map_height-10);
		
		DoFindMovePath(ax,ay,bx,by,MoveType.walkAround);
	}
	
	private void DoFindMovePath(int ax,int ay,int bx,int by,MoveType mType){
		
		// Only an empty goal cell is searched for. If the search fails, RetPath is empty and the
		// state stays unchanged.
		if(BattleMap.instance.JudgeMapPointIsEmpty(bx,by) == true){
			// The unit is snapped to its current cell centre before the path starts, so the first
			// waypoint is reached at once.
			transform.localPosition = BattleMap.SetPosition(ax, ay);
		
			string retpath = FindFastPath(ax,ay,bx,by);
			if(retpath.Length > 0){
				string[] pitchIdArray =retpath.Split(new char[] { '_' });
				
				int max = pitchIdArray.Length;
				
				// RetPath runs from goal to start, so it is queued backwards. For example,
				// "c5-3_c4-3_c3-3" is queued as c3-3, c4-3, c5-3.
				for (int i = max - 1; i >= 0; i--)
				{
					PathQueue.Enqueue(pitchIdArray[i]);

				}
				ChangeMoveStatus(mType);
				ChangeStatus(AIStatus.moving);
			}
		}
	}

	

	/// <summary>
	/// Skill use is off in guide and amuse modes. Otherwise a prop id is drawn from the drop table
	/// AiSkill and fired at once.
	/// </summary>
	protected void StatusUse(){
		if(BattleMap.instance.gameType == GameType.JJCGuidMode 
		   || BattleMap.instance.gameType == GameType.JJCAmuseMode){
			return;
		}
		
		if(ConfigData.drops.ContainsKey(AiSkill)){
			int id = GetDropPropsId(AiSkill);
			if(id > 0){
				AttackByProps(id);
			}
		}
	}
	
	
	/// <summary>
	/// The 0–99 roll is compared against cumulative weights. With weights 30/30/20, rolls 0–30 give
	/// item1, 31–60 item2, 61–80 item3 and 81–99 item4. A total of 0 or less returns 0, which means
	/// no prop.
	/// </summary>
	protected int GetDropPropsId(int DropId){
		Drop thisDrop = ConfigData.drops[DropId];
		if(thisDrop.total > 0){
			int ran = Random.Range(0,100);
			if(ran <= thisDrop.weight1){
				return thisDrop.item1;
			}else if(ran <= thisDrop.weight1+thisDrop.weight2){
				return thisDrop.item2;
			}else if(ran <= thisDrop.weight1+thisDrop.weight2+thisDrop.weight3){
				return thisDrop.item3;
			}else{
				return thisDrop.item4;
			}
		}
		
		return 0;
	}
	
	/// <summary>
	/// 死亡
	/// </summary>
	protected void StatusDie()
	{
		// Unregisters the unit from its row list, removes it from the map and destroys the
		// GameObject.
		if(BattleMap.instance.monsterList[MonsterListLayer].monsterList.Contains(gameObject)){
			BattleMap.instance.monsterList[MonsterListLayer].monsterList.Remove(gameObject);
		}
		
		int ax = BattleMap.PositionToCoordinateX(transform.localPosition.x);
		int ay = BattleMap.PositionToCoordinateY(transform.localPosition.y);
		// Only the thousands part of the birth cell's map value is kept; for example, 2345 becomes
		// 2000.
		int v = BattleMap.instance.mapData[x_borth_array, y_borth_array];
		BattleMap.instance.mapData[x_borth_array, y_borth_array] = (v / 1000) * 1000;
		
		// Losing camp 1 shows a tip and kills the hero unless the task is already finished; other
		// camps report the kill to the task system.
		if(monster.Camp == 1){
			if(GameDataScript.TaskStatus != TaskScript.FINISH){
				BattleMap.ShowTips("我方村庄已被摧毁！");
				HeroScript.instance.ImmediateDie();
			}
		}else{
			TaskScript.Instance.TaskTrigger(TaskScript.JJC_TASK,monster.type,1);
		}
		
		Destroy(gameObject);
	}
	
	protected void Update()
	{
		if(BattleMap.instance && BattleMap.instance.gameStop){
			return;
		}
		if(AiStarted == false) {
			return;
		}
		
		// delayDieTime is set back to 2 every frame, so the unit always waits about 2 s in the
		// dead state before death or respawn.
		delayDieTime = 2;
		
		if(GetPropsCd > 0){
			GetPropsCd -=Time.deltaTime;
		}
		
		// Each hurt event costs exactly one point, floored at 0, and is followed by 0.5 s of
		// invincibility. isHurt stays true once blood hits 0, so this branch keeps running every
		// frame until death is resolved.
		if(status.isHurt == true)
		{
			blood = Mathf.Max(0,blood-1);
			SynBlood();
			
			if(blood > 0){
				status.isHurt = false;
				status.InvincibleFunction(0.5f);
				
				if(monster.Camp == 1){
					BattleMap.ShowTips("我方村庄受到了攻击！");
				}
				
				return;
			}
			
			if(status.dieOverTime < delayDieTime)
			{
				status.dieOverTime += Time.deltaTime;
			}
			else if (status.isDie == false)
			{
				status.isDie = true;
				// When a base dies, it also puts every MonsterEnemy of the same camp into the die
				// state and then removes itself.
				if(gameObject.tag.Equals("HomeTown")){
					GameObject[] monsters = GameObject.FindGameObjectsWithTag("MonsterEnemy");
					foreach (GameObject go in monsters)
					{
						EnemyAIScript es = go.GetComponent<EnemyAIScript>();
						if(es.EnemyCamp() == monster.Camp){
							es.ChangeStatus(AIStatus.die);
						}
					}
					
					StatusDie();
				}else if(gameObject.tag.Equals("MonsterEnemy")){
					MyBaseGo.transform.GetComponent<HomeTownAIScript>().status.DieFuchtion(1.0f);
					
					aiInit(monster, x_borth_array, y_borth_array, false);
					if(BattleMap.instance.gameType != GameType.JJCGuidMode){
						transform.localPosition = BattleMap.SetPosition(x_borth_array, y_borth_array);
					}
					status.isDie = false;
					status.isHurt = false;
					
					
				}
			}
			animator.Play(Die);
		}else{
			RoutingStatus();
			AiEffect();
			NeedUpdeteMonsterListLayer();
		}
	}

	/// <summary>
	/// Mode 4 only: each effect animator is shown by scaling it up while its status effect is
	/// active and hidden by scaling it to zero.
	/// </summary>
	private void AiEffect(){
		if(monster.AI != 4){
			return;
		}
		
		if(status.IsCurelEffect()){
			CurelEffector.transform.localScale = Vector3.one*3;
		}else{
			CurelEffector.transform.localScale = Vector3.zero;
		}
		
		if(status.IsPropsInvincible()){
			InvincibleEffector.transform.localScale = Vector3.one*1.5f;
		}else{
			InvincibleEffector.transform.localScale = Vector3.zero;
		}
		
		if(status.IsSpeedEffect()){
			SpeedEffector.transform.localScale = Vector3.one;
		}else{
			SpeedEffector.transform.localScale = Vector3.zero;
		}
		
		if(status.IsStopEffect()){
			StopEffector.transform.localScale = Vector3.one;
		}else{
			StopEffector.transform.localScale = Vector3.zero;
		}
		
		if(status.IsFrozenEffect()){
			FrozenEffector.transform.localScale = Vector3.one;
		}else{
			FrozenEffector.transform.localScale = Vector3.zero;
		}

		if(status.IsMarkedEffector()){
			MarkedEffector.transform.localScale = Vector3.one;
		}else{
			MarkedEffector.transform.localScale = Vector3.zero;
		}
		return;
	}
	
	private void TimerSynBlood()
	{
		StartCoroutine(DoSynBlood());
	}
	
	/// <summary>
	/// Syncs the health display once a second by starting a new copy of itself after each run;
	/// StopAllCoroutines is the only thing that ends it.
	/// </summary>
	IEnumerator DoSynBlood()
	{
		yield return new WaitForSeconds(1.0f);
		SynBlood();
		StartCoroutine(DoSynBlood());
	}
	
	private void SetCampBloodColor(GameObject go)
	{
		go.GetComponent<UISprite>().color = gameObject.GetComponentInChildren<SpriteRenderer>().color;
		if(!go.activeInHierarchy){
			go.SetActive(true);
		}
	}
	
	/// <summary>
	/// Writes the "blood/bloodMax" label on the first child and sets the sprite fill. For example,
	/// 30/120 gives a fill of 0.25.
	/// </summary>
	private void SynCampBlood(GameObject go,float value){
		go.transform.GetChild(0).GetComponent<UILabel>().text = blood.ToString()+"/"+bloodMax.ToString();
		go.GetComponent<UISprite>().fillAmount = value;
	}
	
	private void SynBlood()
	{
		// Mode 5 updates the camp bar in GameControy as well as its own slider; only camps 1, 3, 4
		// and 5 have a camp bar.
		if(monster.AI == 5){
			float value = (float)blood/bloodMax;
			switch(monster.Camp){
			case 1:
				SynCampBlood(GameControy.instance.CampBlood1,value);
				break;
			case 3:
				SynCampBlood(GameControy.instance.CampBlood3,value);
				break;
			case 4:
				SynCampBlood(GameControy.instance.CampBlood4,value);
				break;
			case 5:
				SynCampBlood(GameControy.instance.CampBlood5,value);
				break;
			}
			MyBloodGo.GetComponent<UISlider>().value = value;
			if(!isSetColor){
				MyBloodGo.transform.GetChild(1).GetComponent<UISprite>().color = gameObject.GetComponentInChildren<SpriteRenderer>().color;
				switch(monster.Camp){
				case 1:
					SetCampBloodColor(GameControy.instance.CampBlood1);
					break;
				case 3:
					SetCampBloodColor(GameControy.instance.CampBlood3);
					break;
				case 4:
					SetCampBloodColor(GameControy.instance.CampBlood4);
					break;
				case 5:
					SetCampBloodColor(GameControy.instance.CampBlood5);
					break;
				}
				isSetColor = true;
			}
		}else if(monster.AI == 4){
			// Mode 4 shows its own HP and its base's HP. The unit's slider is forced to 0 while
			// the base has no HP or cannot be found.
			EnemyBloodScript ebs = MyBloodGo.GetComponent<EnemyBloodScript>();
			if(ebs != null){
				ebs.enemySlider.value = (float)Mathf.Max(0,blood)/bloodMax;
				if(!isSetColor){
					ebs.enemySlider.transform.GetChild(1).GetComponent<UISprite>().color = gameObject.GetComponentInChildren<SpriteRenderer>().color;
					isSetColor = true;
				}
				FindBaseEnemyGo();
				if(MyBaseGo != null){
					ebs.baseBlood.text = MyBaseGo.transform.GetComponent<HomeTownAIScript>().blood.ToString();
					if(MyBaseGo.transform.GetComponent<HomeTownAIScript>().blood <= 0){
						ebs.enemySlider.value = 0;
					}
				}else{
					Debug.Log("error null fo myBaseGo , myCamp:"+ monster.Camp);
					ebs.enemySlider.value = 0;
				}
			}
		}
	}
	
	/// <summary>
	/// Prop types 21 and 22 go into the single bag slot, and the call returns false if the slot is
	/// already full. Any other type is used at once. The return value is true whenever the prop was
	/// taken.
	/// </summary>
	public bool GetJJCProps(int PropsId){
		Props prop = ConfigData.props[PropsId];
		
		if(prop.Type == 21 || prop.Type == 22){
			if(BagPropsId > 0 ){
				return false;
			}
			
			BagPropsId = PropsId;
			Bag.spriteName = prop.Icon.ToString();
			Bag.gameObject.SetActive(true);
			ChangeStatus(AIStatus.thinking);
		}else{
			AttackByProps(PropsId);
		}
		
		return true;
	}
	
	/// <summary>
	/// 1魔法球（通过JsonID获得名称，格式：Moster/[Jsonname]）
	/// 2,回血
	/// 3，地面炸弹（类型1）
	/// 4，筑物炸弹（类型2）
	/// 5，冰冻球
	/// 6，追踪（类型3）
	/// 7，自毁
	/// 8传送
	/// 9，加速
	/// 10，无敌盾
	/// 11，魔法球（类型2）
	/// 12，魔法球（类型3）
	/// 13，禁止（复活类）
	/// 14，隐身
	/// 15，对战神有效（攻击类）
	/// 16，燃烧
	/// 17，速度魔法球（类型1）
	/// 18，速度魔法球（类型2）
	/// 19 加力
	/// 20，晕眩
	/// 21，给予小弟
	/// 22，给予敌方
	/// 23，治疗术
	/// 24，导弹（精确打击）==>AOE
	/// 25，导弹（自定义攻击）==>AOE
	/// 26，吸收其他战神的Para1类型的AI道具给到自己
	/// </summary>
	/// <param name="propsID">Props I.</param>
	public void AttackByProps(int propsID){
		Props prop = ConfigData.props[propsID];
		if(prop.Type == 1){//1魔法球
			//没有类型为1的道具
		}else if(prop.Type == 2){//2,回血
			// The heal is a fraction of max HP, truncated and capped at max. For example, bloodMax
			// 120 with Para1 0.25 adds 30.
			float addHp = bloodMax * prop.Para1;
			blood +=(int)addHp;
			if(blood > bloodMax){
				blood = bloodMax;
			}
		}else if(prop.Type == 3){//3，地面炸弹（类型1）
			int ax = BattleMap.PositionToCoordinateX(transform.localPosition.x);
			int ay = BattleMap.PositionToCoordinateY(transform.localPosition.y);
			GameObject go;
			if(prop.SubType == 1){
				go = GameObject.Instantiate(BattleMap.instance.Bomb1Prefab);
			}else{
				go = GameObject.Instantiate(BattleMap.instance.FBomb1Prefab);
			}
			go.transform.parent = gameObject.transform.parent;
			go.transform.localPosition = BattleMap.SetPosition(ax, ay);
			go.transform.localScale = Vector3.one;
			go.AddComponent<BombOne>().SetData(prop.ID,gameObject);
		}else if(prop.Type == 4){//4，筑物炸弹（类型2）
			int ax = BattleMap.PositionToCoordinateX(transform.localPosition.x);
			int ay = BattleMap.PositionToCoordinateY(transform.localPosition.y);	
			GameObject go;
			if(prop.SubType == 1){
				go = GameObject.Instantiate(BattleMap.instance.Bomb2Prefab);
			}else{
				go = GameObject.Instantiate(BattleMap.instance.FBomb2Prefab);
			}
			go.transform.parent = gameObject.transform.parent;
			go.transform.localPosition = BattleMap.SetPosition(ax, ay);
			go.transform.localScale = Vector3.one;
			go.AddComponent<BombTwo>().SetData(prop.ID, "Monster",gameObject);
		}else if(prop.Type == 5){//5，冰冻球，没有类型为5的道具
			
		}else if(prop.Type == 6){//6，追踪（类型3）
			GameObject targetGo = null;
			float lastDis = 10000;
			//碰撞检测起点，终点，半径，方向，距离，层（排除UI层）
			RaycastHit[] all = Physics.CapsuleCastAll (transform.position, transform.position,2.0f, Vector3.forward, 0, ~(1 << LayerMask.NameToLayer("UI")));
			for (int k = 0; k < all.Length; k++) {
				// Picks the nearest living MonsterEnemy or Hero other than this unit; the 10000
				// start value is the maximum accepted distance.
				if (all [k].collider.gameObject.tag.Contains ("MonsterEnemy") || all [k].collider.gameObject.tag.Equals ("Hero")) {//攻击到对方时
					if(all [k].collider.gameObject == gameObject){
						continue;
					}
					if(all [k].collider.transform.GetComponent<Status>().isDie){
						continue;
					}
					float dis = Vector3.Distance(transform.position, all [k].collider.gameObject.transform.position);
					if(dis < lastDis){
						lastDis = dis;
						targetGo = all [k].collider.gameObject;
					}
				}
			}
			int ax = BattleMap.PositionToCoordinateX(transform.localPosition.x);
			int ay = BattleMap.PositionToCoordinateY(transform.localPosition.y);	
			GameObject go;
			if(prop.SubType == 1){
				go = GameObject.Instantiate(BattleMap.instance.Bomb3Prefab);
			}else{
				go = GameObject.Instantiate(BattleMap.instance.FBomb3Prefab);
			}
			go.transform.parent = gameObject.transform.parent;
			go.transform.localPosition = BattleMap.SetPosition(ax, ay);
			go.transform.localScale = Vector3.one;
			if(targetGo != null){
				go.AddComponent<BombThree>().SetData(prop.ID,targetGo.transform,targetGo.transform.localPosition, gameObject);
			}else{
				// With no target in range, the projectile is aimed at a point 100 units along the
				// unit's forward direction.
				go.AddComponent<BombThree>().SetData(prop.ID, null, transform.localPosition + transform.forward * 100.0f,gameObject);
			}
			
		}else if(prop.Type == 7){//自毁 已无技能
			
		}else if(prop.Type == 8){//传送 已无技能
			
		}else if(prop.Type == 9){//9加速
			
		}else if(prop.Type == 10){//10无敌盾
			status.PropsInvincibleFunction(prop.Para1);
		}else if(prop.Type == 11){//魔法球（类型2）已被1代替
			
		}else if(prop.Type == 12){//魔法球（类型3）被6代替
			
		}else if(prop.Type == 13){//禁止（复活类）
			
		}else if(prop.Type == 14){//隐身 已无技能
			
		}else if(prop.Type == 15){//对战神有效（攻击类）
			//无类型15效果
		}else if(prop.Type == 16){//16，燃烧
			status.BurnEffectFunction(prop.Para1);	
		}else if(prop.Type == 17){//速度魔法球（类型1） 被1代替
			
		}else if(prop.Type == 18){//速度魔法球（类型2）被1代替
			
		}else if(prop.Type == 19){//19 加力
			status.SpeedEffectFunction(prop.Para1);	
		}else if(prop.Type == 20){//20，晕眩
			// Stuns the hero and every other MonsterEnemy, whatever their camp.
			HeroScript.instance.status.StopEffectFunction(prop.Para1);
			GameObject[] monsters = GameObject.FindGameObjectsWithTag("MonsterEnemy");
			foreach (GameObject go in monsters)
			{
				if(go != gameObject){
					go.GetComponent<Status>().StopEffectFunction(prop.Para1);
				}
			}
			
		}else if(prop.Type == 21){//21，给予小弟
			
		}else if(prop.Type == 22){//22，给予敌方
			
		}else if(prop.Type == 23){//23，治疗术
			status.CurelEffectFunction(prop.Para1);
		}else if(prop.Type == 24){//导弹（精确打击）
			int ax = BattleMap.PositionToCoordinateX(transform.localPosition.x);
			int ay = BattleMap.PositionToCoordinateY(transform.localPosition.y);
			GameObject[] gos = GameObject.FindGameObjectsWithTag("HomeTown");
			// Fires one rocket at each HomeTown whose EnemyCamp() differs from this unit's camp.
			foreach(GameObject go in gos){
				if(go.GetComponent<HomeTownAIScript>().EnemyCamp() != monster.Camp){
					GameObject tempgo = GameObject.Instantiate(BattleMap.instance.RocketPrefab);
					tempgo.transform.parent = gameObject.transform.parent;
					tempgo.transform.localPosition = BattleMap.SetPosition(ax*1, ay);
					tempgo.transform.localScale = Vector3.one;
					tempgo.AddComponent<BombThree>().SetData2(prop.ID, go.transform,go.transform.localPosition);
				}
			}
		}else if(prop.Type == 25){//导弹（自定义攻击）
			int ax = BattleMap.PositionToCoordinateX(transform.localPosition.x);
			int ay = BattleMap.PositionToCoordinateY(transform.localPosition.y);
			GameObject tempgo = GameObject.Instantiate(BattleMap.instance.RocketPrefab);
			tempgo.transform.parent = gameObject.transform.parent;
			tempgo.transform.localPosition = BattleMap.SetPosition(ax*1, ay);
			tempgo.transform.localScale = Vector3.one;
			tempgo.AddComponent<BombThree>().SetData2(prop.ID, transform,transform.localPosition);
		}else if(prop.Type == 26){//26吸收其他战神
			// Reuses Para1 as another prop id and applies that prop; a prop that pointed at itself
			// would recurse without end.
			AttackByProps((int)prop.Para1);
		}
	}
	
	public bool HasBagProps(){
		return BagPropsId > 0;
	}
	
	/// <summary>
	/// True once GetPropsCd, counted down in Update, has passed below zero.
	/// </summary>
	public bool CanGetPropsFromOther(){
		return GetPropsCd < 0;
	}
	
	/// <summary>
	/// Empties the bag and returns the id it held, or 0 if the bag was empty. It also starts the
	/// cooldown before the unit can take another prop and forces a re-think.
	/// </summary>
	public int LostJJCProps(){
		int ret = BagPropsId;
		if(BagPropsId > 0){
			BagPropsId = 0;
			Bag.gameObject.SetActive(false);
			
			GetPropsCd = SysConfigScript.JJC_LOST_PROPS_CD;
			ChangeStatus(AIStatus.thinking);
		}
		return ret;
	}
	
	
	
	
	
	/// <summary>
	/// Runs a synchronous A* search from (ax,ay) to (bx,by) and returns the goal-to-start id chain,
	/// or an empty string if there is no path.
	/// </summary>
	private string FindFastPath(int ax,int ay,int bx,int by){
		InitFindFastPath(ax,ay,bx,by);
		DoFindFastPath();
		return RetPath;
	}
	
	private void InitFindFastPath(int ax,int ay,int bx,int by){
		OpenDic.Clear();
		CloseDic.Clear();
		
		Bid = "c"+bx+"-"+by;
		Bx = bx;
		By = by;
		AddCellToOpenDic(ax, ay);
		
		RetPath = string.Empty;
		
		// Clearing the target makes ActionMove take the first queued cell on its next call.
		targetX = 0;
		targetY = 0;

		if(PathQueue != null){
			PathQueue.Clear();
		}else{
			PathQueue = new Queue();
		}
	}
	
	private void AddCellToOpenDic(int ax,int ay){
		AStartCell Acell = new AStartCell(ax, ay);
		OpenDic.Add(Acell.Cid, Acell);
	}
	
	/// <summary>
	/// Adds or improves a neighbour cell. Cells that are not empty or already closed are skipped.
	/// The step cost is 1, and H is the Manhattan distance to the goal. For example, from (2,3)
	/// with the goal at (5,7), H is 7. An open entry is replaced only by one with a strictly lower
	/// F.
	/// </summary>
	private void AddCellToOpenDic(AStartCell farther,int ax,int ay){
		bool ret = BattleMap.instance.JudgeMapPointIsEmpty(ax,ay);
		if(ret == false){
			return;
		}
		
		string cid = "c"+ax+"-"+ay;
		
		if(CloseDic.ContainsKey(cid)){
			return;
		}
		
		AStartCell cell = new AStartCell(ax, ay);
		cell.FatherCellId = farther.Cid;
		cell.SetG(farther.GetG()+1);

		int H = Mathf.Abs(ax - Bx) + Mathf.Abs(ay - By);
		cell.SetH(H);

		if(OpenDic.ContainsKey(cell.Cid)){
			if(OpenDic[cell.Cid].GetF() > cell.GetF()){
				OpenDic.Remove(cell.Cid);
				OpenDic.Add(cell.Cid, cell);
			}
		}else{
			OpenDic.Add(cell.Cid, cell);
		}
	}

	private void DoFindFastPath(){
		// Repeatedly closes the open cell with the lowest F and stops when the goal is closed;
		// otherwise it expands the four orthogonal neighbours. If the goal is the start cell, the
		// path is that single cell.
		while(OpenDic.Count > 0){
			string cellId = FindLowestF();
			AStartCell cell = OpenDic[cellId];
			
			CloseDic.Add(cellId, cell);
			OpenDic.Remove(cellId);

			if(cellId == Bid){
				break;
			}
			AddCellToOpenDic(cell, cell.X-1, cell.Y);
			AddCellToOpenDic(cell, cell.X+1, cell.Y);
			AddCellToOpenDic(cell, cell.X, cell.Y+1);
			AddCellToOpenDic(cell, cell.X, cell.Y-1);
		}
		if(CloseDic.ContainsKey(Bid)){
			WriteLowestPath(Bid);
		}else{
			Debug.Log("sorry ! A start not found one path to B");
		}
	}

	/// <summary>
	/// Follows FatherCellId links from the goal back through closed cells, adding each id after a
	/// '_'. The chain ends at a father id that is not in CloseDic.
	/// </summary>
	private void WriteLowestPath(string Pid){
		if(CloseDic.ContainsKey(Pid)){
			if(RetPath == string.Empty){
				RetPath = CloseDic[Pid].Cid;
			}else{
				RetPath = RetPath+"_"+CloseDic[Pid].Cid;
			}
			WriteLowestPath(CloseDic[Pid].FatherCellId);
		}
	}
	
	/// <summary>
	/// Scans every open cell; on equal F it keeps the first cell met in enumeration order. An empty
	/// open set returns an empty string.
	/// </summary>
	private string FindLowestF(){
		string ret = string.Empty;
		int ComF = 0;
		
		foreach(AStartCell go in OpenDic.Values){
			if(ret == string.Empty){
				ret = go.Cid;
				ComF = go.GetF();
			}else{
				if(go.GetF() < ComF){
					ret = go.Cid;
					ComF = go.GetF();
				}
			}
		}
		return ret;
	}	
}
