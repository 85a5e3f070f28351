using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using UnityEngine;
using Xunit;

// props, monsters, death and revive through the host, on a save whose map opens a shaft under the
// hero's start (18,7) into a cave on row 12: the hero falls 5 m in after the start.
public class CombatTests
{
	/// <summary>
	/// Unlike the dig tests, no closeButton is clicked first.
	/// </summary>
	const string Start = "click BeginLoadClick\n";

	// task 5 not yet taken, hurt and no-O2 guides seen; cells: x,y,value triples
	public static string Save(Dictionary<string, object> keys, params int[] cells)
	{
		string[][] rows = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources/LevelData/map1.txt"))
			.Trim('\n').Split('\n').Select(r => r.Split('\t')).ToArray();
		// A shaft down column 18 and a cave along row 12. The hero starts at row 7, so it falls 12
		// − 7 = 5 m.
		for (int y = 8; y <= 12; y++) rows[y][18] = "100000";
		for (int x = 14; x <= 22; x++) rows[12][x] = "100000";
		// Cells are flat x,y,value triples, and a trailing incomplete triple is ignored. They are
		// applied after the shaft, so they may overwrite it.
		for (int i = 0; i + 2 < cells.Length; i += 3) rows[cells[i + 1]][cells[i]] = cells[i + 2].ToString();
		var save = new Dictionary<string, object> { { "Story", 1 }, { "TaskId", 5 }, { "TaskStatus", 0 }, { "Money", 500 },
			{ "Daimond", 100 }, { "Version", "1.0" }, { "levelID", 1 }, { "FristGetProps", "4;5;" },
			{ "levelMap", string.Concat(rows.Select(r => string.Join("\t", r) + "\t\n")) } };
		// The given keys override the defaults, e.g. Daimond from Hearts.
		foreach (var kv in keys) save[kv.Key] = kv.Value;
		string path = HostRun.NewSave();
		File.WriteAllText(path, JsonSerializer.Serialize(save));
		return path;
	}

	static JsonElement Saved(string save, string key) => JsonDocument.Parse(HostRun.Saved(save)).RootElement.GetProperty(key);

	static Dictionary<string, object> Hearts(int hearts, int diamonds)
	{
		DateTime now = DateTime.Now;
		return new Dictionary<string, object> { { "HeartNum", hearts }, { "Daimond", diamonds }, { "HeartYear", now.Year },
			{ "HeartMonth", now.Month }, { "HeartDay", now.Day }, { "HeartHour", now.Hour }, { "HeartMinute", now.Minute }, { "HeartSecond", now.Second } };
	}

	[Fact]
	public void PropsFromTheQuickSlots()
	{
		// Trophy 2 stands at 9, so one more kill is the 10th, which completes it.
		string save = Save(new Dictionary<string, object> { { "TrophyCurrentValue", "2:9;" }, { "TrophyCurrentLv", "2:1;" },
			{ "TrophyCurrentLvFinish", "2:0;" }, { "PropsList", "205:1;202:2;262:1;" }, { "UseList", "1:205;2:202;3:262;" }, { "FristGetProps", "4;5;202;205;262;" } }, 21, 12, 100301);
		string output = HostRun.Play(Start + "press 1\nwait 5\npress 3\nwait 3\npress 1\nwait 4\npress 2\nwait 1\nshow\n", save);
		// Only output after the last show is checked, so the slots reflect the end state.
		string shown = output.Substring(output.LastIndexOf("> show"));
		Assert.Contains("ShowTips(Clone)/Label: 地面不能使用！", output);
		Assert.Contains("ChapterLogShow/Label: 降妖除魔 成就达成", output);   // the bullet killed the walker: the 10th kill
		Assert.Contains("UI2/heroM: 6 米", output);   // the bomb blasted the floor
		Assert.Contains("UI3/props2Num: 1", shown);
		// Slots 1 and 3 held one each (205, 262) and are used up. Slot 2 had 202:2 and keeps 1.
		Assert.DoesNotContain("props1Num", shown);
		Assert.DoesNotContain("props3Num", shown);
		Assert.DoesNotContain("Exception", output);
	}

	// also on a phone whose locale writes decimals with a comma: the tables' 0.2 (armour) must not read as 2
	[Theory]
	[InlineData(null)]
	[InlineData("de_DE.UTF-8")]
	public void MapFunctionPropGivesItsItemAndTheTrapHurts(string lang)
	{
		string save = Save(new Dictionary<string, object> { { "FristGetProps", "5;202;" } }, 18, 12, 100264, 16, 12, 100263);
		string output = HostRun.Play(Start + "wait 6\nclick WordClose\nwait 2\nhold left 1\n", save, 1, lang);
		Assert.DoesNotContain("fail_level", output);
		Assert.Contains("GuideScript/UIGuide/lbClose: 点击关闭", output);   // the hurt guide: the trap struck
		Assert.Contains("ShowTips(Clone)/Label: 仙泉", output);
		Assert.Contains("UI3/props1Num: 1", output);
		Assert.DoesNotContain("Exception", output);
	}

	// the boss's fall freezes the game for a moment; afterwards the hero plays on and can still die: it digs down
	// into two walkers' den (row 17, out of the bullets' reach)
	[Fact]
	public void MineBlowsAndTheBossDiesForItsReward()
	{
		// Three mines pressed 1.2 s apart, past the slot's 1 s cooldown.
		string save = Save(new Dictionary<string, object> { { "FristGetProps", "5;262;" }, { "PropsList", "262:3;" }, { "UseList", "1:262;" } },
			17, 12, 100303, 20, 12, 101000, 21, 12, 100310, 22, 12, 101000,   // the boss held in its hole
			16, 17, 100301, 17, 17, 100000, 18, 17, 100000, 19, 17, 100000, 20, 17, 100301);
		string output = HostRun.Play(Start + "wait 6\nclick WordClose\nwait 2\npress 1\nwait 1.2\npress 1\nwait 1.2\npress 1\nwait 4\n" +
			"hold down 3\nwait 30\n", save);
		// The dig-down part is split off: the reward tip must come before it, and the loss after
		// it.
		string after = output.Substring(output.IndexOf("> hold down"));
		Assert.Contains("GuideScript/UIGuide/lbClose: 点击关闭", output);   // the mine hurt the hero
		Assert.Contains("UI2/heroM: 6 米", output);   // and blew the floor away
		Assert.Contains("ShowTips(Clone)/Label: 钻石", output.Substring(0, output.IndexOf("> hold down")));   // the boss's rewardProps
		// The save's 100 diamonds plus the boss's one.
		Assert.Contains("UI5/ResPanel/DiamondNum: 101", output);
		Assert.Contains("event fail_level 5", after);
		Assert.Contains("GuideScript/UIGuide/lbClose: 点击关闭", after);   // the Lose guide, back at the top
		Assert.DoesNotContain("Exception", output);
	}

	[Fact]
	public void ShooterHitsTheHeroFromItsHole()
	{
		string save = Save(new Dictionary<string, object> { { "FristGetProps", "5;" } }, 21, 12, 101000, 22, 12, 100302);
		string output = HostRun.Play(Start + "wait 12\n", save);
		Assert.Contains("GuideScript/UIGuide/lbClose: 点击关闭", output);
		Assert.DoesNotContain("Exception", output);
	}

	[Fact]
	public void DeathShowsGameOverThenATopAndAHeartIsSpent()
	{
		string save = Save(new Dictionary<string, object>(), 16, 12, 100301, 20, 12, 100301);
		string output = HostRun.Play(Start + "wait 28\nclick levelModel\nwait 1\n", save);   // died at 25.5 s, panel at 27 s
		int down = output.IndexOf("UI2/heroM: 5 米"), tap = output.IndexOf("> click levelModel");
		Assert.True(down > 0 && down < tap && tap < output.IndexOf("GuideScript/UIGuide/lbClose: 点击关闭"));   // the Lose guide
		// One heart is spent from the save's count.
		Assert.Equal(4, Saved(save, "HeartNum").GetInt32());
		Assert.Equal(0, Saved(save, "die").GetInt32());
		Assert.DoesNotContain("Exception", output);
	}

	// hearts at 0: the hero stays dead at the top (the regain countdown shows) until 30 diamonds are paid
	[Theory]
	[InlineData(100, "UI5/ResPanel/DiamondNum: 70", 0)]
	[InlineData(10, "ShowTips(Clone)/Label: 钻石不足！", 1)]
	public void ResurgeCostsThirtyDiamonds(int diamonds, string shown, int die)
	{
		string save = Save(Hearts(0, diamonds), 16, 12, 100301, 20, 12, 100301);
		string output = HostRun.Play(Start + "wait 33\nclick WordClose\nclick resurgeButton\nwait 1\n", save);
		Assert.Contains("HeroHeart/resurgeLabel: 29:", output);
		Assert.Contains(shown, output);
		Assert.Equal(die, Saved(save, "die").GetInt32());
		// 100 pays 30 and leaves 70. 10 is refused and keeps the hero dead.
		Assert.Equal(diamonds >= 30 ? diamonds - 30 : diamonds, Saved(save, "Daimond").GetInt32());
		Assert.DoesNotContain("Exception", output);
	}
}

// the rules they rest on, on the game's own code in this process
[Collection("game")]
public class CombatRuleTests
{
	// level 1 on this test's save, the hero 5 m down in the cave (the scene is loaded once for the process)
	static HeroScript Cave()
	{
		HostRun.Village(CombatTests.Save(new Dictionary<string, object> {
			{ "PropsList", "202:2;205:2;206:1;260:1;261:1;262:2;" }, { "UseList", "1:202;2:205;3:262;" },
			{ "FristGetProps", "4;5;202;205;206;260;261;262;265;" } }, 29, 12, 100310));   // a boss in its hole, out of the bullet's reach
		// 5.5 s covers the 5 m fall, which the next line checks.
		HostRun.Frames(5.5f);
		Assert.Equal(5, BattleMap.instance.heroCurrentM);
		return HeroScript.instance;
	}

	/// <summary>
	/// The private field is reached by name, so renaming it breaks every caller.
	/// </summary>
	static void SetBlood(HeroScript hero, float blood) =>
		typeof(HeroScript).GetField("blood", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(hero, blood);

	// only the gold/silver transfer props (types 7, 8) are refused, and only outside the main level
	[Theory]
	[InlineData(GameType.EndlessMode, 265, "无尽关卡不能使用！")]
	[InlineData(GameType.DedaronMode, 265, "挑战关卡不能使用！")]
	[InlineData(GameType.CaveMode, 265, "矿坑中不能使用！")]
	[InlineData(GameType.JJCMode, 265, "竞技关卡不能使用！")]
	[InlineData(GameType.MeanMode, 265, null)]
	[InlineData(GameType.EndlessMode, 205, null)]
	public void JudgePropsCanUseRefusals(GameType mode, int id, string tip)
	{
		HeroScript hero = Cave();
		BattleMap.instance.gameType = mode;
		bool can = hero.JudgePropsCanUse(id);
		// The mode is restored before the asserts, so a failure cannot leave the shared scene in
		// another mode.
		BattleMap.instance.gameType = GameType.MeanMode;
		Assert.Equal(tip == null, can);
		if (tip != null) Assert.Contains(tip, HostRun.Tips());
	}

	// oxygen (type 1) and healing (type 2) props restore Para1 of the maximum, never above it
	[Theory]
	[InlineData(202, 10f, 0.6f)]
	[InlineData(202, 80f, 1f)]
	[InlineData(206, 10f, 0.6f)]
	[InlineData(206, 70f, 1f)]
	public void RestoringProps(int id, float before, float after)
	{
		HeroScript hero = Cave();
		hero.oxygen = before;
		SetBlood(hero, before);
		hero.AttackByProps(id, true);
		Assert.Equal(after, id == 202 ? hero.GetOxygenPercent() : hero.GetBloodPercent(), 3);
		Assert.Equal(before / 100f, id == 202 ? hero.GetBloodPercent() : hero.GetOxygenPercent(), 3);
	}

	// bombs of types 3, 4, 6 start at the hero's cell with their own behaviour
	[Theory]
	[InlineData(205, typeof(BombOne))]
	[InlineData(260, typeof(BombTwo))]
	[InlineData(261, typeof(BombThree))]
	public void BombsStartAtTheHero(int id, Type bomb)
	{
		HeroScript hero = Cave();
		hero.AttackByProps(id, true);
		// Exactly one bomb of that type must exist. It is destroyed afterwards so later tests do
		// not see it.
		Component made = BattleMap.instance.GetComponentsInChildren<MonoBehaviour>().Single(c => c.GetType() == bomb);
		// (18,12) is the hero's cell after the fall.
		Assert.Equal(BattleMap.SetPosition(18, 12), made.transform.localPosition);
		UnityEngine.Object.Destroy(made.gameObject);
		HostRun.Frames(0.1f);
	}

	// the bullet needs a monster within reach: without one it is given back
	[Fact]
	public void BulletWithoutTargetIsGivenBack()
	{
		Cave();
		// Slot 3 holds 262 (UseList 3:262); its count must stay 2.
		UIEvent.instance.OnClickProps(UIEvent.instance.props3.gameObject, true);
		Assert.Contains("没有目标", HostRun.Tips());
		Assert.Equal(2, GameDataScript.PropsList[262]);
		Assert.Equal("2", UIEvent.instance.props3Num.text);
		Assert.Empty(BattleMap.instance.GetComponentsInChildren<BombFour>());
	}

	// a slot's use counts down, shows the cooldown, refuses a second use within 1 s, then clears
	[Fact]
	public void QuickSlotCooldown()
	{
		Cave();
		HostRun.Frames(1.1f);
		UIEvent ui = UIEvent.instance;
		ui.OnClickProps(ui.props2.gameObject, true);
		HostRun.Frames(0.1f);
		Assert.Equal("1", ui.props2Num.text);
		Assert.True(ui.props2Cooldown.gameObject.activeSelf);
		// A second tap inside the cooldown is not spent: 205 stays at 2 − 1 = 1.
		ui.OnClickProps(ui.props2.gameObject, true);
		Assert.Equal(1, GameDataScript.PropsList[205]);
		HostRun.Frames(1.1f);
		Assert.False(ui.props2Cooldown.gameObject.activeSelf);
		// The bombs are removed so they do not blast the cave for later tests.
		foreach (BombOne bomb in BattleMap.instance.GetComponentsInChildren<BombOne>()) UnityEngine.Object.Destroy(bomb.gameObject);
		HostRun.Frames(0.1f);
	}

	// a hit takes DefendUpgrade.MaxHp (20 %) of the blood, only below the surface
	[Theory]
	[InlineData(5, 0.8f)]
	[InlineData(0, 1f)]
	public void DamageOnlyBelowTheSurface(int depth, float after)
	{
		HeroScript hero = Cave();
		SetBlood(hero, 100);
		hero.status.ResetAll();
		BattleMap.instance.heroCurrentM = depth;
		hero.status.DieFuchtion(0);
		hero.BeAttack();
		Assert.Equal(after, hero.GetBloodPercent(), 3);
		// Depth and dieOverTime are put back for the next test on the shared scene.
		BattleMap.instance.heroCurrentM = 5;
		hero.status.dieOverTime = 2;
	}

	// the boss bar follows the boss's blood; at 0 the boss drops from its drops row (3: the pearl 404), gives its
	// rewardProps (a diamond) and its death wins the level
	[Fact]
	public void BossBarDropRewardAndVictory()
	{
		Cave();
		// The boss is the active monster of type 2. One hit of its 3 blood leaves 2/3 on the bar.
		MonsterOneAI boss = BattleMap.instance.GetComponentsInChildren<MonsterOneAI>().Single(m => m.monster.type == 2 && m.gameObject.activeInHierarchy);
		Assert.True(BattleMap.instance.bossBlood.gameObject.activeSelf);
		Assert.Equal(1f, BattleMap.instance.bossBlood.blood.fillAmount);
		boss.status.DieFuchtion(1);
		HostRun.Frames(0.1f);
		Assert.Equal(2f / 3f, BattleMap.instance.bossBlood.blood.fillAmount, 3);
		int diamonds = GameDataScript.Daimond;
		for (int i = 0; i < 2; i++) { boss.status.DieFuchtion(1); HostRun.Frames(0.1f); }
		HostRun.Frames(2.1f);
		// Unity's bool conversion is false for a destroyed object.
		Assert.False(boss);
		Transform cell = BattleMap.instance.mapItemArray[29, 12].transform;
		// The drop is the active cached goods object parented to the boss's cell (29,12).
		Assert.Equal("404", BattleMap.instance.cacheGoodsObject.Single(g => g.activeSelf && g.transform.parent == cell).GetComponent<UISprite>().spriteName);
		Assert.Equal(diamonds + 1, GameDataScript.Daimond);
		Assert.Equal(GameSate.victory, BattleMap.instance.gameState);
	}

	// something else touching the spring (here a cell's box) leaves its gourd to the hero who touches it next
	[Fact]
	public void FunctionPropWaitsForTheHero()
	{
		HostRun.Village(CombatTests.Save(new Dictionary<string, object>(), 16, 12, 100263));
		HostRun.Frames(9);   // the hero is down in the cave, the spring has filled
		GameObject spring = BattleMap.instance.GetComponentsInChildren<FunctionProps>()
			.Single(f => f.transform.parent == BattleMap.instance.mapItemArray[16, 12].transform).gameObject;
		// The box touches first and the hero second, and the hero still gets the gourd.
		spring.SendMessage("OnTriggerEnter", BattleMap.instance.mapItemArray[15, 12].GetComponent<Collider>());
		spring.SendMessage("OnTriggerEnter", HeroScript.instance.GetComponent<Collider>());
		Assert.Equal(1, GameDataScript.PropsList[202]);
	}

	// out of oxygen, the quick-use panel offers the owned gourd; a tap uses it
	[Fact]
	public void OutOfOxygenTheQuickUsePanelUsesTheGourd()
	{
		HeroScript hero = Cave();
		hero.oxygen = 0;
		Engine.Frame();
		Assert.True(UIEvent.instance.UseTipsPanel.activeSelf);
		// DontRequireReceiver avoids an error when no handler takes OnClick.
		UIEvent.instance.UseTipsPanel.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		Assert.False(UIEvent.instance.UseTipsPanel.activeSelf);
		// The gourd count goes from 2 to 1, and oxygen from 0 to 0.5.
		Assert.Equal(1, GameDataScript.PropsList[202]);
		Assert.Equal(0.5f, hero.GetOxygenPercent(), 1);
	}
}
