/// <summary>
/// The rules of a game mode: how the field starts, when a ball is given, when the game is over.
/// The scroll and the fading of the game's GUI are the same for every mode.
/// </summary>
public abstract class BallGameLogic
{
	protected BallGame game;

	/// <summary>
	/// Set when a challenge is won; stays false in a normal game.
	/// </summary>
	public bool cleared;

	public BallGameLogic(BallGame game)
	{
		this.game = game;
	}

	public abstract void StartNewGame();

	/// <summary>
	/// Called twice a drop and after a second chance; gives a ball only when none is waiting.
	/// </summary>
	public abstract void AddNewBall();

	/// <summary>
	/// Ends the game through game.GameOver() when the mode's end is reached.
	/// </summary>
	public abstract bool IsGameOver();

	public void Scroll()
	{
		Core.offset.x = NMMath.Merge(Core.offset.x, Core.offsetDest.x, 8.0f * Core.time);
		Core.offset.y = NMMath.Merge(Core.offset.y, Core.offsetDest.y, 8.0f * Core.time);

		if ((Core.offsetDest - Core.offset).magnitude < 0.05f)
		{
			Core.offset = Core.offsetDest;
		}
	}

	public void Intro(Border border, FLabel scoreLabel, NMLabel recordLabel, FSprite recordBadge, BallStash ballStash, NMButton buttonRetry, ButtonBombs buttonBombs)
	{
		Go.to(border, 0.5f, new TweenConfig().floatProp("scale", 1.0f).floatProp("alpha", 1.0f));

		if (Core.gameMode == GameModes.Normal)
		{
			Go.to(scoreLabel, 0.5f, new TweenConfig().floatProp("scale", 0.6f * Core.gameScale));
			FadeTo(recordLabel, 1.0f);
			FadeTo(recordBadge, 1.0f);

			if (Core.bombsEnabled)
			{
				buttonBombs.UpdateProgress();
				FadeTo(buttonBombs, 1.0f);
			}
		}
		else
		{
			FadeTo(ballStash, 1.0f);

			if (Core.currentChallenge.challengeType == ChallengeTypes.Trick_Shots)
			{
				buttonRetry.isEnabled = true;
				FadeTo(buttonRetry, 1.0f);
			}
		}
	}

	/// <summary>
	/// Fades the GUI out; a cleared challenge is stored.
	/// </summary>
	public virtual void GameOver(NMLabel recordLabel, FSprite recordBadge, BallStash ballStash, NMButton buttonRetry, ButtonBombs buttonBombs)
	{
		FadeTo(recordLabel, 0.0f);
		FadeTo(recordBadge, 0.0f);
		FadeTo(ballStash, 0.0f);
		FadeTo(buttonRetry, 0.0f);
		FadeTo(buttonBombs, 0.0f);
		buttonRetry.isEnabled = false;

		if (Core.gameMode == GameModes.Challenge)
		{
			if (cleared && !ChallengeData.instance.IsChallengeCleared(Core.currentChallenge.id))
			{
				float before = ChallengeData.instance.GetClearedChallengeCount() * 100.0f / ChallengeData.instance.GetChallengeCount();
				ChallengeData.instance.SetChallengeCleared(Core.currentChallenge.id);
				float after = ChallengeData.instance.GetClearedChallengeCount() * 100.0f / ChallengeData.instance.GetChallengeCount();
				MessageBar.instance.AddProgressToQueue(TextManager.GetInstance().GetText("CHALLENGES_PROGRESS"), before, after, 1.0f);
			}

			// The game page and the challenges dialog read it as "this challenge was just cleared".
			Core.animateCurrentChallenge = cleared;
		}
	}

	private static void FadeTo(FNode node, float alpha)
	{
		Go.to(node, 0.5f, new TweenConfig().floatProp("alpha", alpha));
	}

	/// <summary>
	/// No ball is waiting or flying.
	/// </summary>
	protected bool ballGone
	{
		get { return game.ball == null || game.ball.obsolete; }
	}

	protected bool noBallLeft
	{
		get { return ballGone && game.ballStash.ballsLeft == 0; }
	}

	/// <summary>
	/// A peg more than half a row above the top edge; a full field with warnings is still in play.
	/// </summary>
	protected bool StackPassedTop()
	{
		return game.world.IsGameOver(Core.gameTopY + 37.5f);
	}

	/// <summary>
	/// Lays out the current challenge's rows and fills the ball stash.
	/// </summary>
	protected void StartChallenge()
	{
		cleared = false;

		int rows = Core.currentChallenge.CountRows();
		for (int i = 0; i < rows; i++)
		{
			game.SpawnPegsForChallenge();
		}

		game.ballStash.SetBalls(Core.currentChallenge.nrOfBalls);
		game.UpdateBallStash();
	}
}
