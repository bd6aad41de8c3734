/*
 * Acts as the game's scene root. It keeps a static instance, a physics world, one display
 * container per kind of object, and lists of the live balls, pegs, walls, power-ups and coins. The
 * Add methods create an object, initialise it and record it in its list, while paths come from a
 * pool. Reset destroys everything and Purge destroys only objects flagged obsolete. The query and
 * row methods read the pegs, power-ups and coins and change them by row, and they skip obsolete
 * entries.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class World : FContainer
{
  /// <summary>
  /// Set by the constructor, so it refers to the most recently constructed World.
  /// </summary>
  public static World instance;
  
  public FPWorld root;
  public BallGame game;
  
  public FContainer pathHolder;
  public FContainer pegHolder;
  public FContainer powerUpHolder;
  public FContainer coinHolder;
  public FContainer trailHolder;
  public FContainer ballHolder;
  public FContainer wallHolder;

  /// <summary>
  /// Lowest peg y seen since the last Reset; it starts at 0, so only pegs placed below 0 move it.
  /// </summary>
  public float lowestPegY = 0;

  // path pool
  public ObjectPool<ControlPath> paths = new ObjectPool<ControlPath>(()=>new ControlPath(), 0);

  // object lists
  public List<Ball> balls = new List<Ball>();
  public List<Peg> pegs = new List<Peg>();
  public List<Wall> walls = new List<Wall>();
  public List<PowerUp> powerUps = new List<PowerUp>();
  public List<Coin> coins = new List<Coin>();

  public World()
  {
    instance = this;
    
    // Creates the physics world with the argument 128 before any object is added.
    root = FPWorld.Create(128);

    AddChild(pathHolder = new FContainer());
    AddChild(powerUpHolder = new FContainer());
    AddChild(coinHolder = new FContainer());
    AddChild(trailHolder = new FContainer());
    AddChild(ballHolder = new FContainer());
    AddChild(wallHolder = new FContainer());
    // The holders are added in a fixed order, with pegHolder added last, as World's final child.
    AddChild(pegHolder = new FContainer());

  }

  public void Reset()
  {
    // clean up paths
    while (paths.objects.Count > 0)
    {
      // The loop ends only once paths.objects is empty, so it depends on PutObject taking each
      // path out of that list.
      var path = paths.objects[0];

      path.child = null;
      path.RemoveFromContainer();
      paths.PutObject(path);
    }

    // clean up balls
    for (int i = balls.Count - 1; i >=0; i--)
    {
      // Each list is walked from the end so that no entries are skipped if Destroy takes the item
      // out of its list.
      var ball = balls[i];
      ball.Destroy();
    }

    // clean up pegs
    for (int i = pegs.Count - 1; i >= 0; i--)
    {
      var peg = pegs[i];
      peg.Destroy();
    }

    // clean up walls
    for (int i = walls.Count - 1; i >= 0; i--)
    {
      var wall = walls[i];
      wall.Destroy();
    }

    // clean up powerups
    for (int i = powerUps.Count - 1; i >= 0; i--)
    {
      var powerUp = powerUps[i];
      powerUp.Destroy();
    }

    // clean up coins
    for (int i = coins.Count - 1; i >= 0; i--)
    {
      var coin = coins[i];
      coin.Destroy();
    }

    // Reset restores the tracker to 0 so the next level measures its lowest peg from scratch.
    lowestPegY = 0;
  }

  public void Purge()
  {
    // purge paths
    for (int i = paths.objects.Count - 1; i >= 0; i--)
    {
      var path = paths.objects[i];
      if (path.obsolete)
      {
        path.child = null;
        path.RemoveFromContainer();
        paths.PutObject(path);
      }
    }

    // purge balls
    for (int i = balls.Count - 1; i >= 0; i--)
    {
      var ball = balls[i];
      if (ball.obsolete)
      {
        ball.Destroy();
      }
    }

    // purge pegs
    for (int i = pegs.Count - 1; i >= 0; i--)
    {
      var peg = pegs[i];
      if (peg.obsolete)
      {
        peg.Destroy();
      }
    }

    // purge powerups
    for (int i = powerUps.Count - 1; i >= 0; i--)
    {
      var powerUp = powerUps[i];
      if (powerUp.obsolete)
      {
        powerUp.Destroy();
      }
    }

    // purge coins
    for (int i = coins.Count - 1; i >= 0; i--)
    {
      var coin = coins[i];
      if (coin.obsolete)
      {
        coin.Destroy();
      }
    }


  }

  //------------------------------------------------------------------
  // queries
  //------------------------------------------------------------------
  public bool IsGameOver(float gameOverY)
  {
    for (int i = pegs.Count - 1; i >= 0; i--)
    {
      var peg = pegs[i];
      // Tests the peg's top edge, its holder y plus half its height, so a peg counts as soon as
      // its top crosses gameOverY.
      if (!peg.obsolete && peg.holder.y + peg.height * 0.5f > gameOverY)
      {
        return true;
      }
    }

    return false;
  }

  public float FindTopPegY()
  {
    // The value stays at -1000000 when there are no live pegs.
    float topY = -1000000;

    for (int i = 0; i < pegs.Count; i++)
    {
      var peg = pegs[i]; 
      if (!peg.obsolete && peg.holder.y > topY)
      {
        topY = peg.holder.y;
      }
    }

    return topY;
  }

  public int CountSquarePegs()
  {
    int count = 0;

    for (int i = 0; i < pegs.Count; i++)
    {
      var peg = pegs[i];
      if (!peg.obsolete && peg.pegType == PegTypes.Square)
      {
        count++;
      }
    }

    return count;
  }

  public int CountEnabledPegs()
  {
    int count = 0;

    for (int i = 0; i < pegs.Count; i++)
    {
      var peg = pegs[i];
      if (!peg.obsolete && peg.enabled)
      {
        count++;
      }
    }

    return count;
  }

  public int FindMaxHitValue()
  {
    int maxHit = 0;

    for (int i = 0; i < pegs.Count; i++)
    {
      var peg = pegs[i];
      if (!peg.obsolete)
      {
        if (peg.hitsNeeded > maxHit)
        {
          maxHit = peg.hitsNeeded;
        }
      }
    }

    return maxHit;
  }

  public bool HasPegOnPos(int pegNr, int rowNr)
  {
    for (int i = 0; i < pegs.Count; i++)
    {
      var peg = pegs[i];
      if (!peg.obsolete && peg.pegNr == pegNr && peg.rowNr == rowNr)
      {
        return true;
      }
    }

    return false;
  }

  public int FindLeftMostFreeSpace(int pegNr, int rowNr)
  {
    if (pegNr <= 0)
      return pegNr;
    int mostLeft = pegNr;
    for (; mostLeft > 0; mostLeft--)
    {
      if (HasPegOnPos(mostLeft - 1, rowNr))
        return mostLeft;
    }
    return mostLeft; // new most left spot
  }

  public int FindRightMostFreeSpace(int pegNr, int rowNr)
  {
    // Core.CalcPegsNeeded gives the peg count for the row, so the search never goes past index
    // totalPegs - 1.
    int totalPegs = Core.CalcPegsNeeded(rowNr);
    if (pegNr >= totalPegs - 1)
      return pegNr;

    int mostRight = pegNr;
    for (; mostRight < totalPegs - 1; mostRight++)
    {
      if (HasPegOnPos(mostRight + 1, rowNr))
        return mostRight;
    }
    return mostRight; // new most right spot
  }

  public int CalcGameHeightInPegs(int rowsCreated)
  {
    int lowestPeg = System.Int32.MaxValue;
    for (int i = 0; i < pegs.Count; i ++)
    {
        var peg = pegs[i];
        if (!peg.obsolete && peg.rowNr < lowestPeg)
            lowestPeg = peg.rowNr;
    }


    // If the sentinel is still there, no live peg was found, and the height is 0.
    if (lowestPeg == int.MaxValue) // all pegs are obsolete
        return 0;

    // For example, rowsCreated 10 and a lowest live row of 7 give a height of 3.
    return rowsCreated - lowestPeg;
  }

  public void SetShakes(int rowNr)
  {
    for (int i = 0; i < pegs.Count; i++)
    {
      var peg = pegs[i];
      if (!peg.obsolete)
      {
        // Pegs in rowNr itself also shake, because the test is <=, while SetCrosses and
        // DisablePegs use <.
        peg.shaking = peg.rowNr <= rowNr;
      }
    }
  }

  public void SetCrosses(int rowNr)
  {
    for (int i = 0; i < pegs.Count; i++)
    {
      var peg = pegs[i];
      if (!peg.obsolete && peg.rowNr < rowNr)
      {
        peg.AddCross();
      }
    }
  }

  // this functions enables all pegs below the given row and disables all others
  public void DisablePegs(int rowNr)
  {
    for (int i = 0; i < pegs.Count; i++)
    {
      var peg = pegs[i];
      if (!peg.obsolete && peg.rowNr < rowNr)
      {
        peg.SetEnabled(true);
      }
      else
      {
        // Obsolete pegs fall into this branch too and are disabled whatever their row.
        peg.SetEnabled(false);
      }
    }
  }

  public void RemovePowerUps(int rowNr)
  {
    for (int i = 0; i < powerUps.Count; i++)
    {
      var powerUp = powerUps[i];
      // Items that are already removing are skipped so that Remove is not started twice on the
      // same power-up.
      if (!powerUp.obsolete && !powerUp.removing && powerUp.rowNr <= rowNr)
      {
        powerUp.Remove();
      }
    }
  }
  
  public void UpdatePowerUpPaths()
  {
    for (int i = 0; i < powerUps.Count; i++)
    {
      var powerUp = powerUps[i];
      // Every power-up in the list is updated, including obsolete or removing ones.
      powerUp.UpdatePath();
    }
  }

  public void RemoveCoins(int rowNr)
  {
    for (int i = 0; i < coins.Count; i++)
    {
      var coin = coins[i];
      if (!coin.obsolete && !coin.removing && coin.rowNr <= rowNr)
      {
        // Coins that are obsolete or already removing are skipped, as in RemovePowerUps.
        coin.Remove();
      }
    }
  }

  public void UpdateCoinPaths()
  {
    for (int i = 0; i < coins.Count; i++)
    {
      var coin = coins[i];
      coin.UpdatePath();
    }
  }

  // this functions counts all pegs which have just one hit needed
  public int CountOneHitPegs()
  {
    int count = 0;

    for (int i = 0; i < pegs.Count; i++)
    {
      var peg = pegs[i];
      if (!peg.obsolete && peg.hitsNeeded == 1)
      {
        count++;
      }
    }

    return count;
  }

  // this functions counts all pegs which have more than one hit needed
  public int CountMultiHitPegs()
  {
    int count = 0;

    for (int i = 0; i < pegs.Count; i++)
    {
      var peg = pegs[i];
      if (!peg.obsolete && peg.hitsNeeded > 1)
      {
        count++;
      }
    }

    return count;
  }
  
  //------------------------------------------------------------------
  // constructors
  //------------------------------------------------------------------
  public ControlPath AddPath(PathInfo pathInfo)
  {
    // The path comes from the pool and is re-parented under pathHolder before Init runs.
    var path = paths.GetObject();
    pathHolder.AddChild(path);

    path.Init(pathInfo);

    return path;
  }

  public Ball AddBall(Vector2 pos)
  {
    var ball = Ball.Create(this);
    ball.Init(pos.x, pos.y);
    balls.Add(ball);

    return ball;
  }

  public Peg AddPeg(float xPos, float yPos, int hitsNeeded, int pegNr, int rowNr, PegTypes pegType)
  {
    var peg = Peg.Create(this);
    // The peg gets the world's game reference before Init runs.
    peg.game = game;
    peg.Init(xPos, yPos, hitsNeeded, pegNr, rowNr, pegType);
    pegs.Add(peg);

    // Only yPos is compared; hitsNeeded and the row play no part in lowestPegY.
    if (yPos < lowestPegY) // keep track of the lowest peg
      lowestPegY = yPos;

    return peg;
  }

  public Wall AddWall(BallGame game, float xPos, float yPos, float width, float height, WallTypes wallType)
  {
    var wall = Wall.Create(this);
    wall.Init(xPos, yPos, width, height, wallType);
    // The wall takes the game passed in, not the world's game field, and it is assigned after
    // Init.
    wall.game = game;
    walls.Add(wall);

    return wall;
  }

  public PowerUp AddPowerUp(float xPos, float yPos, int pegNr, int rowNr, PowerUpTypes powerUpType)
  {
    var powerUp = PowerUp.Create(this);
    powerUp.game = game;
    powerUp.Init(xPos, yPos, pegNr, rowNr, powerUpType);
    powerUps.Add(powerUp);

    return powerUp;
  }

  public Coin AddCoin(float xPos, float yPos, int pegNr, int rowNr)
  {
    var coin = Coin.Create(this);
    coin.game = game;
    coin.Init(xPos, yPos, pegNr, rowNr);
    coins.Add(coin);

    return coin;
  }

  public int nrOfBalls
  {
    // Counts every entry in balls, obsolete ones included, until Purge or Reset destroys them.
    get {
      return balls.Count;
    }
  }

}
