/*
 * Runs a pickup spot that shows up to three items in sequence, described by the Para4 to Para6
 * strings of its Props. After SetData, Update starts a five second timer. FlushProps then plays a
 * flush effect and one second later shows the next item's icon, plus a pointer finger unless
 * SubType is 5. When the hero touches the spot and HeroScript accepts the item, a story panel
 * opens, the spot moves to the next entry and may point at a target. SubType 5 restarts the timer
 * after each pickup.
 */
using UnityEngine;
using System.Collections;

public class FunctionJJCGuidScript : MonoBehaviour
{
	private Props props;
	public UISprite sprite;
	protected GameObject FlushPre;
	protected GameObject FingerPre;
	protected GameObject FingerGo;
	/// <summary>
	/// 0 means no item is shown. It is set only after the flush delay, so pickup cannot happen
	/// during the effect.
	/// </summary>
	protected int DropPropsId;
	protected bool IsNeedSelfTimer;//专门用再道具被拾取后，自动开启刷新计时
	protected bool IsNeedFristTimer;//专门用于初始化时，自动开启刷新计时
	protected bool AiInit;
	/// <summary>
	/// Selects Para4, Para5 or Para6 as 1, 2 or 3. After the third pickup no entry matches, and
	/// GetDropPropsId yields -1.
	/// </summary>
	protected int currentPropsPos;

	public void SetData(Props props)
	{
		SetData(props, true);
	}

	/// <summary>
	/// The flag picks which timer flag is armed and which tag is set. OnEnable reads props, so this
	/// must run before the object is enabled again.
	/// </summary>
	public void SetData(Props props,bool IsSelfTimer)
	{
		this.props = props;

		sprite = gameObject.GetComponent<UISprite>();

		sprite.spriteName = props.Icon.ToString();

		sprite.enabled = false;

		DropPropsId = 0;

		if(IsSelfTimer)
		{
			IsNeedSelfTimer = true;
			IsNeedFristTimer = false;
			gameObject.tag = "jjcPropsOne";
		}else
		{
			IsNeedSelfTimer = false;
			IsNeedFristTimer = true;
			gameObject.tag = "jjcPropsTwo";
		}

		AiInit = true;
		currentPropsPos = 1;

		FlushPre = (GameObject)Resources.Load("Effector/Prefab/FlushPre");
		FingerPre = (GameObject)Resources.Load("Effector/Prefab/Finger");
	}

	/// <summary>
	/// An entry must split into exactly three comma parts, with the drop id first. "305,2,7" gives
	/// 305, and any other shape gives -1.
	/// </summary>
	private int GetDropPropsId()
	{
		string flushCom = string.Empty;
		switch(currentPropsPos) {
		case 1:
			flushCom = props.Para4;
			break;
		case 2:
			flushCom = props.Para5;
			break;
		case 3:
			flushCom = props.Para6;
			break;
		}
		string[]  com = flushCom.Split(',');
		if(com.Length == 3) {
			return int.Parse(com[0]);
		}
		return -1;
	}

	/// <summary>
	/// The story panel is read before the position advances, so it belongs to the entry just picked
	/// up. For story spots, item type 21 points at the first HomeTown whose EnemyCamp is 1. Type 22
	/// points at the first HomeTown whose camp is not 1, and type 23 marks the first monster with
	/// an EnemyAIScript.
	/// </summary>
	private void ShowTargetFinger(int propsId) {
		ShowStroeDialogue();
		currentPropsPos ++;
		//剧情类
		if(props.SubType == 4) {
			int type = ConfigData.props[propsId].Type;
			//特殊的处理一下
			if(type == 21) {
				GameObject[] homes = GameObject.FindGameObjectsWithTag("HomeTown");
				foreach(GameObject home in homes) {
					if(home.transform.GetComponent<HomeTownAIScript>().EnemyCamp() == 1) {
						home.transform.GetComponent<HomeTownAIScript>().ShowFinger(true);
						break;
					}
				}
			}else if(type == 22) {
				GameObject[] homes = GameObject.FindGameObjectsWithTag("HomeTown");
				foreach(GameObject home in homes) {
					if(home.transform.GetComponent<HomeTownAIScript>().EnemyCamp() != 1) {
						home.transform.GetComponent<HomeTownAIScript>().ShowFinger(true);
						break;
					}
				}			
			}else if(type == 23) {
				GameObject[] monsters = GameObject.FindGameObjectsWithTag("MonsterEnemy");
				foreach(GameObject monster in monsters) {
					if(monster.transform.GetComponent<EnemyAIScript>() != null) {
						monster.transform.GetComponent<EnemyAIScript>().status.MarkedEffectorFunction(999f);
						break;
					}
				}				
			}
			
		}
	}

	/// <summary>
	/// The second and third parts of the current entry are passed to StoryScript.ShowPanel.
	/// </summary>
	private void ShowStroeDialogue() {
		string flushCom = string.Empty;
		switch(currentPropsPos) {
		case 1:
			flushCom = props.Para4;
			break;
		case 2:
			flushCom = props.Para5;
			break;
		case 3:
			flushCom = props.Para6;
			break;
		}
		string[]  com = flushCom.Split(',');
		if(com.Length == 3) {
			StoryScript.Instance.ShowPanel(int.Parse(com[1]), int.Parse(com[2]));			
		}
	}


	/// <summary>
	/// While an item is still shown, only SubType 5 re-arms the timer. Otherwise the next entry is
	/// fetched, and an id missing from the table hides the icon and finger.
	/// </summary>
	public void FlushProps()
	{
		if(DropPropsId > 0) //如果道具被拾取，则计时器重新开始计时
		{
			if(props.SubType == 5) //杂货铺道具计时
			{
				IsNeedSelfTimer = true;
			}
		}else
		{
			int dropPropsId = GetDropPropsId();
			if(ConfigData.props.ContainsKey(dropPropsId))
			{
				sprite.spriteName = ConfigData.props[dropPropsId].Icon.ToString();
				
				GameObject flush = UnityEngine.Object.Instantiate(FlushPre);
				flush.transform.parent = gameObject.transform.parent;
				flush.transform.localPosition = transform.localPosition;
				flush.tag = "JJCFlushEffect";
				if(props.SubType == 5)
				{
					flush.transform.localScale = Vector3.one * 0.6f;
				}else
				{
					flush.transform.localScale = Vector3.one;
				}				
				
				StartCoroutine(DelayShowDropIcon(flush, dropPropsId));
			}else
			{
				Debug.Log("DropPropsId not existed in props table DropPropsId= "+dropPropsId);
				DropPropsId = 0;
				sprite.enabled = false;
				if(FingerGo != null)
				{
					FingerGo.SetActive(false);
				}
			}
		}

	}

	/// <summary>
	/// The one second wait covers the flush effect, which is destroyed once the icon appears.
	/// </summary>
	IEnumerator DelayShowDropIcon(GameObject go, int DropId)
	{
		yield return new WaitForSeconds(1f);
		DropPropsId = DropId;
		sprite.enabled = true;
		if(props.SubType != 5)
		{
			if(FingerGo == null)
			{
				FingerGo = UnityEngine.Object.Instantiate(FingerPre);
				FingerGo.transform.parent = gameObject.transform.parent;
				FingerGo.transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y + 80f, transform.localPosition.z);
				FingerGo.transform.localScale = Vector3.one;
			}else
			{
				FingerGo.SetActive(true);
			}
		}
		
		UnityEngine.Object.Destroy(go);
	}

	private void StartTimer()
	{
		StartCoroutine(DoFlushTimer());
	}
	
	IEnumerator DoFlushTimer()
	{
		yield return new WaitForSeconds(5f);
		FlushProps();
	}

	/// <summary>
	/// SubType 5 spots start a new timer each time they are enabled.
	/// </summary>
	void OnEnable() {
		if(props.SubType == 5)
		{
			StartTimer();
		}
	}
	
	void OnDestroy()
	{
		FlushPre = null;
		FingerPre = null;
		UnityEngine.Object.Destroy(FingerGo);
	}

	/// <summary>
	/// Each flag is cleared before starting the timer, so one request starts exactly one coroutine.
	/// </summary>
	void Update()
	{
		if(!AiInit) return;
		
		if(IsNeedSelfTimer)
		{
			IsNeedSelfTimer = false;
			StartTimer();
		}
		
		if(IsNeedFristTimer)
		{
			IsNeedFristTimer = false;
			StartTimer();
		}
	}

	/// <summary>
	/// Ignored while nothing is shown. If GetJJCProps refuses the item, the item stays in place for
	/// a later try.
	/// </summary>
	void OnTriggerStay(Collider collider)
	{
		if(DropPropsId == 0) return;
		
		if(collider.gameObject.name == "Hero")
		{
			if(! HeroScript.instance.GetJJCProps(DropPropsId))
			{
				return;
			}
			
			AudioManager.instance.PlayPickUpVoise();
			
			BattleMap.ShowTips(ConfigData.props[DropPropsId].Name);
			
			if(props.SubType == 5)
			{
				IsNeedSelfTimer = true;
			}
			
			ShowTargetFinger(DropPropsId);
			
			DropPropsId = 0;
			sprite.enabled = false;
			if(FingerGo != null)
			{
				FingerGo.SetActive(false);
			}
		}
	}
}
