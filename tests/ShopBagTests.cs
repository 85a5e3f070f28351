/*
 * Plays the pause menu, bag, shop and quick buy through the host, then checks the bag-cell rules
 * in-process. The host tests build a save from optional keys, script clicks and holds, and check
 * labels, tips and the saved JSON. Between cuts out the printed text between two commands. The
 * rule test swaps the game's static PropsList through WithList and restores it and BagCellMax
 * afterwards.
 */
using System;
using System.Globalization;
using System.IO;
using Xunit;

// pause menu, bag, shop, quick buy; then the rules they rest on.
public class ShopBagTests
{
	const string Start = "click closeButton\nclick BeginLoadClick\n";

	static string Save(string keys)
	{
		// keys may be empty, in which case no comma is added.
		return HostRun.Save("\"Story\":1,\"TaskId\":5" + (keys == "" ? "" : "," + keys));
	}

	/// <summary>
	/// Text from the first from up to the first to; this throws if to is missing or comes first.
	/// </summary>
	static string Between(string output, string from, string to) =>
		output.Substring(output.IndexOf(from), output.IndexOf(to) - output.IndexOf(from));

	/// <summary>
	/// No hearts, stamped with time t as the moment they ran out.
	/// </summary>
	static string Now(DateTime t) =>
		$"\"HeartNum\":0,\"HeartYear\":{t.Year},\"HeartMonth\":{t.Month},\"HeartDay\":{t.Day},\"HeartHour\":{t.Hour},\"HeartMinute\":{t.Minute},\"HeartSecond\":{t.Second}";

	[Fact]
	public void PauseMenuButtons()
	{
		// the hero is resting (dead, no hearts left): loading the save is refused
		string save = Save("\"Money\":500,\"die\":1," + Now(DateTime.Now));
		string output = HostRun.Play(Start + "click close\nclick QQ\nclick Activity\nclick UIActivity/Close\nshow\n" +
			"click CloseAudio\nclick UIPause/Close\nclick close\nclick LoadGame\nclick close\nclick Restart\n", save);
		Assert.Contains("PauseScript/UIPause/lbTitle: 暂停", output);
		Assert.Contains("PauseScript/UIPause/QQ: QQ:10000000", output);
		Assert.Contains("ActivityScript/UIActivity/lbTitle: 活动兑换", output);
		string shown = Between(output, "> show", "> click CloseAudio");
		Assert.DoesNotContain("UIActivity", shown);
		Assert.Contains("PauseScript/UIPause/Restart: 回主界面", shown);
		// After UIPause closes, the level's chapter label shows again.
		Assert.Contains("UI2/chapter: 第一章 花果山", Between(output, "> click UIPause/Close", "> click LoadGame"));
		Assert.Contains("你需要更多的休息！", output);
		// Restart returns to the screen that shows the version.
		Assert.Contains("UI7/Version: v1.0", output.Substring(output.IndexOf("> click Restart")));
		string saved = HostRun.Saved(save);
		// CloseAudio is kept in the save as audio_open 0.
		Assert.Contains("\"audio_open\": 0", saved);
		Assert.Contains("\"levelMap\"", saved);
		Assert.DoesNotContain("Exception", output);
	}

	[Fact]
	public void BagSellsOreDropsAndSetsQuickSlot()
	{
		string save = Save("\"Money\":500,\"PropsList\":\"202:2;205:1;\",\"MineList\":\"401:3;402:1;\",\"UseList\":\"1:202;\",\"FristGetProps\":\"202;205;\"");
		string output = HostRun.Play(Start + "click bagSprite\nclick TagMine\nclick Sell\nclick TagBag\n" +
			"click PrefabBagItem(Clone)\nclick Quick2\nclick BtnDrop\nclick UIBag/Close\n", save);
		// 4 of 12 ore cells are used, 3 ores of 401 and 1 of 402.
		Assert.Contains("BagScript/UIBag/MineBagLimit: 4/12", output);
		// 60 is 3 × 10 for the 401 ores plus 30 for the one 402; selling them brings 500 to 560.
		Assert.Contains("BagScript/UIBag/TotalPrice: 60", output);
		Assert.Contains("MineGrid/PrefabMineItem(Clone)/Price: 30", output);
		Assert.Contains("BagScript/UIBag/Gold: 560", output);
		Assert.Contains("出售成功！", output);
		// Quick2 moves 202 from slot 1 to slot 2, and BtnDrop drops one of the two, leaving 1.
		Assert.Contains("UI3/props2Num: 1", output.Substring(output.IndexOf("> click UIBag/Close")));
		Assert.Contains("UI5/ResPanel/MoneyNum: 560", output.Substring(output.IndexOf("> click UIBag/Close")));
		string saved = HostRun.Saved(save);
		Assert.Contains("\"MineList\": \"\"", saved);
		Assert.Contains("\"UseList\": \"2:202;\"", saved);
		Assert.Contains("\"Money\": 560", saved);
		Assert.DoesNotContain("Exception", output);
	}

	[Fact]
	public void SellOnlyAtTheSurface()
	{
		string save = Save("\"Money\":500,\"MineList\":\"401:3;\"");
		// After digging down, the bag opens but has no Sell button, so the host reports that it
		// found nothing to click.
		string output = HostRun.Play(Start + "hold down 4\nwait 2\nclick bagSprite\nclick TagMine\nclick Sell\n", save);
		Assert.Contains("BagScript/UIBag/TotalPrice: 30", output);
		Assert.Contains("host: nothing active named Sell", output);
		Assert.Contains("\"MineList\": \"401:3;\"", HostRun.Saved(save));
		Assert.DoesNotContain("Exception", output);
	}

	[Fact]
	public void ShopBuysWithVipPrice()
	{
		string begin = DateTime.Now.ToString(CultureInfo.InvariantCulture);
		// A VIP period of 3600 s starting now.
		string save = Save("\"Money\":500,\"PropsList\":\"202:2;\",\"FristGetProps\":\"202;\",\"vip_deadline\":3600,\"vip_begin_date\":\"" + begin + "\"");
		string output = HostRun.Play(Start + "click businessman\nclick PrefabShopItem(Clone)\nclick Add\nclick Max\nclick Sub\nclick BtnOk\n", save);
		// Depending on timing, the timer shows the full hour or just under it.
		Assert.Matches("ShopScript/UIShop/VipTimer: (1:0:0|0:59:\\d+)", output);
		Assert.Contains("PrefabShopItem(Clone)/ItemName: 仙气葫芦", output);
		Assert.Contains("PrefabShopItem(Clone)/Cost: 40", output);
		Assert.Contains("PrefabShopItem(Clone)/ItemName: 一袋金币", output);
		Assert.Contains("PopMsgScript/UIPop/BuyNum: 1/10", output);
		Assert.Contains("PopMsgScript/UIPop/BuyNum: 2/10", output);
		Assert.Contains("PopMsgScript/UIPop/BuyNum: 10/10", output);
		// Add gives 2, Max 10 and Sub 9; 9 × 40 = 360, so 500 − 360 = 140 and 2 + 9 = 11 gourds.
		Assert.Contains("PopMsgScript/UIPop/TotalCost: 360", output);
		Assert.Contains("BagScript/UIBag/Gold: 140", output);
		string saved = HostRun.Saved(save);
		Assert.Contains("\"PropsList\": \"202:11;\"", saved);
		Assert.Contains("\"Money\": 140", saved);
		Assert.DoesNotContain("Exception", output);
	}

	// a prop found in the mine is sold in the shop from then on: digging left from the start finds 金箍弹 and the 仙泉
	[Fact]
	public void PropsFoundInTheMineAreSoldInTheShop()
	{
		string save = Save("\"Money\":2000");
		string output = HostRun.Play(Start + "wait 2\nhold down 3\nhold left down 8\nclick businessman\nclick PrefabShopItem(Clone)#5\nclick BtnOk\n", save);
		Assert.Contains("ShowTips(Clone)/Label: 金箍弹", output);
		Assert.Contains("ShowTips(Clone)/Label: 仙泉", output);
		Assert.Contains("PopMsgScript/UIPop/Name: 金箍弹", output);
		// 262:2 comes from the dig, and 202:1 is the bought prop.
		Assert.Contains("\"PropsList\": \"262:2;202:1;\"", HostRun.Saved(save));
		Assert.DoesNotContain("Exception", output);
	}

	// the first store item is the first met prop of the Store table, else 225 (paid with diamonds)
	[Theory]
	[InlineData("\"Money\":0,\"FristGetProps\":\"205;\"", "金币不足！", "\"Money\": 0")]
	[InlineData("\"Money\":500,\"Daimond\":5", "钻石不足！", "\"Daimond\": 5")]
	[InlineData("\"Money\":500,\"PropsList\":\"202:12;\",\"FristGetProps\":\"202;\"", "道具栏空间不足!", "\"PropsList\": \"202:12;\"")]
	[InlineData("\"Money\":500,\"FristGetProps\":\"215;\"", "你不需要治疗！", "\"Money\": 500")]
	public void ShopRefusesWhenShort(string keys, string tip, string kept)
	{
		string save = Save(keys);
		string output = HostRun.Play(Start + "click businessman\nclick PrefabShopItem(Clone)\nclick BtnOk\nclick UIBag/Close\n", save);
		Assert.Contains("PopMsgScript/UIPop/Msg: " + tip, output);
		Assert.Contains(kept, HostRun.Saved(save));
		Assert.DoesNotContain("Exception", output);
	}

	// Max is bounded by the prop's Limitnum, by the free bag cells, and is 10 for a bag of gold
	[Theory]
	[InlineData("\"PropsList\":\"205:3;\",\"FristGetProps\":\"205;\"", "2/2", "205:5;")]
	[InlineData("\"PropsList\":\"202:9;\",\"FristGetProps\":\"202;\"", "3/3", "202:12;")]
	[InlineData("\"Daimond\":500", "10/10", "")]
	public void BuyCountMaxBound(string keys, string max, string props)
	{
		string save = Save("\"Money\":5000," + keys);
		// Add after Max must not go past the bound.
		string output = HostRun.Play(Start + "click businessman\nclick PrefabShopItem(Clone)\nclick Max\nclick Add\nclick BtnOk\n", save);
		// 205 has Limitnum 5 with 3 held, giving 2. 202 has 9 of 12 cells used, giving 3.
		Assert.Contains("PopMsgScript/UIPop/BuyNum: " + max, output);
		Assert.DoesNotContain("PopMsgScript/UIPop/BuyNum: " + (int.Parse(max.Split('/')[0]) + 1), output);
		string saved = HostRun.Saved(save);
		if (props != "") Assert.Contains("\"PropsList\": \"" + props + "\"", saved);
		else Assert.Contains("\"Money\": 15000", saved);
		Assert.DoesNotContain("Exception", output);
	}

	// underground, with the task done: the offer is a met prop the player lacks, paid with diamonds
	[Theory]
	[InlineData(20, "", "购买成功!")]
	[InlineData(0, "", "钻石不足！")]
	[InlineData(20, "205:1;", null)]
	public void QuickBuyOffer(int diamonds, string props, string tip)
	{
		// TaskStatus 2 marks the task done, and only 205 has been met.
		string save = Save($"\"TaskStatus\":2,\"Daimond\":{diamonds},\"PropsList\":\"{props}\",\"UseList\":\"\",\"FristGetProps\":\"205;\"");
		// Digs underground, then waits until the offer appears.
		string output = HostRun.Play(Start + "hold down 4\nwait 13\nclick Item\n", save);
		string saved = HostRun.Saved(save);
		if (tip == null)
		{
			Assert.DoesNotContain("QuickBuyScript/Price", output);
			// While 205 is already held no offer shows, and the diamonds stay at 20.
			Assert.Contains("\"Daimond\": 20", saved);
		}
		else
		{
			Assert.Contains("QuickBuyScript/Price: 8", output);
			Assert.Contains("ShowTips(Clone)/Label: " + tip, output);
		}
		if (tip == "购买成功!")
		{
			Assert.Contains("UI3/props1Num: 1", output);
			// 20 − 8 = 12.
			Assert.Contains("\"Daimond\": 12", saved);
			Assert.Contains("\"UseList\": \"1:205;\"", saved);
		}
		Assert.DoesNotContain("Exception", output);
	}

	// the bought prop takes a free quick slot; the slot already set keeps its prop
	[Fact]
	public void QuickBuyKeepsTheSetQuickSlots()
	{
		string save = Save("\"TaskStatus\":2,\"Daimond\":20,\"PropsList\":\"202:2;\",\"UseList\":\"1:202;\",\"FristGetProps\":\"205;\"");
		string output = HostRun.Play(Start + "hold down 4\nwait 13\nclick Item\n", save);
		Assert.Contains("ShowTips(Clone)/Label: 购买成功!", output);
		Assert.Contains("UI3/props2Num: 1", output);
		// Slot 1 keeps 202, so the bought 205 takes slot 2.
		Assert.Contains("\"UseList\": \"1:202;2:205;\"", HostRun.Saved(save));
		Assert.DoesNotContain("Exception", output);
	}
}

// the bag rules, in-process
[Collection("game")]
public class ShopBagRuleTests
{
	// free bag cells, the cells left for one prop (Limitnum 5 for 205), free ore cells
	[Theory]
	[InlineData(12, "", 205, 12, 5)]
	[InlineData(12, "202:4,205:3", 205, 5, 2)]
	[InlineData(12, "205:6", 205, 6, 0)]
	[InlineData(12, "202:12", 202, 0, 0)]
	public void BagCellLimits(int max, string props, int id, int left, int forProp)
	{
		// Loads the config tables only if no earlier test did.
		if (ConfigData.props.Count == 0) ConfigData.GenerateConfig();
		WithList(GameDataScript.PropsList, props, () =>
		{
			int kept = GameDataScript.BagCellMax;
			// BagCellMax is static game state, so it is put back in finally.
			GameDataScript.BagCellMax = max;
			try
			{
				Assert.Equal(left, GameDataScript.BagCellLeft());
				Assert.Equal(forProp, GameDataScript.BagCellPropsLimit(id));
			}
			finally { GameDataScript.BagCellMax = kept; }
		});
	}

	// runs check with the list holding "id:count,..." and puts the game's list back after
	static void WithList(System.Collections.Generic.Dictionary<int, int> list, string items, Action check)
	{
		// A copy, so the game's entries can be restored after check, even if it throws.
		var kept = new System.Collections.Generic.Dictionary<int, int>(list);
		list.Clear();
		// Pairs are comma-separated here, unlike the semicolons of the saves.
		foreach (string p in items.Split(',', StringSplitOptions.RemoveEmptyEntries))
			list[int.Parse(p.Split(':')[0])] = int.Parse(p.Split(':')[1]);
		try { check(); }
		finally
		{
			list.Clear();
			foreach (var k in kept) list[k.Key] = k.Value;
		}
	}
}
