/*
 * Plays a scripted cutscene as a stage-numbered state machine run from Update while IsPlay is
 * true, hiding NPCs every frame and keeping the battle map paused from Start until the final
 * stage. Init (through BeginStage) must run before stage 1, because it spawns the three eBa actors
 * and cunzhang around the hero's animator. Stages 2 and 7 clear IsPlay and call
 * TaskScript.UpdataView. Nothing in this class sets IsPlay back, so the story resumes only when
 * IsPlay and stage are changed from outside, for example through BeginStage. Stage 8 restores the
 * game and destroys the component, whose OnDestroy removes every spawned actor.
 */
using UnityEngine;

public class PlayStory : MonoBehaviour {



	/// <summary>
	/// Borrowed from HeroScript, not spawned here, so EndStory leaves it alone.
	/// </summary>
	private Animator hero;
	private Animator cunzhang;
	private Animator eBa1;
	private Animator eBa2;
	private Animator eBa3;



	public bool IsPlay=true;
	
	private GameObject Lighting;
	[HideInInspector]
	public int stage =0;
	/// <summary>
	/// Seconds spent in stage 4, reset on entering stage 4 and on leaving it.
	/// </summary>
	private float time;
	// 运动 抓人 三打完毕 退场 
	void Start () {
		BattleMap.instance.gameStop=true;
	}
	public void Init(){
		JudgeAllObject ();

	}
	void Update () {
		if (IsPlay) {
			// Called every frame while playing, so NPCs that other code shows mid-story are hidden
			// again.
			GameControy.instance.HideAllNPC ();

			if(stage==1){
				

				// eBa1 spawns 2 units right of the hero and walks left until the gap is 0.5 or
				// less, so it covers about 1.5 units.
				if(eBa1.transform.position.x-hero.transform.position.x>0.5f)
				{
					eBa1.transform.Translate(Time.deltaTime*-1,0,0);
					
					eBa1.Play("Run");
				}
				else
				{
					eBa1.Play("Idle");
				}



				if(eBa2.transform.position.x-hero.transform.position.x>0.26f)
				{
					eBa2.transform.Translate(Time.deltaTime*-1,0,0);
					
					eBa2.Play("Run");
				}
				else
				{
					eBa2.Play("Idle");
				}


				// A threshold of -0.26 means eBa3 (spawned at +2.3) walks past the hero, about
				// 2.56 units, before stopping.
				if(eBa3.transform.position.x-hero.transform.position.x>-0.26f)
				{
					eBa3.transform.Translate(Time.deltaTime*-1,0,0);

				

					eBa3.Play("Run");
				}
				else
				{
					
					// The spawn scale is -0.7 on x, so switching to +0.7 mirrors the sprite to
					// face the other way.
					eBa3.transform.localScale=  new Vector3(0.7f,0.7f,0);
					eBa3.Play("Idle");
					// Only eBa3's arrival ends the stage, so eBa1 and eBa2 may already be idle by
					// then.
					stage=2;
				}

			}

			else if(stage==2){//播放对话

				IsPlay=false;

				TaskScript.Instance.UpdataView();
			}
			else if(stage==3)//三打
			{
				// Stage 3 moves straight to stage 4, so this block runs for a single frame.
				time=0;
				stage=4;

				// The effect is created once, at the hero's position and rotated -90 degrees, and
				// is destroyed when stage 4 ends.
				if(Lighting==null)
					
				{
					Lighting= Instantiate(Resources.Load("Effector/Prefab/Lightning")) as GameObject;
					Lighting.transform.parent=this.transform;
					Lighting.transform.position=hero.transform.position;
					Lighting.transform.rotation=Quaternion.Euler( new Vector3(0,0,-90));
					Lighting.transform.localScale=new Vector3(0.5f,0.5f,0);

				}
				hero.Play("B");
			}//主角动作
			else if(stage==4)
			{
				time+=Time.deltaTime;

				// After 3 seconds the hero dies, and the eBa actors flip and start running away.
				if(time>=3f)
				{

					time=0;

					stage=5;

					hero.Play("Die");

					eBa1.transform.localScale=new Vector3(0.7f,0.7f,0);
					eBa2.transform.localScale=new Vector3(0.7f,0.7f,0);
					eBa3.transform.localScale=new Vector3(0.7f,0.7f,0);
					eBa1.Play("Run");
					eBa2.Play("Run");
					eBa3.Play("Run");




					if(Lighting)
					{
						
						Destroy(Lighting);
						Lighting=null;
					}
				}
			}


			
			else if(stage==5)//村长登入
			{
				// The eBa actors move right at 1 unit per second until eBa3 is at least 2 units
				// right of the hero.
				if(eBa3.transform.position.x-hero.transform.position.x>=2f)
				{
					stage=6;
					// cunzhang normally already exists from Init, but it is still reparented and
					// moved to hero + (2, 0.081).
					if(cunzhang==null)
					{
						cunzhang=((GameObject)Instantiate(Resources.Load("Effector/Prefab/cunzhang"))).GetComponent<Animator>();
					}
					cunzhang.transform.parent=this.transform;

					cunzhang.transform.localScale=new Vector3(1,1,0);
					cunzhang.transform.position=hero.transform.position+new Vector3(2,0.081f,0);
				}


				eBa1.transform.Translate(Time.deltaTime*1f,0,0);
				eBa2.transform.Translate(Time.deltaTime*1f,0,0);
				eBa3.transform.Translate(Time.deltaTime*1f,0,0);
			}
			
			else if(stage==6)//交流
			{
				// cunzhang walks left until it is within 0.3 of the hero, then both go idle.
				if(cunzhang.transform.position.x-hero.transform.position.x>0.3f)
				{

					cunzhang.transform.Translate(Time.deltaTime*-1f,0,0);
					cunzhang.Play("Left");
					
				}else{
					hero.Play("Idle");
					cunzhang.Play("Idle");


					stage=7;
				}
			}
			else if(stage==7)//播放对话
			{
				IsPlay=false;


				TaskScript.Instance.UpdataView();
			}
			else if(stage==8)
			{
				BattleMap.instance.gameStop=false;
				// Stores story progress 1 through GameDataScript before the main panel and NPCs
				// come back.
				GameDataScript.SetStory(1);

				GameControy.instance.ShowMainPanel();
				GameControy.instance.ShowAllNPC();
				
				// Removes only this component, which triggers OnDestroy and therefore EndStory.
				Destroy (this);
			}


		}
	}
	/// <summary>
	/// Spawns each missing actor. hero must be set first because every position is an offset from
	/// it, and eBa1 must exist before eBa2 and eBa3, which are cloned from it. Each actor gets its
	/// own material copy, so changing one actor's material does not change the others.
	/// </summary>
	private void JudgeAllObject()
	{
		if(hero==null)
		{
			hero=HeroScript.instance.animator;
			
		}
		
		if(eBa1==null)
		{
			eBa1=((GameObject)Instantiate(Resources.Load("Effector/Prefab/eBaPrefab"))).GetComponent<Animator>();
			eBa1.transform.parent=this.transform;
			eBa1.transform.localScale=new Vector3(-0.7f,0.7f,0);
			eBa1.transform.position=hero.transform.position+new Vector3(2f,-0.025f,0);

			SpriteRenderer render = eBa1.gameObject.GetComponentInChildren<SpriteRenderer>();
			render.material = Instantiate(render.material);
		}

		if(eBa2==null)
		{
			eBa2=Instantiate(eBa1.gameObject).GetComponent<Animator>();
			eBa2.transform.parent=this.transform;
			eBa2.transform.localScale=new Vector3(-0.7f,0.7f,0);
			eBa2.transform.position=hero.transform.position+new Vector3(2.2f,-0.025f,0);


			SpriteRenderer render = eBa2.gameObject.GetComponentInChildren<SpriteRenderer>();
			render.material = Instantiate(render.material);
		}

		if(eBa3==null)
		{
			eBa3=Instantiate(eBa1.gameObject).GetComponent<Animator>();
			eBa3.transform.parent=this.transform;
			eBa3.transform.localScale=new Vector3(-0.7f,0.7f,0);
			eBa3.transform.position=hero.transform.position+new Vector3(2.3f,-0.025f,0);


			SpriteRenderer render = eBa3.gameObject.GetComponentInChildren<SpriteRenderer>();
			render.material = Instantiate(render.material);
		}


		if(cunzhang==null)
		{
		
			cunzhang =  ((GameObject)Instantiate(Resources.Load("Effector/Prefab/cunzhang"))).GetComponent<Animator>();

			cunzhang.transform.parent=this.transform;
			
			cunzhang.transform.position=hero.transform.position+new Vector3(2f,0.081f,0);

			cunzhang.transform.localScale=new Vector3(1,1,0);
			SpriteRenderer render = cunzhang.gameObject.GetComponent<SpriteRenderer>();
			render.material = Instantiate(render.material);
		}

	}

	/// <summary>
	/// Spawns any missing actors and then advances stage by one, for example 0 to 1 to start
	/// walking, or 2 to 3 after the first dialogue.
	/// </summary>
	public void BeginStage(){
		Init ();
		stage++;
	}


	/// <summary>
	/// Destroys the spawned actors. The hero, which is not owned here, stays.
	/// </summary>
	private void EndStory(){
		if(cunzhang!=null)
		Destroy(cunzhang.gameObject);
		
		if(eBa1!=null)
			Destroy(eBa1.gameObject);
		if(eBa2!=null)
			Destroy(eBa2.gameObject);
		if(eBa3!=null)
			Destroy(eBa3.gameObject);

	}
	void OnDestroy(){
		EndStory ();
	}
}
