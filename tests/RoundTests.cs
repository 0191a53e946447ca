using UnityEngine;
using Xunit;

public class RoundTests
{
	[Fact]
	public void NewGameStartsAtRoundOneAndARoundPassesAfterEightSeconds()
	{
		string screen = Session.NewGame();
		Assert.Contains("Round: 1", screen);
		Host.Wait(8.5f);
		Assert.Contains("Round: 1", Host.Screen());
		Host.Click("Hide future tutorials");
		Session.Frames();
		Host.Click("Close Tutorial");
		Session.Frames();
		Host.Wait(8.5f);
		Assert.Contains("Round: 2", Host.Screen());
	}
}
