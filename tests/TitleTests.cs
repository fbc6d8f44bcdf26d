/*
 * Drives the title screen through a text host. Each test starts the game, sends commands such as
 * wait, press, click and look, and checks the text the host writes, the loaded level and the
 * engine log.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class TitleTests : EngineTest
{
	private readonly StringWriter _output = new StringWriter();
	private readonly Host _host;

	public TitleTests()
	{
		_host = new Host(_output);
		Game.Start(_host);
	}

	/// <summary>
	/// Clears the writer first, so the returned text holds only what these commands produced.
	/// </summary>
	private string Do(params string[] commands)
	{
		_output.GetStringBuilder().Clear();
		foreach(string command in commands)
			_host.Execute(command);
		return _output.ToString();
	}

	[Fact]
	public void TheStartSequencePlaysThenSpacePlaysTheExitAndLoadsTheHouse()
	{
		// Space is ignored until the start sequence has played.
		string shown = Do("press Space", "wait 3", "look");
		Assert.Equal("text: The Thief\ntext: Press Space to start\ntext: Escape to quit\ntext: Login to GameJolt\ntext: v1.1.6-GameJolt\nimage: StudioTag\n", shown.Replace("\r", ""));
		Assert.Equal(0, Engine.loadedLevel);
		// Loading text shows within 0.9 s of Space, but level 1 only arrives by 1.4 s.
		Assert.Contains("text: Loading...", Do("press Space", "wait 0.9", "look"));
		Assert.Equal(0, Engine.loadedLevel);
		Do("wait 0.5");
		Assert.Equal(1, Engine.loadedLevel);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void EscapeQuits()
	{
		Do("wait 3", "press Escape");
		Assert.True(Engine.quitRequested);
	}

	[Theory]
	[InlineData(null, "Failed to verify user!")]
	[InlineData("thief", "Successfully verified user!")]
	public void AClickOnTheLoginPromptSignsInWithTheGivenUser(string user, string logged)
	{
		Environment.SetEnvironmentVariable("GAMEJOLT_USER", user);
		// The token is set to the user name as well, so the null case leaves both variables unset
		// and the sign-in fails.
		Environment.SetEnvironmentVariable("GAMEJOLT_TOKEN", user);
		try
		{
			Do("wait 3", "click " + TitleScene.LoginPoint.x + " " + TitleScene.LoginPoint.y, "wait 2");
		}
		finally
		{
			Environment.SetEnvironmentVariable("GAMEJOLT_USER", null);
			Environment.SetEnvironmentVariable("GAMEJOLT_TOKEN", null);
		}
		Assert.Contains(logged, Engine.log);
		Assert.Equal(user != null, Singleton<GameSystem>.Instance.isVerified);
		// Either way the prompt fades out.
		Assert.DoesNotContain("Login to GameJolt", Do("look"));
	}
}
