using System;
using System.Globalization;
using System.IO;
using Xunit;

// sign-in every 6 h and challenge (dekaron) levels, quitting a challenge/cave from its confirm panel;
// then the rules they rest on: the 6-hour boundary, the sign level-up, unlocking, the not-open-yet branch.
public class SignDekaronTests
{
	// TaskId 17 is past the Transfer NPC's OpenTask (7), so the NPC stands in the village
	const string Start = "click closeButton\nclick BeginLoadClick\nclick Transfer\n";
	/// <summary>
	/// Enters the first challenge, waits out the 2.5 s load, then taps through two dialogue pages
	/// before play starts.
	/// </summary>
	const string Enter = "click BtnEnter\nwait 2.5\nclick UIStory\nclick UIStory\n";

	/// <summary>
	/// Every save here starts at task 17, not yet taken, with 500 money; keys are appended after
	/// Money, so they must begin with a comma.
	/// </summary>
	static string Save(string keys)
	{
		return HostRun.Save("\"Story\":1,\"TaskId\":17,\"TaskStatus\":0,\"Money\":500" + keys);
	}

	/// <summary>
	/// Written with the invariant culture so the stored time does not depend on the test machine's
	/// locale; 6 * 3600 - 30 = 21570 s ago is a sign 30 s short of six hours.
	/// </summary>
	static string SignedAgo(double seconds) =>
		",\"last_timer_second\":\"" + DateTime.Now.AddSeconds(-seconds).ToString(CultureInfo.InvariantCulture) + "\"";

	[Fact]
	public void SignInPlayChallengeAndUnlock()
	{
		// 40 diamonds plus the 15 from the two rewards covers the unlock cost of 50, leaving the 5
		// checked below: 40 + 15 - 50 = 5.
		string save = Save(",\"Daimond\":40");
		string output = HostRun.Play(Start + "click BtnSign\nclick rewardOk\nclick UIsign/Grid/PrefabItem(Clone)#2\n" +
			"click UIsign/Grid/PrefabItem(Clone)#1\n" + Enter + "hold down 2\nwait 2\nclick UIStory\nwait 3\nclick BtnUnLock\nclick Close\n", save);
		string saved = HostRun.Saved(save);
		// Level 1 needs two signs, since one more sign on sign_times 1 raises it (see
		// SignLevelRisesAtTime), so the first sign shows 50%.
		Assert.Contains("SignScript/UIsign/LvSliderNum: 50%", output);
		Assert.Contains("RewardScript/UIReward/Titel: 签到奖励", output);
		// The countdown is not zero-padded; "5:59:5" only matches while 50 to 59 s of the last
		// minute are left, so sign and display must be under 10 s apart.
		Assert.Contains("SignScript/UIsign/SignTimer: 5:59:5", output);
		Assert.Contains("SignScript/UIsign/ConterTitle: 残丹洲", output);
		Assert.Contains("UI2/chapter: 挑战 无间道", output);
		Assert.Contains("TaskScript/UITask/TaskDec: [00FF00]挑战完成[-]", output);
		Assert.Contains("RewardScript/UIReward/Titel: 挑战奖励", output);
		Assert.Contains("SignScript/UIsign/Grid/PrefabItem(Clone)/sliderNum: 1/60", output);
		Assert.Contains("SignScript/UIsign/NeedUnLock/UnLockCost: 50", output);
		Assert.Contains("ShowTips(Clone)/Label: 恭喜你,解锁成功！", output);
		// Only output after the last Close counts, so this proves a return to the village, not the
		// village seen at start.
		Assert.Contains("UI2/chapter: 第一章 花果山", output.Substring(output.LastIndexOf("> click Close")));
		Assert.Contains("\"Daimond\": 5,", saved);
		Assert.Contains("\"sign_times\": 1,", saved);
		Assert.Contains("\"dekaron_lv_pre1\": 1,", saved);
		Assert.Contains("\"dekaron_lock_pre1\": 1,", saved);
		Assert.DoesNotContain("Exception", output);
	}

	[Fact]
	public void QuitChallengeAndCaveFromConfirmPanel()
	{
		string save = Save(",\"Daimond\":0");
		// Cancel first, so the next backToGame has no panel to act on; then quit for real, then
		// the same for a cave run opened from EndLess.
		string output = HostRun.Play(Start + Enter + "click QuitDekaron\nclick CancelbackToGame\nclick backToGame\n" +
			"click QuitDekaron\nclick backToGame\nwait 2.5\nclick Close\nclick EndLess\nclick UICave/Grid/PrefabItem(Clone)\n" +
			"click QuitDekaron\nclick backToGame\nwait 2.5\nclick UICave/Close\n", save);
		string saved = HostRun.Saved(save);
		Assert.Contains("GameOver/dekaron/Title: 挑 战", output);
		Assert.Contains("GameOver/dekaron/Dec: 你确定要中途放弃这次挑战吗？", output);
		Assert.Contains("GameOver/dekaron/Exit: 退 出", output);
		// The cancelled confirm panel is gone, so the challenge goes on.
		Assert.Contains("> click backToGame\nhost: nothing active named backToGame", output);
		Assert.Contains("GameOver/dekaron/Title: 矿 坑", output);
		Assert.Contains("GameOver/dekaron/Dec: 你确定要现在退出矿坑探险吗？", output);
		// Quitting a cave run still uses one of the three daily runs.
		Assert.Contains("CaveScript/UICave/lbTimes: 今日剩余次数：2/3", output);
		Assert.Contains("UI2/chapter: 第一章 花果山", output.Substring(output.LastIndexOf("> click backToGame")));
		// A quit challenge is never recorded as passed, and the task stays where it was.
		Assert.DoesNotContain("dekaron_lv_pre1", saved);
		Assert.Contains("\"TaskId\": 17,", saved);
		Assert.DoesNotContain("Exception", output);
	}

	// dying in a challenge (falls from the sky down a shaft dug beside the copper) leaves it unpassed and goes back
	// to the village
	[Fact]
	public void DeathInChallengeReturnsUnpassed()
	{
		string save = Save(",\"Daimond\":0");
		string output = HostRun.Play(Start + Enter + "hold left 2\nhold down 16\nhold up 5\nwait 4\nclick WordClose\n" +
			"hold up 5\nwait 4\nhold up 5\nwait 4\nhold up 5\nwait 4\nhold up 5\nwait 8\n", save);
		// Only what follows closing the message counts, so the checks see the failure's aftermath
		// and not the way in.
		string after = output.Substring(output.IndexOf("> click WordClose"));
		Assert.Contains("event fail_level 501", after);
		Assert.Contains("SignScript/UIsign/Grid/PrefabItem(Clone)/sliderNum: 0/60", after);
		Assert.Contains("TaskScript/UITask/TaskDec: [FFEB04]去找村长[-]", after);
		Assert.DoesNotContain("dekaron_lv_pre1", HostRun.Saved(save));
		Assert.DoesNotContain("Exception", output);
	}

	// the sign button (and the Transfer NPC's red dot, once the panel is closed) comes back only 6 hours after the last sign,
	// also when the phone's locale (its calendar) has changed since
	[Theory]
	[InlineData(6 * 3600 - 30, false, null)]
	[InlineData(6 * 3600 + 5, true, null)]
	[InlineData(6 * 3600 - 30, false, "th_TH.UTF-8")]
	public void SignWaitsSixHours(double agoSeconds, bool canSign, string lang)
	{
		string save = Save(",\"Daimond\":0" + SignedAgo(agoSeconds));
		// lang sets the host's locale; th_TH uses the Thai Buddhist calendar, and the
		// invariant-culture time must still read as 30 s short of six hours.
		string output = HostRun.Play(Start + "click Close\nclick Transfer/Hint\nclick Transfer\nclick BtnSign\n", save, 1, lang);
		// The red dot's absence after closing the panel is what marks a sign not yet due.
		Assert.Equal(!canSign, output.Contains("host: nothing active named Transfer/Hint"));
		if (canSign)
		{
			Assert.Contains("SignScript/UIsign/Daimond: 10", output);
			Assert.Contains("\"sign_times\": 1,", HostRun.Saved(save));
		}
		else
		{
			// 30 s remain, so the timer shows 0:0: followed by the seconds left.
			Assert.Contains("SignScript/UIsign/SignTimer: 0:0:", output);
			Assert.Contains("host: nothing active named BtnSign", output);
			// No sign_times key at all means the refused sign saved nothing.
			Assert.DoesNotContain("sign_times", HostRun.Saved(save));
		}
		Assert.DoesNotContain("Exception", output);
	}

	// the Time-th sign of a level raises the sign level (and unlocks challenges of that level); the top level only counts
	[Theory]
	[InlineData(1, 1, "PlayerLv: 2", "LvSliderNum: 0%", "\"sign_lv\": 2,", "\"dekaron_lock_pre1\": 1,")]
	[InlineData(3, 2, "Daimond: 30", "LvSliderNum: 100%", "\"sign_times\": 3,", "\"sign_lv\": 3,")]
	public void SignLevelRisesAtTime(int lv, int times, string label1, string label2, string saved1, string saved2)
	{
		// dekaron_lv_pre1 1 marks the first challenge as passed, so a level-up can unlock it; at
		// level 3, the top, a sign only adds to sign_times.
		string save = Save(",\"Daimond\":0,\"dekaron_lv_pre1\":1,\"sign_lv\":" + lv + ",\"sign_times\":" + times);
		string output = HostRun.Play(Start + "click BtnSign\n", save);
		string saved = HostRun.Saved(save);
		Assert.Contains("SignScript/UIsign/" + label1, output);
		Assert.Contains("SignScript/UIsign/" + label2, output);
		Assert.Contains(saved1, saved);
		Assert.Contains(saved2, saved);
		Assert.DoesNotContain("Exception", output);
	}

	// a passed challenge stays locked until paid for (or the sign level is reached); past LevelOpen nothing opens
	[Theory]
	[InlineData(",\"Daimond\":20,\"dekaron_lv_pre1\":1", "click BtnEnter\nclick BtnUnLock\n", "钻石不足！", "\"Daimond\": 20,", "dekaron_lock_pre1")]
	[InlineData(",\"Daimond\":0,\"dekaron_lv_pre1\":2,\"sign_lv\":2", "click BtnEnter\n", "后续关卡,敬请期待！", "\"dekaron_lv_pre1\": 2,", "\"TaskId\": 503")]
	public void LockedOrNotOpenStaysInVillage(string keys, string click, string tip, string kept, string absent)
	{
		string save = Save(keys);
		// The wait gives the tip time to show.
		string output = HostRun.Play(Start + click + "wait 1\n", save);
		string saved = HostRun.Saved(save);
		Assert.Contains("ShowTips(Clone)/Label: " + tip, output);
		// The challenge's chapter title never appears, so the player never left the village.
		Assert.DoesNotContain("挑战 无间道", output);
		Assert.Contains(kept, saved);
		Assert.DoesNotContain(absent, saved);
		Assert.DoesNotContain("Exception", output);
	}
}
