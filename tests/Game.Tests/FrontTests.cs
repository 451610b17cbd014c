using UnityEngine;
using Xunit;

public class FrontTests : GameTest
{
	[Fact]
	public void J1_boot_reaches_the_title_through_the_logo()
	{
		Start(0);
		Wait(10);
		Assert.Contains("[scene] 1 GameLogo", Output);
		Assert.Contains("[scene] 2 GameTitle", Output);
	}
}
