using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Test set-up: an empty save folder of its own, the shipped themes loaded once per run, the game
/// started as the scene starts it, and frames and touches as the host gives them.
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

	public static void Start()
	{
		SaveFolder();
		Themes();
		Engine.Reset();
		new GameObject("Main").AddComponent<DropTheBallMain>();
		Engine.Step();
	}

	public static void Frames(int count)
	{
		for (int i = 0; i < count; i++)
			Engine.Step();
	}

	public static void Tap(Vector2 position)
	{
		Futile.touchManager.AddTouch(FTouchPhase.Began, position);
		Frames(1);
		Futile.touchManager.AddTouch(FTouchPhase.Ended, position);
		Frames(1);
	}

	public static void Tap(FNode node)
	{
		Tap(node.LocalToGlobal(Vector2.zero));
	}

	/// <summary>
	/// The first node on Futile's stages of the type that matches.
	/// </summary>
	public static T Find<T>(Func<T, bool> match) where T : FNode
	{
		foreach (FStage stage in Futile.stages)
		{
			T found = Find(stage, match);
			if (found != null)
				return found;
		}
		return null;
	}

	private static T Find<T>(FNode node, Func<T, bool> match) where T : FNode
	{
		if (node is T && match((T)node))
			return (T)node;
		FContainer container = node as FContainer;
		for (int i = 0; container != null && i < container.GetChildCount(); i++)
		{
			T found = Find(container.GetChildAt(i), match);
			if (found != null)
				return found;
		}
		return null;
	}
}
