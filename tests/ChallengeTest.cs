/*
 * Drives two challenges through the menu as a player would, using Fresh to start the game, tap
 * buttons and drop balls frame by frame. It then checks the pegs, the balls left, the game state,
 * the Cleared! label and what was saved. PickChallenge is the shared entry: it opens the challenge
 * list, taps the cell whose challengeInfo.id matches, and returns the game once the first ball is
 * ready.
 */
using UnityEngine;
using Xunit;

public class ChallengeTest
{
	private static BallGame PickChallenge(string id)
	{
		Fresh.Start();
		Fresh.Tap(Fresh.Find<NMButton>(b => "Challenges".Equals(b.data)));
		// The frames give the list time to appear before Find looks for its cells; Find returns
		// null for a node not yet on a stage, and Tap would then throw.
		Fresh.Frames(40);
		Fresh.Tap(Fresh.Find<ChallengeView>(v => v.challengeInfo.id == id));
		Fresh.Frames(100);
		return Fresh.WaitForBall();
	}

	[Fact]
	public void ATrickShotRestartsOnRetryAndIsSavedWhenCleared()
	{
		BallGame game = PickChallenge("trick_1");
		Assert.Equal(GameModes.Challenge, Core.gameMode);
		Fresh.Drop(new Vector2(0, -150));
		Assert.Equal(2, game.world.CountEnabledPegs());
		Assert.Equal(1, game.ballStash.ballsLeft);

		Fresh.Tap(Fresh.Find<NMButton>(b => b.sprite.element.name == "Button_Retry_Small"));
		Fresh.WaitForBall();
		Assert.Equal(4, game.world.CountEnabledPegs());
		Assert.Equal(2, game.ballStash.ballsLeft);

		// At most three drops, stopping early once the game is over; each aims at the first peg in
		// the list not yet obsolete.
		for (int ball = 0; ball < 3 && game.state != GameStates.Game_Over; ball++)
		{
			Peg target = game.world.pegs.Find(p => !p.obsolete);
			Fresh.Drop(target.holder.LocalToGlobal(Vector2.zero));
		}
		Fresh.Frames(70);

		Assert.Equal(GameStates.Game_Over, game.state);
		Assert.NotNull(Fresh.Find<NMLabel>(l => l.text == "Cleared!"));
		Assert.Contains("trick_1", SavedData.Load("ChallengeData").decryptedData);
		Assert.True(Core.animateCurrentChallenge);
	}

	[Fact]
	public void ASurviveChallengeIsClearedWhenItsLastBallIsDown()
	{
		BallGame game = PickChallenge("survive_1");
		int rows = game.rowsCreated;
		for (int ball = 0; ball < 4; ball++)
			Fresh.Drop(new Vector2(150, 150));
		Fresh.Frames(70);

		Assert.Equal(rows + 6, game.rowsCreated);
		Assert.Equal(GameStates.Game_Over, game.state);
		Assert.True(ChallengeData.instance.IsChallengeCleared("survive_1"));
		Assert.NotNull(Fresh.Find<NMLabel>(l => l.text == "Cleared!"));
	}
}
