using System;
using System.Globalization;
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
			CultureInfo culture = CultureInfo.CurrentCulture;
			// As on a device whose locale writes decimals with a comma.
			CultureInfo.CurrentCulture = new CultureInfo("de-DE");
			ThemeManager.instance.Init();
			CultureInfo.CurrentCulture = culture;
		}
	}

	public static void Start()
	{
		SaveFolder();
		Themes();
		Engine.Reset();
		new GameObject("Main").AddComponent<DropTheBallMain>();
		Engine.Step();
		MessageBar.instance.Destroy();
	}

	/// <summary>
	/// The game started with the engine's random numbers seeded, then Play pressed on the menu, up
	/// to the first ball.
	/// </summary>
	public static BallGame Play(int seed)
	{
		UnityEngine.Random.InitState(seed);
		Start();
		Tap(Find<NMButton>(b => "Play".Equals(b.data)));
		return WaitForBall();
	}

	public static BallGame WaitForBall()
	{
		BallGame game = DropTheBallMain.instance.game;
		for (int i = 0; i < 600 && game.state != GameStates.Playing && game.state != GameStates.Game_Over; i++)
			Frames(1);
		// One frame more in play, for the checks the game makes there.
		Frames(1);
		return game;
	}

	/// <summary>
	/// Aims at the point on screen, drops the ball and waits until the next ball or the game's end.
	/// </summary>
	public static void Drop(Vector2 aim)
	{
		Tap(aim);
		BallGame game = DropTheBallMain.instance.game;
		for (int i = 0; i < 1200 && game.state == GameStates.Dropping; i++)
			Frames(1);
		WaitForBall();
	}

	/// <summary>
	/// Drops the ball at the highest peg still in play.
	/// </summary>
	public static void DropAtTopPeg()
	{
		Peg top = null;
		foreach (Peg peg in DropTheBallMain.instance.game.world.pegs)
		{
			if (!peg.obsolete && peg.enabled && (top == null || peg.y > top.y))
				top = peg;
		}
		Drop(top != null ? top.holder.LocalToGlobal(new Vector2(3, 0)) : new Vector2(0, -100));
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
