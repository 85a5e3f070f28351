/*
 * A timed bomb that counts frame time while the battle is not stopped. One second in it calls
 * ResetSoil on the map cell at its stored coordinates and plays the blast sound, and at three
 * seconds it destroys itself, so SetData must run before that first second passes.
 */
using UnityEngine;

public class TNT : MonoBehaviour 
{
	private  float value;
	private Animator animator;
	private bool beginBomb;
	private float bombBeginTime;
	private bool hasPlayAudio;
	private int x;
	private int y;

	private float currentUpDownSpeed = 400f;

	void Start()
	{
		animator = gameObject.GetComponent<Animator>();
		animator.Play("Idle");
		bombBeginTime = 0f;
		hasPlayAudio = false;
		beginBomb = true;
	}

	public void SetData(float value,int x,int y)
	{
		this.value = value;
		this.x = x;
		this.y = y;
	}

	private void Attack()
	{
		if (x >= 0 && x < BattleMap.map_width && y >= 0 && y < BattleMap.map_height) {
			BattleMap.instance.mapItemArray [x, y].ResetSoil (x, y);
		}
	}

	private void Move(float x,float y)
	{
		transform.localPosition += new Vector3(x, y, 0);
	}

	void Update () {
		if (BattleMap.instance && BattleMap.instance.gameStop) {
			return;
		}
		if (beginBomb) {
			bombBeginTime += Time.deltaTime;
			// The three-second check comes first, so destruction wins once both limits are passed;
			// between one and three seconds Boom is replayed every frame while hasPlayAudio limits
			// the soil reset and sound to one time.
			if (bombBeginTime > 3) {
				Destroy(gameObject);
			} else if (bombBeginTime > 1) {
				if (hasPlayAudio == false) {
					Attack ();
					hasPlayAudio = true;
					AudioManager.instance.PlayBomb ();
				}
				animator.Play ("Boom");
			}
		}
	}
}
