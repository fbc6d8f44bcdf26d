/*
 * Checks that a Versioner whose private _versionText points at a GUIText writes the version string
 * into that label when built.
 */
using UnityEngine;
using Xunit;

public class VersionerTests : EngineTest
{
	[Fact]
	public void VersionerWritesTheLabelOnAwake()
	{
		GUIText label = null;
		Engine.Build(() =>
		{
			label = new GameObject("version").AddComponent<GUIText>();
			Versioner versioner = new GameObject("versioner").AddComponent<Versioner>();
			SetField(versioner, "_versionText", label);
		});
		Assert.Equal("v1.1.6-GameJolt", label.text);
	}
}
