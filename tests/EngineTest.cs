using System;
using System.IO;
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
		for(System.Type t = target.GetType(); t != null; t = t.BaseType)
		{
			System.Reflection.FieldInfo f = t.GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly);
			if(f != null)
			{
				f.SetValue(target, value);
				return;
			}
		}
		throw new System.ArgumentException("No field " + field + " on " + target.GetType().Name);
	}

	public virtual void Dispose()
	{
		Engine.Reset();
		GJAPI.Reset();
		try { Directory.Delete(prefsDir, true); } catch(IOException) { }
	}
}
