// A plain stand-in for the game's analytics service (there is none here):
// every call only prints its event on the console (Debug.Log is kept off the screen).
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
		System.Console.WriteLine("[Analyse] event " + eventId + " " + value);
	}

	/// <summary>
	/// 钻石消耗
	/// </summary>
	public void Cost(string item, int num)
	{
		System.Console.WriteLine("[Analyse] cost " + item + " " + num);
	}

	/// <summary>
	/// 购买道具
	/// </summary>
	public void Buy(int propsId, int count, int price)
	{
		System.Console.WriteLine("[Analyse] buy " + propsId + " x" + count + " price " + price);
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
		System.Console.WriteLine("[Analyse] gain " + num + " type " + gainType);
	}

	/// <summary>
	/// 玩家等级
	/// </summary>
	public void PlayerLv(int lv)
	{
		System.Console.WriteLine("[Analyse] player lv " + lv);
	}
}
