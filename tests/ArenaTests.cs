using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// the arena and its tutorial match, played through the host from the village chief (TaskId > 16)
public class ArenaTests
{
	/// <summary>
	/// TaskId 17 is past the chief's threshold (TaskId &gt; 16), so the arena is reachable. Money
	/// 500 is the base that the gold checks count from.
	/// </summary>
	const string Village = "\"Story\":1,\"TaskId\":17,\"TaskStatus\":1,\"TaskTarget\":402,\"TaskTargetCur\":0,\"TaskTargetMax\":3,\"Money\":500,\"Daimond\":50";

	// the chief's arena panel, Enter, the friendly reminder (free bag cells) answered with "fight anyway"
	const string Enter = "click closeButton\nclick BeginLoadClick\nwait 2\nclick cunZhang\nclick Enter\nclick BtnEnter\nwait 3\n";

	/// <summary>
	/// Extra is appended straight after the last pair, so it must be empty or start with a comma.
	/// </summary>
	public static string Save(string extra)
	{
		return HostRun.Save(Village + extra);
	}

	/// <summary>
	/// This relies on the host writing a space after each colon. The sign is optional, and only the
	/// first occurrence of the key is read.
	/// </summary>
	static int Saved(string save, string key) => int.Parse(Regex.Match(HostRun.Saved(save), "\"" + key + "\": (-?\\d+)").Groups[1].Value);

	[Fact]
	public void TutorialMatchFromTheGuidButton()
	{
		string save = Save("");
		string output = HostRun.Play("click closeButton\nclick BeginLoadClick\nwait 2\nclick cunZhang\nclick Guid\nwait 3\nclick UIStory\nclick UIStory\nclick UIStory\nhold right 2\nwait 1\nclick UIStory\n" +
			"wait 1\nclick UIStory\nwait 6\nclick UIStory\nclick UIStory\nwait 1\npress 1\nwait 3\nclick UIStory\nhold right 3\nwait 1\n" +
			"click UIStory\nclick UIStory\nhold right 5\nwait 8\n", save);
		Assert.Contains("UI2/chapter: 竞技 新手教学", output);
		Assert.Contains("UIStory/Dialogue: [FFFFFF]很好！[-]", output);
		Assert.Contains("UIStory/Dialogue: [FFFFFF]看，敌方战神过来了！[-]", output);
		Assert.Contains("UI3/props1Num: 3", output);
		Assert.Contains("UIStory/Dialogue: [FFFFFF]定住了！[-]", output);
		Assert.Contains("UIStory/Dialogue: [FFFFFF]这是妖火葫芦，带到敌方基地就能烧掉它一点血。[-]", output);
		Assert.Contains("CampBlood3/Label: 0/1", output);
		Assert.Contains("[Analyse] event finish_task 1900", output);
		// Searching only after the task event shows that the chapter and cup title appear once the
		// tutorial is over, not from earlier output.
		Assert.Contains("UI2/chapter: 第一章 花果山", output.Substring(output.IndexOf("finish_task 1900")));
		Assert.Contains("JJCScript/UIPanel/CurTilte: 青铜杯", output.Substring(output.IndexOf("finish_task 1900")));
		Assert.DoesNotContain("Exception", output);
		// The tutorial sets jjc_guid but charges nothing and leaves the story task where it was.
		Assert.Equal(1, Saved(save, "jjc_guid"));
		Assert.Equal(500, Saved(save, "Money"));
		Assert.Equal(17, Saved(save, "TaskId"));
	}

	[Fact]
	public void ArenaMatchWonByBurningTheEnemyBase()
	{
		// With jjc_guid 1 the tutorial counts as played, so Enter starts a cup match.
		string save = Save(",\"jjc_guid\":1");
		string output = HostRun.Play(Enter + "click UIStory\nclick UIStory\nhold right 1.1\nwait 12\nhold right 7\nwait 10\nclick UIStory\nwait 4\n", save);
		Assert.Contains("UI2/chapter: 竞技 斗战场", output);
		// Only the presence of a name is checked, not which one.
		Assert.Matches("BattleMap/29:7/EnemyName: \\S+", output);
		Assert.Contains("UI2/JJCBloodContent/CampBlood1/Label: 3/3", output);
		Assert.Contains("ShowTips(Clone)/Label: 妖火葫芦", output);
		Assert.Contains("UI2/JJCBloodContent/CampBlood3/Label: 0/1", output);
		Assert.Contains("TaskScript/UITask/TaskDec: [00FF00]胜利[-]", output);
		// The same gain must show in the reward grid and on the slider out of 100, e.g. 25 gives
		// "25/100".
		int mmr = Saved(save, "jjc_mmr");
		Assert.InRange(mmr, 20, 30);
		// This expects 400 plus a reward of 200..300 from the save's 500.
		Assert.InRange(Saved(save, "Money"), 400 + 200, 400 + 300);
		Assert.Contains("RewardScript/UIReward/Grid/PrefabItem(Clone)/Num: " + mmr, output);
		Assert.Contains("JJCScript/UIPanel/sliderTxt: " + mmr + "/100", output);
		Assert.DoesNotContain("Exception", output);
		Assert.Equal(17, Saved(save, "TaskId"));
	}
}

// the rules under the arena, on the game's own code in this process
[Collection("game")]
public class ArenaRuleTests
{
	// a cup 1 match, past its opening dialogue and the AI's 5 s start
	static void Arena()
	{
		// 2.5 s shows the opening dialogue, HidePanel skips it, and 3 s more makes 5.5 s, past the
		// AI's 5 s start.
		HostRun.Village(ArenaTests.Save(",\"jjc_guid\":1"));
		TaskScript.Instance.LevelToJJC(TaskScript.JJC_FIGHT);
		HostRun.Frames(2.5f);
		StoryScript.Instance.HidePanel();
		HostRun.Frames(3);
	}

	// back to the village, without the match's pending timers
	static void Leave()
	{
		// Task timers are stopped first so none fires after the return. A lost match is already
		// back in MeanMode, and leaving again is skipped then.
		TaskScript.Instance.StopAllCoroutines();
		if (BattleMap.instance.gameType != GameType.MeanMode) TaskScript.Instance.JJCToLevel();
		HostRun.Frames(2.5f);
		JJCScript.Instance.StopAllCoroutines();
		JJCScript.Instance.HidePanel();
	}

	/// <summary>
	/// This gives null once the camp's base is gone, and throws if two bases share a camp.
	/// </summary>
	static HomeTownAIScript Base(int camp) =>
		GameObject.FindGameObjectsWithTag("HomeTown").Select(g => g.GetComponent<HomeTownAIScript>()).SingleOrDefault(h => h.EnemyCamp() == camp);

	/// <summary>
	/// The field name is built from the camp number, so a camp with no CampBlood field fails here.
	/// The label reads like "3/3".
	/// </summary>
	static string CampBlood(int camp) =>
		((GameObject)typeof(GameControy).GetField("CampBlood" + camp).GetValue(GameControy.instance)).transform.GetChild(0).GetComponent<UILabel>().text;

	// mmr: +Getmin..Getmax on a win, +Lossmin..Lossmax (not below 0) on a loss; the cup up past Upgradenum, down below Fallnum
	[Theory]
	[InlineData(1, 90, true, 2)]
	[InlineData(1, 240, true, 3)]
	[InlineData(3, 600, true, 3)]
	[InlineData(2, 105, false, 1)]
	[InlineData(1, 5, false, 1)]
	public void MmrMovesTheCup(int lv, int mmr, bool win, int lvAfter)
	{
		// Examples: at cup 1, mmr 90 and a win move up to cup 2. At cup 2, mmr 105 and a loss move
		// down to 1.
		HostRun.Village(ArenaTests.Save(",\"jjc_guid\":1,\"jjc_lv\":" + lv + ",\"jjc_mmr\":" + mmr));
		Cup cup = ConfigData.cup[lv];
		// The mode is switched to JJCMode only around the call and put back at once, so later
		// tests in this collection start in MeanMode.
		BattleMap.instance.gameType = GameType.JJCMode;
		JJCScript.Instance.FinishJJCFight(win);
		BattleMap.instance.gameType = GameType.MeanMode;
		// This drops the finish's delayed steps, so they cannot run into the next test.
		JJCScript.Instance.StopAllCoroutines();
		int got = PlayerPrefs.GetInt("jjc_mmr");
		if (win) Assert.InRange(got, mmr + cup.Getmin, mmr + cup.Getmax);
		else Assert.InRange(got, Math.Max(0, mmr + cup.Lossmin), Math.Max(0, mmr + cup.Lossmax));
		Assert.Equal(lvAfter, PlayerPrefs.GetInt("jjc_lv"));
	}

	// Enter plays the tutorial (task 1900) until it has been played, then a match of the cup's tasks
	[Theory]
	[InlineData(0, 1, GameType.JJCGuidMode, 1900)]
	[InlineData(1, 2, GameType.JJCMode, 1002)]
	public void EnterPicksTutorialOrMatch(int guid, int lv, GameType mode, int task)
	{
		HostRun.Village(ArenaTests.Save(",\"jjc_guid\":" + guid + ",\"jjc_lv\":" + lv));
		JJCScript.Instance.JJCEnterOk = true;
		JJCScript.Instance.OnClickEnter(null);
		Assert.Equal((mode, task), (BattleMap.instance.gameType, GameDataScript.TaskId));
		Leave();
	}

	// the entry fee in gold or diamonds as the cup says; short of it, a tip and no match
	[Theory]
	[InlineData(1, 50, 50, "金币不足！", 50, 50)]
	[InlineData(2, 500, 3, "钻石不足！", 500, 3)]
	[InlineData(2, 500, 50, null, 500, 45)]
	public void EntryFee(int lv, int money, int diamonds, string tip, int moneyAfter, int diamondsAfter)
	{
		HostRun.Village(ArenaTests.Save(",\"jjc_guid\":1,\"jjc_lv\":" + lv));
		GameDataScript.SetMoney(money);
		GameDataScript.SetDaimond(diamonds);
		JJCScript.Instance.JJCEnterOk = true;
		JJCScript.Instance.OnClickEnter(null);
		Assert.Equal((moneyAfter, diamondsAfter), (GameDataScript.Money, GameDataScript.Daimond));
		if (tip != null) Assert.Contains(tip, HostRun.Tips());
		// A refused entry leaves the game in MeanMode.
		Assert.Equal(tip == null ? GameType.JJCMode : GameType.MeanMode, BattleMap.instance.gameType);
		Leave();
	}

	// a carried prop is handed in only where it belongs: fire (22) at another camp's base, mending stone (21) at its own
	[Theory]
	[InlineData(480, 3, true, "0/1")]
	[InlineData(481, 3, false, "1/1")]
	[InlineData(480, 1, false, "3/3")]
	[InlineData(481, 1, true, "3/3")]
	public void CarriedPropsAtTheBases(int prop, int camp, bool handed, string blood)
	{
		Arena();
		HeroScript hero = HeroScript.instance;
		Assert.True(hero.GetJJCProps(prop));
		// Standing on the base's position for 1.5 s is enough for the hand-in.
		hero.transform.localPosition = Base(camp).transform.localPosition;
		HostRun.Frames(1.5f);
		Assert.Equal(!handed, hero.HasBagProps());
		Assert.Equal(blood, CampBlood(camp));
		Leave();
	}

	// the hero's wall rocket (type 24) flies to the enemy base and costs it a blood
	[Fact]
	public void HeroRocketHitsTheEnemyBase()
	{
		Arena();
		HeroScript.instance.AttackByProps(475, true);
		// 9 s covers the rocket's flight to the enemy base.
		HostRun.Frames(9);
		Assert.Equal("0/1", CampBlood(3));
		Leave();
	}

	// the enemy base at blood 0 goes, with its AI heroes, and the arena task is done
	[Fact]
	public void EnemyBaseAtZeroWinsTheMatch()
	{
		Arena();
		// One hit takes the enemy base's single blood to 0.
		Base(3).status.DieFuchtion(1);
		HostRun.Frames(3);
		Assert.Null(Base(3));
		Assert.Empty(GameObject.FindGameObjectsWithTag("MonsterEnemy"));
		Assert.Equal(TaskScript.FINISH, GameDataScript.TaskStatus);
		Leave();
	}

	// an AI hero killed costs its own base a blood
	[Fact]
	public void KilledAiHeroHurtsItsBase()
	{
		Arena();
		var log = new List<string>();
		Action<string> keep = Engine.Log;
		// The game log is captured for this test only, and the finally block restores it even when
		// an assert fails.
		Engine.Log = log.Add;
		try
		{
			EnemyAIScript ai = GameObject.FindGameObjectWithTag("MonsterEnemy").GetComponent<EnemyAIScript>();
			UISlider bar = ai.GetComponentInChildren<EnemyBloodScript>().enemySlider;
			// This stops as soon as the bar is empty, with at most 8 hits as a guard.
			for (int i = 0; i < 8 && bar.value > 0; i++)
			{
				ai.status.DieFuchtion(1);
				HostRun.Frames(0.6f);
			}
			Assert.Equal(0f, bar.value);
			// The base loses its blood only after a delay: still 1/1 here, 0/1 after 2.2 s more.
			Assert.Equal("1/1", CampBlood(3));
			HostRun.Frames(2.2f);
			Assert.Equal("0/1", CampBlood(3));
			Assert.False(ai.status.isDie);
		}
		finally
		{
			Engine.Log = keep;
		}
		Assert.DoesNotContain(log, l => l.Contains("Exception"));
		Leave();
	}

	// the own base at blood 0 kills the hero: the match is lost, mmr falls, back to the village
	[Fact]
	public void OwnBaseAtZeroLosesTheMatch()
	{
		Arena();
		HomeTownAIScript own = Base(1);
		// Three hits for the own base's 3 blood, 0.6 s apart.
		for (int i = 0; i < 3; i++)
		{
			own.status.DieFuchtion(1);
			HostRun.Frames(0.6f);
		}
		HostRun.Frames(2.5f);
		Assert.Null(Base(1));
		Assert.Equal(GameSate.defeat, BattleMap.instance.gameState);
		HostRun.Frames(5);
		Assert.Equal(GameType.MeanMode, BattleMap.instance.gameType);
		// The save has no jjc_mmr, so the loss from 0 stays at 0.
		Assert.Equal(0, PlayerPrefs.GetInt("jjc_mmr"));
		Leave();
	}

	// the AI's A* path (target cell first): around solid cells, the shortest, none into a walled-in cell
	[Theory]
	[InlineData(new[] { ".....", ".#...", ".#...", ".#..." }, 0, 3, 2, 3, 9)]
	[InlineData(new[] { ".....", ".#.##", ".#.#.", ".#.#." }, 0, 3, 4, 3, 0)]
	public void AStarPath(string[] rows, int ax, int ay, int bx, int by, int length)
	{
		HostRun.Village(ArenaTests.Save(""));
		BattleMap map = BattleMap.instance;
		// Map size and data are static or shared and are swapped for the grid, then restored in
		// finally.
		int[,] keep = map.mapData;
		int w = BattleMap.map_width, h = BattleMap.map_height;
		GameObject go = new GameObject("ai");
		// A component added to an inactive object does not get Awake or Start, so only
		// FindFastPath runs.
		go.SetActive(false);
		try
		{
			BattleMap.map_width = rows[0].Length;
			BattleMap.map_height = rows.Length;
			map.mapData = new int[rows[0].Length, rows.Length];
			for (int y = 0; y < rows.Length; y++)
				for (int x = 0; x < rows[0].Length; x++)
					map.mapData[x, y] = rows[y][x] == '#' ? 101000 : 0;
			string path = (string)typeof(BaseAIScript).GetMethod("FindFastPath", BindingFlags.NonPublic | BindingFlags.Instance)
				.Invoke(go.AddComponent<EnemyAIScript>(), new object[] { ax, ay, bx, by });
			string[] cells = path == "" ? new string[0] : path.Split('_');
			Assert.Equal(length, cells.Length);
			if (length == 0) return;
			Assert.Equal("c" + bx + "-" + by, cells[0]);
			Assert.Equal("c" + ax + "-" + ay, cells[cells.Length - 1]);
			var xy = cells.Select(c => c.Substring(1).Split('-').Select(int.Parse).ToArray()).ToList();
			Assert.All(xy, p => Assert.Equal('.', rows[p[1]][p[0]]));
			for (int i = 1; i < xy.Count; i++)
				Assert.Equal(1, Math.Abs(xy[i][0] - xy[i - 1][0]) + Math.Abs(xy[i][1] - xy[i - 1][1]));
		}
		finally
		{
			map.mapData = keep;
			BattleMap.map_width = w;
			BattleMap.map_height = h;
			UnityEngine.Object.Destroy(go);
		}
	}
}
