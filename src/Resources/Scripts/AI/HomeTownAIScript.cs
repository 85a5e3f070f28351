/*
 * Acts as one camp's base in the arena. While the hero or an object tagged MonsterEnemy stays in
 * its trigger carrying a prop, Deliver compares the prop's type with the carrier's camp, and the
 * carrier drops the prop only if Deliver returns true. The hero always counts as camp 1. A type 22
 * prop from another camp calls status.DieFuchtion(1) unless the base is invincible. A type 21 prop
 * from its own camp adds one blood, up to bloodMax.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 竞技场里各阵营的基地（Monster.AI == 5）
/// </summary>
public class HomeTownAIScript : BaseAIScript {

	private GameObject finger;

	public void AIInit(Monster monster, int x, int y)
	{
		aiInit(monster, x, y);
	}

	public int EnemyCamp()
	{
		return monster.Camp;
	}

	/// <summary>
	/// 背着的道具送到基地：妖火类（22）送到别家基地烧它一点血，补天类（21）送回自家基地补一点血
	/// </summary>
	private void OnTriggerStay(Collider collider)
	{
		if (status == null || status.isDie || blood <= 0)
		{
			return;
		}
		if (collider.gameObject.name == "Hero")
		{
			if (HeroScript.instance.HasBagProps() && Deliver(HeroScript.instance.BagPropsId, 1))
			{
				HeroScript.instance.LostJJCProps();
			}
		}
		else if (collider.gameObject.tag.Equals("MonsterEnemy"))
		{
			EnemyAIScript enemy = collider.gameObject.GetComponent<EnemyAIScript>();
			if (enemy.HasBagProps() && Deliver(enemy.BagProps(), enemy.EnemyCamp()))
			{
				enemy.LostJJCProps();
			}
		}
	}

	private bool Deliver(int propsId, int camp)
	{
		Props prop = ConfigData.props[propsId];
		if (prop.Type == 22 && camp != monster.Camp && !status.IsInvincible())
		{
			status.DieFuchtion(1);
			return true;
		}
		if (prop.Type == 21 && camp == monster.Camp)
		{
			// Example: blood 4 with bloodMax 5 gives 5, and blood 5 stays 5, yet true is still
			// returned, so the prop is used up.
			blood = Mathf.Min(bloodMax, blood + 1);
			return true;
		}
		return false;
	}

	/// <summary>
	/// 基地头上的引导手指
	/// </summary>
	public void ShowFinger(bool show)
	{
		if (finger == null)
		{
			if (!show || BattleMap.instance.TargetPrefab == null)
			{
				return;
			}
			finger = Instantiate(BattleMap.instance.TargetPrefab);
			finger.tag = "Untagged";
			finger.transform.parent = transform;
			finger.transform.localPosition = new Vector3(0f, 50f, 0f);
			finger.transform.localScale = Vector3.one;
		}
		finger.SetActive(show);
	}
}
