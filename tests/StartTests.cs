/*
 * Each test plays a scripted input through HostRun, optionally from a given save, and asserts on
 * the host's text output. Launching goes from the title screen to the village with the save's
 * money and diamonds, Zoom switches the screen size and back, and the notice's close button closes
 * it once. The tests cut the output at the echoed "> click" lines so that each assertion covers
 * only what followed a given click.
 */
using Xunit;

public class StartTests
{
	[Fact]
	public void LaunchShowsTitleThenVillage()
	{
		string save = HostRun.Save("\"Story\":1,\"TaskId\":5,\"TaskStatus\":0,\"Money\":120,\"Daimond\":7");
		string output = HostRun.Play("click closeButton\nclick BeginLoadClick\nwait 1\n", save);
		// Everything from the load click on belongs to the village, so no UI7 label from the title
		// screen may appear in it.
		string village = output.Substring(output.IndexOf("> click BeginLoadClick"));
		Assert.Contains("UI7/Version: v1.0", output);
		Assert.DoesNotContain("UI7/", village);
		Assert.Contains("UI2/chapter: 第一章 花果山", village);
		Assert.Contains("ResPanel/MoneyNum: 120", village);
		Assert.Contains("ResPanel/DiamondNum: 7", village);
		Assert.Contains("TaskScript/UITask/TaskDec: [FFEB04]去找村长[-]", village);
		Assert.Contains("NPCContainer/cunZhang/Name: [FFEB04]村长[-]", village);
		Assert.Contains("NPCContainer/businessman/Name: 商人", village);
		Assert.DoesNotContain("Exception", output);
	}

	[Fact]
	public void ZoomTogglesTheScreenAndBack()
	{
		string output = HostRun.Play("click closeButton\nclick BeginLoadClick\nclick Zoom\nclick Zoom\n");
		// Zoom must first switch to 1920x1080, and 1280x720 must appear after that point, which
		// shows the second click switches back.
		int big = output.IndexOf("screen: 1920x1080");
		Assert.True(big > 0);
		Assert.Contains("screen: 1280x720", output.Substring(big));
	}

	[Fact]
	public void NoticeIsShownAtStartAndClosedByItsButton()
	{
		string output = HostRun.Play("click closeButton\nclick closeButton\n");
		string[] clicks = output.Split("> click closeButton");
		// Splitting on the two echoed clicks gives three pieces; only the piece after the second
		// click may report that no closeButton was active.
		Assert.Equal(3, clicks.Length);
		Assert.DoesNotContain("nothing active", clicks[1]);
		Assert.Contains("nothing active named closeButton", clicks[2]);
	}
}
