/*
 * Tests digging, picking up goods and saving in two ways. DigTests runs the built host through
 * HostRun.Play with a script of clicks, holds and waits, then checks the labels the game printed
 * and the JSON it wrote back. DigRuleTests calls GameDataScript, BattleMap and HeroScript directly
 * on the scene that HostRun loads once in this process. SaveWith builds each save by editing cells
 * of the level 1 map file, and Saved and Cell read the map back in the same tab-separated rows.
 * The rule tests share static game state, so they sit in xUnit's "game" collection, which keeps
 * them from running in parallel, and each one starts from HostRun.Village.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;
using Xunit;

// dig the mine, pick up goods, save and continue: played through the host; then the rules they rest on.
public class DigTests
{
	/// <summary>
	/// Every host script begins by clicking into the loaded save and waiting for the level. Quit
	/// leaves through the pause menu's Restart, and the tests read the save only after that.
	/// </summary>
	const string Start = "click closeButton\nclick BeginLoadClick\nwait 3\n";
	const string Quit = "click close\nclick Restart\n";

	// a save past the opening story (task 5 not yet taken) whose level 1 map has the given cells changed
	internal static string SaveWith(string lists, params (int x, int y, int v)[] cells)
	{
		// Drops empty lines and splits each row on tabs, so rows[y][x] is the cell at column x,
		// row y.
		string[][] rows = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Resources/LevelData/map1.txt"))
			.Where(r => r.Length > 0).Select(r => r.Split('\t')).ToArray();
		// A cell value holds the soil kind in the thousands and an item id in the last three
		// digits, as the rule tests read it with / 1000 and % 1000. For example, 101401 is soil
		// 101 holding item 401, and 100000 is an empty cell.
		foreach (var c in cells) rows[c.y][c.x] = c.v.ToString();
		// Writes a tab after every value, the last one included, and a newline after each row.
		// Cell splits the same way, so the trailing tab only adds an unused empty field.
		string map = string.Concat(rows.Select(r => string.Concat(r.Select(v => v + "\t")) + "\n"));
		// The members are a JSON body without braces, so lists must start with a comma. levelMap
		// is serialized as one JSON string, which escapes its tabs and newlines.
		return HostRun.Save("\"Story\":1,\"TaskId\":5,\"TaskStatus\":0,\"Money\":500,\"levelID\":1,\"Version\":\"1.0\"" + lists
			+ ",\"levelMap\":" + JsonSerializer.Serialize(map));
	}

	/// <summary>
	/// Flattens each top-level member to text, so numbers and strings compare the same way, e.g.
	/// Money as "534".
	/// </summary>
	internal static Dictionary<string, string> Saved(string save) =>
		JsonDocument.Parse(HostRun.Saved(save)).RootElement.EnumerateObject().ToDictionary(p => p.Name, p => p.Value.ToString());

	/// <summary>
	/// Reads row y, then column x, of the saved map; this throws if the host wrote no levelMap.
	/// </summary>
	internal static int Cell(Dictionary<string, string> saved, int x, int y) => int.Parse(saved["levelMap"].Split('\n')[y].Split('\t')[x]);

	[Fact]
	public void HoldDownAndSidewaysDigsTheSoilAndShowsTheDepth()
	{
		// Puts a harder soil (104, no item) four cells down at (18,11), below the three soil cells
		// under the start.
		string save = SaveWith("", (18, 11, 104000));
		string output = HostRun.Play(Start + "hold down 4\nhold up 0.5\nwait 2\nhold right down 2\n" + Quit, save);
		// The depth label reads the row minus 7, so 3 m is row 10, just above the hard cell; the
		// rule test below shows 13 m at row 20.
		Assert.Contains("UI2/heroM: 3 米\nCamera/ShowTips(Clone)/Label: 需要 精钢钻头!", output);
		Assert.Contains("> hold up 0.5\nUI2/heroM: 2 米\n> wait 2\nUI2/heroM: 1 米\nUI2/heroM: 2 米\nUI2/heroM: 3 米", output);   // flies up, falls back
		Assert.DoesNotContain("Exception", output);
		var saved = Saved(save);
		// Column 18, rows 8 to 10, are the cells dug before the drill stopped.
		for (int y = 8; y <= 10; y++)
			Assert.Equal(100000, Cell(saved, 18, y));
		Assert.Equal((104000, 100000, 101000), (Cell(saved, 18, 11), Cell(saved, 19, 10), Cell(saved, 17, 10)));   // too hard; dug sideways
	}

	[Fact]
	public void TouchingGoodsPutsThemInTheBagsAndOnTheLabels()
	{
		// Places one good per row down column 18: ore 401, prop 202, the bags 212 and 210, and a
		// gate 230 at row 12.
		string save = SaveWith("", (18, 8, 101401), (18, 9, 101202), (18, 10, 101212), (18, 11, 101210), (18, 12, 101230), (4, 21, 100000));
		string output = HostRun.Play(Start + "hold down 7\n" + Quit, save);
		foreach (string tip in new[] { "铜矿 ($10)", "仙气葫芦", "宝石袋", "钱袋" })
			Assert.Contains("Camera/ShowTips(Clone)/Label: " + tip, output);
		// With UseList empty, the picked-up prop 202 goes into quick slot 1, whose count is
		// props1Num.
		Assert.Contains("UI3/props1Num: 1", output);
		Assert.Contains("UI5/ResPanel/DiamondNum: 2", output);
		// 534 is the 500 the save starts with plus 34 from bag 210, whose range the rule tests
		// give as 20 to 50. The 2 diamonds come from bag 212, whose range is 2 to 5. The host's
		// default seed 1 makes these draws repeatable.
		Assert.Contains("UI5/ResPanel/MoneyNum: 534", output);
		Assert.Contains("UI2/heroM: 39 米", output);   // the gate at (18,12) put the hero on its pair at (31,46)
		Assert.DoesNotContain("Exception", output);
		var saved = Saved(save);
		// The saved lists are "id:count;" pairs, while UseList is "slot:id;".
		Assert.Equal("401:1;", saved["MineList"]);
		Assert.Equal("202:1;", saved["PropsList"]);
		Assert.Equal("1:202;", saved["UseList"]);
		// "Daimond" is the key as the game spells it.
		Assert.Equal(("534", "2"), (saved["Money"], saved["Daimond"]));
		Assert.Equal(100000, Cell(saved, 18, 8));   // the ore is gone from the map
	}

	[Fact]
	public void QuitAndRelaunchKeepsTheDugCellsAndTheCounts()
	{
		string save = SaveWith("", (18, 8, 101401), (18, 9, 101202));
		string first = HostRun.Play(Start + "hold down 3\nhold left down 2\n" + Quit, save);
		// before is the save after the first run; the second run loads it, waits and quits again.
		var before = Saved(save);
		string second = HostRun.Play(Start + "wait 2\n" + Quit, save);
		var after = Saved(save);
		Assert.DoesNotContain("Exception", first + second);
		Assert.Contains("UI3/props1Num: 1", second);
		Assert.Contains("UI2/heroM: 3 米", second);   // falls down the shaft dug in the first run
		Assert.Equal((100000, 100000, 100000), (Cell(after, 18, 10), Cell(after, 17, 10), Cell(after, 16, 10)));
		// Each listed key must come back unchanged, so a plain load and save loses nothing.
		foreach (string key in new[] { "levelMap", "Money", "Daimond", "MineList", "PropsList", "UseList", "TaskId", "TaskStatus", "DugLv", "BagLv", "Story", "TrophyCurrentValue" })
			Assert.Equal(before[key], after[key]);
		Assert.Equal("401:2;", after["MineList"]);   // the ore at (18,8) and the map's own at (16,10)
	}

	[Fact]
	public void FullBagsLeaveTheGoodsOnTheMap()
	{
		// 12 ores and 12 props fill both bags, 12 being the bag size the cell-limit tests use.
		string save = SaveWith(",\"MineList\":\"401:12;\",\"PropsList\":\"206:12;\",\"UseList\":\"1:206;\"", (18, 8, 101401), (18, 9, 101202));
		string output = HostRun.Play(Start + "hold down 3\n" + Quit, save);
		// These tips hang under the touched map item, not under the camera.
		Assert.Contains("BattleMap/MapItem(Clone)/ShowTips(Clone)/Label: 矿石栏空间不足!", output);
		Assert.Contains("BattleMap/MapItem(Clone)/ShowTips(Clone)/Label: 道具栏空间不足!", output);
		Assert.DoesNotContain("Exception", output);
		var saved = Saved(save);
		// The goods stay in their cells, and the soil part becomes 100, dug.
		Assert.Equal((100401, 100202), (Cell(saved, 18, 8), Cell(saved, 18, 9)));
		Assert.Equal(("401:12;", "206:12;"), (saved["MineList"], saved["PropsList"]));
	}
}

// the rules they rest on, on the game's own code in this process
[Collection("game")]
public class DigRuleTests
{
	/// <summary>
	/// Starting from 500 money, 0 diamonds and empty lists: 200 adds to the money, 201 to the
	/// diamonds, 202 goes into PropsList and 401 into MineList.
	/// </summary>
	[Theory]
	[InlineData(200, 5, 505, 0, "", "")]
	[InlineData(201, 3, 500, 3, "", "")]
	[InlineData(202, 2, 500, 0, "202:2;", "")]
	[InlineData(401, 2, 500, 0, "", "401:2;")]
	public void BagPropsAddPutsEachKindInItsPlace(int id, int num, int money, int diamonds, string props, string ores)
	{
		HostRun.Village(DigTests.SaveWith(""));
		Assert.True(GameDataScript.BagPropsAdd(id, num));
		Assert.Equal((money, diamonds), (GameDataScript.Money, GameDataScript.Daimond));
		Assert.Equal(props, string.Concat(GameDataScript.PropsList.Select(p => p.Key + ":" + p.Value + ";")));
		Assert.Equal(ores, string.Concat(GameDataScript.MineList.Select(p => p.Key + ":" + p.Value + ";")));
		// The money label is already updated when BagPropsAdd returns.
		Assert.Equal(money.ToString(), UIEvent.instance.MoneyNum.text);
		// A new prop takes quick slot 1 while no slot is set.
		if (props != "") Assert.Equal(id, GameDataScript.UseList[1]);
	}

	[Theory]
	[InlineData(210, 200, 20, 50)]
	[InlineData(212, 201, 2, 5)]
	public void MoneyBagsGiveACountInTheirRange(int bag, int kind, int min, int max)
	{
		HostRun.Village(DigTests.SaveWith(""));
		Assert.True(GameDataScript.BagPropsAdd(bag, 1));
		// Money is measured over the 500 the save starts with.
		int got = kind == 200 ? GameDataScript.Money - 500 : GameDataScript.Daimond;
		Assert.InRange(got, min, max);
		// A bag opens into money or diamonds and is not stored as a prop itself.
		Assert.Empty(GameDataScript.PropsList);
	}

	[Theory]
	[InlineData(202, ",\"PropsList\":\"206:12;\"")]
	[InlineData(401, ",\"MineList\":\"401:11;402:1;\"")]
	[InlineData(999, "")]
	public void NothingIsAddedWhenTheBagIsFullOrTheIdUnknown(int id, string lists)
	{
		// 12 of 206 fill the prop bag, and 11 + 1 ores fill the ore bag; 999 is an id that
		// BagPropsAdd refuses.
		HostRun.Village(DigTests.SaveWith(lists));
		int props = GameDataScript.BagCellLeft(), ores = GameDataScript.MineCellLeft();
		Assert.False(GameDataScript.BagPropsAdd(id, 1));
		// Unchanged cell counts show that nothing was partly added.
		Assert.Equal((props, ores), (GameDataScript.BagCellLeft(), GameDataScript.MineCellLeft()));
		// A count of zero is refused as well.
		Assert.False(GameDataScript.BagPropsAdd(202, 0));
	}

	[Fact]
	public void AFullPropBagStillTakesWhatNeedsNoRoom()
	{
		HostRun.Village(DigTests.SaveWith(",\"PropsList\":\"206:12;\""));
		// With the last argument true, the add goes through although the prop bag has no free
		// cell.
		Assert.True(GameDataScript.BagPropsAdd(202, 1, 2, true));
		Assert.Equal(1, GameDataScript.PropsList[202]);
	}

	[Fact]
	public void AGateMovesTheHeroToItsPairOrTellsNothingHappened()
	{
		HostRun.Village(DigTests.SaveWith(""));
		Assert.True(GameDataScript.BagPropsAdd(230, 1));
		// Gate 230 moves the hero to cell (31,46), where GatePositionDic holds its pair 231.
		Assert.Equal(BattleMap.SetPosition(31, 46), HeroScript.instance.transform.localPosition);
		BattleMap.instance.GatePositionDic.Remove(231);
		// With the pair removed, the gate still returns true but shows a tip instead of moving the
		// hero.
		Assert.True(GameDataScript.BagPropsAdd(230, 1));
		Assert.Contains("看起来什么也没有发生！", HostRun.Tips());
	}

	[Fact]
	public void EveryCellsPositionMapsBackToTheCellAndItsNeighbours()
	{
		// Walks every cell of the 36 by 60 grid and converts each cell's position back.
		for (int x = 0; x < 36; x++)
			for (int y = 0; y < 60; y++)
			{
				Vector3 p = BattleMap.SetPosition(x, y);
				Assert.Equal((x, y), (BattleMap.PositionToCoordinateX(p.x), BattleMap.PositionToCoordinateY(p.y)));
				// At a cell's centre, the left and up lookups give the cell itself, or -1 on the
				// first column or row, while right and down give the next cell.
				Assert.Equal(x == 0 ? -1 : x, BattleMap.PositionToCoordinateLeftX(p.x));
				Assert.Equal(x + 1, BattleMap.PositionToCoordinateRightX(p.x));
				Assert.Equal(y == 0 ? -1 : y, BattleMap.PositionToCoordinateUpY(p.y));
				Assert.Equal(y + 1, BattleMap.PositionToCoordinateDownY(p.y));
			}
		// a body more than 12 px off the cell's centre also touches the next cell
		XX right = BattleMap.PositionToCoordinateUpDownXX(265), left = BattleMap.PositionToCoordinateUpDownXX(239);
		// 265 and 239 lie 13 px on either side of column 3's centre at 252, so each also touches
		// column 4 or 2. The same holds for -265 and row 4.
		YY below = BattleMap.PositionToCoordinateLeftRightYY(-265);
		Assert.Equal((3, 4, 3, 2, 3, 4), (right.x1, right.x2, left.x1, left.x2, below.y1, below.y2));
		// 264 is only 12 px off the centre, so both ends stay in column 3.
		Assert.Equal(3, BattleMap.PositionToCoordinateUpDownXX(264).x2);
	}

	[Theory]
	[InlineData(104, 1, 2, false, "需要 精钢钻头!")]   // Lv 2 soil, first drill digs Lv 1
	[InlineData(101, 1, 1, false, null)]              // Hp 2: cracked by the first hit
	[InlineData(101, 1, 2, true, null)]               // broken by the second
	[InlineData(104, 2, 6, true, null)]               // a better drill digs the harder stone
	public void SoilBreaksAfterItsHpInHitsIfTheDrillIsGoodEnough(int soil, int drill, int hits, bool broken, string tip)
	{
		HostRun.Village(DigTests.SaveWith(""));
		// The drill tier is set back to 1 at the end, because later tests in the collection share
		// this static state.
		GameDataScript.SetDugAdvLv(drill);
		BattleMap map = BattleMap.instance;
		// Cell (20,9) gets the chosen soil holding ore 401; breaking it leaves 100401, with the
		// soil emptied and the ore kept.
		map.mapData[20, 9] = soil * 1000 + 401;
		map.mapItemArray[20, 9].SetSprite(ConfigData.soil[soil]);
		bool over = false;
		for (int i = 0; i < hits; i++)
			map.mapItemArray[20, 9].ReduceSoil(20, 9, out over);
		Assert.Equal(broken, over);
		Assert.Equal(broken ? 100401 : soil * 1000 + 401, map.mapData[20, 9]);
		// An unbroken cell keeps its soil's Icon1 sprite. A crack is drawn through uiLw, whose
		// sprite name is the text "null" while no crack shows.
		if (!broken) Assert.Equal(ConfigData.soil[soil].Icon1, map.mapItemArray[20, 9].uiSprite.spriteName);
		if (!broken && tip == null) Assert.NotEqual("null", map.mapItemArray[20, 9].uiLw.spriteName);   // a crack shows
		if (tip != null) Assert.Contains(tip, HostRun.Tips());
		GameDataScript.SetDugAdvLv(1);
	}

	// each drill's text names the soil level its tier digs
	[Fact]
	public void DrillTextsNameTheLevelTheirTierDigs()
	{
		// Only the scene and its config tables are needed here, not a save.
		HostRun.LoadScene();
		GrowScript grow = GrowScript.Instance;
		// Covers drill tiers 1 to 6; each tier's item description must name the first parameter of
		// that tier's advanced level.
		for (int lv = 1; lv <= 6; lv++)
			Assert.Equal("能挖" + grow.GetAdvancedTypePara(GrowScript.DUG_ADVANCED, lv)[0] + "级土石",
				ConfigData.props[grow.GetAdvancedItemByCfgAndLv(ConfigData.advanced[GrowScript.DUG_ADVANCED], lv)].Description);
	}

	[Fact]
	public void TheMapShowsOnlyTheCellsAroundTheCameraAndTheDepth()
	{
		HostRun.Village(DigTests.SaveWith(""));
		// Runs 3 seconds of frames so the hero and map are set up before the cells change.
		HostRun.Frames(3);
		BattleMap map = BattleMap.instance;
		// Empties column 18, rows 8 to 22, so the hero placed at (18,20) is not inside soil.
		for (int y = 8; y <= 22; y++) map.mapData[18, y] = 100000;
		HeroScript.instance.transform.localPosition = BattleMap.SetPosition(18, 20);
		HostRun.Frames(0.2f);
		Assert.Equal("13 米", map.heroM.text);
		for (int x = 0; x < 36; x++)
			for (int y = 0; y < 60; y++)
				Assert.Equal(Math.Abs(x - 18) <= 8 && Math.Abs(y - 20) <= 5, map.mapItemArray[x, y].gameObject.activeSelf);
	}

	[Fact]
	public void OxygenAndBloodRecoverEverySecondAndTheBarsFollow()
	{
		HostRun.Village(DigTests.SaveWith(""));
		HostRun.Frames(3);
		HeroScript hero = HeroScript.instance;
		hero.oxygen = 50;
		// blood is a private float field, so it is set by reflection.
		typeof(HeroScript).GetField("blood", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(hero, 50f);
		HostRun.Frames(1.5f);
		// 1.5 s takes in one or two once-a-second ticks of 1, which gives 51 or 52.
		Assert.InRange(hero.oxygen, 51, 52);   // 1% a second at the first gourd and armour
		// Blood, also set to 50, recovers at the same rate, so its percent tracks oxygen / 100.
		Assert.Equal(hero.oxygen / 100, hero.GetBloodPercent());
		Assert.Equal(hero.GetOxygenPercent(), BattleMap.instance.heroOxygen.fillAmount, 0.011f);
		Assert.Equal(hero.GetBloodPercent(), BattleMap.instance.heroBlood.fillAmount, 0.011f);
		// Reloading with OxygenAdvLv 2 refills the hero to the larger maximum.
		HostRun.Village(DigTests.SaveWith(",\"OxygenAdvLv\":2"));   // the second gourd holds 10% more, and keeps it
		HostRun.Frames(1.5f);
		// 110 is full for the second gourd, so the percent is exactly 1.
		Assert.Equal((110f, 1f), (hero.oxygen, hero.GetOxygenPercent()));
	}

	[Fact]
	public void WithoutOxygenTheHeroCannotDig()
	{
		HostRun.Village(DigTests.SaveWith(""));
		HeroScript.instance.oxygen = 0;
		// With oxygen at 0, GrubFuction shows a tip and leaves (18,8) as 101000; oxygen is set
		// back to 100 for later tests.
		HeroScript.instance.GrubFuction(18, 8);
		Assert.Contains("能量不足!", HostRun.Tips());
		Assert.Equal(101000, BattleMap.instance.mapData[18, 8]);
		HeroScript.instance.oxygen = 100;
	}
}
