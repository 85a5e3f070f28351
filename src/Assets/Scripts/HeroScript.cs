/*
 * Runs the player character on a grid map. Each frame, Update reads the four button flags and
 * probes map cells around the hero through BattleMap. It then chooses to fly, fall, walk or dig,
 * and moves through Move, which stops at a cell edge when the next cell is not empty. Vertical
 * motion is one signed speed (positive is up) that AddUpDownSpeed and ReduceUpDownSpeed ramp per
 * frame and ZeroUpDownSpeed resets; stopping at full fall speed causes fall damage. Oxygen and
 * blood are measured against maxima set by the Reset*Upgrade methods, which must run before
 * BeAttack reads the upgrade records. LateUpdate then moves the main camera, and the remaining
 * methods handle props, combos, death and victory.
 */
using UnityEngine;
using System.Collections;

public class HeroScript : MonoBehaviour {

	/// <summary>
	/// Animation state names passed to animator.Play; noneEffector, RocketFireUpEffector and flash
	/// are played on the rocket flame and combo effector animators instead.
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
	public const string noneEffector = "none";
	public const string RocketFireUpEffector = "RocketFireUp";
	public const string DugEffector = "Dugeffect";
	public const string Smoke = "Smoke";
	public const string flash = "flash";
	
	/// <summary>
	/// Starts true, but Awake overwrites it from the "die" PlayerPrefs flag; while true, Update
	/// does nothing except the revive-heart check.
	/// </summary>
	public bool isDie = true;
	
	/// <summary>
	/// Subtracted from the vertical speed once per ReduceUpDownSpeed call, so the fall accelerates
	/// per frame rather than per second.
	/// </summary>
	private const float downAddSpeed = 20;
	/// <summary>
	/// Magnitude of the fastest fall; ZeroUpDownSpeed applies fall damage when the speed has
	/// reached -1000.
	/// </summary>
	private const float currentDownMaxSpeed = 1000.0f;
	
	public Animator animator;
	public SpriteRenderer spriteRender;
	
	/// <summary>
	/// Assigned in Awake; other scripts reach the hero through this static field.
	/// </summary>
	public static HeroScript instance;
		
	public Animator RocketFireAnimator;

	/// <summary>
	/// -1 means no combo tier is displayed, which forces the next tier check in Update to refresh
	/// the effector.
	/// </summary>
	private int ComboEffectorLevel=-1;
	
	/// <summary>
	/// Seconds left until the next regeneration tick; UpdateOxygen resets it to 1 after each tick.
	/// </summary>
	private float oxygenRecoverCd = 1.0f;
	public float oxygen = 100;
	private float oxygenMax = 100;
	private float blood = 100;
	private float bloodMax = 100;
	
	public Status status;
	
	public GameObject queyang;
	public GameObject TargetArrow;
	
	/// <summary>
	/// Amounts added per regeneration tick; both stay 0 until ResetOxygenAdvLevel and
	/// ResetDefendAdvUpgrade set them.
	/// </summary>
	private float oxygenRecoverValue = 0;
	private float bloodRecoverValue = 0;
	OxygenUpgrade oxygenUpgrade;
	DefendUpgrade defendUpgrade;
	DugUpgrade dugUpgrade;
	FlyUpgrade flyUpgrade;
	ShoeUpgrade shoeUpgrade;
	
	/// <summary>
	/// Added to the vertical speed each flying frame; ResetFlyUpgrade overwrites both this and the
	/// top speed below.
	/// </summary>
	private float addSpeed = 50;
	/// <summary>
	/// Signed vertical speed in units per second (Move multiplies it by deltaTime); positive rises,
	/// negative falls.
	/// </summary>
	private float currentUpDownSpeed = 0;
	private float currentUpDownMaxSpeed = 1000.0f;
	
	public GameObject upGo;
	public GameObject downGo;
	public GameObject leftGo;
	public GameObject rightGo;
	
	/// <summary>
	/// Horizontal speed in units per second; ResetShoeUpgrade overwrites it.
	/// </summary>
	private float LeftRightSpeed = 500.0f;

	/// <summary>
	/// Minimum seconds between two dig hits; grubTimeTemp counts up from 0 after each hit, and a
	/// dig happens only once it reaches this limit.
	/// </summary>
	private float grubTimeLimit = 0.5f;
	private float grubTimeTemp = 0.2f;
	
	public Animator comboEffector;
	public SpriteRenderer comboEffectorSpriteRenderer;
	
	//连击
	private float comboTime = 0;
	/// <summary>
	/// Current combo count, reset to 0 once comboTime reaches comboTimeLimit with no burn effect
	/// active.
	/// </summary>
	private float comboNumber = 0;
	private float comboTimeLimit = 3;
	public UILabel comboShowText;
	public Animator comboAnimator;
	
	//endless
	[HideInInspector]
	public int endLessM = 0;
	[HideInInspector]
	public int endLessDiamond = 0;
	[HideInInspector]
	public int endLessGold = 0;
	
	[HideInInspector]
	public int endLessOldHistory = 0;
	[HideInInspector]
	public bool endlessExceedHistoric = false;
	
	/// <summary>
	/// Input flags read each frame by Update; when two are set together the diagonal branches take
	/// priority over single directions.
	/// </summary>
	[HideInInspector]
	public bool leftButton;
	[HideInInspector]
	public bool rightButton;
	[HideInInspector]
	public bool upButton;
	[HideInInspector]
	public bool downButton;
	/// <summary>
	/// Remembers whether the last constrained move was vertical only, so that at a blocked corner
	/// the hero keeps moving on the same axis instead of snagging.
	/// </summary>
	[HideInInspector]
	public bool just_is_up_down;
	/// <summary>
	/// One-shot request for LateUpdate to snap the camera to the nearest map edge; LateUpdate
	/// clears it after use.
	/// </summary>
	[HideInInspector]
	public bool isUseTrans;
	
	/// <summary>
	/// Sprite scale; a positive x faces left and a negative x (set in the right-moving branches)
	/// mirrors the hero to face right.
	/// </summary>
	private float HeroScalX= 0.85f;
	private float HeroScalY = 0.8f;
	public Animator InvincibleEffector;
	public Animator CurelEffector;
	public Animator SpeedEffector;
	public Animator StopEffector;
	public Animator FrozenEffector;
	public Animator FingerEffector;
	public Animator ShieldEffector;
	
	public GameObject JJCBlood;
	
	private void Awake() {
		// Restores the death flag saved in PlayerPrefs and clears the "story" key before the hero
		// becomes the static instance.
		isDie = PlayerPrefs.GetInt("die", 0) == 1;
		PlayerPrefs.SetInt("story", 0);
		HeroScript.instance = this;
		isUseTrans = false;
		// Gives a two-second window at start in which CanGetPropsFromOther stays false.
		GetPropsCd = 2;
	}

	void Start () {

	}
	
	/// <summary>
	/// Sets the dig interval. It is fixed at 0.5 s in CaveMode; otherwise it is 0.5 - (multiplier -
	/// 1) * 0.05, so a combo of 25 (multiplier 1.5) gives 0.475 s and 99 gives 0.45 s.
	/// </summary>
	public void SetGrubTimeLimit(float slow) {
		if(BattleMap.instance.gameType == GameType.CaveMode) {
			grubTimeLimit = 0.5f;
		} else {
			grubTimeLimit = 0.5f - (ComboToGrubSpeed(comboNumber) - 1) * 0.05f;
		}
	}
	
	/// <summary>
	/// Maps the combo count to a speed multiplier using the thresholds 5, 10, 25, 50 and 99; the
	/// highest threshold reached wins.
	/// </summary>
	private float ComboToGrubSpeed(float comboNum) {
		if(comboNum >= 99) return 2;
		if(comboNum >= 50) return 1.7f;
		if(comboNum >= 25) return 1.5f;
		if(comboNum >= 10) return 1.3f;
		if(comboNum >= 5) return 1.1f;
		return 1;
	}
	
	/// <summary>
	/// Returns the threshold of the tier reached, which Update uses as a key to detect when the
	/// tier changes.
	/// </summary>
	private int ComboToGrubLevel(float comboNum) {
		if(comboNum >= 99) return 99;
		if(comboNum >= 50) return 50;
		if(comboNum >= 25) return 25;
		if(comboNum >= 10) return 10;
		if(comboNum >= 5) return 5;
		return 1;
	}
	
	/// <summary>
	/// Returns the combo effector scale for the tier; below 5 combos it returns 0, which hides the
	/// effector.
	/// </summary>
	private float ComboToGrubEffectorSize(float comboNum) {
		if(comboNum >= 99) return 1.8f;
		if(comboNum >= 50) return 1.6f;
		if(comboNum >= 25) return 1.4f;
		if(comboNum >= 10) return 1.2f;
		if(comboNum >= 5) return 1;
		return 0;
	}
	
	/// <summary>
	/// Color for the combo effector sprite; every tier currently returns white.
	/// </summary>
	private Color ComboToGrubEffectorColor(float comboNum) {
		if(comboNum >= 99) return Color.white;
		if(comboNum >= 50) return Color.white;
		if(comboNum >= 25) return Color.white;
		if(comboNum >= 10) return Color.white;
		if(comboNum >= 5) return Color.white;
		return Color.white;
	}
	
	
	//更新氧气
	public void UpdateOxygen(int currentFloor) {
		
		// In CaveMode at or above floor 0, oxygen is refilled and the resource panel hidden on
		// every call; elsewhere the panel is shown.
		if(currentFloor <= 0 && BattleMap.instance.gameType == GameType.CaveMode) {
			oxygen = oxygenMax;
			UIEvent.instance.ShowResPanel(false);
		} else {
			UIEvent.instance.ShowResPanel(true);
		}
		
		// Regeneration runs once per second rather than per frame. For example, with oxygenMax 120
		// and oxygenRecoverValue 6, oxygen rises by 6 each second until it reaches 120.
		if(oxygenRecoverCd>0) {
			oxygenRecoverCd-=Time.deltaTime;
		} else {
			
			oxygen = Mathf.Min(oxygenMax, oxygen + oxygenRecoverValue);
			blood = Mathf.Min(bloodMax, blood + bloodRecoverValue);
			oxygenRecoverCd = 1.0f;
		}
		
		
		// The warning object and tips are toggled only on the transition, so the tips panel and
		// the no-oxygen guide fire once each time oxygen runs out.
		if(oxygen <= 0) {
			if(!queyang.activeSelf) {
				queyang.SetActive(true);
				UIEvent.instance.ShowUseTipsPanel();
				GameDataScript.AddIfFirstGetProps(GuideScript.NOO2_GUIDE);
			}
		} else {
			if(queyang.activeSelf) {
				queyang.SetActive(false);
				UIEvent.instance.HideUseTipsPanel();
			}
		}
	}
	
	//更新血量
	private void UpdateBlood(int currentFloor) {
		// At or above floor 0, blood is restored to full.
		if(currentFloor <= 0) {
			blood = bloodMax;
		}
	}
	
	public float GetOxygenPercent() {
		// The divisor is the current maximum, which the upgrade methods may have changed; this
		// feeds the oxygen bar.
		return oxygen / oxygenMax;
	}
	
	public float GetBloodPercent() {
		return blood / bloodMax;
	}
	
	public void ResetOxygenLevel(int OxygenLv, bool b) {
		// Indexes the upgrade table directly by level and refills oxygen to the new base maximum.
		oxygenUpgrade = ConfigData.oxygenUpgrade[OxygenLv];
		oxygenMax = oxygenUpgrade.MaxO2;
		oxygen = oxygenMax;
		if(b) {
			// The advanced bonus scales the oxygenMax just set, so it must be applied after the
			// base level.
			ResetOxygenAdvLevel(GameDataScript.OxygenAdvLv);
		}
	}
	
	public void ResetOxygenAdvLevel(int OxygenAdvLv) {
		int[] para = GrowScript.Instance.GetAdvancedTypePara(GrowScript.OXYGEN_ADVANCED, OxygenAdvLv);
		// para[1] is a percent bonus to the maximum and para[0] is the regen per tick as a percent
		// of the boosted maximum. For example, MaxO2 100 with para {5, 20} gives oxygenMax 120 and
		// a regen of 6 per tick. Calling this again without ResetOxygenLevel adds the bonus on top
		// of the already-boosted maximum.
		oxygenMax += (int)(oxygenMax*(para[1]/100f));
		oxygenRecoverValue = oxygenMax*para[0]/100;
		oxygen = oxygenMax;
	}
	
	public void ResetDefendUpgrade(int DefendLv) {
		// Keeps the record whose MaxHp field BeAttack uses as the damage fraction; bloodMax itself
		// is unchanged and blood is refilled.
		defendUpgrade = ConfigData.defendUpgrade[DefendLv];
		blood = bloodMax;
	}
	
	private float ShieldEffectorCD = 0;
	
	public void ResetDefendAdvUpgrade(int DefendAdvLv) {
		// para[1] is blood regen per tick as a percent of bloodMax, and para[0] is the shield
		// cooldown in seconds; a positive cooldown marks the shield at once and starts the watch
		// loop.
		int[] para = GrowScript.Instance.GetAdvancedTypePara(GrowScript.DEFEND_ADVANCED, GameDataScript.DefendAdvLv);
		bloodRecoverValue = bloodMax*para[1]/100;
		ShieldEffectorCD = para[0];
		if(ShieldEffectorCD > 0) {
			if(!status.IsMarkedShieldEffector()) {
				status.MarkedShieldEffectorFunction();
			}
			StartCoroutine(timerCheckShieldEffector());
		}
	}
	
	/// <summary>
	/// Polls every second while the shield mark is present. Once the mark is cleared, it waits
	/// ShieldEffectorCD seconds, re-marks the shield and resumes polling, so the loop runs for the
	/// component's lifetime.
	/// </summary>
	IEnumerator timerCheckShieldEffector() { 
		yield return new WaitForSeconds(1.0f); 
		if(status.IsMarkedShieldEffector()) {
			StartCoroutine(timerCheckShieldEffector());
		} else {
			StartCoroutine(timerStartShieldeffector(ShieldEffectorCD));
		}
	}
	
	IEnumerator timerStartShieldeffector(float Gap) { 
		yield return new WaitForSeconds(Gap); 
		status.MarkedShieldEffectorFunction();
		StartCoroutine(timerCheckShieldEffector());
	}
	
	public void ResetDugUpgrade(int DugLv) {
		// Stores the dig upgrade record indexed by level.
		dugUpgrade = ConfigData.dugUpgrade[DugLv];
	}
	
	public void ResetFlyUpgrade(int FlyLv) {
		flyUpgrade = ConfigData.flyUpgrade[FlyLv];
		// Converts table values into per-frame acceleration and top speed; for example,
		// Acceleration 1 and TopSpeed 2 give addSpeed 50 and a top speed of 600.
		addSpeed = flyUpgrade.Acceleration*50;
		currentUpDownMaxSpeed = flyUpgrade.TopSpeed*300;
	}
	
	public void ResetShoeUpgrade(int ShoesLv) {
		shoeUpgrade = ConfigData.shoeUpgrade[ShoesLv];
		// Horizontal speed is MoveSpeed * 300 units per second; this record also supplies FallHurt
		// to BeAttack.
		LeftRightSpeed = shoeUpgrade.MoveSpeed*300;
	}
	
	public Animator firestarPrefab;
	public Animator pullPrefab;
	
	/// <summary>
	/// Refills oxygen, but restores blood only when it is already at or below zero.
	/// </summary>
	public void Init() {
		oxygen = oxygenMax;
		if(blood <= 0) {
			blood = bloodMax;
		}
	}
	
	/// <summary>
	/// Empties the single carried-item slot and hides its icon.
	/// </summary>
	public void JJCBagInit() {
		Bag.gameObject.SetActive(false);
		BagPropsId = 0;
	}
	
	/// <summary>
	/// UI sprite showing the icon of the carried item; it is visible only while BagPropsId is set.
	/// </summary>
	public UISprite Bag;
	public int BagPropsId = 0;
	
	public bool HasBagProps() {
		return BagPropsId > 0;
	}
	
	/// <summary>
	/// Counts down in Update. Taking props from an enemy needs it strictly below zero, which
	/// happens on the frame the countdown crosses zero.
	/// </summary>
	public float GetPropsCd = 0;
	
	public bool CanGetPropsFromOther() {
		return GetPropsCd < 0;
	}
	
	/// <summary>
	/// Types 21 and 22 go into the single carried slot, and the pickup is refused when the slot is
	/// occupied; every other type is added to the inventory, which always succeeds.
	/// </summary>
	public bool GetJJCProps(int PropsId) {
		Props prop = ConfigData.props[PropsId];
		if(prop.Type == 21 || prop.Type == 22) {
			if(BagPropsId > 0)
				return false;
			BagPropsId = PropsId;
			Bag.spriteName = prop.Icon.ToString();
			Bag.gameObject.SetActive(true);
			GameDataScript.AddIfFirstGetProps(PropsId);
		} else {
			GameDataScript.BagPropsAdd(PropsId, 1);
		}
		
		return true;
	}
	
	/// <summary>
	/// Returns the carried id, or 0 when the slot is empty, and clears it. The pickup cooldown
	/// starts only when something was actually dropped.
	/// </summary>
	public int LostJJCProps() {
		int temp = BagPropsId;
		if(BagPropsId > 0) {
			BagPropsId = 0;
			Bag.gameObject.SetActive(false);
			GetPropsCd = SysConfigScript.JJC_LOST_PROPS_CD;
		}
		return temp;
	}
	
	public void Resurge() {
		// Passes -1 to the revive heart.
		BattleMap.instance.heroHeart.ResetHeart(-1);
	}
	
	/// <summary>
	/// Grid coordinates recomputed at the start of each moving frame from the hero's local
	/// position.
	/// </summary>
	private int x_array;
	private int y_array;
	private Vector3 array_postion;
	private int left_x_array;
	private int right_x_array;
	/// <summary>
	/// The two rows the hero's body spans; a sideways move needs both cells in the side column to
	/// be empty. upDownXX likewise holds the two columns checked above or below.
	/// </summary>
	private YY leftRightYY;
	private int up_y_array;
	private int down_y_array;
	private XX upDownXX;
	
	/// <summary>
	/// Reset to 0.5 by each OnTriggerStay contact with an NPC; when it runs out, Update turns the
	/// talk button back into the dig button.
	/// </summary>
	private float talkButtonCd;
	public bool ShowTalkButton = false;
	
	private void Update() {
		if(GetPropsCd > 0) {
			GetPropsCd -= Time.deltaTime;
		}
		if(talkButtonCd > 0) {
			talkButtonCd -= Time.deltaTime;
		} else {
			if(ShowTalkButton) {
				changeTalkButton(false);
			}
		}
		
		// While dead, the only work is to show the heart and try ResetHeart(1). On success the
		// game resumes and the flag clears; otherwise the Die animation keeps playing. The early
		// return skips everything else.
		if(isDie) {
			if(!BattleMap.instance.heroHeart.gameObject.activeSelf) {
				BattleMap.instance.heroHeart.gameObject.SetActive(true);
			}
			if(BattleMap.instance.heroHeart.ResetHeart(1)) {
				BattleMap.instance.GoOnGame();
				isDie = false;
			} else {
				animator.Play(Die);
			}
			return;
		}
			
		if(BattleMap.instance == null || !BattleMap.instance.gamePlaying || BattleMap.instance.gameStop) {
			return;
		}
		
		// Counts the prop cooldown down past zero and refreshes the cooldown UI meanwhile;
		// AttackByProps accepts a new use once it is at or below zero.
		if(propsCD_temp >= 0) {
			propsCD_temp -= Time.deltaTime;
			UIEvent.instance.ShowPropUseCd();
		}
		
		if(BattleMap.instance.gameType == GameType.JJCGuidMode && !TaskScript.Instance.canMove) {
			return;
		}
		
		//死亡判断
		Dead();
		BeAttack();
		
		x_array = BattleMap.PositionToCoordinateX(transform.localPosition.x);
		y_array = BattleMap.PositionToCoordinateY(transform.localPosition.y);
		
		// Centre of the hero's current cell, used to snap into position when digging straight
		// down.
		array_postion = BattleMap.SetPosition(x_array, y_array);
		
		left_x_array = BattleMap.PositionToCoordinateLeftX(transform.localPosition.x);
		right_x_array = BattleMap.PositionToCoordinateRightX(transform.localPosition.x);
		leftRightYY = BattleMap.PositionToCoordinateLeftRightYY(transform.localPosition.y);
		
		up_y_array = BattleMap.PositionToCoordinateUpY(transform.localPosition.y);
		down_y_array = BattleMap.PositionToCoordinateDownY(transform.localPosition.y);
		upDownXX = BattleMap.PositionToCoordinateUpDownXX(transform.localPosition.x);
		
		// Diagonal up-left. The rocket flame is placed and tilted 28 degrees for diagonal flight.
		if(leftButton && upButton) {
			AudioManager.instance.PlayFly();
			RocketFireAnimator.Play(RocketFireUpEffector);
			RocketFireAnimator.transform.localPosition = new Vector3(24, -71.0f, 0);
			RocketFireAnimator.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 28));
			RocketFireAnimator.transform.localScale = new Vector3(1f, 1f, 1);
			
			animator.Play(FlyL);
			transform.localScale= new Vector3(HeroScalX, HeroScalY, 1);
			
			bool tIsJudgeLeftMapPointIsEmpty = BattleMap.instance.JudgeMapPointIsEmpty(left_x_array, leftRightYY.y1) 
				&& BattleMap.instance.JudgeMapPointIsEmpty(left_x_array, leftRightYY.y2);
			bool tIsJudgeUpDownMapPointIsEmpty;
			// Probes the row the hero is about to enter. If the speed after one more boost would
			// be zero or more, it checks above; otherwise it checks below. For example, at -100
			// with addSpeed 50 it probes the row below.
			if(currentUpDownSpeed + addSpeed >= 0) {
				tIsJudgeUpDownMapPointIsEmpty = BattleMap.instance.JudgeMapPointIsEmpty(upDownXX.x1, up_y_array) 
								&& BattleMap.instance.JudgeMapPointIsEmpty(upDownXX.x2, up_y_array);
			} else {
				tIsJudgeUpDownMapPointIsEmpty = BattleMap.instance.JudgeMapPointIsEmpty(upDownXX.x1, down_y_array) 
								&& BattleMap.instance.JudgeMapPointIsEmpty(upDownXX.x2, down_y_array);
			}
			bool tIsJudgeLeftUpMapPointIsEmpty = BattleMap.instance.JudgeMapPointIsEmpty(left_x_array, up_y_array);
			
			// Left blocked and vertical blocked: stop. Only left blocked: climb and remember
			// vertical. Only vertical blocked: slide left. Both open but the diagonal cell
			// blocked: continue on the last axis to clear the corner. All open: move diagonally.
			if(!tIsJudgeLeftMapPointIsEmpty && !tIsJudgeUpDownMapPointIsEmpty) {
				ZeroUpDownSpeed();
				
			} else if(!tIsJudgeLeftMapPointIsEmpty && tIsJudgeUpDownMapPointIsEmpty) {
				just_is_up_down=true;
				AddUpDownSpeed();
				Move(0, currentUpDownSpeed * Time.deltaTime);
				
			} else if(tIsJudgeLeftMapPointIsEmpty && !tIsJudgeUpDownMapPointIsEmpty) {
				ZeroUpDownSpeed();
				just_is_up_down = false;
				Move(LeftRightSpeed*-1*Time.deltaTime, 0);
			
			} else if(tIsJudgeLeftMapPointIsEmpty && tIsJudgeUpDownMapPointIsEmpty && !tIsJudgeLeftUpMapPointIsEmpty) {
				if(just_is_up_down) {
					ZeroUpDownSpeed();
					Move(LeftRightSpeed*-1*Time.deltaTime, 0);
				} else {
					AddUpDownSpeed();
					Move(0, currentUpDownSpeed * Time.deltaTime);
				}
			} else if(tIsJudgeLeftMapPointIsEmpty && tIsJudgeUpDownMapPointIsEmpty && tIsJudgeLeftUpMapPointIsEmpty) {
				AddUpDownSpeed();
				Move(LeftRightSpeed*-1*Time.deltaTime, currentUpDownSpeed * Time.deltaTime);
			}			
		}
		//右上
		else if(rightButton && upButton) {
			AudioManager.instance.PlayFly();
			RocketFireAnimator.Play(RocketFireUpEffector);
			RocketFireAnimator.transform.localPosition = new Vector3(24, -71.0f, 0);
			RocketFireAnimator.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 28));
			RocketFireAnimator.transform.localScale = new Vector3(1f, 1f, 1);
			
			animator.Play(FlyR);
			transform.localScale= new Vector3(-HeroScalX, HeroScalY, 1);
			
			
			bool tIsJudgeRightMapPointIsEmpty = BattleMap.instance.JudgeMapPointIsEmpty(right_x_array, leftRightYY.y1) 
				&& BattleMap.instance.JudgeMapPointIsEmpty(right_x_array, leftRightYY.y2);
			bool tIsJudgeUpDownMapPointIsEmpty;
			if(currentUpDownSpeed + addSpeed >= 0) {
				tIsJudgeUpDownMapPointIsEmpty = BattleMap.instance.JudgeMapPointIsEmpty(upDownXX.x1, up_y_array) 
								&& BattleMap.instance.JudgeMapPointIsEmpty(upDownXX.x2, up_y_array);
			} else {
				tIsJudgeUpDownMapPointIsEmpty = BattleMap.instance.JudgeMapPointIsEmpty(upDownXX.x1, down_y_array) 
								&& BattleMap.instance.JudgeMapPointIsEmpty(upDownXX.x2, down_y_array);
			}
			bool tIsJudgeMapPointIsEmpty = BattleMap.instance.JudgeMapPointIsEmpty(right_x_array, up_y_array);
			
			if(!tIsJudgeRightMapPointIsEmpty && !tIsJudgeUpDownMapPointIsEmpty) {
				ZeroUpDownSpeed();
				
			} else if(!tIsJudgeRightMapPointIsEmpty && tIsJudgeUpDownMapPointIsEmpty) {
				just_is_up_down=true;
				AddUpDownSpeed();
				Move(0, currentUpDownSpeed * Time.deltaTime);
				
			} else if(tIsJudgeRightMapPointIsEmpty && !tIsJudgeUpDownMapPointIsEmpty) {
				just_is_up_down = false;
				ZeroUpDownSpeed();
				Move(LeftRightSpeed * Time.deltaTime, 0);
			
			} else if(tIsJudgeRightMapPointIsEmpty && tIsJudgeUpDownMapPointIsEmpty && !tIsJudgeMapPointIsEmpty) {
				if(just_is_up_down) {
					ZeroUpDownSpeed();
					Move(LeftRightSpeed * Time.deltaTime, 0);
				} else {
					AddUpDownSpeed();
					Move(0, currentUpDownSpeed * Time.deltaTime);
				}
			} else if(tIsJudgeRightMapPointIsEmpty && tIsJudgeUpDownMapPointIsEmpty && tIsJudgeRightMapPointIsEmpty) {
				AddUpDownSpeed();
				Move(LeftRightSpeed*Time.deltaTime, currentUpDownSpeed * Time.deltaTime);
			}		
			
			
		} 
		//左下
		else if(leftButton && downButton) {
			transform.localScale= new Vector3(HeroScalX, HeroScalY, 1);
			
			// The left cell at the hero's own row; together with the body-row check, it decides
			// between digging left and walking left.
			bool tIsJudgeLeftUpMapPointIsEmpty = BattleMap.instance.JudgeMapPointIsEmpty(left_x_array, y_array);
			
			bool tIsJudgeLeftMapPointIsEmpty = BattleMap.instance.JudgeMapPointIsEmpty(left_x_array, leftRightYY.y1) 
				&& BattleMap.instance.JudgeMapPointIsEmpty(left_x_array, leftRightYY.y2);
			bool tIsJudgeUpDownMapPointIsEmpty;
			if(currentUpDownSpeed - downAddSpeed > 0) {
				tIsJudgeUpDownMapPointIsEmpty = BattleMap.instance.JudgeMapPointIsEmpty(upDownXX.x1, up_y_array) 
								&& BattleMap.instance.JudgeMapPointIsEmpty(upDownXX.x2, up_y_array);
			} else {
				tIsJudgeUpDownMapPointIsEmpty = BattleMap.instance.JudgeMapPointIsEmpty(upDownXX.x1, down_y_array) 
								&& BattleMap.instance.JudgeMapPointIsEmpty(upDownXX.x2, down_y_array);
			}
			bool tIsJudgeLeftDownMapPointIsEmpty = BattleMap.instance.JudgeMapPointIsEmpty(left_x_array, down_y_array);
			
			// Airborne: the hero falls while steering left, using the same corner tie-break on
			// just_is_up_down as the flying branches.
			if(tIsJudgeUpDownMapPointIsEmpty) {
				AudioManager.instance.PlayIdle();
				RocketFireAnimator.Play(noneEffector);
				animator.Play(Left);
				
				if(!tIsJudgeLeftMapPointIsEmpty) {			
					just_is_up_down=true;
					ReduceUpDownSpeed();
					Move(0, currentUpDownSpeed * Time.deltaTime);
				} else if(tIsJudgeLeftMapPointIsEmpty) {
					if(tIsJudgeLeftDownMapPointIsEmpty) {
						ReduceUpDownSpeed();
						Move(LeftRightSpeed*-1*Time.deltaTime, currentUpDownSpeed * Time.deltaTime);
					} else if(just_is_up_down) {
						ZeroUpDownSpeed();
						Move(LeftRightSpeed*-1*Time.deltaTime, 0);
					} else {
						ReduceUpDownSpeed();
						Move(0, currentUpDownSpeed * Time.deltaTime);
					}
				}
			} else if(!tIsJudgeUpDownMapPointIsEmpty) {
				// Standing on ground. A blocked left side at both checks means dig the left cell,
				// once per grubTimeLimit; otherwise walk left.
				ZeroUpDownSpeed();
				just_is_up_down = false;
				if(!tIsJudgeLeftMapPointIsEmpty && !tIsJudgeLeftUpMapPointIsEmpty) {
					// The alternate dig sound plays when oxygen is empty; GrubFuction then refuses
					// the dig with a tip.
					if(oxygen <= 0)
						AudioManager.instance.PlayDug2();
					else
						AudioManager.instance.PlayDug();
					animator.Play(DugL);
					//挖土逻辑判断
					if(grubTimeTemp >= grubTimeLimit) {
						grubTimeTemp = 0;
						GrubFuction(left_x_array, y_array);
					}
				} else {
					AudioManager.instance.PlayWalk();
					animator.Play(Left);
					Move(LeftRightSpeed*-1*Time.deltaTime, 0);
				}
			}
		} 
		//右下
		else if(rightButton && downButton) {
			transform.localScale= new Vector3(-HeroScalX, HeroScalY, 1);
			
			bool tIsJudgeRightUpMapPointIsEmpty = BattleMap.instance.JudgeMapPointIsEmpty(right_x_array, y_array);
			
			bool tIsJudgeRightMapPointIsEmpty = BattleMap.instance.JudgeMapPointIsEmpty(right_x_array, leftRightYY.y1) 
				&& BattleMap.instance.JudgeMapPointIsEmpty(right_x_array, leftRightYY.y2);
			bool tIsJudgeUpDownMapPointIsEmpty;
			if(currentUpDownSpeed - downAddSpeed > 0) {
				tIsJudgeUpDownMapPointIsEmpty = BattleMap.instance.JudgeMapPointIsEmpty(upDownXX.x1, up_y_array) 
								&& BattleMap.instance.JudgeMapPointIsEmpty(upDownXX.x2, up_y_array);
			} else {
				tIsJudgeUpDownMapPointIsEmpty = BattleMap.instance.JudgeMapPointIsEmpty(upDownXX.x1, down_y_array) 
								&& BattleMap.instance.JudgeMapPointIsEmpty(upDownXX.x2, down_y_array);
			}
			
			bool tIsJudgeRigthDownMapPointIsEmpty = BattleMap.instance.JudgeMapPointIsEmpty(right_x_array, down_y_array);
			
			if(tIsJudgeUpDownMapPointIsEmpty) {
				AudioManager.instance.PlayIdle();
				RocketFireAnimator.Play(noneEffector);
			    animator.Play(Right);

				if(!tIsJudgeRightMapPointIsEmpty) {
					ReduceUpDownSpeed();
					just_is_up_down=true;
					Move(0, currentUpDownSpeed * Time.deltaTime);
					
				} else if(tIsJudgeRightMapPointIsEmpty) {
					if(tIsJudgeRigthDownMapPointIsEmpty) {
						ReduceUpDownSpeed();
						Move(LeftRightSpeed*Time.deltaTime, currentUpDownSpeed * Time.deltaTime);
					} else if(just_is_up_down) {
						ZeroUpDownSpeed();
						Move(LeftRightSpeed*Time.deltaTime, 0);
					} else {
						ReduceUpDownSpeed();
						Move(0, currentUpDownSpeed * Time.deltaTime);
					}
				}
			} else if(!tIsJudgeUpDownMapPointIsEmpty) {
				ZeroUpDownSpeed();
				just_is_up_down = false;
				if(!tIsJudgeRightMapPointIsEmpty && !tIsJudgeRightUpMapPointIsEmpty) {
					if(oxygen <= 0)
						AudioManager.instance.PlayDug2();
					else
						AudioManager.instance.PlayDug();
					animator.Play(DugR);
					//挖土逻辑判断
					if(grubTimeTemp >= grubTimeLimit) {
						grubTimeTemp = 0;
						GrubFuction(right_x_array, y_array);
					}
				} else {
					AudioManager.instance.PlayWalk();
					animator.Play(Right);
					Move(LeftRightSpeed*Time.deltaTime, 0);
				}
			} 
		} 
		//向左
		else if(leftButton) {
			
			animator.Play(Left);
			
			transform.localScale= new Vector3(HeroScalX, HeroScalY, 1);
			
			bool tIsJudgeLeftMapPointIsEmpty = BattleMap.instance.JudgeMapPointIsEmpty(left_x_array, leftRightYY.y1) 
				&& BattleMap.instance.JudgeMapPointIsEmpty(left_x_array, leftRightYY.y2);
			bool tIsJudgeUpDownMapPointIsEmpty;
			if(currentUpDownSpeed - downAddSpeed > 0) {
				tIsJudgeUpDownMapPointIsEmpty = BattleMap.instance.JudgeMapPointIsEmpty(upDownXX.x1, up_y_array) 
								&& BattleMap.instance.JudgeMapPointIsEmpty(upDownXX.x2, up_y_array);
			} else {
				tIsJudgeUpDownMapPointIsEmpty = BattleMap.instance.JudgeMapPointIsEmpty(upDownXX.x1, down_y_array) 
								&& BattleMap.instance.JudgeMapPointIsEmpty(upDownXX.x2, down_y_array);
			}
			bool tIsJudgeLeftDownMapPointIsEmpty = BattleMap.instance.JudgeMapPointIsEmpty(left_x_array, down_y_array);
			
			// Left blocked while grounded: only the walk sound plays, and the hero does not move.
			if(!tIsJudgeLeftMapPointIsEmpty && !tIsJudgeUpDownMapPointIsEmpty) {
				ZeroUpDownSpeed();
				AudioManager.instance.PlayWalk();
				
			} else if(tIsJudgeLeftMapPointIsEmpty && !tIsJudgeUpDownMapPointIsEmpty) {
				ZeroUpDownSpeed();
				AudioManager.instance.PlayWalk();
				just_is_up_down = false;
				Move(LeftRightSpeed*-1*Time.deltaTime, 0);
				
			} else if(!tIsJudgeLeftMapPointIsEmpty && tIsJudgeUpDownMapPointIsEmpty) {
				// Against a wall in mid-air: slide down it and remember vertical motion for the
				// next corner decision.
				ReduceUpDownSpeed();
				RocketFireAnimator.Play(noneEffector);
				just_is_up_down=true;
				Move(0, currentUpDownSpeed * Time.deltaTime);
				
			} else if(tIsJudgeLeftMapPointIsEmpty && tIsJudgeUpDownMapPointIsEmpty && !tIsJudgeLeftDownMapPointIsEmpty) {
				RocketFireAnimator.Play(noneEffector);
				if(just_is_up_down) {
					ZeroUpDownSpeed();
					Move(LeftRightSpeed*-1*Time.deltaTime, 0);
				} else {
					ReduceUpDownSpeed();
					Move(0, currentUpDownSpeed * Time.deltaTime);
				}
			} else if(tIsJudgeLeftMapPointIsEmpty && tIsJudgeUpDownMapPointIsEmpty && tIsJudgeLeftDownMapPointIsEmpty) {
				ReduceUpDownSpeed();
				RocketFireAnimator.Play(noneEffector);
				Move(LeftRightSpeed*-1*Time.deltaTime, currentUpDownSpeed * Time.deltaTime);
			}
			
		} 
		//向右
		else if(rightButton) {
			
			animator.Play(Right);
			
			transform.localScale= new Vector3(-HeroScalX, HeroScalY, 1);
			
			bool tIsJudgeRightMapPointIsEmpty = BattleMap.instance.JudgeMapPointIsEmpty(right_x_array, leftRightYY.y1) 
				&& BattleMap.instance.JudgeMapPointIsEmpty(right_x_array, leftRightYY.y2);
			bool tIsJudgeUpDownMapPointIsEmpty;
			if(currentUpDownSpeed - downAddSpeed > 0) {
				tIsJudgeUpDownMapPointIsEmpty = BattleMap.instance.JudgeMapPointIsEmpty(upDownXX.x1, up_y_array) 
								&& BattleMap.instance.JudgeMapPointIsEmpty(upDownXX.x2, up_y_array);
			} else {
				tIsJudgeUpDownMapPointIsEmpty = BattleMap.instance.JudgeMapPointIsEmpty(upDownXX.x1, down_y_array) 
								&& BattleMap.instance.JudgeMapPointIsEmpty(upDownXX.x2, down_y_array);
			}
			bool tIsJudgeRightDownMapPointIsEmpty = BattleMap.instance.JudgeMapPointIsEmpty(right_x_array, down_y_array);
			
			if(!tIsJudgeRightMapPointIsEmpty && !tIsJudgeUpDownMapPointIsEmpty) {
				ZeroUpDownSpeed();
				AudioManager.instance.PlayWalk();
				
			} else if(tIsJudgeRightMapPointIsEmpty && !tIsJudgeUpDownMapPointIsEmpty) {
				ZeroUpDownSpeed();
				AudioManager.instance.PlayWalk();
				just_is_up_down = false;
				Move(LeftRightSpeed*Time.deltaTime, 0);
				
			} else if(!tIsJudgeRightMapPointIsEmpty && tIsJudgeUpDownMapPointIsEmpty) {
				ReduceUpDownSpeed();
				RocketFireAnimator.Play(noneEffector);
				just_is_up_down=true;
				Move(0, currentUpDownSpeed * Time.deltaTime);
				
			} else if(tIsJudgeRightMapPointIsEmpty && tIsJudgeUpDownMapPointIsEmpty && !tIsJudgeRightDownMapPointIsEmpty) {
				RocketFireAnimator.Play(noneEffector);
				if(just_is_up_down) {
					ZeroUpDownSpeed();
					Move(LeftRightSpeed*Time.deltaTime, 0);
				} else {
					ReduceUpDownSpeed();
					Move(0, currentUpDownSpeed * Time.deltaTime);
				}
			} else if(tIsJudgeRightMapPointIsEmpty && tIsJudgeUpDownMapPointIsEmpty && tIsJudgeRightDownMapPointIsEmpty) {
				ReduceUpDownSpeed();
				RocketFireAnimator.Play(noneEffector);
				Move(LeftRightSpeed*Time.deltaTime, currentUpDownSpeed * Time.deltaTime);
			}
			
		}
		//向上
		else if(upButton) {
			// Straight up: thrust while the probed row is open; otherwise stop, which can also
			// apply fall damage through ZeroUpDownSpeed.
			AudioManager.instance.PlayFly();
			RocketFireAnimator.Play(RocketFireUpEffector);
			RocketFireAnimator.transform.localPosition = new Vector3(10, -71.0f, 0);
			RocketFireAnimator.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
			RocketFireAnimator.transform.localScale = new Vector3(1f, 1f, 1);
			
			animator.Play(Fly);
			
			bool tIsJudgeUpDownMapPointIsEmpty;
			if(currentUpDownSpeed + addSpeed >= 0) {
				tIsJudgeUpDownMapPointIsEmpty = BattleMap.instance.JudgeMapPointIsEmpty(upDownXX.x1, up_y_array) 
								&& BattleMap.instance.JudgeMapPointIsEmpty(upDownXX.x2, up_y_array);
			} else {
				tIsJudgeUpDownMapPointIsEmpty = BattleMap.instance.JudgeMapPointIsEmpty(upDownXX.x1, down_y_array) 
								&& BattleMap.instance.JudgeMapPointIsEmpty(upDownXX.x2, down_y_array);
			}
			
			if(tIsJudgeUpDownMapPointIsEmpty) {
				AddUpDownSpeed();
				Move(0, currentUpDownSpeed * Time.deltaTime);
			} else {
				ZeroUpDownSpeed();
			}
			
		}
		//向下挖土
		else if(downButton) {
			
			// While the talk button is shown, down is reserved for talking; this return also skips
			// the dig timer, combo and oxygen updates for the frame.
			if(ShowTalkButton) { //聊天
				return;
			}
			
			// The cell directly below the hero's own column, as opposed to the two-column probe.
			bool tIsJudgeMapPointIsEmpty = BattleMap.instance.JudgeMapPointIsEmpty(x_array, down_y_array);
			bool tIsJudgeUpDownMapPointIsEmpty;
			if(currentUpDownSpeed - downAddSpeed > 0) {
				tIsJudgeUpDownMapPointIsEmpty = BattleMap.instance.JudgeMapPointIsEmpty(upDownXX.x1, up_y_array) 
								&& BattleMap.instance.JudgeMapPointIsEmpty(upDownXX.x2, up_y_array);
			} else {
				tIsJudgeUpDownMapPointIsEmpty = BattleMap.instance.JudgeMapPointIsEmpty(upDownXX.x1, down_y_array) 
								&& BattleMap.instance.JudgeMapPointIsEmpty(upDownXX.x2, down_y_array);
			}	
				
			
			if(tIsJudgeUpDownMapPointIsEmpty) {
				AudioManager.instance.PlayIdle();
				RocketFireAnimator.Play(noneEffector);
				animator.Play(Fall);
				// Falls only when the cell under the hero's column is also open; otherwise it
				// stops.
				if(tIsJudgeMapPointIsEmpty) {
					ReduceUpDownSpeed();
					Move(0, currentUpDownSpeed * Time.deltaTime);
				} else {
					ZeroUpDownSpeed();
				}
			} else if(!tIsJudgeUpDownMapPointIsEmpty) {
				ZeroUpDownSpeed();
				
				if(oxygen <= 0)
					AudioManager.instance.PlayDug2();
				else
					AudioManager.instance.PlayDug();
				animator.Play(DugD);
				// Grounded. If the cell below is open even though the two-column probe found
				// ground, the hero snaps to the cell centre so it can drop in; otherwise, once the
				// dig timer allows, it aligns x to the column and digs the cell below.
				if(tIsJudgeMapPointIsEmpty) {
					transform.localPosition = array_postion;
				} else if(grubTimeTemp >= grubTimeLimit) {
					grubTimeTemp = 0;
					transform.localPosition = new Vector3(array_postion.x, transform.localPosition.y, 0);
					GrubFuction(x_array, down_y_array);
				}
			}
		}
		//自动下落
		else {
			// No input: the flame is off and the hero falls under gravity until ground is found.
			AudioManager.instance.PlayIdle();
			RocketFireAnimator.Play(noneEffector);
		
			bool tIsJudgeUpDownMapPointIsEmpty;
			if(currentUpDownSpeed - downAddSpeed > 0) {
				tIsJudgeUpDownMapPointIsEmpty = BattleMap.instance.JudgeMapPointIsEmpty(upDownXX.x1, up_y_array) 
								&& BattleMap.instance.JudgeMapPointIsEmpty(upDownXX.x2, up_y_array);
			} else {
				tIsJudgeUpDownMapPointIsEmpty = BattleMap.instance.JudgeMapPointIsEmpty(upDownXX.x1, down_y_array) 
								&& BattleMap.instance.JudgeMapPointIsEmpty(upDownXX.x2, down_y_array);
			}
			
			if(tIsJudgeUpDownMapPointIsEmpty) {
				ReduceUpDownSpeed();
				animator.Play(Fall);
				Move(0, currentUpDownSpeed * Time.deltaTime);
			}
			else {
				// Idle is played only after the dig interval has elapsed, so a Dug animation is
				// not cut off between hits.
				if(grubTimeTemp >= grubTimeLimit) {
					animator.Play(Idle);
				}
				ZeroUpDownSpeed();
			} 
		}
		
		// Accumulates time since the last dig, up to the limit.
		if(grubTimeTemp < grubTimeLimit) {
			grubTimeTemp += Time.deltaTime;
		}
		
		// While the combo window is open, the effector is rescaled, recolored and flashed only
		// when the tier changes. The status effect visuals below refresh only after the window
		// closes.
		if(comboTime < comboTimeLimit) {
			comboTime += Time.deltaTime;
			if(ComboEffectorLevel!= ComboToGrubLevel(comboNumber)) {
				ComboEffectorLevel = ComboToGrubLevel(comboNumber);
				comboEffector.transform.localScale = ComboToGrubEffectorSize(comboNumber)*Vector3.one;
				comboEffectorSpriteRenderer.color = ComboToGrubEffectorColor(comboNumber);
				comboEffector.Play(flash);
			}
		} else {
			// A burn effect reuses the combo effector at scale 3 and keeps the combo count;
			// without it, the combo is cleared and the level reset to -1.
			if(status.IsBurnEffect()) {
				comboEffector.transform.localScale = Vector3.one * 3;
			} else {			
				ComboEffectorLevel = -1;
				comboEffector.transform.localScale = Vector3.zero;
				if(comboShowText.gameObject.activeSelf) {
					comboShowText.gameObject.SetActive(false);
				}
				comboNumber = 0;
			}
			// Each status effect's visual is shown by scaling its effector up and hidden by
			// scaling it to zero, rather than by deactivating it.
			if(status.IsCurelEffect()) {
				CurelEffector.transform.localScale = Vector3.one*3;
			} else {
				CurelEffector.transform.localScale = Vector3.zero;
			}

			if(status.IsPropsInvincible()) {
				InvincibleEffector.transform.localScale = Vector3.one*1.5f;
			} else {
				InvincibleEffector.transform.localScale = Vector3.zero;
			}
			if(status.IsSpeedEffect()) {
				SpeedEffector.transform.localScale = Vector3.one;
			} else {
				SpeedEffector.transform.localScale = Vector3.zero;
			}	

			if(status.IsStopEffect()) {
				StopEffector.transform.localScale = Vector3.one;
			} else {
				StopEffector.transform.localScale = Vector3.zero;
			}

			if(status.IsFrozenEffect()) {
				FrozenEffector.transform.localScale = Vector3.one;
			} else {
				FrozenEffector.transform.localScale = Vector3.zero;
			}		
			
			if(status.IsMarkedEffector()) {
				FingerEffector.transform.localScale = Vector3.one;
			} else {
				FingerEffector.transform.localScale = Vector3.zero;
			}		

			if(status.IsMarkedShieldEffector()) {
				ShieldEffector.transform.localScale = Vector3.one;
			} else {
				ShieldEffector.transform.localScale = Vector3.zero;
			}			
		}
		
		// Uses the hero's current depth from BattleMap for the surface-refill rule, then checks
		// the endless-mode level transition with the current row.
		UpdateOxygen(BattleMap.instance.heroCurrentM);
		
		
		EndlessTrriger(y_array);
	}
	
	public void GrubFuction(int x_array, int y_array) {
		
		// Out-of-map coordinates are ignored silently; an empty oxygen supply shows a tip and
		// nothing is dug.
		if(x_array >= 0 && x_array < BattleMap.map_width
			&& y_array >= 0 && y_array < BattleMap.map_height) {
			
			if(oxygen <= 0) {
				BattleMap.ShowTips("能量不足!");
				return;
			}
			
			bool tIsBreakAll = false;
			firestarPrefab.transform.localPosition = BattleMap.SetPosition(x_array, y_array);
			firestarPrefab.Play("firestar");
			
			// ReduceSoil removes one layer and reports through tIsBreakAll whether the cell was
			// cleared completely.
			BattleMap.instance.mapItemArray[x_array, y_array].ReduceSoil(x_array, y_array, out tIsBreakAll);
			
			if(tIsBreakAll)
			{
				pullPrefab.transform.localPosition = BattleMap.SetPosition(x_array, y_array);
				pullPrefab.transform.localScale = new Vector3(90, 90, 1);
				pullPrefab.Play("pull");
				
				TrophyScript.Instance.TrophyTrigger(TrophyScript.DUG_SOIL, 1);
				
				// The cell's item id is the low three digits of mapData. Ids 260 to 266 also start
				// a coroutine that reduces linked soil.
				int tMapItemCurrentID = BattleMap.instance.mapData[x_array, y_array] % 1000;
				if(tMapItemCurrentID >= 260 && tMapItemCurrentID <= 266) {
					StartCoroutine(BattleMap.instance.mapItemArray[x_array, y_array].ReduceLinkedSoilByCondition(x_array, y_array, tMapItemCurrentID));
				}
			}
		}
	}
	
	private void LateUpdate() {
		if(BattleMap.instance.gamePlaying) {
			float x_point = transform.localPosition.x;
			float y_point = transform.localPosition.y;
			Vector3 cameraPosition = Camera.main.transform.localPosition;
			
			// Camera limits are the map bounds pulled inward by the configured gaps, counted in
			// cells.
			float leftLimit = BattleMap.begin_x_point + GameControy.instance.leftGap * BattleMap.box_width;
			float rightLimit = BattleMap.end_x_point - GameControy.instance.rightGap * BattleMap.box_width;
			float upLimit = BattleMap.begin_y_point + GameControy.instance.UpGap * BattleMap.box_height;
			float downLimit = BattleMap.end_y_point - GameControy.instance.DownGap * BattleMap.box_height;
			
			// Endless mode pins the camera x to the left limit. Elsewhere the camera follows x
			// only inside the limits, so it stays at its last value near an edge.
			if(BattleMap.instance.gameType == GameType.EndlessMode) {
				cameraPosition.x = leftLimit;
			} else if(x_point > leftLimit && x_point < rightLimit) {
				cameraPosition.x = x_point;
			}
			
			if(y_point > upLimit && y_point < downLimit) {
				if(BattleMap.instance.gameType == GameType.EndlessMode) {
					// Endless mode keeps the camera 168 units below the hero vertically.
					cameraPosition.y = y_point - 168;
				} else {
					cameraPosition.y = y_point;
				}
			}
			
			// A one-shot snap to whichever horizontal limit is closer; JJC modes snap vertically
			// too.
			if(isUseTrans) {
				if(Mathf.Abs(x_point - leftLimit) < Mathf.Abs(x_point - rightLimit)) {
					cameraPosition.x = leftLimit;
				} else {
					cameraPosition.x = rightLimit;
				}
				if(BattleMap.instance.gameType == GameType.JJCMode || BattleMap.instance.gameType == GameType.JJCGuidMode || BattleMap.instance.gameType == GameType.JJCAmuseMode) {
					if(Mathf.Abs(y_point - upLimit) < Mathf.Abs(y_point - downLimit)) {
						cameraPosition.y = upLimit;
					} else {
						cameraPosition.y = downLimit;
					}
				}
				isUseTrans = false;
			}
			
			// Fixed camera depth, written back after every follow step.
			cameraPosition.z = -580;
			Camera.main.transform.localPosition = cameraPosition;
		} else if(BattleMap.instance.beforeGamePlaying) {
			// Before play, the camera eases 10% of the remaining distance per frame toward the
			// hero, and play starts once it is within 0.1 units.
			Camera.main.transform.localPosition = Vector3.Lerp(Camera.main.transform.localPosition, transform.localPosition, 0.1f);
			if(Vector3.Distance(Camera.main.transform.localPosition, transform.localPosition) < 0.1f) {
				BattleMap.instance.gamePlaying = true;
			}
		}
	}
	
	private void AddUpDownSpeed() {
		// Rising while falling brakes at 2.5 times the acceleration; for example, -300 with
		// addSpeed 50 becomes -175. Below the top speed it adds addSpeed and may overshoot; for
		// example, 580 becomes 630 with a top of 600 and is clamped on the next call.
		if(currentUpDownSpeed < 0) {
			currentUpDownSpeed += addSpeed * 2.5f;
		} else if(currentUpDownSpeed < currentUpDownMaxSpeed) {
			currentUpDownSpeed += addSpeed;
		} else if(currentUpDownSpeed > currentUpDownMaxSpeed) {
			currentUpDownSpeed = currentUpDownMaxSpeed;
		}
	}
	
	private void ReduceUpDownSpeed() {
		// Gravity step. It can overshoot the cap once; for example, -990 becomes -1010 and is
		// clamped to -1000 on the next call, and both values count as full fall speed for fall
		// damage.
		if(currentUpDownSpeed > -currentDownMaxSpeed) {
			currentUpDownSpeed -= downAddSpeed;
		} else if(currentUpDownSpeed < -currentDownMaxSpeed) {
			currentUpDownSpeed = -currentDownMaxSpeed;
		}
	}
	
	public void ZeroUpDownSpeed() {
		// The fall-damage check must run before the speed is cleared, because BeFaillAttack tests
		// the speed again.
		if(currentUpDownSpeed <= -currentDownMaxSpeed) {
			BeFaillAttack();
		}
		currentUpDownSpeed = 0;
	}
	
	private void Move(float x, float y) {
		// Modifiers multiply in order. For example, an 8-unit step with the speed buff and a
		// carried item becomes 8 * 1.25 * 0.75 = 7.5. The stop effect zeroes the step and the
		// vertical speed, which can trigger fall damage.
		if(status.IsSpeedEffect()) {
			x *= 1.25f;
			y *= 1.25f;
		}
		if(status.IsStopEffect()) {
			ZeroUpDownSpeed();
			x = 0;
			y = 0;
		}
		if(status.IsFrozenEffect()) {
			float rate = status.FrozenEFFectSpeedRate();
			x *= rate;
			y *= rate;
		}
		if(BagPropsId > 0) {
			x *= 0.75f;
			y *= 0.75f;
		}
		
		// Keeps JJCBlood's x scale the same sign as the hero's whenever the hero moves
		// horizontally.
		if(x != 0 && JJCBlood.activeInHierarchy) {
			if(JJCBlood.transform.localScale.x * gameObject.transform.localScale.x < 0) {
				JJCBlood.transform.localScale = new Vector3(-JJCBlood.transform.localScale.x, JJCBlood.transform.localScale.y, JJCBlood.transform.localScale.z);
			}
		}
		
		Vector3 targetPosition = new Vector3(transform.localPosition.x + x, transform.localPosition.y + y, 0);
		float offsetX = 0;
		float offsetY = 0;
		// Looks ahead to the leading edge of the hero's collider on each moving axis: half a cell
		// minus the collider limit, signed by direction.
		if(x > 0) {
			offsetX = BattleMap.box_width * 0.5f - BattleMap.widthBoxColliderLimit;
		} else if(x < 0) {
			offsetX = (BattleMap.box_width * 0.5f - BattleMap.widthBoxColliderLimit) * -1;
		}
		if(y > 0) {
			offsetY = BattleMap.box_height * 0.5f - BattleMap.heightBoxColliderLimit;
		} else if(y < 0) {
			offsetY = (BattleMap.box_height * 0.5f - BattleMap.heightBoxColliderLimit) * -1;
		}
		
		int target_x_array = BattleMap.PositionToCoordinateX(targetPosition.x + offsetX);
		int target_y_array = BattleMap.PositionToCoordinateY(targetPosition.y + offsetY);
		
		// If the cell at the leading edge is empty, the full step is taken. Otherwise the hero is
		// placed at its current cell centre, offset by half the collider limit toward the motion;
		// an axis with no motion keeps its position.
		if(BattleMap.instance.JudgeMapPointIsEmpty(target_x_array, target_y_array)) {
			transform.localPosition = targetPosition;
		} else {
			int current_x_array = BattleMap.PositionToCoordinateX(transform.localPosition.x);
			int current_y_array = BattleMap.PositionToCoordinateY(transform.localPosition.y);
			Vector3 cellPosition = BattleMap.SetPosition(current_x_array, current_y_array);
			float x_point;
			float y_point;
			if(x > 0) {
				x_point = cellPosition.x + BattleMap.widthBoxColliderLimit * 0.5f;
			} else if(x < 0) {
				x_point = cellPosition.x + BattleMap.widthBoxColliderLimit * 0.5f * -1;
			} else {
				x_point = transform.localPosition.x;
			}
			if(y > 0) {
				y_point = cellPosition.y + BattleMap.heightBoxColliderLimit * 0.5f;
			} else if(y < 0) {
				y_point = cellPosition.y + BattleMap.heightBoxColliderLimit * 0.5f * -1;
			} else {
				y_point = transform.localPosition.y;
			}
			transform.localPosition = new Vector3(x_point, y_point, 0);
		}
	}
	
	/// <summary>
	/// Seconds until another prop can be used; each use sets it back to 1.
	/// </summary>
	public float propsCD_temp=1;
	
	/// <summary>
	/// Teleport props (types 7 and 8) are rejected with a mode-specific tip in endless, Dedaron,
	/// cave and every JJC mode; all other types pass.
	/// </summary>
	public bool JudgePropsCanUse(int propsID) {
		Props props = ConfigData.props[propsID];
		if(BattleMap.instance.gameType == GameType.EndlessMode) {
			if(props.Type == 7
				|| props.Type == 8) {
				BattleMap.ShowTips("无尽关卡不能使用！");
				return false;
			}
		}
		if(BattleMap.instance.gameType == GameType.DedaronMode) {
			if(props.Type == 7
				|| props.Type == 8) {
				BattleMap.ShowTips("挑战关卡不能使用！");
				return false;
			}
		}
		if(BattleMap.instance.gameType == GameType.CaveMode) {
			if(props.Type == 7
				|| props.Type == 8) {
				BattleMap.ShowTips("矿坑中不能使用！");
				return false;
			}
		}
		if(BattleMap.instance.gameType == GameType.JJCMode || BattleMap.instance.gameType == GameType.JJCGuidMode || BattleMap.instance.gameType == GameType.JJCAmuseMode) {
			if(props.Type == 7
				|| props.Type == 8) {
				BattleMap.ShowTips("竞技关卡不能使用！");
				return false;
			}
		}
		return true;
	}
	
	public void AttackByProps(int propsID) {
		AttackByProps(propsID, false);	
	}
	
	public void AttackByProps(int propsID, bool AtOnce) {	
		// AtOnce bypasses the cooldown; the cooldown is set before the type is checked, so every
		// call that gets past this check restarts it.
		if(!AtOnce && propsCD_temp > 0) {
			return;
		}
		
		propsCD_temp = 1;
		
		Props props = ConfigData.props[propsID];
		if(props.Type == 1)	{	//氧气回复
		
			// Refill is based on the table MaxO2, not the boosted oxygenMax; for example, MaxO2
			// 100 and Para1 0.3 add 30, clamped to oxygenMax.
			oxygen = oxygen + oxygenUpgrade.MaxO2 * props.Para1;
			if(oxygen > oxygenMax) {
				oxygen = oxygenMax;
			}
			
		} else if(props.Type == 2) {		//生命回复
			
			blood = blood + bloodMax * props.Para1;
			if(blood > bloodMax) {
				blood = bloodMax;
			}
			
		} else if(props.Type == 3) { //炸弹一
		
			// Bombs are placed at the hero's cell and parented to the hero's parent, so they stay
			// put as the hero moves.
			int x = BattleMap.PositionToCoordinateX(transform.localPosition.x);
			int y = BattleMap.PositionToCoordinateY(transform.localPosition.y);
			GameObject tempObj;
			// SubType 1 selects the regular prefab; any other value selects the F-prefixed
			// variant.
			if(props.SubType == 1) {
				tempObj = GameObject.Instantiate(BattleMap.instance.Bomb1Prefab);	
			} else {
				tempObj = GameObject.Instantiate(BattleMap.instance.FBomb1Prefab);
			}
			tempObj.transform.parent = this.gameObject.transform.parent;
			tempObj.transform.localPosition = BattleMap.SetPosition(x, y);
			tempObj.transform.localScale = Vector3.one;
			tempObj.AddComponent<BombOne>().SetData(props.ID, this.gameObject);

		} else if(props.Type == 4) { //炸弹二
			
			int x = BattleMap.PositionToCoordinateX(transform.localPosition.x);
			int y = BattleMap.PositionToCoordinateY(transform.localPosition.y);	
			GameObject tempObj;
			if(props.SubType == 1) {
				tempObj = GameObject.Instantiate(BattleMap.instance.Bomb2Prefab);
			} else {
				tempObj = GameObject.Instantiate(BattleMap.instance.FBomb2Prefab);
			}
			tempObj.transform.parent = this.gameObject.transform.parent;
			tempObj.transform.localPosition = BattleMap.SetPosition(x, y);
			tempObj.transform.localScale = Vector3.one;
			tempObj.AddComponent<BombTwo>().SetData(props.ID, "Monster", this.gameObject);
			
		} else if(props.Type == 5) {//炸弹三
			
		} else if(props.Type == 6) {//狙击炮
			
			//选择目标
			GameObject target = null;
			float minDistance = 10000;
			// A zero-length capsule cast of radius 2 at the hero, with the UI layer excluded,
			// collects overlapping colliders; the nearest living object tagged Monster becomes the
			// target.
			RaycastHit[] hits = Physics.CapsuleCastAll(transform.position, transform.position, 2,
				Vector3.forward, 0, ~(1<<LayerMask.NameToLayer("UI")));
			for(int i=0;i<hits.Length;i++) {
				if(hits[i].collider.gameObject.tag.Contains("Monster")) {
					if(hits[i].collider.transform.GetComponent<Status>().isDie)
						continue;
					float tempDistance = Vector3.Distance(transform.position, hits[i].collider.gameObject.transform.position);
					if(tempDistance < minDistance) {
						minDistance = tempDistance;
						target = hits[i].collider.gameObject;
					}
				}
			}
			
			
			int x = BattleMap.PositionToCoordinateX(transform.localPosition.x);
			int y = BattleMap.PositionToCoordinateY(transform.localPosition.y);	
			GameObject tempObj;
			if(props.SubType == 1) {
				tempObj = GameObject.Instantiate(BattleMap.instance.Bomb3Prefab);
			} else {
				tempObj = GameObject.Instantiate(BattleMap.instance.FBomb3Prefab);
			}
			tempObj.transform.parent = this.gameObject.transform.parent;
			tempObj.transform.localPosition = BattleMap.SetPosition(x, y);
			tempObj.transform.localScale = Vector3.one;
			// Without a target, the shot aims at a point 100 units along the hero's forward axis.
			if(target != null) {
				tempObj.AddComponent<BombThree>().SetData(props.ID, target.transform, target.transform.localPosition, this.gameObject);
			} else {
				tempObj.AddComponent<BombThree>().SetData(props.ID, null, transform.localPosition + transform.forward * 100, this.gameObject);
			}
		} else if(props.Type == 7 || props.Type == 8) {//金传送、银传送
			
			// Both teleport types move the hero to the fixed cell (18, 7).
			transform.localPosition = BattleMap.SetPosition(18, 7);
			
		} else if(props.Type == 10) { //无敌
			
			status.PropsInvincibleFunction(props.Para1);
			
		} else if(props.Type == 16) { //步履生风（燃烧）
			
			status.BurnEffectFunction(props.Para1);
			
		} else if(props.Type == 17) { //时光伴我（永恒试炼增加时间）
			
			if(props.Para1 > 0) {
				// Adds Para1 seconds to the endless timer, capped at its maximum; non-positive
				// values are ignored.
				BattleMap.instance.endLessTimerCurrent = Mathf.Min(BattleMap.instance.endLessTimerMax, BattleMap.instance.endLessTimerCurrent + props.Para1);
			}
			
		} else if(props.Type == 19) { //加速
			status.SpeedEffectFunction(props.Para1);
		} else if(props.Type == 20) { //定身
			
			// Applies the stop effect to every object tagged MonsterEnemy.
			GameObject[] tEnemyList = GameObject.FindGameObjectsWithTag("MonsterEnemy");
			foreach(GameObject item in tEnemyList) {
				item.GetComponent<Status>().StopEffectFunction(props.Para1);
			}
		} else if(props.Type == 23) { //医疗箱
			status.CurelEffectFunction(props.Para1);
		} else if(props.Type == 24) { //攻击城墙
			
			int x = BattleMap.PositionToCoordinateX(transform.localPosition.x);
			int y = BattleMap.PositionToCoordinateY(transform.localPosition.y);
			GameObject[] homeTownList = GameObject.FindGameObjectsWithTag("HomeTown");
			foreach(GameObject item in homeTownList) {
				// One BombThree is fired at each HomeTown whose EnemyCamp() is not 1.
				if(item.GetComponent<HomeTownAIScript>().EnemyCamp() != 1) {
					GameObject tempObj;
					tempObj = GameObject.Instantiate(BattleMap.instance.Bomb3Prefab);
					tempObj.transform.parent = this.gameObject.transform.parent;
					tempObj.transform.localPosition = BattleMap.SetPosition(x, y);
					tempObj.transform.localScale = Vector3.one;
					tempObj.AddComponent<BombThree>().SetData2(props.ID, item.transform, item.transform.localPosition);
				}
			}
		} else if(props.Type == 26) {
			// Uses the prop id stored in Para1, passing AtOnce so the cooldown just set does not
			// block the inner call.
			AttackByProps((int)props.Para1, true);
		} else if(props.Type == 27) {
			GameObject target = null;
			float minDistance = 10000;
			RaycastHit[] hits = Physics.CapsuleCastAll(transform.position, transform.position, 2,
				Vector3.forward, 0, ~(1<<LayerMask.NameToLayer("UI")));
			for(int i=0;i<hits.Length;i++) {
				if(hits[i].collider.gameObject.tag.Contains("Monster")) {
					if(hits[i].collider.transform.GetComponent<Status>().isDie)
						continue;
					// Same target search as type 6, but also skips monsters whose MonsterOneAI
					// type is 3.
					if(hits[i].collider.transform.GetComponent<MonsterOneAI>() != null &&
						hits[i].collider.transform.GetComponent<MonsterOneAI>().monster.type == 3)
						continue;
					float tempDistance = Vector3.Distance(transform.position, hits[i].collider.gameObject.transform.position);
					if(tempDistance < minDistance) {
						minDistance = tempDistance;
						target = hits[i].collider.gameObject;
					}
				}
			}
			
			// With no target, a tip is shown and one of the prop is returned to the bag; the
			// cooldown has already been set.
			if(target == null) {
				BattleMap.ShowTips("没有目标");
				GameDataScript.BagPropsAdd(props.ID, 1);
				return;
			}

			int x = BattleMap.PositionToCoordinateX(transform.localPosition.x);
			int y = BattleMap.PositionToCoordinateY(transform.localPosition.y);
			
			GameObject tempObj;
			tempObj = GameObject.Instantiate(BattleMap.instance.BulletPrefab);
			tempObj.transform.parent = this.gameObject.transform.parent;
			tempObj.transform.localPosition = BattleMap.SetPosition(x, y);
			tempObj.transform.localScale = Vector3.one;
			if(target != null) {
				Vector3 rot = target.transform.localPosition - transform.localPosition;
				// atan2(x, y) gives the angle from the up axis, and negating it turns up toward
				// the target; for example, a target directly right gives -90 degrees.
				tempObj.transform.rotation = Quaternion.Euler(new Vector3(0, 0, -Mathf.Rad2Deg*Mathf.Atan2(rot.x, rot.y)));
				tempObj.AddComponent<BombFour>().SetData(props.ID, this.gameObject, target.transform.localPosition, true);
			}
		}
	}
	
	public void BeFaillAttack() {
		// Fall damage applies only while the speed is at full fall and the hero is below the
		// surface depth.
		if(currentUpDownSpeed <= -currentDownMaxSpeed && BattleMap.instance.heroCurrentM > 0) {
			status.DieFuchtion(0);
			BeAttack(true);
		}
	}
	
	public void BeAttack() {
		BeAttack(false);
	}
	
	public void BeAttack(bool IsFaill) {
		
		// Damage lands only when dieOverTime is at or below zero; the blink below then pushes it
		// positive, which blocks further hits. The loss is a fraction of bloodMax; for example,
		// FallHurt 0.2 with bloodMax 100 costs 20.
		if(status.dieOverTime <= 0 && BattleMap.instance.heroCurrentM > 0) {
			if(IsFaill) {
				blood -= shoeUpgrade.FallHurt * bloodMax;
				AudioManager.instance.PlayHurtVoise();
				status.InvincibleFunction(2);
			} else {
				blood -= defendUpgrade.MaxHp * bloodMax;
				AudioManager.instance.PlayHurtVoise();
				status.InvincibleFunction(2);
			}
			GameDataScript.AddIfFirstGetProps(GuideScript.HURT_GUIDE);
		}
		
		//buff
		if(status.dieOverTime < 2)
		{
			status.dieOverTime += Time.deltaTime;
			spriteRender.enabled = !spriteRender.enabled;
		}
		else if(!spriteRender.enabled)
		{
			spriteRender.enabled = true;
		}
	}
	
	public void ImmediateDie(){
		// Drives blood negative so the next Dead check ends the game.
		blood = -99;
	}
	
	public void Dead() {
		
		bool isDied = false;
		bool judgeFail = false;
		// Endless mode dies from the timer or from blood; other modes die from blood only and
		// record the defeat as a trophy and analytics event.
		if(BattleMap.instance.gameType == GameType.EndlessMode) {
			isDied = BattleMap.instance.endLessTimerCurrent <= 0 || blood <= 0;
			
		} else {
			isDied = blood <= 0;
			judgeFail = true;
		}
		
		// Runs only from the waiting state while playing, so the defeat sequence fires once.
		// gameStop halts gameplay in Update, and the game-over panel opens after the Die animation
		// delay.
		if(BattleMap.instance.gameState == GameSate.waiting && BattleMap.instance.gamePlaying && isDied) {
			comboEffector.transform.localScale = Vector3.zero;
			RocketFireAnimator.Play(noneEffector);
			BattleMap.instance.gameState = GameSate.defeat;
			BattleMap.instance.gameStop = true;
			BattleMap.instance.gamePlaying = true;
			
			animator.Play(Die);
			StartCoroutine(PlayDieAnimator()); 
			
			if(judgeFail) {
				TrophyScript.Instance.TrophyTrigger(TrophyScript.DEATH_TIMES, 1);
				AnalyseScript.Instance.AnalyseTrigger("fail_level", GameDataScript.TaskId);
			}
		}
		
	}
	
	//无尽模式进入下一关
	public void EndlessTrriger(int y) {
		// Within five rows of the bottom in endless mode, the next level loads and the hero keeps
		// its offset relative to row map_height-10, moved to row 10. For example, a hero at row
		// map_height-5 lands on row 15; the camera y is set to match.
		if(BattleMap.instance.gameType == GameType.EndlessMode && BattleMap.instance.gamePlaying) {
			if(y >= BattleMap.map_height - 5) {
				float x_point = transform.localPosition.x;
				float y_point = BattleMap.SetPosition(0, 10).y + transform.localPosition.y - BattleMap.SetPosition(0, BattleMap.map_height - 10).y;
				
				BattleMap.instance.NextLevel();
				
				transform.localPosition = new Vector3(x_point, y_point, 0);
				Camera.main.transform.localPosition = new Vector3(Camera.main.transform.localPosition.x,
				                                                  y_point,
				                                                  Camera.main.transform.localPosition.z);
				                                                   
			}
		}
	}
	
	IEnumerator PlayDieAnimator() { 
		// Waits 1.5 seconds so the Die animation can play before the game-over panel opens with 0.
		yield return new WaitForSeconds(1.5f); 
		BattleMap.instance.gameOverPanelScript.gameObject.SetActive(true);
		BattleMap.instance.gameOverPanelScript.SetData(0);
	}
	
	public void Victory() {
		// Like Dead, this runs only from the waiting state while playing; after 0.5 seconds,
		// PlayVictoryAnimator resumes play in the common state.
		if(BattleMap.instance.gameState == GameSate.waiting && BattleMap.instance.gamePlaying) {
			BattleMap.instance.gameState = GameSate.victory;
			
			BattleMap.instance.gameStop = true;
			BattleMap.instance.gamePlaying = true;
			StartCoroutine(PlayVictoryAnimator()); 
			
		}
	}
	
	IEnumerator PlayVictoryAnimator() { 
			yield return new WaitForSeconds(0.5f); 
			BattleMap.instance.gameStop = false;
			BattleMap.instance.gamePlaying = true;
			BattleMap.instance.gameState = GameSate.common;
			
	}
	
	public void DieFucntion()
	{
		// Marks the game as playing and restarts the current level through BattleMap.
		BattleMap.instance.gamePlaying = true;
		BattleMap.instance.BeginGameLevel();
	}
	
	void OnTriggerStay(Collider collider)
	{
		
		// Called each physics step while overlapping. An enemy carrying the cure or burn effect
		// hurts the hero through status.DieFuchtion(1) on every such step.
		if(collider.gameObject.tag.Equals("MonsterEnemy")) {
			if(collider.gameObject.GetComponent<Status>().IsCurelEffect()) {
				AudioManager.instance.PlayHurtVoise();
				status.DieFuchtion(1);
			} else if(collider.gameObject.GetComponent<Status>().IsBurnEffect()) {
				AudioManager.instance.PlayHurtVoise();
				status.DieFuchtion(1);
			}
			// Steals the enemy's carried item when the hero's slot is empty, the pickup cooldown
			// is over and the enemy is not prop-invincible. The enemy's LostJJCProps starts the
			// enemy's own cooldown.
			if(!HasBagProps() && CanGetPropsFromOther() && collider.gameObject.tag.Equals("MonsterEnemy")) {	
				EnemyAIScript enemy = collider.gameObject.GetComponent<EnemyAIScript>();
				if(enemy.status.IsPropsInvincible()) {
					return;
				}
				
				if(enemy.HasBagProps()) {
					AudioManager.instance.PlayPickUpVoise();
					GetJJCProps(enemy.LostJJCProps());
				}
			}
		} else if(collider.gameObject.tag.Equals("npc")) {
			// Contact with an NPC keeps the talk button shown and refreshes its half-second
			// timeout, so it reverts shortly after the contact ends.
			changeTalkButton(true);
		}
	}
	
	private void changeTalkButton(bool b) {
		// Swaps the shared button's sprite between the talk and dig states and toggles its pulsing
		// scale tween to match.
		if(b) {
			UIEvent.instance.TalkButton.transform.GetComponent<UIButton>().normalSprite = "Talk";
			UIEvent.instance.TalkButton.transform.GetComponent<TweenScale>().enabled = true;
			talkButtonCd = 0.5f;
			ShowTalkButton = true;
		} else {
			UIEvent.instance.TalkButton.transform.GetComponent<UIButton>().normalSprite = "TurnDug";
			UIEvent.instance.TalkButton.transform.GetComponent<TweenScale>().enabled = false;
			ShowTalkButton = false;
		}
	}
}
