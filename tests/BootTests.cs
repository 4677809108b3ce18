/*
 * Tests of the splash's start-up talk with a server. Each test builds a Splash, drives the host
 * loop with Host.RunUntil or Host.RunFor, and pushes server lines or changes server settings
 * between waits. An accepted version leads to level 1, with the progress bar growing on the way. A
 * refused version, a maintenance window, a refused hash or signature, or no listening server
 * leaves level 0 loaded with a panel shown. A dropped link reconnects and repeats the version
 * check, and requests made while it is down wait until game data comes in.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class BootTests
{
	/// <summary>
	/// The version check line the splash sends; tests count how often the server got it with
	/// s.Sent.
	/// </summary>
	const string VersionCheck = "req : check : ver : 1.0.0";

	[Fact]
	public void AcceptedVersionLoadsLevelOneWithTheProgressBar()
	{
		using Splash s = new Splash();
		// X of vertex 1 of the progress bar mesh, read once per loop step until level 1 loads.
		List<float> edges = new List<float>();
		Transform bar = s.root.transform.FindChild("Img/progressbar");
		Assert.True(Host.RunUntil(() =>
		{
			// The bar is tested before each read because the test expects the splash root to test
			// false by the end.
			if (bar) edges.Add(bar.GetComponent<MeshFilter>().mesh.vertices[1].x);
			return Application.loadedLevel == 1;
		}));
		// The check must have gone out exactly once, since RunUntil waits for a count of 1.
		Assert.True(Host.RunUntil(() => s.Sent(VersionCheck) == 1));
		// The edge is seen at -0.5 and also beyond it, so the bar grew while loading.
		Assert.Contains(-0.5f, edges);
		Assert.Contains(edges, x => x > -0.5f);
		// The net object outlives the splash, and the Notice and maintence panels end up directly
		// under its transform.
		Assert.True(s.net);
		Assert.False(s.root);
		Assert.Equal(s.net.transform, s.net.transform.FindChild("Notice").parent);
		Assert.Equal(s.net.transform, s.net.transform.FindChild("maintence").parent);
	}

	[Fact]
	public void RefusedVersionShowsTheVersionPanel()
	{
		using Splash s = new Splash(2f);
		// Set below the client's 1.0.0, so the check is refused: first the Version panel shows,
		// then Notice.
		s.server.Version = "0.0.1";
		Assert.True(Host.RunUntil(() => s.Shown("Version")));
		Assert.True(Host.RunUntil(() => s.Shown("Notice")));
		// After the wait, level 0 is still loaded, so the refusal stops the splash.
		Host.RunFor(300);
		Assert.Equal(0, Application.loadedLevel);
	}

	[Fact]
	public void MaintenanceWindowStopsTheSplash()
	{
		using Splash s = new Splash(1f);
		Assert.True(Host.RunUntil(() => s.Sent(VersionCheck) == 1));
		// The date label is expected to show the day one minute before now, read with no zero
		// padding (year/month/day). The time label is expected as two hour : minute pairs joined
		// by a tilde.
		s.server.Push("umt : -60000 : 3600000");
		Assert.True(Host.RunUntil(() => s.Shown("maintence")));
		System.DateTime start = System.DateTime.Now.AddMinutes(-1);
		Transform m = s.root.transform.FindChild("maintence");
		Assert.Equal(start.Year + "/" + start.Month + "/" + start.Day, m.FindChild("date").GetComponent<TextMesh>().text);
		Assert.Matches(@"^\d+ : \d\d  ~  \d+ : \d\d$", m.FindChild("time").GetComponent<TextMesh>().text);
		Host.RunFor(300);
		Assert.Equal(0, Application.loadedLevel);
	}

	[Fact]
	public void NoMaintenanceWindowLoadsLevelOne()
	{
		using Splash s = new Splash(2f);
		Assert.True(Host.RunUntil(() => s.Sent(VersionCheck) == 1));
		// A window of zeros clears endmaintaintime and lets level 1 load.
		s.server.Push("umt : 0 : 0");
		Assert.True(Host.RunUntil(() => s.net.endmaintaintime == 0));
		Assert.True(Host.RunUntil(() => Application.loadedLevel == 1));
	}

	[Fact]
	public void RefusedHashOrSignatureShowsTheNotice()
	{
		using Splash s = new Splash(60f);
		Assert.True(Host.RunUntil(() => s.Sent(VersionCheck) == 1));
		// A refused hash shows Notice. Once Notice is hidden, the test waits for a second version
		// check and answers with a refused signature, which shows Notice again without loading a
		// level.
		s.server.Push("check : hash : no");
		Assert.True(Host.RunUntil(() => s.Shown("Notice")));
		s.root.transform.FindChild("Notice").gameObject.SetActive(false);
		Assert.True(Host.RunUntil(() => s.Sent(VersionCheck) == 2));
		s.server.Push("check : sign : no");
		Assert.True(Host.RunUntil(() => s.Shown("Notice")));
		Assert.Equal(0, Application.loadedLevel);
	}

	[Fact]
	public void NoServerShowsTheNotice()
	{
		using Splash s = new Splash(listening: false);
		Assert.True(Host.RunUntil(() => s.Shown("Notice")));
		Host.RunFor(300);
		Assert.Equal(0, Application.loadedLevel);
	}

	[Fact]
	public void DropReconnectsAndBufferedRequestsGoOutAfterGameData()
	{
		using Splash s = new Splash(60f);
		Assert.True(Host.RunUntil(() => s.Sent(VersionCheck) == 1));
		// Closing the server's clients drops the link. The usekey request is made while it is
		// down.
		s.server.CloseClients();
		Assert.True(Host.RunUntil(() => !s.net.isConnect()));
		s.net.send("req : usekey");
		// Reconnecting repeats the version check; this wait gets 8000 as its limit.
		Assert.True(Host.RunUntil(() => s.Sent(VersionCheck) == 2, 8000));
		Host.RunFor(200);
		// The buffered usekey request has not gone out yet.
		Assert.Equal(0, s.Sent("req : usekey"));
		// Pushing game data releases it exactly once. A request made after that goes straight out.
		s.server.Push("ssd : c|1");
		Assert.True(Host.RunUntil(() => s.Sent("req : usekey") == 1));
		s.net.send("req : achi : 1 : 2");
		Assert.True(Host.RunUntil(() => s.Sent("req : achi : 1 : 2") == 1));
	}
}
