using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Test set-up: an empty save folder of its own, and the shipped themes loaded once per run.
/// </summary>
public static class Fresh
{
	private static bool _themesLoaded;

	public static void SaveFolder()
	{
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString());
	}

	public static void Themes()
	{
		if (!_themesLoaded)
		{
			_themesLoaded = true;
			ThemeManager.instance.Init();
		}
	}
}
