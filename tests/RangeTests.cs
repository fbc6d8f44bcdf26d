using System.IO;
using Xunit;

public class RangeTests : EngineTest
{
	[Fact]
	public void TypedCommandsFireThrowAndStrikeAtTheTargets()
	{
		StringWriter output = new StringWriter();
		Host host = new Host(output);
		new Range(host, output);
		foreach(string command in new[] { "fire automatic", "throw", "wait 3", "strike", "look" })
			host.Execute(command);
		string shown = output.ToString();
		Assert.Contains("automatic fired 2\n", shown);
		Assert.Contains("automatic: ammo 18/20, clips 5\n", shown);
		// Two bullets of 4, then the grenade: 25 on contact and 25 in its blast, which reaches the barrel.
		Assert.Contains("dummy: health 42/100\nbarrel: health 75/100\npost: health 90/100\n", shown);
	}
}
