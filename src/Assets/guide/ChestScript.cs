/*
 * Opens one chest per OpenChest call and grants its rewards. The count in PlayerPrefs is raised
 * first and selects a Chest row. That row adds up to two ranged rewards, and one more prop is
 * drawn by weight from chestdrops. Entries with the same ID are merged, added to the bag and shown
 * together. DellChestTimes deletes the count, so the next chest is treated as the first.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 宝箱：拾到宝箱道具（Type 12，SubType 2）时打开。
/// 第 N 个宝箱用 ID 不大于 N 的最大一行 Chest（没有则用 ID 最小的一行）：
///   reward1 给 num1min..mun1max 个，reward2 给 num2min..mun2max 个（道具ID为0或数量为0则不给），
///   再按 weight 从 chestdrops 里抽一个道具给 1 个。
/// 奖励用 GameDataScript.BagPropsAdd 加上，再在奖励面板上显示。
/// </summary>
public class ChestScript : MonoBehaviour {

	public const string CHEST_TIMES = "chest_times";

	public static ChestScript Instance;

	void Awake()
	{
		Instance = this;
	}

	private int GetChestTimes()
	{
		return PlayerPrefs.GetInt(CHEST_TIMES, 0);
	}

	public void DellChestTimes()
	{
		PlayerPrefs.DeleteKey(CHEST_TIMES);
	}

	public void OpenChest()
	{
		// The count is saved before any reward is drawn, so a chest counts even if it ends up
		// giving nothing.
		int times = GetChestTimes() + 1;
		PlayerPrefs.SetInt(CHEST_TIMES, times);

		Chest chest = FindChest(times);
		Dictionary<int, int> rewards = new Dictionary<int, int>();
		if (chest != null)
		{
			AddReward(rewards, chest.reward1, Random.Range(chest.num1min, chest.mun1max + 1));
			AddReward(rewards, chest.reward2, Random.Range(chest.num2min, chest.mun2max + 1));
		}
		AddReward(rewards, DropFromChestdrops(), 1);

		foreach (KeyValuePair<int, int> k in rewards)
		{
			GameDataScript.BagPropsAdd(k.Key, k.Value, 2, true);
		}
		// The panel opens only when at least one valid reward was won.
		if (rewards.Count > 0)
		{
			RewardScript.Instance.ShowPanel(rewards, "chest_reward");
		}
	}

	private Chest FindChest(int times)
	{
		Chest ret = null;
		Chest lowest = null;
		foreach (Chest c in ConfigData.chest.Values)
		{
			if (c.ID <= times && (ret == null || c.ID > ret.ID))
			{
				ret = c;
			}
			if (lowest == null || c.ID < lowest.ID)
			{
				lowest = c;
			}
		}
		// With rows 1, 5 and 10, chest 3 gets row 1, chest 7 gets row 5 and chest 12 gets row 10.
		// With only rows 2 and 5, chest 1 has no row at or below it and falls back to row 2. An
		// empty table returns null.
		return ret != null ? ret : lowest;
	}

	private int DropFromChestdrops()
	{
		int total = 0;
		foreach (Chestdrops d in ConfigData.chestdrops.Values)
		{
			if (d.weight > 0)
			{
				total += d.weight;
			}
		}
		if (total <= 0)
		{
			return 0;
		}
		// With weights 1 and 3, the total is 4. A draw of 0 returns the first reward. A draw of 1
		// to 3 passes it with ran reduced by 1 and returns the second.
		int ran = Random.Range(0, total);
		foreach (Chestdrops d in ConfigData.chestdrops.Values)
		{
			if (d.weight <= 0)
			{
				continue;
			}
			if (ran < d.weight)
			{
				return d.reward;
			}
			ran -= d.weight;
		}
		return 0;
	}

	private void AddReward(Dictionary<int, int> rewards, int propsId, int num)
	{
		if (propsId <= 0 || num <= 0 || !ConfigData.props.ContainsKey(propsId))
		{
			return;
		}
		if (rewards.ContainsKey(propsId))
		{
			rewards[propsId] += num;
		}
		else
		{
			rewards.Add(propsId, num);
		}
	}
}
