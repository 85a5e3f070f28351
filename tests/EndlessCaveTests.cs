/*
 * Tests endless mode, caves and chests. EndlessCaveTests plays host scripts that start at the
 * EndLess NPC, then reads the printed labels, tips and the JSON the game saved.
 * EndlessCaveRuleTests works in-process on components added to inactive GameObjects, calling
 * private methods such as TimerForEndLessInit and DropFromChestdrops by reflection. The cave map
 * test swaps BattleMap.instance and the static map size, then puts them back for the other tests
 * in the "game" collection.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// endless mode, caves, chests: played through the host
public class EndlessCaveTests
{
	// TaskId 8: the EndLess NPC (OpenTask 6) is unlocked and no task is handed in there; guides 4/5 already seen
	const string Start = "click closeButton\nclick BeginLoadClick\nwait 1\nclick EndLess\n";

	static string Save(string keys)
	{
		// keys are appended right after FristGetProps, so they must start with a comma.
		return HostRun.Save("\"Story\":1,\"TaskId\":8,\"TaskStatus\":0,\"Money\":500,\"FristGetProps\":\"4;5;\"" + keys);
	}

	/// <summary>
	/// Returns the first integer printed right after label. Regex.Escape keeps the "(Clone)" in
	/// labels literal, and int.Parse throws when the label is absent.
	/// </summary>
	static int Number(string output, string label) => int.Parse(Regex.Match(output, Regex.Escape(label) + @"(\d+)").Groups[1].Value);

	[Fact]
	public void EndlessRunToGameOverPaysAndKeepsTheRecord()
	{
		string save = Save(",\"endLess\":50");
		// Digs down for 26 seconds, waits out the timer until game over, then confirms.
		string output = HostRun.Play(Start + "click BtnEndless\nwait 1\nhold down 26\nwait 90\nclick confirm\nwait 1\n", save);
		Assert.Contains("lbEndlessBest: 最佳纪录：50 米", output);
		Assert.Contains("Camera/ShowTips(Clone)/Label: 时光沙漏", output);
		Assert.Contains("新记录：51", output);
		// the next segment loaded below row 115
		Assert.True(Regex.Matches(output, "ChapterLogShow/Label: 无尽关卡").Count >= 2);
		int reach = Number(output, "GameOver/endLess/reach: ");
		// A reach past 100 shows that the run left the first segment; output is passed as the
		// failure message.
		Assert.True(reach > 100, output);
		int diamond = Number(output, "GameOver/endLess/diamond: ");
		int gold = Number(output, "GameOver/endLess/god: ");
		Assert.InRange(diamond, 2, 4);	// EndlessProduce depth 100
		// Gold is drawn in a range, so only its bounds are checked.
		Assert.InRange(gold, 200, 400);
		string saved = HostRun.Saved(save);
		// The saved record is the final reach. The game writes JSON with ": ", so the expected
		// text has the space.
		Assert.Contains("\"endLess\": " + reach, saved);
		Assert.Contains("\"Daimond\": " + diamond, saved);
		// Only the text after the confirm click is searched, where the main chapter's label comes
		// back.
		Assert.Contains("UI2/chapter: 第一章 花果山", output.Substring(output.IndexOf("> click confirm")));
		Assert.DoesNotContain("Exception", output);
	}

	// a shallower run than the best (time runs out at the first segment's bottom): the record stays, no "new record"
	[Fact]
	public void EndlessBelowTheRecordKeepsIt()
	{
		// A record of 5000 is deeper than this run can reach.
		string save = Save(",\"endLess\":5000");
		string output = HostRun.Play(Start + "click BtnEndless\nwait 1\nhold down 3\nwait 85\n", save);
		Assert.DoesNotContain("新记录", output);
		// A reach of 50 to 99 shows the run ended inside the first segment.
		Assert.InRange(Number(output, "GameOver/endLess/reach: "), 50, 99);
		Assert.InRange(Number(output, "GameOver/endLess/diamond: "), 1, 2);	// EndlessProduce depth 50
		Assert.Contains("\"endLess\": 5000", HostRun.Saved(save));
		Assert.DoesNotContain("Exception", output);
	}

	[Fact]
	public void CaveEnterDigOreQuitRecordsBestFind()
	{
		string save = Save("");
		// The first PrefabItem is cave 1. QuitDekaron asks to confirm, and backToGame returns to
		// the cave list.
		string output = HostRun.Play(Start + "click PrefabItem(Clone)\nwait 1\nhold down 2\nclick QuitDekaron\nclick backToGame\nwait 2.5\n", save);
		Assert.Contains("Grid/PrefabItem(Clone)/CaveName: 水帘洞", output);
		Assert.Contains("Grid/PrefabItem(Clone)/CaveName: 火焰洞", output);
		// Before entering, all 3 of the day's entries are left; after the run, 2 are.
		Assert.Contains("lbTimes: 今日剩余次数：3/3", output);
		Assert.Contains("UI2/chapter: 洞穴 水帘洞", output);
		Assert.Contains("ShowTips(Clone)/Label: 铜矿 ($10)", output);
		Assert.Contains("GameOver/dekaron/Dec: 你确定要现在退出矿坑探险吗？", output);
		string back = output.Substring(output.IndexOf("> click backToGame"));
		Assert.Contains("lbCaveGain: 最佳收获：铜矿", back);
		Assert.Contains("lbTimes: 今日剩余次数：2/3", back);
		string saved = HostRun.Saved(save);
		// cave_best_1 holds the id of the best find in cave 1, here ore 401.
		Assert.Contains("\"cave_best_1\": 401", saved);
		Assert.Contains("\"cave_enter_times\": 1", saved);
		Assert.DoesNotContain("Exception", output);
	}

	// the imps' den under the chest: dying in a cave leaves through ExitCaveGame back to the village and the cave list
	[Fact]
	public void CaveDeathLeavesToTheMainLevel()
	{
		string save = Save("");
		string output = HostRun.Play(Start + "click PrefabItem(Clone)\nwait 1\nhold down 5\nwait 20\n", save);
		// Only what follows the fail_level analytics event is checked.
		string after = output.Substring(output.IndexOf("[Analyse] event fail_level"));
		Assert.Contains("lbTimes: 今日剩余次数：2/3", after);
		Assert.Contains("ChapterLogShow/Label: 第一章 花果山", after);
		Assert.DoesNotContain("Exception", output);
	}

	[Fact]
	public void ChestPickedUpOpensWithRewardsInRange()
	{
		string save = Save("");
		string output = HostRun.Play(Start + "click PrefabItem(Clone)\nwait 1\nhold down 3\nwait 1\n", save);
		Assert.Contains("RewardScript/UIReward/Titel: 宝箱奖励", output);
		Assert.Contains("ShowTips(Clone)/Label: 宝箱", output);
		// The text is cut from the reward title on, so the numbers read below come from the reward
		// grid.
		string panel = output.Substring(output.IndexOf("Titel: 宝箱奖励"));
		// Each reward row prints its Name and then its Num, so Number reads the count right after
		// the named row.
		Assert.InRange(Number(panel, "Name: 金币\nRewardScript/UIReward/Grid/PrefabItem(Clone)/Num: "), 50, 100);
		Assert.InRange(Number(panel, "Name: 钻石\nRewardScript/UIReward/Grid/PrefabItem(Clone)/Num: "), 1, 3);
		Assert.Matches("Name: (蟠桃|仙气葫芦)\nRewardScript/UIReward/Grid/PrefabItem\\(Clone\\)/Num: 1\n", panel);
		Assert.Contains("\"chest_times\": 1", HostRun.Saved(save));
		Assert.DoesNotContain("Exception", output);
	}

	// the chest stays in the map when the bag is full
	[Fact]
	public void ChestStaysWithAFullBag()
	{
		// 12 of 202 fill the prop bag.
		string save = Save(",\"PropsList\":\"202:12;\"");
		string output = HostRun.Play(Start + "click PrefabItem(Clone)\nwait 1\nhold down 3\nwait 1\n", save);
		Assert.Contains("ShowTips(Clone)/Label: 道具栏空间不足!", output);
		Assert.DoesNotContain("宝箱奖励", output);
		// chest_times is written only once a chest opens.
		Assert.DoesNotContain("chest_times", HostRun.Saved(save));
		Assert.DoesNotContain("Exception", output);
	}

	[Fact]
	public void NoCaveEntryWithoutEntriesLeft()
	{
		// Today's date with 3 entries already used leaves none.
		string save = Save(",\"cave_enter_date\":\"" + DateTime.Now.ToString("yyyy-MM-dd") + "\",\"cave_enter_times\":3");
		string output = HostRun.Play(Start + "click PrefabItem(Clone)\nwait 1\n", save);
		Assert.Contains("lbTimes: 今日剩余次数：0/3", output);
		Assert.Contains("今天的进入次数已用完！", output);
		Assert.DoesNotContain("洞穴 水帘洞", output);
		Assert.Contains("\"cave_enter_times\": 3", HostRun.Saved(save));
		Assert.DoesNotContain("Exception", output);
	}
}

// the rules under them, in-process
[Collection("game")]
public class EndlessCaveRuleTests
{
	static void Config()
	{
		// Loads the config tables once per process; later calls find them filled.
		if (ConfigData.props.Count == 0) ConfigData.GenerateConfig();
	}

	// segment 1 starts full; each next segment adds 40 / (n-1)^0.25 seconds, capped at the 60 s maximum
	[Theory]
	[InlineData(1, 5f, 60f)]
	[InlineData(2, 10f, 50f)]
	[InlineData(2, 30f, 60f)]
	public void EndlessTimerBonusPerSegment(int segment, float left, float expected)
	{
		// With 10 s left in segment 2: 10 + 40 / 1^0.25 = 50. With 30 s: 30 + 40 = 70, capped to
		// 60. Segment 1 gives 60 whatever is left.
		GameObject go = new GameObject("map");
		go.SetActive(false);
		BattleMap map = go.AddComponent<BattleMap>();
		map.levelID = segment;
		map.endLessTimerCurrent = left;
		// TimerForEndLessInit is private, so it is invoked by reflection.
		typeof(BattleMap).GetMethod("TimerForEndLessInit", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(map, null);
		// Compared to 3 decimal places.
		Assert.Equal(expected, map.endLessTimerCurrent, 3);
		UnityEngine.Object.Destroy(go);
	}

	// entries left today: 3 a day, counted only on the stored day
	[Theory]
	[InlineData(0, 1, 2)]
	[InlineData(0, 5, 0)]
	[InlineData(-1, 3, 3)]
	public void CaveEntriesLeftPerDay(int dayOffset, int used, int left)
	{
		// A fresh save file keeps earlier tests' prefs out.
		PlayerPrefs.FilePath = HostRun.NewSave();
		PlayerPrefs.SetString(CaveScript.CAVE_ENTER_DATE, DateTime.Now.AddDays(dayOffset).ToString("yyyy-MM-dd"));
		PlayerPrefs.SetInt(CaveScript.CAVE_ENTER_TIMES, used);
		GameObject go = new GameObject("cave");
		go.SetActive(false);
		// A date from yesterday ignores the stored count and gives 3. Using 5 entries today gives
		// 0, not a negative number.
		Assert.Equal(left, go.AddComponent<CaveScript>().GetCaveCanEnterTimes());
		UnityEngine.Object.Destroy(go);
	}

	// the extra drop is drawn from chestdrops by weight (202: 60, 206: 40)
	[Fact]
	public void ChestDropFollowsWeights()
	{
		Config();
		GameObject go = new GameObject("chest");
		go.SetActive(false);
		ChestScript chest = go.AddComponent<ChestScript>();
		MethodInfo drop = typeof(ChestScript).GetMethod("DropFromChestdrops", BindingFlags.NonPublic | BindingFlags.Instance);
		// A fixed seed makes the 1000 draws repeatable. The 540 to 660 bounds sit around the 600
		// expected from weight 60 out of 100.
		UnityEngine.Random.InitState(3);
		int[] drops = Enumerable.Range(0, 1000).Select(i => (int)drop.Invoke(chest, null)).ToArray();
		Assert.All(drops, d => Assert.Contains(d, new[] { 202, 206 }));
		Assert.InRange(drops.Count(d => d == 202), 540, 660);
		UnityEngine.Object.Destroy(go);
	}

	// randmap 1 (cave 1): ore pool 1 (3..6 of 401/402/403) in rows 8..15, chest pool 2 (one 280) in rows 16..28;
	// only solid cells without an item get one
	[Fact]
	public void CaveRandomItemsGoIntoTheirBands()
	{
		Config();
		// cave1.txt is read as 36 by 30 tab-separated cells.
		string[] rows = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources/LevelData/cave1.txt")).Split('\n');
		int w = 36, h = 30;
		int[,] before = new int[w, h];
		for (int y = 0; y < h; y++)
			for (int x = 0; x < w; x++)
				before[x, y] = int.Parse(rows[y].Split('\t')[x]);
		GameObject go = new GameObject("cave");
		go.SetActive(false);
		BattleMap saved = BattleMap.instance;
		// Keeps the scene's map and size so they can be put back at the end.
		int savedW = BattleMap.map_width, savedH = BattleMap.map_height;
		BattleMap map = go.AddComponent<BattleMap>();
		BattleMap.instance = map;
		BattleMap.map_width = w;
		BattleMap.map_height = h;
		// A clone, so before stays untouched for the comparison.
		map.mapData = (int[,])before.Clone();
		UnityEngine.Random.InitState(1);
		CaveScript cave = go.AddComponent<CaveScript>();
		// currentCaveId is private, so cave 1 is chosen by reflection.
		typeof(CaveScript).GetField("currentCaveId", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(cave, 1);
		cave.GenerateCaveMap();
		int ores = 0, chests = 0;
		for (int y = 0; y < h; y++)
			for (int x = 0; x < w; x++)
			{
				if (map.mapData[x, y] == before[x, y]) continue;
				// A changed cell must have had no item (value % 1000 is 0) and solid soil (above
				// 100, the empty kind), and it keeps that soil.
				Assert.Equal(0, before[x, y] % 1000);
				Assert.True(before[x, y] / 1000 > 100);
				Assert.Equal(before[x, y] / 1000, map.mapData[x, y] / 1000);
				int item = map.mapData[x, y] % 1000;
				if (item == 280) { chests++; Assert.InRange(y, 16, 28); }
				else { ores++; Assert.Contains(item, new[] { 401, 402, 403 }); Assert.InRange(y, 8, 15); }
			}
		Assert.InRange(ores, 3, 6);
		Assert.Equal(1, chests);
		BattleMap.instance = saved;
		BattleMap.map_width = savedW;
		BattleMap.map_height = savedH;
		UnityEngine.Object.Destroy(go);
	}
}
