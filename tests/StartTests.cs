using Xunit;

public class StartTests
{
	[Fact]
	public void LaunchShowsTitleThenVillage()
	{
		string output = HostRun.Play("click closeButton\nclick BeginLoadClick\nwait 1\n");
		Assert.Contains("UI7/Version: v1.0", output);
		Assert.Contains("UI2/chapter: 第一章 花果山", output);
		Assert.Contains("ResPanel/MoneyNum: 0", output);
		Assert.DoesNotContain("Exception", output);
	}
}
