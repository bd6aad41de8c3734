/*
 * Tests the bomb and fever powers. PlayWith seeds the engine's random numbers so that the drops
 * repeat. It then opens the debug panel with five taps on the button drawn with the Empty sprite,
 * enables the power there, closes the panel and starts a game.
 */
using UnityEngine;
using Xunit;

public class PowerTest
{
	private static BallGame PlayWith(string debugButton, int seed)
	{
		UnityEngine.Random.InitState(seed);
		Fresh.Start();
		for (int i = 0; i < 5; i++)
			Fresh.Tap(Fresh.Find<NMButton>(b => b.sprite.element.name == "Empty"));
		GUI.Click(debugButton);
		Fresh.Frames(1);
		GUI.Click("Close");
		Fresh.Frames(1);
		Fresh.Tap(Fresh.Find<NMButton>(b => "Play".Equals(b.data)));
		return Fresh.WaitForBall();
	}

	[Fact]
	public void CollectedCoinsBuyABombThatBlastsThePegsAround()
	{
		BallGame game = PlayWith("Bombs", 1);
		Assert.True(Core.bombsEnabled);
		// Aims at a coin while one is on screen, otherwise at the top peg, for up to 30 drops
		// until a coin is banked.
		for (int drop = 0; drop < 30 && Stats.instance.coinsBalance < 1; drop++)
		{
			if (game.world.coins.Count > 0)
				Fresh.Drop(game.world.coins[0].holder.LocalToGlobal(Vector2.zero));
			else
				Fresh.DropAtTopPeg();
		}
		Assert.Equal(1, Stats.instance.coinsCollectedGame);

		ButtonBombs bombs = Fresh.Find<ButtonBombs>(b => true);
		Vector2 button = bombs.LocalToGlobal(Vector2.zero);
		Fresh.Tap(button);
		Fresh.Frames(1);
		Assert.Equal(BallTypes.Normal, game.ball.ballType);

		// One coin was too few; with two the bomb is bought, the balance drops to zero and the
		// next bomb costs 4.
		Stats.instance.coinsBalance = 2;
		Fresh.Tap(button);
		Fresh.Frames(1);
		Assert.Equal(BallTypes.Bomb, game.ball.ballType);
		Assert.Equal(0, Stats.instance.coinsBalance);
		Assert.Equal(4, bombs.pricePerBomb);

		AudioController.played.Clear();
		Fresh.DropAtTopPeg();
		Assert.Contains("Explode", AudioController.played);
	}

	[Fact]
	public void FeverStarsFlyToTheThrowLineAndBringAFeverBall()
	{
		BallGame game = PlayWith("Fever", 3);
		// Lowering the stars needed lets fever be reached within the 30 drops.
		game.starsNeeded = 2;
		bool fever = false;
		for (int drop = 0; drop < 30 && !fever; drop++)
		{
			Fresh.DropAtTopPeg();
			fever = game.ball != null && game.ball.ballType == BallTypes.Fever;
		}

		Assert.True(fever);
		Assert.Contains("Fever", AudioController.played);
		Assert.False(game.starRequested);
	}
}
