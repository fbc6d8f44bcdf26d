using System;
using System.IO;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Base of the tests: a fresh engine, with PlayerPrefs in a folder of their own.
/// </summary>
public abstract class EngineTest : IDisposable
{
	protected readonly string prefsDir;

	protected EngineTest()
	{
		prefsDir = Path.Combine(Path.GetTempPath(), "thief-tests-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(prefsDir);
		Environment.SetEnvironmentVariable("PLAYERPREFS_DIR", prefsDir);
		Engine.Reset();
		GJAPI.Reset();
	}

	/// <summary>Steps frames of 1/50 s for about the given seconds.</summary>
	protected static void Run(float seconds)
	{
		Engine.Run(seconds, 0.02f);
	}

	/// <summary>Sets a serialized field, as the scene's data would (any access level, base classes too).</summary>
	protected static void SetField(object target, string field, object value)
	{
		SceneData.Set(target, field, value);
	}

	protected static object Get(object target, string field)
	{
		return target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
	}

	public virtual void Dispose()
	{
		Engine.Reset();
		GJAPI.Reset();
		try { Directory.Delete(prefsDir, true); } catch(IOException) { }
	}
}
