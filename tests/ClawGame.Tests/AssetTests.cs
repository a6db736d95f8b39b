// The resource update after the login (StartPage.updateAssetInfo → AssetLoading2 → AssetManager): an asset whose
// version differs from the saved one is downloaded with a progress bar, unpacked under persistentDataPath, and saved.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using GameServer;
using Xunit;
using static LoginTests;
using static Screen;

public class AssetTests : IDisposable
{
	/// <summary>
	/// Each test gets its own Server, started in the constructor and stopped in Dispose. xUnit
	/// makes a new instance for every test, so no server state carries over between tests.
	/// </summary>
	readonly Server server = new Server();

	public AssetTests()
	{
		server.Start();
	}

	public void Dispose()
	{
		server.Stop();
	}

	// the seed's asset: res_pack version 2, unpacked into weltelix/wwj/res/
	static string Unpacked(Player p)
	{
		// Both tests use whether this file exists to tell whether the download and unpack took
		// place.
		return Path.Combine(p.DataPath, "weltelix", "wwj", "res", "res_pack");
	}

	[Fact]
	public void ANewAssetIsDownloadedWithItsProgressUnpackedAndNotDownloadedAgain()
	{
		string data;
		using (Player p = new Player(server)) {
			data = p.DataPath;
			p.Do("send StartPage onBtnStart");
			List<string> progress = new List<string>();
			// Polls the dump every 0.1 s of game time, up to 40 times, and records the progress
			// label while AssetLoading2(Clone) is shown. Once the dialog has been seen and is gone
			// again, the loop ends early. If it never appears, all 40 rounds run and the count
			// check below fails.
			for (int i = 0; i < 40; i++) {
				p.Do("wait 0.1");
				string d = p.Do("dump");
				if (Shows(d, "AssetLoading2(Clone)")) {
					progress.Add(Text(d, "mGOLbl"));
				} else if (progress.Count > 0) {
					break;
				}
			}
			List<string> shown = progress.Where(t => t != null).Distinct().ToList();
			Assert.True(shown.Count >= 2, "progress shown: " + string.Join(" ", shown));
			// Each reading is optional digits, a dot, exactly two decimals and a percent sign,
			// such as 37.50%.
			Assert.All(shown, t => Assert.Matches(@"^\d*\.\d\d%$", t));
			// Sorting by value (37.50% parses to 37.5) must leave the list unchanged, so the shown
			// readings never went back.
			Assert.Equal(shown.OrderBy(t => double.Parse(t.TrimEnd('%'), CultureInfo.InvariantCulture)), shown);
			Assert.False(Shows(p.Do("dump"), "AssetLoading2(Clone)"));
			Assert.Equal("placeholder asset\n", File.ReadAllText(Unpacked(p)));
			Assert.Equal("2", Pref(p, "res_pack"));
		}
		// Removing the unpacked file lets the second run show whether the client downloads again.
		// The second run reuses the first run's data directory, where version 2 was saved.
		File.Delete(Path.Combine(data, "weltelix", "wwj", "res", "res_pack"));
		using (Player p = new Player(server, "Main2", data)) {
			p.Do("send StartPage onBtnStart");
			p.Do("wait 1.5");
			Assert.False(Shows(p.Do("dump"), "AssetLoading2(Clone)"));
			Assert.False(File.Exists(Unpacked(p)));
		}
	}

	[Fact]
	public void OffWifiTheAlertAsksBeforeTheDownload()
	{
		// Player.Device("wifi", false) is the only difference from the first test's player, and it
		// is what brings up the alert.
		using (Player p = new Player(server, "Main2", null, Player.Device("wifi", false))) {
			p.Do("send StartPage onBtnStart");
			p.Do("wait 1.5");
			string d = p.Do("dump");
			Assert.Contains("您现在处于3G网络 马上更新资源么？", Text(d, "mGOLblContent"));
			Assert.False(Shows(d, "AssetLoading2(Clone)"));
			Assert.False(File.Exists(Unpacked(p)));

			// This click is what starts the download that the checks above found had not begun.
			p.Do("send AlertDialog2(Clone) doClick");
			p.Do("wait 1.5");
			Assert.True(File.Exists(Unpacked(p)));
			Assert.Equal("2", Pref(p, "res_pack"));
		}
	}
}
