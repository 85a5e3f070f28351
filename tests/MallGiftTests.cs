/*
 * Plays the mall and the share gift through the host. The mall is opened from each of its buttons,
 * and Buy prints the Android Pay call without changing money or diamonds. The share gift pays only
 * when the host sends the MomentSucess message after the share button is clicked.
 */
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

// mall/recharge (no billing service: nothing is paid or credited), WeChat share gift; then the rules they rest on.
public class MallGiftTests
{
	const string Start = "click closeButton\nclick BeginLoadClick\nwait 1\n";

	static string Save(string keys)
	{
		// keys follow a trailing comma, so they must not be empty.
		return HostRun.Save("\"Story\":1,\"Money\":500,\"Daimond\":5," + keys);
	}

	[Fact]
	public void MallOpensFromEachButtonAndNothingIsCredited()
	{
		string save = Save("\"TaskId\":17");
		// Opens the mall four ways: MallBtn, ResPanel, the trophy list's resource button and the
		// grow panel's resource button. That is why the title is counted four times.
		string output = HostRun.Play(Start + "click MallBtn\nclick Buy1\nclick Buy7\nclick UIRecharge/Close\n" +
			"click ResPanel\nclick UIRecharge/Close\n" +
			"click girl\nclick UITrophy/Resource\nclick UIRecharge/Close\nshow\nclick UITrophy/close\n" +
			"click Upgrade\nclick TagAdvanced\nclick UIGrow/resource\nclick UIRecharge/Close\n", save);
		string saved = HostRun.Saved(save);
		Assert.Contains("UI5/MallBtn/LbMallBtnName: 商城", output);
		Assert.Equal(4, Regex.Matches(output, "RechargeScript/UIRecharge/lbRechargeTitle: 商城").Count);
		Assert.Contains("RechargeScript/UIRecharge/lbProduct1Dec: 内含少量钻石", output);
		Assert.Contains("RechargeScript/UIRecharge/Product7Off: 0.4折", output);
		Assert.Contains("[Android] com.unity3d.player.UnityPlayer.currentActivity.Pay(\"1\")", output);
		Assert.Contains("[Android] com.unity3d.player.UnityPlayer.currentActivity.Pay(\"7\")", output);
		// closing the mall over the trophy list leaves the list up
		string shown = output.Substring(output.IndexOf("> show"), output.IndexOf("> click UITrophy/close") - output.IndexOf("> show"));
		// shown covers the text between the show command and closing the trophy list.
		Assert.Contains("TrophyScript/UITrophy/lbTitle: 成就", shown);
		Assert.DoesNotContain("UIRecharge", shown);
		// The balances are unchanged after both Buy clicks.
		Assert.Contains("\"Daimond\": 5,", saved);
		Assert.Contains("\"Money\": 500,", saved);
		Assert.DoesNotContain("Exception", output);
	}

	[Fact]
	public void ShareGiftPaysOnlyWhenTheShareSucceeds()
	{
		string save = Save("\"TaskId\":17");
		// After 300 s the gift panel is up. BtnOk starts the share, and the message command
		// delivers the success callback.
		string output = HostRun.Play(Start + "wait 300\nclick BtnOk\nwait 1\nmessage GiftShowScript MomentSucess ok\n", save);
		string saved = HostRun.Saved(save);
		Assert.Contains("GiftShowScript/UIPanel/lbBtnLook: 分享", output);
		int ok = output.IndexOf("> click BtnOk"), message = output.IndexOf("> message");
		Assert.Contains("[Android] com.unity3d.player.UnityPlayer.currentActivity.WeChatMoment(\"成功\")", output.Substring(ok));
		// No diamonds are credited between the share click and the callback.
		Assert.DoesNotContain("DiamondNum", output.Substring(ok, message - ok));
		// 25 is 5 + 20 and 2500 is 500 + 2000, both credited by the success callback.
		Assert.Contains("UI5/ResPanel/DiamondNum: 25", output.Substring(message));
		Assert.Contains("UI5/ResPanel/MoneyNum: 2500", output.Substring(message));
		Assert.Contains("RewardScript/UIReward/Titel: 分享奖励", output);
		Assert.Contains("ShowTips(Clone)/Label: 分享成功", output);
		Assert.Contains("\"wechatmoments\": 1", saved);
		Assert.Contains("\"Daimond\": 25,", saved);
		Assert.DoesNotContain("Exception", output);
	}

	// shown after 300 s only with TaskId > 9, at most twice when dismissed, never again after a share
	[Theory]
	[InlineData("\"TaskId\":17", 2)]
	[InlineData("\"TaskId\":5", 0)]
	[InlineData("\"TaskId\":17,\"wechatmoments\":1", 0)]
	public void ShareGiftShows(string keys, int shows)
	{
		string script = Start;
		// Waits one more time than the expected number of shows, to prove there is no extra show.
		// With TaskId 17, that is 3 waits and 2 shows.
		for (int i = 0; i <= shows; i++)
			script += "wait 301\nclick BtnClose\n";
		string output = HostRun.Play(script, Save(keys));
		Assert.Equal(shows, Regex.Matches(output, "GiftShowScript/UIPanel/lbBtnLook: 分享").Count);
		Assert.DoesNotContain("Exception", output);
	}
}
