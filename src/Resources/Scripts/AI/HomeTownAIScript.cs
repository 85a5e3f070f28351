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
	/// 基地头上的引导手指
	/// </summary>
	public void ShowFinger(bool show)
	{
		if (finger == null)
		{
			Transform child = transform.Find("Finger");
			if (child != null)
			{
				finger = child.gameObject;
			}
		}
		if (finger == null)
		{
			if (!show || BattleMap.instance == null || BattleMap.instance.TargetPrefab == null)
			{
				return;
			}
			finger = Instantiate(BattleMap.instance.TargetPrefab) as GameObject;
			finger.tag = "Untagged";
			finger.transform.parent = transform;
			finger.transform.localPosition = new Vector3(0f, 50f, 0f);
			finger.transform.localScale = Vector3.one;
		}
		finger.SetActive(show);
	}
}
