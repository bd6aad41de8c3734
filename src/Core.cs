using UnityEngine;

public enum GameModes { Normal, Challenge }

public enum ControlMethods { Fast }

public enum TrailTypes { Smooth = 0, Cycle }

public enum PageTypes { Menu, Game }

public enum QualityLevel { Low, High }

public enum BallTypes { Normal, Fever, Bomb }

public enum PegTypes { Round, Square, Heptagon }

public enum WallTypes { Side, Wall }

public enum PowerUpTypes { Bomb, Reverse, Split }

public enum FloaterStates { Floating, Done }

public enum ChallengeTypes { Trick_Shots, Survive }

public enum MedalIndex
{
	TotalScore = 0,
	PegsRemovedWithOneBall = 1,
	Combo = 2,
	ScreenClearsTotal = 3,
	SevenRemovedInTotal = 4,
	SevenPlusPegsRemovedWithOneBall = 5,
}

/// <summary>
/// State shared by the whole game: the field's size and scale, the scroll, the touch, the mode and
/// the switches the debug panel sets.
/// </summary>
public static class Core
{
	public static int pegsWide = 7;
	public static int pegsHigh = 12;

	public static float gameScale = 1.0f;
	public static float gameScaleInv = 1.0f;
	public static float gameWidth;
	public static float gameHeight;
	public static float gameHalfWidth;
	public static float gameHalfHeight;
	public static float gameBottomY;
	public static float gameTopY;
	public static FContainer baseLayer;

	public static Vector2 offset;
	public static Vector2 offsetDest;
	public static Vector2 offsetVelocity;

	/// <summary>
	/// The length of the current frame in seconds.
	/// </summary>
	public static float time;

	public static Vector2 touchPos;
	public static Vector2 touchPosScreen;
	public static bool touched;

	public static ControlMethods controlMethod = ControlMethods.Fast;
	public static GameModes gameMode = GameModes.Normal;
	public static ChallengeInfo currentChallenge;
	public static bool animateCurrentChallenge;
	public static bool animateEditor;
	public static int ballsLost;

	public static bool bombsEnabled;
	public static bool feverModeEnabled;
	public static bool encouragementEnabled = true;
	public static int currentPricePerBomb = 2;
	public static float starCollectX;
	public static float starCollectY;

	public static float guiWidth;
	public static float guiHeight;
	public static float guiHalfHeight;
	public static float safeAreaTop;
	public static float safeAreaBottom;
	public static bool screenshotMode;
	public static bool adsDisabledFromSecretPopup;

	/// <summary>
	/// Even rows hold pegsWide slots; odd rows sit half a pitch over and hold one less.
	/// </summary>
	public static int CalcPegsNeeded(int row)
	{
		return row % 2 == 0 ? pegsWide : pegsWide - 1;
	}

	/// <summary>
	/// Slot centres are a pitch of 37.5 + 10 apart, the first a gap of 10 in from the left edge.
	/// </summary>
	public static float CalcX(int index, int row)
	{
		float pitch = 37.5f + 10.0f;
		float x = -gameHalfWidth + 10.0f + 37.5f * 0.5f + index * pitch;
		if (row % 2 != 0)
		{
			x += pitch * 0.5f;
		}
		return x;
	}
}
