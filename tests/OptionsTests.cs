/*
 * Checks the encrypted option.dat that CNetWork keeps in the folder Scene.Reset returns. Its first
 * frame writes one line of defaults; writetofile saves changed sound and volume for a fresh
 * CNetWork to read back; a line that decrypts but won't parse is replaced by defaults.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class OptionsTests : IDisposable
{
	readonly string dir = Scene.Reset();
	public void Dispose() { Host.Clear(); }

	string Options() { return new ASE256().AESDecrypt256(File.ReadAllLines(Path.Combine(dir, "option.dat"))[0]); }

	[Fact]
	public void DefaultsAreWrittenAndChangesReadBack()
	{
		CNetWork net = Scene.Make<CNetWork>("NetWork");
		Host.RunFrames(1);
		Assert.Single(File.ReadAllLines(Path.Combine(dir, "option.dat")));
		Assert.Equal("0, True, 1, False", Options());

		net.sound = false;
		net.volume = 0.5f;
		net.writetofile();
		Host.Clear();
		// Set again after Host.Clear so the second CNetWork reads the file the first one wrote.
		Application.dataPath = dir + "/Data";
		CNetWork again = Scene.Make<CNetWork>("NetWork");
		Host.RunFrames(1);
		Assert.False(again.sound);
		Assert.Equal(0.5f, again.volume);
	}

	[Fact]
	public void UnreadableOptionsAreRewrittenWithDefaults()
	{
		File.WriteAllText(Path.Combine(dir, "option.dat"), new ASE256().AESEncrypt256("x, y") + "\n");
		CNetWork net = Scene.Make<CNetWork>("NetWork");
		net.sound = false;
		Host.RunFrames(1);
		Assert.True(net.sound);
		Assert.Equal("0, True, 1, False", Options());
	}
}
