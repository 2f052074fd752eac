using System;
using System.IO;
using Xunit;

/// <summary>Tests that run the game in this process share its statics, so they run one at a time.</summary>
[CollectionDefinition("in process")]
public class InProcess
{
	static bool ready;

	public static void Setup()
	{
		if (ready) return;
		ready = true;
		Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", Path.GetTempFileName());
		Program.Register();
	}
}
