// A plain stand-in for the game's analytics service (there is none here):
// every call only prints its event with Debug.Log.
using UnityEngine;

public class AnalyseScript : MonoBehaviour
{
	public static AnalyseScript Instance;

	void Awake()
	{
		Instance = this;
	}

	/// <summary>
	/// 事件（接任务、完成任务、失败……）
	/// </summary>
	public void AnalyseTrigger(string eventId, int value)
	{
		Debug.Log("[Analyse] event " + eventId + " " + value);
	}

	/// <summary>
	/// 钻石消耗
	/// </summary>
	public void Cost(string item, int num)
	{
		Debug.Log("[Analyse] cost " + item + " " + num);
	}

	/// <summary>
	/// 购买道具
	/// </summary>
	public void Buy(int propsId, int count, int price)
	{
		Debug.Log("[Analyse] buy " + propsId + " x" + count + " price " + price);
	}

	/// <summary>
	/// 获得钻石
	/// </summary>
	public void Gain(int num)
	{
		Gain(num, 0);
	}

	public void Gain(int num, int gainType)
	{
		Debug.Log("[Analyse] gain " + num + " type " + gainType);
	}

	/// <summary>
	/// 玩家等级
	/// </summary>
	public void PlayerLv(int lv)
	{
		Debug.Log("[Analyse] player lv " + lv);
	}
}
