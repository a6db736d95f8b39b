// Issue 2: the program starts and a player logs in.
using System;
using System.Linq;
using GameServer;
using Xunit;

public class LoginTests : IDisposable
{
	readonly Server server = new Server();

	public LoginTests()
	{
		server.Start();
	}

	public void Dispose()
	{
		server.Stop();
	}

	[Fact]
	public void StartShowsTheStartPage()
	{
		using (Player p = new Player(server)) {
			Assert.Contains("StartPage [StartPage", p.Do("dump"));
		}
	}

	[Fact]
	public void StartButtonSignsInTheDeviceAccount()
	{
		using (Player p = new Player(server)) {
			p.Do("send StartPage onBtnStart");
			p.Do("wait 3");
			Assert.Single(server.State.Accounts);
			Assert.Contains("StartPageGuide2", p.Do("dump"));
		}
	}
}
