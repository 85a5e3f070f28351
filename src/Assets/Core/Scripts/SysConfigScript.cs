/*
 * Shared constants: tag names compared with GameObject tags, and two reference screen sizes,
 * 1280x720 and 1920x1080, each with its own gap and show-distance values.
 */
using UnityEngine;

public class SysConfigScript {
	//tag标签	
	public const string UNTAGGED = "Untagged";
	public const string HERO = "Hero";
	public const string MONSTER_ONE = "MonsterOne";
	public const string MONSTER_TWO = "MonsterTwo";
	public const string MONSTER_THREE = "MonsterThree";
	public const string WEAPON = "Weapon";
	/// <summary>
	/// MapItemBox compares child tags with this value to find goods hidden in a soil cell and
	/// activate them.
	/// </summary>
	public const string HIDE_GOODS = "HideGoods";

	public const string HOME_TOWN = "HomeTown";
	public const string MONSTER_ENEMY = "MonsterEnemy";
	public const string ENEMY_BLOOD = "EnemyBlood";
	public const string BAG = "Bag";
	
	public const string JJC_PROPS_ONE = "jjcPropsOne";
	public const string JJC_PROPS_TWO = "jjcPropsTwo";
	
	public const string BOMB = "Bomb";
	
	//宝箱上的碰撞体 之前不能推动宝箱
	public const string JJC_FLUSH_EFFECT = "JJCFlushEffect";
	
	public const string FINGER = "Finger";
	
	public const string NPC = "npc";
	
	//手机屏幕标准的宽高
	public const int UI_ROOT_WIDTH = 1280;
	/// <summary>
	/// The plain values here pair with the 1280x720 size, and the values whose names contain BIG
	/// pair with 1920x1080.
	/// </summary>
	public const int UI_ROOT_HIGHT = 720; 
			
	public const float UI_ROOT_WIDTH_LEFT_GAP = 6.5f;
	public const float UI_ROOT_WIDTH_RIGHT_GAP = 7.5f;
	public const float UI_ROOT_UP_GAP = 4.5f;
	public const float UI_ROOT_DOWN_GAP = 3.5f;
	
	public const int UI_ROOT_BIG_WIDTH = 1920;
	public const int UI_ROOT_BIG_HIGHT = 1080; 
			
	public const float UI_ROOT_WIDTH_BIG_LEFT_GAP = 10.5f;
	public const float UI_ROOT_WIDTH_BIG_RIGHT_GAP = 11.5f;
	public const float UI_ROOT_BIG_UP_GAP = 6.5f;
	public const float UI_ROOT_BIG_DOWN_GAP = 5.5f;
	
	/// <summary>
	/// 竞技模式怪死亡1秒后掉落道具
	/// </summary>
	public const float JJC_LOST_PROPS_CD = 1.0f;
	
	/// <summary>
	/// X and Y show distances, each with a BIG variant for the larger size.
	/// </summary>
	public const int UI_ROOT_SHOW_X_DIS = 8;
	public const int UI_ROOT_BIG_SHOW_X_DIS = 12;
	public const int UI_ROOT_SHOW_Y_DIS = 5;
	public const int UI_ROOT_BIG_SHOW_Y_DIS = 10;
}
