/*
 * Thin wrapper exposing BaseAIScript's init, its monster's camp and its bag prop ID.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 竞技场里的敌方战神（Monster.AI == 4）
/// </summary>
public class EnemyAIScript : BaseAIScript {

	public void AIInit(Monster monster, int x, int y)
	{
		aiInit(monster, x, y);
	}

	public int EnemyCamp()
	{
		return monster.Camp;
	}

	public int BagProps()
	{
		return BagPropsId;
	}
}
