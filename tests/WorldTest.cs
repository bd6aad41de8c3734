/*
 * Tests the peg layout of World through a BallGame: which pegs SpawnPegs makes by row and by
 * score, the search for free space between pegs in a row, the height count, and bomb blasts. Tests
 * that place pegs by hand call world.Reset first, so only their own pegs are present.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class WorldTest
{
	[Fact]
	public void TheFirstThreeRowsHoldOnePegAndOnlyAHighScoreBringsSevens()
	{
		BallGame game = Fresh.Play(4);
		game.SpawnPegs();
		for (int row = 0; row < 3; row++)
			Assert.Single(game.world.pegs, p => p.rowNr == row);

		// At the starting score 100 spawns bring no seven-hit peg, while at score 60 another 100
		// bring at least one, and it is a Heptagon.
		for (int i = 0; i < 100; i++)
			game.SpawnPegs();
		Assert.DoesNotContain(game.world.pegs, p => p.hitsNeeded == 7);

		Stats.instance.scoreGame = 60;
		for (int i = 0; i < 100; i++)
			game.SpawnPegs();
		Peg seven = game.world.pegs.First(p => p.hitsNeeded == 7);
		Assert.Equal(PegTypes.Heptagon, seven.pegType);
	}

	[Fact]
	public void FreeSpacesStopAtTheNeighboursAndTheHeightCountsLiveRows()
	{
		BallGame game = Fresh.Play(5);
		World world = game.world;
		world.Reset();
		Assert.Equal(0, world.CalcGameHeightInPegs(10));

		// Row 6 holds pegs at places 1 and 5: searching left from 4 stops at 2 and right from 2
		// stops at 4, while 0 and 6 stay put. Pegs in row 6 with 10 rows created give a height of
		// 4.
		world.AddPeg(Core.CalcX(1, 6), 0, 1, 1, 6, PegTypes.Round);
		Peg right = world.AddPeg(Core.CalcX(5, 6), 0, 1, 5, 6, PegTypes.Round);
		Assert.Equal(2, world.FindLeftMostFreeSpace(4, 6));
		Assert.Equal(4, world.FindRightMostFreeSpace(2, 6));
		Assert.Equal(0, world.FindLeftMostFreeSpace(0, 6));
		Assert.Equal(6, world.FindRightMostFreeSpace(6, 6));
		Assert.Equal(4, world.CalcGameHeightInPegs(10));

		right.Remove(null);
		Assert.Equal(6, world.FindRightMostFreeSpace(2, 6));
	}

	[Fact]
	public void ABombRemovesThePegsInItsRadiusTheFarOnesLater()
	{
		BallGame game = Fresh.Play(6);
		World world = game.world;
		world.Reset();
		Peg centre = world.AddPeg(0, 0, 5, 3, 6, PegTypes.Round);
		Peg near = world.AddPeg(100, 0, 5, 5, 6, PegTypes.Round);
		Peg far = world.AddPeg(0, -110, 5, 3, 9, PegTypes.Round);

		// From the origin, the peg at distance 0 is gone within 6 frames and the one at 100 only
		// after 12 more. The one 110 below is still there after 18 frames and has taken no hit.
		game.AddBombBlast(Vector2.zero);
		Fresh.Frames(6);
		Assert.True(centre.obsolete);
		Assert.False(near.obsolete);

		Fresh.Frames(12);
		Assert.True(near.obsolete);
		Assert.False(far.obsolete);
		Assert.Equal(5, far.hitsNeeded);
	}
}
