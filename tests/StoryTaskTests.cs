/*
 * Two groups of checks share this file. StoryTaskTests drives the game through HostRun scripts
 * from a save, then checks the printed labels and the save written back. TaskRuleTests loads the
 * village in this process and calls TaskScript directly, then reads GameDataScript's state. Being
 * in the xUnit collection "game" keeps those rule tests from running in parallel with other
 * classes in that collection, which matters because they share the game's static state. Several
 * rule tests reset TaskScript flags or close the story panel at their end so that the next test
 * starts from the village.
 */
using System.IO;
using UnityEngine;
using Xunit;

// opening story, NPC tasks and dialogue, guide pages: played through the host; then the task rules they rest on.
public class StoryTaskTests
{
	const string Start = "click closeButton\nclick BeginLoadClick\n";
	const string Quit = "click close\nclick Restart\n";

	/// <summary>
	/// A save with "Story":1 does not replay the opening story, as the new-save test shows. The
	/// method is internal so that TaskRuleTests builds its saves the same way.
	/// </summary>
	internal static string Save(string keys)
	{
		return HostRun.Save("\"Story\":1," + keys);
	}

	/// <summary>
	/// The \b stops a short value from matching a longer one; without it, checking TaskId 1 would
	/// pass on a saved 17.
	/// </summary>
	static void Kept(string save, string key, int value) =>
		Assert.Matches("\"" + key + "\": " + value + "\\b", HostRun.Saved(save));

	[Fact]
	public void NewSavePlaysTheOpeningStoryOnce()
	{
		string save = HostRun.NewSave();
		string clicks = "click UIStory\nclick UIStory\nclick UIStory\nclick UIStory\nclick UIStory\nclick UIStory\n";
		// The opening story is played in two parts, each advanced by six taps after a wait. The
		// final Quit closes the game so that the save is written.
		string output = HostRun.Play(Start + "wait 8\n" + clicks + "wait 8\n" + clicks + "wait 0.5\n" + Quit, save);
		Assert.Contains("TaskScript/UIStory/Dialogue: [FFFFFF]哟，这不是花果山的猴子吗？[-]", output);
		Assert.Contains("TaskScript/UIStory/LbDialoguR: 恶霸", output);
		Assert.Contains("TaskScript/UIStory/Dialogue: [FFFFFF]好大的胆子！吃俺老孙一棒！[-]", output);
		Assert.Contains("TaskScript/UIStory/Dialogue: [FFFFFF]大圣！大圣醒醒！[-]", output);
		Assert.Contains("TaskScript/UIStory/Dialogue: [FFFFFF]先到村里来找我，我教你挖矿的本事。[-]", output);
		Assert.Contains("ChapterLogShow/Label: 村长 解锁", output);
		Assert.Contains("TaskScript/UITask/TaskDec: [FFEB04]去找村长[-]", output);
		Assert.Contains("villageObject/NPCContainer/cunZhang/Name: [FFEB04]村长[-]", output);
		Assert.DoesNotContain("Exception", output);
		Kept(save, "Story", 1);
		Kept(save, "TaskId", 2);

		// Playing the same save a second time must not show UIStory at all, which proves the story
		// ran only once.
		string again = HostRun.Play(Start + "wait 8\n", save);
		Assert.DoesNotContain("UIStory", again);
		Assert.Contains("TaskScript/UITask/TaskDec: [FFEB04]去找村长[-]", again);
		Assert.DoesNotContain("Exception", again);
	}

	[Fact]
	public void PickUpTaskCountsFinishesAndIsHandedInForItsReward()
	{
		// Task 2 is already taken at 2 of 3 for target 401. Digging down finishes it, then the tap
		// on cunZhang and two dialogue taps hand it in for the 100 money.
		string save = Save("\"TaskId\":2,\"TaskStatus\":1,\"TaskTarget\":401,\"TaskTargetCur\":2,\"TaskTargetMax\":3");
		string output = HostRun.Play(Start + "wait 1\nhold down 13\nwait 8\nclick WordClose\nclick cunZhang\nclick UIStory\nclick UIStory\nwait 2.5\n" + Quit, save);
		Assert.Contains("TaskScript/UITask/TaskDec: [FFEB04]挖出铜矿(2/3)[-]", output);
		Assert.Contains("ChapterLogShow/Label: 任务完成！", output);
		Assert.Contains("Camera/ShowTips(Clone)/Label: 5 秒后回到地面！", output);
		Assert.Contains("TaskScript/UITask/TaskDec: [00FF00]回去找村长[-]", output);
		Assert.Contains("RewardScript/UIReward/Grid/PrefabItem(Clone)/Name: 金币", output);
		Assert.Contains("RewardScript/UIReward/Grid/PrefabItem(Clone)/Num: 100", output);
		Assert.Contains("TaskScript/UIStory/Dialogue: [FFFFFF]不错不错，一点就通！[-]", output);
		Assert.Contains("ChapterLogShow/Label: 商人 解锁", output);
		Assert.Contains("TaskScript/UITask/TaskDec: [FFEB04]去找商人[-]", output);
		Assert.DoesNotContain("Exception", output);
		Kept(save, "TaskId", 3);
		Kept(save, "TaskStatus", 0);
		Kept(save, "Money", 100);
	}

	[Fact]
	public void TalkingToTheChiefAcceptsAndVisitingTheNpcHandsIn()
	{
		string save = Save("\"TaskId\":7,\"TaskStatus\":0");
		// The walk left and TalkButton take task 7; visiting EndLess then finishes and hands it in
		// in one go, which leads to TaskId 8 and 10 diamonds.
		string output = HostRun.Play(Start + "wait 3.5\nhold left 0.6\nclick TalkButton\nclick UIStory\nclick UIStory\nclick UIStory\nwait 0.3\n"
			+ "click EndLess\nclick UIStory\nclick UIStory\nwait 2.5\n" + Quit, save);
		Assert.Contains("TaskScript/UIStory/Dialogue: [FFFFFF]冒险家回来了，他知道地底下有不少洞穴。[-]", output);
		Assert.Contains("TaskScript/UITask/TaskDec: [FFEB04]去拜访冒险家[-]", output);
		Assert.Contains("villageObject/NPCContainer/EndLess/Name: [FFEB04]冒险家[-]", output);
		Assert.Contains("TaskScript/UIStory/LbDialoguR: 冒险家", output);
		Assert.Contains("RewardScript/UIReward/Grid/PrefabItem(Clone)/Name: 钻石", output);
		Assert.Contains("ChapterLogShow/Label: 土地公 解锁", output);
		Assert.Contains("TaskScript/UITask/TaskDec: [FFEB04]去找土地公[-]", output);
		Assert.DoesNotContain("Exception", output);
		Kept(save, "TaskId", 8);
		Kept(save, "Daimond", 10);
	}

	// the second silver task: its dialogue says the veins are refilled, and taking it reloads the level
	[Fact]
	public void TakingTheSecondSilverTaskRefillsTheVeins()
	{
		// SaveWith writes TaskId 5, so the text replace moves the save to task 17 while keeping
		// the three seeded cells.
		string save = DigTests.SaveWith("", (13, 23, 102000), (24, 25, 102000), (9, 28, 102000));   // three of the five silver dug
		File.WriteAllText(save, File.ReadAllText(save).Replace("\"TaskId\":5", "\"TaskId\":17"));
		string output = HostRun.Play(Start + "wait 3\nclick cunZhang\nwait 2.5\nclick UIStory\nclick UIStory\nwait 0.5\n" + Quit, save);
		Assert.Contains("TaskScript/UIStory/Dialogue: [FFFFFF]山神又把矿脉填满了，去挖三块银矿来吧。[-]", output);
		Assert.Contains("TaskScript/UITask/TaskDec: [FFEB04]挖出银矿(0/3)[-]", output);
		Assert.DoesNotContain("Exception", output);
		var saved = DigTests.Saved(save);
		// After the task is taken, all three seeded cells read 102402 again, which shows the level
		// was reloaded.
		Assert.Equal((102402, 102402, 102402), (DigTests.Cell(saved, 13, 23), DigTests.Cell(saved, 24, 25), DigTests.Cell(saved, 9, 28)));
		Kept(save, "TaskStatus", 1);
	}

	[Fact]
	public void WalkGuideAfterTheFirstTaskIsClosedByATapAndTheGameGoesOn()
	{
		string save = Save("\"TaskId\":2,\"TaskStatus\":0");
		// Each "show" prints the screen. The guide's close label must appear before the tap on
		// WordClose and be gone after it, while the hero keeps moving down.
		string output = HostRun.Play(Start + "wait 3\nclick cunZhang\nclick UIStory\nclick UIStory\nclick UIStory\nwait 0.2\nshow\nclick WordClose\nhold down 1.5\nshow\n", save);
		int close = output.IndexOf("> click WordClose");
		Assert.Contains("GuideScript/UIGuide/lbClose: 点击关闭", output.Substring(0, close));
		string after = output.Substring(close);
		Assert.DoesNotContain("lbClose", after);
		Assert.Contains("TaskScript/UITask/TaskDec: [FFEB04]挖出铜矿(0/3)[-]", after);
		Assert.Contains("UI2/heroM: 1 米", after);
		Assert.DoesNotContain("Exception", output);
	}
}

// the task rules they rest on, on the game's own code in this process
[Collection("game")]
public class TaskRuleTests
{
	/// <summary>
	/// Loads the village with the task already accepted, then checks that status and the configured
	/// type match, so a row with a wrong type fails here and not in the trigger.
	/// </summary>
	static void Taken(int taskId, int type, int target, int max)
	{
		HostRun.Village(StoryTaskTests.Save("\"TaskId\":" + taskId + ",\"TaskStatus\":1,\"TaskTarget\":" + target + ",\"TaskTargetMax\":" + max));
		Assert.Equal((TaskScript.HAS_ACCEPT, type), (GameDataScript.TaskStatus, ConfigData.Task[taskId].Type));
	}

	// pick up, kill and sell count up by the number given and finish when the count reaches ParaNum
	[Theory]
	[InlineData(2, TaskScript.GET_PROPS, 401, 3, 1, 2, 2, TaskScript.HAS_ACCEPT)]
	[InlineData(2, TaskScript.GET_PROPS, 401, 3, 1, 3, 3, TaskScript.FINISH)]
	[InlineData(3, TaskScript.SELL_PROPS, 401, 1, 5, 1, 5, TaskScript.FINISH)]
	public void CountingTypesFinishAtParaNum(int taskId, int type, int target, int max, int num, int times, int cur, int status)
	{
		Taken(taskId, type, target, max);
		// Row two: three triggers of 1 reach ParaNum 3 and FINISH. Row three: one sale of 5
		// against a maximum of 1 leaves the count at 5, so the count is not clamped at the
		// maximum.
		for (int i = 0; i < times; i++)
			TaskScript.Instance.TaskTrigger(type, target, num);
		Assert.Equal((cur, status), (GameDataScript.TaskTargetCur, GameDataScript.TaskStatus));
		TaskScript.Instance.updateViewFlag = true;
	}

	// another thing of the same type, the right thing under another type, or a task not yet taken: nothing counts
	[Theory]
	[InlineData(TaskScript.GET_PROPS, 402, TaskScript.HAS_ACCEPT)]
	[InlineData(TaskScript.KILL_MONSTER, 401, TaskScript.HAS_ACCEPT)]
	[InlineData(TaskScript.GET_PROPS, 401, TaskScript.NOT_ACCEPT)]
	public void OtherTargetTypeOrStatusDoesNotCount(int type, int target, int status)
	{
		HostRun.Village(StoryTaskTests.Save("\"TaskId\":2,\"TaskStatus\":" + status + ",\"TaskTarget\":401,\"TaskTargetMax\":3"));
		// Whether the target is wrong, the type is wrong or the task is not accepted, the count
		// stays 0 and the status stays as it was loaded.
		TaskScript.Instance.TaskTrigger(type, target, 1);
		Assert.Equal((0, status), (GameDataScript.TaskTargetCur, GameDataScript.TaskStatus));
	}

	// a visit finishes on its first trigger, at its own NPC only
	[Theory]
	[InlineData(7, TaskScript.VISIT_NPC, TaskScript.NPC_MXJ)]
	public void FirstTriggerTypesFinishAtOnce(int taskId, int type, int target)
	{
		Taken(taskId, type, target, 1);
		// A visit at the wrong NPC must leave the task accepted; only its own target finishes it.
		TaskScript.Instance.TaskTrigger(type, TaskScript.NPC_CZ, 1);
		Assert.Equal(TaskScript.HAS_ACCEPT, GameDataScript.TaskStatus);
		TaskScript.Instance.TaskTrigger(type, target, 1);
		Assert.Equal(TaskScript.FINISH, GameDataScript.TaskStatus);
	}

	// a task whose Unlocknum is above the arena level is refused with its own dialogue; at that level it is taken
	[Theory]
	[InlineData(1, TaskScript.NOT_ACCEPT, true, "大圣，你的竞技等级还不够。")]
	[InlineData(2, TaskScript.HAS_ACCEPT, false, "地底深处的金矿又长出来了，去挖两块吧。")]
	public void ArenaLevelGateRefusesOrAccepts(int jjcLv, int status, bool refused, string dialogue)
	{
		// The arena level is stored under the key JJCScript.JJC_LV; task 18 is gated above level
		// 1.
		HostRun.Village(StoryTaskTests.Save("\"TaskId\":18,\"TaskStatus\":0,\"" + JJCScript.JJC_LV + "\":" + jjcLv));
		// Acceptfaill lives on the shared TaskScript instance, so it is cleared before the check
		// and read only after IsNpcHasTask has run.
		TaskScript.Instance.Acceptfaill = false;
		// IsNpcHasTask returns true in both rows; the gate shows up only in the status, the flag
		// and the dialogue text.
		Assert.True(TaskScript.Instance.IsNpcHasTask(TaskScript.NPC_CZ));
		Assert.Equal((status, refused), (GameDataScript.TaskStatus, TaskScript.Instance.Acceptfaill));
		Assert.Equal("[FFFFFF]" + dialogue + "[-]", StoryScript.Instance.UIStory.GetComponent<StoryValueScript>().Dialogue.text);
		if (refused)
			Assert.False(TaskScript.Instance.IsNpcHasTask(TaskScript.NPC_CZ));   // the next visit goes on to the arena
		else
			Assert.Equal((403, 2), (GameDataScript.TaskTarget, GameDataScript.TaskTargetMax));
		// The dialogue panel is hidden, the host advances, and the flag is cleared so that later
		// tests in the collection start from a plain village.
		StoryScript.Instance.UIStory.SetActive(false);
		HostRun.Frames(2.5f);
		TaskScript.Instance.Acceptfaill = false;
	}
}
