/*
 * Checks that settings survive a trip through storage: SavedData through its own text form with a
 * fixed prefix, and the static Options through the PlayerPrefs file in prefsDir.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class SettingsTests : EngineTest
{
	[Fact]
	public void SavedDataRoundTripsThroughItsText()
	{
		SavedData data = new SavedData("TVO:");
		data.SetInt("escapes", 12);
		data.SetFloat("best", 93.25f);
		SavedData loaded = SavedData.LoadFrom(data.ToString(), "TVO:");
		Assert.Equal(12, loaded.GetInt("escapes"));
		Assert.Equal(93.25f, loaded.GetFloat("best"));
		Assert.Equal(4, loaded.GetInt("missing", 4));
	}

	[Fact]
	public void OptionsSaveWritesThePrefsFileAndLoadReadsItBack()
	{
		Options.invertY = true;
		Options.volume = 0.25f;
		Options.sensitivity = 2f;
		Options.headMotion = true;
		Options.checklistMode = ChecklistMode.Old;
		Options.Save();
		Assert.True(File.Exists(Path.Combine(prefsDir, PlayerPrefs.FileName)));

		// After the reset, each option is set away from its saved value, so every assertion below
		// proves that Load overwrote it.
		Engine.Reset();
		Options.Default();
		Options.sensitivity = 1f;
		Options.headMotion = false;
		Options.checklistMode = ChecklistMode.New;
		Options.Load();
		Assert.True(Options.invertY);
		Assert.Equal(0.25f, Options.volume);
		Assert.Equal(2f, Options.sensitivity);
		Assert.True(Options.headMotion);
		Assert.Equal(ChecklistMode.Old, Options.checklistMode);
	}
}
