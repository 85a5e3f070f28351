/*
 * Fills and shows the reward panel for a dictionary of props ID to count. Each ShowPanel call
 * clears the grid, adds one item per entry with the prop's name, count and icon, asks the grid to
 * reposition, titles the panel from the kind string and shows it. The close button hides the panel
 * again.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 奖励面板：显示调用者已经发放的奖励（道具ID -> 数量），关闭按钮隐藏
/// </summary>
public class RewardScript : MonoBehaviour {

	public static RewardScript Instance;
	public GameObject UIReward;

	[HideInInspector]
	public RewardValueScript m_value;

	void Awake()
	{
		Instance = this;
		UIReward.SetActive(false);
		m_value = UIReward.GetComponent<RewardValueScript>();
		m_value.rewardOk.text = "确定";
	}

	void OnEnable()
	{
		UIEventListener.Get(m_value.Close.gameObject).onClick += OnClickClose;
	}

	void OnDisable()
	{
		UIEventListener.Get(m_value.Close.gameObject).onClick -= OnClickClose;
	}

	void OnDestroy()
	{
		UIEventListener.Get(m_value.Close.gameObject).onClick -= OnClickClose;
	}

	void OnClickClose(GameObject go)
	{
		AudioManager.instance.PlayClick();
		HidePanel();
	}

	/// <summary>
	/// 显示奖励
	/// </summary>
	/// <param name="rewards">道具ID -> 数量</param>
	/// <param name="kind">奖励来源：task_reward、sign_reward、trophy_reward……</param>
	public void ShowPanel(Dictionary<int, int> rewards, string kind)
	{
		GridClear(m_value.Grid.transform);

		foreach (KeyValuePair<int, int> k in rewards)
		{
			// An ID missing from ConfigData.props is not checked here. ChestScript filters its IDs
			// with ContainsKey before calling.
			Props prop = ConfigData.props[k.Key];
			GameObject go = NGUITools.AddChild(m_value.Grid.gameObject, m_value.PrefabItem);
			RewardItemScript item = go.GetComponent<RewardItemScript>();
			item.Name.text = prop.Name;
			item.Num.text = k.Value.ToString();
			item.Tag.spriteName = prop.Icon;
		}
		m_value.Grid.repositionNow = true;

		m_value.Titel.text = GetTitle(kind);
		UIReward.SetActive(true);
	}

	public void HidePanel()
	{
		UIReward.SetActive(false);
	}

	private string GetTitle(string kind)
	{
		switch (kind)
		{
		case "task_reward":
			return "任务奖励";
		case "dekaron_reward":
			return "挑战奖励";
		case "jjc_reward":
			return "竞技奖励";
		case "sign_reward":
			return "签到奖励";
		case "trophy_reward":
			return "成就奖励";
		case "advanced_rewards":
			return "进阶奖励";
		case "wechat_rewards":
			return "分享奖励";
		case "chest_reward":
			return "宝箱奖励";
		default:
			// Any unknown kind, including null, falls back to a generic title.
			return "获得奖励";
		}
	}

	private void GridClear(Transform gridTra)
	{
		int n = gridTra.childCount;
		for (int i = 0; i < n; i++)
		{
			// Unity's Destroy takes effect at the end of the frame. Because of this, childCount
			// and the GetChild indices stay stable during this loop, but the old children are
			// still under the grid when the new items are added.
			Destroy(gridTra.GetChild(i).gameObject);
		}
	}
}
