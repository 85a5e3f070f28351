using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// blacksmith upgrades and advanced tiers, trophies; then the rules they rest on.
[Collection("game")]
public class GrowTrophyTests
{
	const string Start = "click closeButton\nclick BeginLoadClick\nwait 1\n";

	/// <summary>
	/// The prefix ends with a comma, so the keys must not be empty.
	/// </summary>
	static string Save(string keys)
	{
		return HostRun.Save("\"Story\":1,\"TaskId\":5," + keys);
	}

	[Fact]
	public void BlacksmithUpgradesAndAdvances()
	{
		string save = Save("\"Money\":500,\"Daimond\":100,\"OxygenAdvLv\":6");
		string output = HostRun.Play(Start + "click Upgrade\nclick Upgrad\nclick Grid1/PrefabGrowItem(Clone)#2\n" +
			"click TagAdvanced\nclick Grid2/PrefabGrowItem(Clone)#2\nclick Upgrad\nclick Grid2/PrefabGrowItem(Clone)#1\nclick Upgrad\n" +
			"click UIReward/Close\nclick Close\n" +
			"click Upgrade\nclick TagUpgrade\nclick Grid1/PrefabGrowItem(Clone)#5\nclick TagAdvanced\nclick Upgrad\n", save);   // the flyer has no tiers
		string saved = HostRun.Saved(save);
		Assert.Contains("GrowScript/UIGrow/CanUpgrade/CostValue: 100", output);
		Assert.Contains("ShowTips(Clone)/Label: 钻头 等级提升!", output);
		// The drill upgrade costs 100 gold: 500 - 100 = 400.
		Assert.Contains("GrowScript/UIGrow/Gold: 400", output);
		Assert.Contains("GrowScript/UIGrow/GrowName: 紫金葫芦", output);
		Assert.Contains("GrowScript/UIGrow/MaxUpgrade/lbMaxLv: 已达最高品阶", output);
		Assert.Contains("host: nothing active named Upgrad", output);   // at the top tier the button is hidden
		Assert.Contains("RewardScript/UIReward/Titel: 进阶奖励", output);
		Assert.Contains("UIReward/Grid/PrefabItem(Clone)/Name: 精钢钻头", output);
		Assert.Contains("GrowScript/UIGrow/GrowName: 玄铁钻头", output);
		// The advance costs 50 diamonds: 100 - 50 = 50.
		Assert.Contains("UI5/ResPanel/DiamondNum: 50", output);
		Assert.Contains("\"DugLv\": 2", saved);
		Assert.Contains("\"DugAdvLv\": 2", saved);
		Assert.Contains("\"Daimond\": 50", saved);
		Assert.Contains("\"Money\": 400", saved);
		Assert.DoesNotContain("Exception", output);
		Assert.DoesNotContain("host: The given key", output);
	}

	[Fact]
	public void TrophyFinishedByUpgradeIsClaimedAtTheGirl()
	{
		// five lines already at level 2: raising the drill finishes "all equipment at level 2"
		string save = Save("\"Money\":500,\"Daimond\":100,\"OxygenLv\":2,\"DefendLv\":2,\"BagLv\":2,\"FlyLv\":2,\"ShoesLv\":2");
		string output = HostRun.Play(Start + "click Upgrade\nclick Upgrad\nclick Close\nclick girl\nclick PrefabItem(Clone)\n" +
			"click UIReward/Close\nclick UITrophy/close\n", save);
		string saved = HostRun.Saved(save);
		Assert.Contains("ChapterLogShow/Label: 全面提升 成就达成", output);
		int list = output.IndexOf("> click girl");
		Assert.Contains("Grid/PrefabItem(Clone)/Dec: 所有装备等级达到2/2", output.Substring(list));
		// After raising the drill, the finished 全面提升 is listed before 财源广进.
		Assert.True(output.IndexOf("Title: 全面提升", list) < output.IndexOf("Title: 财源广进", list));
		// The trophy pays 5 diamonds: 100 + 5 = 105.
		Assert.Contains("TrophyScript/UITrophy/DiamondNum: 105", output);
		Assert.Contains("RewardScript/UIReward/Titel: 成就奖励", output);
		Assert.Contains("RewardScript/UIReward/Grid/PrefabItem(Clone)/Num: 5", output);
		// Once the reward is claimed, the trophy's next target is 5.
		Assert.Contains("Grid/PrefabItem(Clone)/Dec: 所有装备等级达到2/5", output);
		Assert.Contains("\"Daimond\": 105", saved);
		Assert.Contains("\"TrophyCurrentLv\": \"8:2;", saved);
		Assert.DoesNotContain("Exception", output);
	}

	// gold below level 41, diamonds from 41, the not-enough branch (button label, recharge button), the top level
	[Theory]
	[InlineData("\"DugLv\":1,\"Money\":50", "Upgrad/Label: 金币不足！", "RechargeDec: 换金币", "\"DugLv\": 1")]
	[InlineData("\"DugLv\":41,\"Money\":5000,\"Daimond\":5", "Upgrad/Label: 钻石不足！", "RechargeDec: 买钻石", "\"DugLv\": 41")]
	[InlineData("\"DugLv\":41,\"Money\":5000,\"Daimond\":100", "[Analyse] cost 10001 10", "ResPanel/DiamondNum: 90", "\"DugLv\": 42")]
	[InlineData("\"DugLv\":61,\"Money\":5000,\"Daimond\":100", "lbMaxLv: 已达最高等级!", "ResPanel/MoneyNum: 5000", "\"DugLv\": 61")]
	public void UpgradeCostBranches(string keys, string seen, string seen2, string kept)
	{
		// At level 41 one upgrade costs 10 diamonds, 100 - 10 = 90. At level 61 nothing is spent.
		string save = Save(keys);
		string output = HostRun.Play(Start + "click Upgrade\nclick Upgrad\nclick Close\n", save);
		Assert.Contains(seen, output);
		Assert.Contains(seen2, output);
		Assert.Contains(kept, HostRun.Saved(save));
		Assert.DoesNotContain("Exception", output);
	}

	// depth (and the other best-value types) keeps the maximum; counting types add up
	[Theory]
	[InlineData(TrophyScript.DEPTH_OF_DUG, 30, 20, 30)]
	[InlineData(TrophyScript.DUG_SOIL, 3, 4, 7)]
	public void TrophyTriggerKeepsMaxOrAdds(int type, int first, int second, int expected)
	{
		if (ConfigData.trophy.Count == 0)
			ConfigData.GenerateConfig();
		GameObject go = new GameObject("trophy");
		go.SetActive(false);
		TrophyScript trophy = go.AddComponent<TrophyScript>();
		GameDataScript.TaskId = 10;
		// Values left by earlier tests in the process are removed, so both triggers start from no
		// entry.
		GameDataScript.TrophyCurrentValue.Remove(type);
		GameDataScript.TrophyCurrentLv.Remove(type);
		GameDataScript.TrophyCurrentLvFinish.Remove(type);
		trophy.TrophyTrigger(type, first);
		trophy.TrophyTrigger(type, second);
		Assert.Equal(expected, GameDataScript.TrophyCurrentValue[type]);
		Assert.Equal(0, GameDataScript.TrophyCurrentLvFinish[type]);
		Object.Destroy(go);
	}
}
