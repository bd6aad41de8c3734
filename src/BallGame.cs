/*
 * Runs one round of a peg-dropping game. The constructor builds the display layers, border, labels
 * and buttons once, sizes every stage by Core.gameScale, and registers PreUpdate. StartNewGame
 * resets Stats, pools, scroll and difficulty state, then chooses a BallGameLogic subclass by game
 * mode. Each frame, PreUpdate applies the scroll offset and screen shake to the stages, then
 * Update drives the GameStates machine and advances the pooled effects. When a dropped ball
 * becomes obsolete, Update awards medals and calls SpawnPegs; each new row moves _spawnAtY down
 * 37.5 units and sets Core.offsetDest.y, which the logic's Scroll follows while the state is
 * Shifting.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// States read by Update's switch and by PreUpdate. Idle, Intro, Game_Over and Medals suspend
/// scrolling. Idle is left only through TouchStart, and Delay returns to Playing once no floaters
/// remain.
/// </summary>
public enum GameStates {
	Idle,
	Intro,
	Shifting,
	Playing,
	Dropping,
	Delay,
	Medals,
	Game_Over,
}

/// <summary>
/// Its own x and y are zeroed by ResetPosition. The visible elements are attached to the shared
/// stages taken from DropTheBallMain rather than to this container.
/// </summary>
public class BallGame : FContainer {
	public delegate void BallGameEventHandler();
	/// <summary>
	/// Raised by the retry button's release handler. The button starts disabled and is handed to
	/// the game logic in Intro and GameOver.
	/// </summary>
	public event BallGameEventHandler RetryPressed;

	#region ObjectPools
	/// <summary>
	/// The update and clean-up code walks each pool's objects list as its set of live effects. The
	/// while loop in CleanUp relies on PutObject removing the entry from that list.
	/// </summary>
	private ObjectPool<Floater> _floaters = new ObjectPool<Floater>(()=>{ return new Floater(); }, 0);
	private ObjectPool<Blast> _blasts = new ObjectPool<Blast>(()=>{ return new Blast(); }, 0);
	private ObjectPool<SquareBlast> _squareBlasts = new ObjectPool<SquareBlast>(()=>{ return new SquareBlast(); }, 0);
	private ObjectPool<Flash> _flashes = new ObjectPool<Flash>(()=>{ return new Flash(); }, 0);
	private ObjectPool<Star> _stars = new ObjectPool<Star>(()=>{ return new Star(); }, 0);
	#endregion

	/// <summary>
	/// Changed directly by TouchStart, TouchStop, SecondChance, GameOver and Update, or through the
	/// state property.
	/// </summary>
	private GameStates _state;
	/// <summary>
	/// A shared timer for Intro (2 per second), Medals (4 per second) and Game_Over (1 per second).
	/// Each of those paths sets or zeroes it.
	/// </summary>
	private float _progress;
	/// <summary>
	/// Half-range of the random shake offset. PreUpdate decays it toward zero every frame, and
	/// Shake, AddBombBlast and PowerUpHit raise it again.
	/// </summary>
	private float _shakeAmount = 5.0f;

	/// <summary>
	/// Stages are taken at field initialisation. The constructor scales all four by Core.gameScale,
	/// and PreUpdate repositions them every frame.
	/// </summary>
	private FStage _stageBackgroundFixed = DropTheBallMain.stageBackgroundFixed;
	private FStage _pegStage = DropTheBallMain.stageGame;
	private FStage _stageFixed = DropTheBallMain.stageFixed;
	private FStage _stageForeground = DropTheBallMain.stageForeground;

	private World _world;
	private BallGameLogic _gameLogic;
	private FContainer _lineLayer;

	private FContainer _pegLayer;
	private FContainer _particleLayer;
	private FContainer _floaterLayer;

	private FSpacer _medalBarContainer;

	private ThrowLine _throwLine;
	private Ball _ball;

	private ParticleSystems _particleSystem;

	private Border _border;

	private float _spawnSpacing;
	/// <summary>
	/// Y of the next row to spawn, in game units. It starts at -Core.gameHalfHeight, falls 37.5 per
	/// row, and is the source of every Core.offsetDest.y computed here.
	/// </summary>
	private float _spawnAtY;
	private Spikes _spikes;
	/// <summary>
	/// While true and _shakeTime is positive, PreUpdate adds a random offset to the stages. Once
	/// _shakeTime runs out, shaking stops.
	/// </summary>
	private bool _shaking;
	private float _shakeTime;
	public Background background;
	private int _nrOfBalls;

	private FSprite _spawnMarker;

	//----------------------------------------------------
	// Encouragements
	//----------------------------------------------------

	private FContainer _encouragementContainer;
	private NMLabel _encouragementLabel;
	private FContainer _encouragementShine;
	private FSprite _shine1;
	private FSprite _shine2;
	/// <summary>
	/// Set by StartEncouragement. While it is true, further encouragements are ignored until the
	/// 4-second animation in UpdateEncouragements ends.
	/// </summary>
	private bool _doingEncouragement;
	private float _encouragementProgress;

	//----------------------------------------------------
	// Score
	//----------------------------------------------------
	
	private FLabel _scoreLabel;
	/// <summary>
	/// The score last written into _scoreLabel. UpdateEncouragements runs before Update refreshes
	/// it, so a threshold counts as crossed on the frame when the old value was below it and
	/// Stats.instance.scoreGame is now at or above it.
	/// </summary>
	private int _displayedScore;
	/// <summary>
	/// Drives a short scale pulse of the score label. _bumpProgress runs from 0 to 1 at 5 per
	/// second.
	/// </summary>
	private bool _bumpingScore;
	private float _bumpProgress;
	
	//----------------------------------------------------
	// Record
	//----------------------------------------------------

	private FContainer _recordContainer;
	private FSprite _recordBadge;
	private NMLabel _recordLabel;

	//----------------------------------------------------
	// Ball Stash
	//----------------------------------------------------

	private BallStash _ballStash;
	
	//----------------------------------------------------
	// Buttons
	//----------------------------------------------------

	private NMButton _buttonRetry;
	private ButtonBombs _buttonBombs;

	//----------------------------------------------------
	// Bottom Back
	//----------------------------------------------------

	private FSprite _bottomBack;

	//----------------------------------------------------
	// Misc
	//----------------------------------------------------

	private int _rowsCreated;
	/// <summary>
	/// Rows left until the next scheduled multi-hit peg. _nextMultiHitSpacing, minus 0.05 per
	/// multi-hit with a floor of 3, sets the next countdown, and _maxMultiHitPower caps how many
	/// hits that peg needs.
	/// </summary>
	private int _nextMultiHitNeeded;
	private float _nextMultiHitSpacing;
	private float _maxMultiHitPower;
	/// <summary>
	/// Per-row chance that one peg needs 2 hits outside the schedule. It grows 0.0025 per spawned
	/// row and caps at 0.2.
	/// </summary>
	private float _rogue2Chance;
	private int _nextPowerAtRow;
	private int _nextCoinAtRow;
	/// <summary>
	/// Rows that SpawnPegs consumes by scrolling instead of creating pegs. SecondChance sets it so
	/// the view backs up and the player gets room before new rows appear.
	/// </summary>
	private int _spareRows;
	/// <summary>
	/// Once a second chance is used, Update checks for game over only after at least one shot has
	/// been counted in shotsSinceSecondChance.
	/// </summary>
	public bool secondChanceUsed;
	public int shotsSinceSecondChance;
	/// <summary>
	/// Core.offset.y as it was at the start of the frame. Shifting uses it to move an untouched
	/// touch position by the frame's scroll delta.
	/// </summary>
	private float _oldOffsetY;
	/// <summary>
	/// Set by the bombs button. Update turns it into a bomb ball, and charges for it, only in the
	/// Playing state while a ball exists.
	/// </summary>
	private bool _bombRequested;
	/// <summary>
	/// Fever stars made this run versus the target. Reaching _starsNeeded sets _starRequested,
	/// which blocks launching in TouchStop and withholds the next ball after a drop.
	/// </summary>
	private int _starsCreated;
	private int _starsNeeded;
	private bool _starRequested;
	
	//----------------------------------------------------
	// Medal bar
	//----------------------------------------------------

	private int _scoreAtBallStart;
	private int _nrOf6RemovedAtBallStart;
	private int _nrOf7RemovedAtBallStart;

	//----------------------------------------------------
	// Misc shuffle bags
	//----------------------------------------------------

	private ShuffleBag<int> _shuffleBagNrOfPegs;
	/// <summary>
	/// Rebuilt for every spawned row. It holds exactly one hit value per peg position in that row.
	/// </summary>
	private ShuffleBag<int> _shuffleBagPegHits = new ShuffleBag<int>();

	/// <summary>
	/// Easy, normal and hard bags of hit counts for multi-hit pegs. SpawnPegs picks one by the
	/// current score.
	/// </summary>
	private ShuffleBag<int> _shuffleBagMaxHitsEasy;
	private ShuffleBag<int> _shuffleBagMaxHitsNormal;
	private ShuffleBag<int> _shuffleBagMaxHitsHard;

	private ShuffleBag<int> _shuffleBagPowerUpSpacing;
	private ShuffleBag<int> _shuffleBagCoinSpacing;

	/// <summary>
	/// Builds the scene graph once. The pegs, walls, shuffle bags and game logic are created per
	/// game in StartNewGame.
	/// </summary>
	public BallGame()
	{
		#region World
		_world = new World();
		_world.game = this;
		
		_pegStage.AddChild(_world);
		#endregion
		
		#region ThrowLine
		_throwLine = new ThrowLine ();
		_throwLine.Hide (true);
		_world.ballHolder.AddChild (_throwLine);
		#endregion
		
		#region PegLayer
		_pegLayer = new FContainer ();
		_pegStage.AddChild (_pegLayer);
		#endregion
		
		#region LineLayer
		_lineLayer = new FContainer ();
		_stageFixed.AddChild (_lineLayer);
		#endregion
		
		#region ParticleSystemLayer
		_particleLayer = new FContainer ();
		_stageForeground.AddChild (_particleLayer);
		#endregion

		#region MedalBarContainer
		_medalBarContainer = new FSpacer (FSpacerType.Vertical, false);
		_medalBarContainer.spacing = Defines.GUI_SPACING;
		_stageFixed.AddChild (_medalBarContainer);
		#endregion

		_spawnMarker = new FSprite("Blank");
		_spawnMarker.color = Color.red;
		_spawnMarker.height = 10.0f;
		_spawnMarker.width = 200.0f;

		#region FloaterLayer
		_floaterLayer = new FContainer ();
		_pegStage.AddChild (_floaterLayer);
		#endregion

		Core.controlMethod = ControlMethods.Fast;

		#region Calculate Core.gameScale
		Core.bombsEnabled = false;
		Core.feverModeEnabled = false;
		Core.encouragementEnabled = true;

		// Example with 7 pegs across and 10 high: width is 7*37.5 + 8*10 + 20 = 362.5 and height
		// is 13*37.5 = 487.5. A 640x960 screen then gives scaleH about 1.77 and scaleV about 1.97,
		// so the smaller value, 1.77, keeps the whole field on screen.
		float widthNeeded = Core.pegsWide * 37.5f + (Core.pegsWide + 1) * 10 + 20;

		float heightNeeded = (Core.pegsHigh + 3) * 37.5f;

		if( Core.bombsEnabled == true )
		{
			heightNeeded += CoinBar.instance.height;
		}

		float scaleH = Futile.screen.width / widthNeeded;
		float scaleV = Futile.screen.height / heightNeeded;
		
		Debug.Log( "widthNeeded: " + widthNeeded + ", heightNeeded: " + heightNeeded );
		Debug.Log( "screenWidth: " + Futile.screen.width + ", screenHeight: " + Futile.screen.height );
		Debug.Log( "scaleH: " + scaleH + ", scaleV: " + scaleV );

		if( scaleH < scaleV ) {
			Core.gameScale = scaleH;
		}
		else {
			Core.gameScale = scaleV;
		}
		#endregion

		// Unlike widthNeeded, the game width leaves out the 20-unit margin. Walls, buttons and
		// labels are placed from this value.
		Core.gameWidth = Core.pegsWide * 37.5f + (Core.pegsWide + 1) * 10;
		Core.gameHeight = Core.pegsHigh * 37.5f;
		Core.gameScaleInv = 1.0f / Core.gameScale;

		Core.gameHalfWidth = Core.gameWidth * 0.5f;
		Core.gameHalfHeight = Core.gameHeight * 0.5f;

		Core.baseLayer = _pegLayer;

		Debug.Log( "Core.gameScale: " + Core.gameScale );
		
		_pegStage.scale = Core.gameScale;
		_stageBackgroundFixed.scale = Core.gameScale;
		_stageFixed.scale = Core.gameScale;
		_stageForeground.scale = Core.gameScale;

		#region Border
		FAtlasElement element = Futile.atlasManager.GetElementWithName( "Border_H" );
		// The border is widened by two horizontal border element widths so its sides sit outside
		// the play area.
		_border = new Border(Core.gameWidth + element.sourceRect.width * 2.0f, Core.gameHeight);
		_lineLayer.AddChild (_border);
		#endregion

		#region Bottom Back
		_bottomBack = new FSprite( "Blank" );
		_bottomBack.width = Core.gameWidth * 2.0f;
		// With anchorY set to 1, the sprite's top edge sits at the bottom of the play area and
		// fills downward to cover everything below it.
		_bottomBack.height = Futile.screen.height - Core.gameHalfHeight;
		_bottomBack.anchorY = 1.0f;
		_bottomBack.color = ThemeManager.instance.backgroundColor;
		_bottomBack.y = -Core.gameHalfHeight;
		_lineLayer.AddChild( _bottomBack );
		_bottomBack.MoveToBack();
		#endregion

		//-----------------
		_spikes = new Spikes ("Particles/Spike");
		_particleLayer.AddChild (_spikes);

		//-----------------
		_particleSystem = new ParticleSystems (32, 16);

		// Kept invisible until Intro, where the game logic receives the border and animates it in.
		_border.alpha = 0.0f;

		//----------------------------------------------------
		// Score Label
		//----------------------------------------------------

		_scoreLabel = new FLabel("Font_Huge", "0");
		_scoreLabel.color = ThemeManager.instance.scoreColor;
		DropTheBallMain.stageBackground.AddChild(_scoreLabel);
		_displayedScore = 0;
		// Scale 0 hides the score. The bump animation in Update sets its real scale once the score
		// is above zero.
		_scoreLabel.scale = 0.0f;

		//----------------------------------------------------
		// Encouragements
		//----------------------------------------------------

		_encouragementContainer = new FContainer();
		DropTheBallMain.stageBackground.AddChild(_encouragementContainer);

		_encouragementLabel = new NMLabel(Defines.font, " ", Defines.textFontSize, -1, -1);
		_encouragementLabel.color = ThemeManager.instance.scoreColor;
		_encouragementContainer.AddChild(_encouragementLabel);

		_encouragementShine = new FContainer();
		// Two background-coloured strips the height of the screen, tilted 45 degrees.
		// UpdateEncouragements slides the container across the label as a shine sweep.
		_encouragementShine.rotation = -45.0f;
		_encouragementContainer.AddChild(_encouragementShine);

		_shine1 = new FSprite("Blank");
		_shine1.x = 15.0f;
		_shine1.width = 20.0f;
		_shine1.height = Futile.screen.height;
		_shine1.color = ThemeManager.instance.backgroundColor;
		_encouragementShine.AddChild(_shine1);

		_shine2 = new FSprite("Blank");
		_shine2.x = -10.0f;
		_shine2.width = 10.0f;
		_shine2.height = Futile.screen.height;
		_shine2.color = ThemeManager.instance.backgroundColor;
		_encouragementShine.AddChild(_shine2);

		//----------------------------------------------------
		// Record Label
		//----------------------------------------------------

		_recordContainer = new FContainer();
		_stageBackgroundFixed.AddChild(_recordContainer);

		_recordBadge = new FSprite("Crown");
		_recordBadge.scale = 0.7f;
		_recordBadge.y = 2.0f;
		_recordBadge.color = ThemeManager.instance.borderColor;
		_recordContainer.AddChild(_recordBadge);

		_recordLabel = new NMLabel(Defines.font, "0", Defines.textFontSizeSmall, -1, -1);
		_recordLabel.color = ThemeManager.instance.borderColor;
		_recordContainer.AddChild(_recordLabel);

		//----------------------------------------------------
		// Ball Stash
		//----------------------------------------------------

		_ballStash = new BallStash();
		_stageBackgroundFixed.AddChild(_ballStash);

		//----------------------------------------------------
		// Buttons
		//----------------------------------------------------

		_buttonRetry = NMButton.Create( "Button_Retry_Small" );
		// Top-left, just above the play area. StartNewGame parks the button off screen, and only
		// the Trick_Shots challenge brings it back.
		_buttonRetry.x = -Core.gameHalfWidth + _buttonRetry.sprite.width * 0.5f;
		_buttonRetry.y = Core.gameHalfHeight + _buttonRetry.sprite.height * 0.5f;
		_buttonRetry.sprite.scale = 0.75f;
		_buttonRetry.SetColors(ThemeManager.instance.borderColor, ThemeManager.instance.borderColor);
		_stageFixed.AddChild(_buttonRetry);
		_buttonRetry.isEnabled = false;
		_buttonRetry.SignalRelease += delegate(FButton button) {
			if(RetryPressed != null) RetryPressed();
		};

		_buttonBombs = new ButtonBombs();
		_buttonBombs.x = -Core.gameHalfWidth + _buttonBombs.width * 0.5f;
		_buttonBombs.y = Core.gameHalfHeight + _buttonBombs.height * 0.5f + Defines.GUI_SPACING;
		_stageFixed.AddChild(_buttonBombs);
		// A bomb can be requested only for a normal ball. The coins are charged later in Update's
		// Playing state; if the balance is short, the price and the coin bar are shown instead.
		_buttonBombs.BombsPressed += delegate() {
			if(_ball != null && _ball.ballType == BallTypes.Normal) {
				if( Stats.instance.coinsBalance >= _buttonBombs.pricePerBomb ) {
					_bombRequested = true;
					_buttonBombs.isEnabled = false;
					_buttonBombs.UpdateProgress();
				}
				else {
					_buttonBombs.ShowPrice( 3.0f, 0.0f );
					CoinBar.instance.ShowCoin( 3.0f, 0.0f );
				}
			}
		};

		// PreUpdate runs each frame before Update, so scrolling and stage positions are settled
		// before the state machine reads Core.offset.
		ListenForPreUpdate( PreUpdate );

		// Re-applies theme colours to the elements coloured in this constructor.
		ThemeManager.instance.ThemeSwitched += delegate() {
			_bottomBack.color = ThemeManager.instance.backgroundColor;
			
			_scoreLabel.color = ThemeManager.instance.scoreColor;
			
			_encouragementLabel.color = ThemeManager.instance.scoreColor;
			_shine1.color = ThemeManager.instance.backgroundColor;
			_shine2.color = ThemeManager.instance.backgroundColor;
			
			_recordBadge.color = ThemeManager.instance.borderColor;
			_recordLabel.color = ThemeManager.instance.borderColor;
			
			_buttonRetry.SetColors(ThemeManager.instance.borderColor, ThemeManager.instance.borderColor);
		};
	}
	
	/// <summary>
	/// Resets the world and returns to Idle. Only floaters are drained here; blasts, flashes and
	/// stars go back to their pools as they finish in UpdateBlastsAndFlashesAndFloaters.
	/// </summary>
	public void CleanUp() {
		_world.Reset();

		_state = GameStates.Idle;

		// Always takes the first entry, because PutObject shrinks the list; indexing forward would
		// skip entries.
		while( _floaters.objects.Count > 0 )
		{
			Floater floater = _floaters.objects[0];
			floater.RemoveFromContainer();
			_floaters.PutObject(floater);
		}
	}

	public void HideGui() {
		_border.alpha = 0.0f;
		_throwLine.Hide(true);
		_scoreLabel.scale = 0.0f;
		_ballStash.alpha = 0.0f;
		_recordBadge.alpha = 0.0f;
		_recordLabel.alpha = 0.0f;
		_buttonRetry.alpha = 0.0f;
		_buttonRetry.isEnabled = false;
		_buttonBombs.alpha = 0.0f;
	}

	/// <summary>
	/// Zeroes the scroll offset, its target and its velocity, so the camera y computed next is 0.
	/// It also ends any shake and puts every shaken stage back at the origin.
	/// </summary>
	public void ResetPosition() {
		Core.offset = Vector2.zero;
		Core.offsetDest = Vector2.zero;
		Core.offsetVelocity = Vector2.zero;
		
		Futile.instance.camera.transform.position = new Vector3( 0.0f, -Core.offset.y * Core.gameScaleInv, 0.0f );
		
		x = 0;
		y = 0;

		_shaking = false;
		_shakeTime = 0.0f;
		_shakeAmount = 4.0f;
		
		_pegStage.x = 0;
		_pegStage.y = 0;
		_stageForeground.x = 0;
		_stageForeground.y = 0;
	}
	
	/// <summary>
	/// Order matters. Stats are reset before the medal baselines are read from
	/// Stats.instance.pegsRemoved, and _spawnAtY is set before the chosen logic's StartNewGame
	/// runs.
	/// </summary>
	public void StartNewGame() {
		Stats.instance.ResetForNewGame();

		CleanUp();

		ResetPosition();

		_medalBarContainer.RemoveAllChildren();
		
		_spawnSpacing = 75.0f;
		
		_nrOfBalls = 1;
		Core.ballsLost = 0;

		_scoreAtBallStart = 0;
		_nrOf6RemovedAtBallStart = Stats.instance.pegsRemoved[5];
		_nrOf7RemovedAtBallStart = Stats.instance.pegsRemoved[6];

		// The shuffle bags are built on the first game only and reused by later games. Each Add
		// pairs a value with a weight, so this bag mostly yields 1 (22 of 32 entries).
		if( _shuffleBagNrOfPegs == null )
		{
			_shuffleBagNrOfPegs = new ShuffleBag<int>();
			_shuffleBagNrOfPegs.Add( 4, 1 );
			_shuffleBagNrOfPegs.Add( 3, 1 );
			_shuffleBagNrOfPegs.Add( 2, 8 );
			_shuffleBagNrOfPegs.Add( 1, 22 );
		}
		
		if( _shuffleBagMaxHitsEasy == null )
		{
			_shuffleBagMaxHitsEasy = new ShuffleBag<int>();
			_shuffleBagMaxHitsEasy.Add( 2, 6 );
			_shuffleBagMaxHitsEasy.Add( 3, 4 );
			_shuffleBagMaxHitsEasy.Add( 4, 2 );
			_shuffleBagMaxHitsEasy.Add( 5, 1 );
			_shuffleBagMaxHitsEasy.Add( 6, 1 );
		}
		
		if( _shuffleBagMaxHitsNormal == null )
		{
			_shuffleBagMaxHitsNormal = new ShuffleBag<int>();
			_shuffleBagMaxHitsNormal.Add( 2, 2 );
			_shuffleBagMaxHitsNormal.Add( 3, 4 );
			_shuffleBagMaxHitsNormal.Add( 4, 2 );
			_shuffleBagMaxHitsNormal.Add( 5, 1 );
			_shuffleBagMaxHitsNormal.Add( 6, 1 );
		}

		if( _shuffleBagMaxHitsHard == null )
		{
			_shuffleBagMaxHitsHard = new ShuffleBag<int>();
			_shuffleBagMaxHitsHard.Add( 3, 3 );
			_shuffleBagMaxHitsHard.Add( 4, 2 );
			_shuffleBagMaxHitsHard.Add( 5, 1 );
			_shuffleBagMaxHitsHard.Add( 6, 1 );
			_shuffleBagMaxHitsHard.Add( 7, 1 );
		}

		if ( _shuffleBagPowerUpSpacing == null ) {
			_shuffleBagPowerUpSpacing = new ShuffleBag<int>();
			_shuffleBagPowerUpSpacing.Add(15, 5);
			_shuffleBagPowerUpSpacing.Add(8, 1);
			_shuffleBagPowerUpSpacing.Add(30, 1);
		}
		
		// The first power-up and coin rows are drawn here, and SpawnPegs advances _nextCoinAtRow
		// after each coin.
		_nextPowerAtRow = _shuffleBagPowerUpSpacing.Next();
		
		if ( _shuffleBagCoinSpacing == null ) {
			_shuffleBagCoinSpacing = new ShuffleBag<int>();
			_shuffleBagCoinSpacing.Add(1, 1);
			_shuffleBagCoinSpacing.Add(7, 3);
			_shuffleBagCoinSpacing.Add(14, 3);
			_shuffleBagCoinSpacing.Add(21, 1);
		}
		
		_nextCoinAtRow = _shuffleBagCoinSpacing.Next();

		float wallThickness = 100.0f;

		// Walls are 1000 screens tall. Each is centred so its top edge sits at Core.gameHeight,
		// and it reaches far below, where rows keep spawning downward.
		float wallHeight = Futile.screen.height * 1000.0f;

		_world.AddWall(this, -Core.gameHalfWidth - wallThickness * 0.5f, -wallHeight * 0.5f + Core.gameHeight, wallThickness, wallHeight, WallTypes.Side);
		_world.AddWall(this, Core.gameHalfWidth + wallThickness * 0.5f, -wallHeight * 0.5f + Core.gameHeight, wallThickness, wallHeight, WallTypes.Side);
		
		_border.alpha = 0.0f;
		_throwLine.Hide(true);
		
		_starsCreated = 0;
		// Ten fever stars complete a set. ResetStars tells the throw line how many to show.
		_starsNeeded = 10;
		_throwLine.ResetStars( _starsNeeded );
		
		// Parks the encouragement off screen until StartEncouragement runs.
		_encouragementLabel.x = -10000;
		_encouragementShine.x = -10000;
		
		_scoreLabel.text = "0";
		_scoreLabel.scale = 0.0f;
		
		UpdateRecordLabel( Stats.instance.scoreRecord );
		_recordLabel.alpha = 0.0f;
		_recordBadge.alpha = 0.0f;
		
		_displayedScore = 0;
		
		_ballStash.alpha = 0.0f;
		
		_buttonRetry.alpha = 0.0f;
		_buttonRetry.isEnabled = false;
		// Both buttons are parked off screen. Only the mode branches below move them back into
		// view.
		_buttonRetry.x = -100000;
		_buttonBombs.alpha = 0.0f;
		_buttonBombs.x = -100000;
		
		_rowsCreated = 0;
		// The first multi-hit peg arrives after 4 rows, and _maxMultiHitPower 1.7 rounds up to a
		// cap of 2 hits.
		_nextMultiHitNeeded = 4;
		_nextMultiHitSpacing = 4.0f;
		_maxMultiHitPower = 1.7f;
		_rogue2Chance = 0.0f;
		
		_spareRows = 0;
		secondChanceUsed = false;
		shotsSinceSecondChance = 0;
		
		_bombRequested = false;
		_starRequested = false;
		
		// The chosen logic object handles intro, new balls, scrolling and game-over checks for
		// this run.
		switch(Core.gameMode) {
		case GameModes.Normal:
			_gameLogic = new BallGameLogicNormal(this);
			if( Core.bombsEnabled==true ) {
				Core.currentPricePerBomb = 2;
				_buttonBombs.pricePerBomb = Core.currentPricePerBomb;
				_buttonBombs.x = -Core.gameHalfWidth + _buttonBombs.width * 0.5f;
			}
			break;
		case GameModes.Challenge:
			switch(Core.currentChallenge.challengeType) {
			case ChallengeTypes.Trick_Shots:
				_gameLogic = new BallGameLogicChallengeTrickShot(this);
				_buttonRetry.x = -Core.gameHalfWidth + _buttonRetry.sprite.width * 0.5f;
				break;
			case ChallengeTypes.Survive:
				_gameLogic = new BallGameLogicChallengeSurvive(this);
				break;
			}
			break;
		}
		
		_spawnAtY = -Core.gameHalfHeight;
		
		_gameLogic.StartNewGame();
	}
	
	/// <summary>
	/// Grants spare rows, 2 by default, and moves the scroll target back up by 37.5 units per spare
	/// row. For example, after 6 rows the target normally sits 225 units down; with 2 spare rows it
	/// becomes 150 units (times gameScale). Setting Shifting makes Update wait until the view
	/// arrives before play resumes.
	/// </summary>
	public void SecondChance() {
		if( Stats.instance.secondChanceNrOfRows==0 ) {
			Stats.instance.secondChanceNrOfRows = 2;
		}
		_spareRows = Stats.instance.secondChanceNrOfRows;
		Core.offsetDest.y = (-_spawnAtY - 37.5f * _spareRows - Core.gameHalfHeight) * Core.gameScale;
		
		_gameLogic.AddNewBall();
		
		Go.to(_recordLabel, 0.5f, new TweenConfig().setDelay(1.5f).floatProp("alpha", 1.0f));
		Go.to(_recordBadge, 0.5f, new TweenConfig().setDelay(1.5f).floatProp("alpha", 1.0f));
		if( Core.bombsEnabled==true ) {
			Go.to(_buttonBombs, 0.5f, new TweenConfig().setDelay(1.5f).floatProp("alpha", 1.0f));
		}
		
		_throwLine.Show(false);
		
		secondChanceUsed = true;
		shotsSinceSecondChance = 0;
		
		_state = GameStates.Shifting;
	}
	
	private void UpdateRecordLabel(int score) {
		// The "#,##0" format groups thousands, so 12345 is shown as 12,345 with the current
		// culture's separator.
		_recordLabel.text = score.ToString("#,##0");
		// The label is right-aligned to the play area's right edge, and the crown badge is placed
		// to its left with GUI spacing between them.
		_recordLabel.x = Core.gameHalfWidth - _recordLabel.width * 0.5f;
		_recordLabel.y = Core.gameHalfHeight + _recordLabel.height * 0.5f + 5;
		_recordBadge.x = _recordLabel.x - _recordLabel.width * 0.5f - _recordBadge.width * 0.5f - Defines.GUI_SPACING;
		_recordBadge.y = _recordLabel.y + 2.0f;
	}
	
	public void UpdateBallStash() {
		// Right-aligns the stash above the play area, the same way the record label is placed.
		_ballStash.x = Core.gameHalfWidth - _ballStash.width * 0.5f;
		_ballStash.y = Core.gameHalfHeight + _ballStash.height * 0.5f + 5;
	}
	
	/// <summary>
	/// Starts at double border scale for the logic's intro animation. PreUpdate copies the border's
	/// scale onto the record and stash containers, and Update leaves Intro after 0.5 seconds.
	/// </summary>
	public void Intro() {
		_border.scale = 2.0f;

		_gameLogic.Intro( _border, _scoreLabel, _recordLabel, _recordBadge, _ballStash, _buttonRetry, _buttonBombs );

		this.state = GameStates.Intro;
		_progress = 0.0f;
	}
	
	/// <summary>
	/// Only the Idle state reacts; a touch there starts play. The other cases are no-ops.
	/// </summary>
	public void TouchStart( Vector2 pos ) {
		switch( _state ) {
		case GameStates.Idle:
			_state = GameStates.Playing;
			break;
			
		case GameStates.Playing:
			break;

		case GameStates.Game_Over:
			break;
		}
	}
	
	/// <summary>
	/// Releasing the touch launches the current ball along the throw line's angle, in either
	/// Playing or Shifting. It is blocked while a fever star set is waiting (_starRequested). A
	/// launch after a second chance is counted so the game-over check can resume.
	/// </summary>
	public void TouchStop() {
		switch( _state ) {
		case GameStates.Playing:
		case GameStates.Shifting:
			if(_ball != null && _starRequested==false) {
				_ball.Launch(_throwLine.throwAngle.x, _throwLine.throwAngle.y);
				_state = GameStates.Dropping;
				
				_border.SetWarning(false);
				
				_throwLine.Fade( Core.controlMethod == ControlMethods.Fast ? 1 : 0 );

				if( secondChanceUsed ) {
					shotsSinceSecondChance++;
				}
			}
			break;
		}
	}
	
	/// <summary>
	/// Update(0) is called before the floater is added to its layer, so it is already laid out when
	/// it first draws.
	/// </summary>
	public void AddFloater(float x, float y, int value) {
		Floater floater = _floaters.GetObject();
		
		floater.Reset(0.5f);
		floater.x = x;
		floater.y = y;
		floater.text = "+" + value;
		floater.game = this;
		floater.Update( 0.0f );
		_floaterLayer.AddChild(floater);
	}

	/// <summary>
	/// Pooled blast that expands to radiusEnd. UpdateBlastsAndFlashesAndFloaters returns it to the
	/// pool once it reports obsolete.
	/// </summary>
	public void AddBlast(float x, float y, Color color, float radiusEnd, float speed, float thickness = 3.0f, float delay = 0.0f) {
		Blast blast = _blasts.GetObject();
		blast.Reset(thickness);
		blast.x = x;
		blast.y = y;
		blast.color = color;
		blast.speed = speed;
		blast.radiusEnd = radiusEnd;
		blast.delay = delay;
		_particleLayer.AddChild(blast);
	}

	public void AddSquareBlast(float x, float y, Color color, float radiusEnd, float speed, float rotation, float rotationSpeed, float thickness = 3.0f) {
		SquareBlast squareBlast = _squareBlasts.GetObject();
		squareBlast.Reset(thickness);
		squareBlast.x = x;
		squareBlast.y = y;
		squareBlast.color = color;
		squareBlast.speed = speed;
		squareBlast.radiusEnd = radiusEnd;
		squareBlast.rotation = rotation;
		squareBlast.rotationSpeed = rotationSpeed;
		_particleLayer.AddChild(squareBlast);
	}

	public void AddStar(float x, float y) {
		Star star = _stars.GetObject();
		star.Reset( x, y, NMRandom.Int( 360 ) );
		_particleLayer.AddChild( star );
	}

	public void AddFlash(float x, float y, Color color, float size, float speed ) {
		Flash flash = _flashes.GetObject();
		flash.x = x;
		flash.y = y;
		flash.color = color;
		flash.size = size;
		flash.speed = speed;
		_particleLayer.AddChild(flash);
	}
	
	/// <summary>
	/// Each spike runs from the centre to a random point 75 units away.
	/// </summary>
	public void AddSpikes(float x, float y, int amount, Color col) {
		for(int i=0;i<amount;i++) {
			float angle = NMRandom.Float( Mathf.PI * 2.0f );
			_spikes.AddSpikeOn(x, y, x + Mathf.Cos(angle) * 75.0f, y + Mathf.Sin(angle) * 75.0f, 1.0f, col);
		}
	}
	
	/// <summary>
	/// Effect size grows with how many pegs this ball has hit, clamped at 10. For example, 4 hits
	/// give index 0.4. At index 0 a round blast reaches 37.5*0.8 = 30 units and 10 spikes; at index
	/// 1 it reaches 112.5 units and 20 spikes.
	/// </summary>
	public void PegRemoved(float x, float y, Color col, int pegHitsNeeded, int hitsByBall, int comboCount, int hitsNeededAtStart, PegTypes pegType, float pegRotation, float speed) {
		float index = Mathf.Clamp01(hitsByBall / 10.0f);
		
		if( Core.gameMode==GameModes.Normal ) {
			AddFloater(x, y, 1);
		}
		
		AddFlash(x, y, Color.white, NMMath.Lerp(0.2f, 0.4f, index), 3.0f);
		
		if( pegType==PegTypes.Square ) {
			AddSquareBlast(x, y, col, 37.5f * NMMath.Lerp(1.0f, 3.75f, index), 2.0f, pegRotation, speed, 3.0f);
		}
		else {
			AddBlast(x, y, col, 37.5f * NMMath.Lerp(0.8f, 3.0f, index), 2.0f);
		}
		
		int amountOfSpikes = (int)NMMath.Lerp(10.0f, 20.0f, index);
		AddSpikes(x, y, amountOfSpikes, col);
		
		Stats.instance.scoreGame++;
		Stats.instance.pegsRemovedTotal++;
		
		// Removal counts are stored by starting hit count minus one, so a 7-hit peg counts at
		// index 6. Counts outside the array are dropped.
		int pegHitsIndex = hitsNeededAtStart - 1;

		if( pegHitsIndex >= 0 && pegHitsIndex < Stats.instance.pegsRemoved.Length ) {
			Stats.instance.pegsRemoved[pegHitsIndex]++;
		}

		// Restarts the shake with at least 2 units of amplitude, even after the amount has
		// decayed.
		Shake( 0.25f, Mathf.Max( 2, _shakeAmount ) );
		
		_world.UpdatePowerUpPaths();
		_world.UpdateCoinPaths();

		if( JalneRen.Settings.instance.vibrationOn==true ) {
		}

		// In fever mode, a combo removal by a normal ball sends a star from the peg, converted
		// into stage coordinates. The tenth star, by default, requests a star set.
		if( Core.feverModeEnabled && comboCount > 0 && _ball.ballType == BallTypes.Normal ) {
			Vector2 collectPos = _world.pegHolder.LocalToOther(new Vector2(x,y), stage);
			AddStar( collectPos.x, collectPos.y );
			_starsCreated++;
			if( _starsCreated >= _starsNeeded ) {
				_starRequested = true;
			}
		}
	}
	
	/// <summary>
	/// A hit that leaves the peg standing gets a small flash and a short shake.
	/// </summary>
	public void PegHit(float x, float y, Color col, int pegHitsNeeded) {
		Shake( 0.25f, Mathf.Max( 2, _shakeAmount ) );
		
		AddFlash(x, y, col, 0.25f, 5.0f);

		if( JalneRen.Settings.instance.vibrationOn==true ) {
		}
	}
	
	/// <summary>
	/// Only pegs within 102.5 units are hit, and squared distances are compared so the square root
	/// is taken only for pegs in range. Delay grows 0.0025 seconds per unit, so a peg 80 units away
	/// is hit 0.2 seconds after the blast.
	/// </summary>
	public void AddBombBlast( Vector2 blastPos ) {
		ParticleEmitter emitter = _particleSystem.AddParticleEmitter("Particles/Bomb_Particle", _particleLayer);
		Effects.initEmitter_Blast_Dust(emitter, blastPos, 90.0f, ThemeManager.instance.effectColor);
		
		AddSpikes(blastPos.x, blastPos.y, 25, ThemeManager.instance.effectColor);
		
		AddFlash(blastPos.x, blastPos.y, Color.white, 2.0f, 3.0f);
		AddBlast(blastPos.x, blastPos.y, ThemeManager.instance.effectColor, 600, 2.0f);
		AddBlast(blastPos.x, blastPos.y, ThemeManager.instance.effectColor, 90, 2.0f, 5.0f, 0.0f);
		AddBlast(blastPos.x, blastPos.y, ThemeManager.instance.effectColor, 80, 2.0f, 5.0f, 0.0f);
		
		SoundPlayer.instance.PlaySound("Explode");
		
		float blastRadius = 102.5f;
		float blastRadiusSq = blastRadius * blastRadius;
		
		for( int i=0; i<_world.pegs.Count; i++ ) {
			Peg peg = _world.pegs[i];
			
			float distSq = NMMath.calcSquaredDistance(peg.x,peg.y,blastPos.x,blastPos.y);
			
			if( distSq < blastRadiusSq ) {
				float delay = Mathf.Sqrt(distSq) * 0.0025f;
				peg.HitByBomb(delay);
			}
		}
		
		// Raises the shake amplitude and time. The amplitude never drops below its current value
		// here.
		_shakeAmount = Mathf.Max(10.0f, _shakeAmount);
		_shakeTime = 1.0f;
	}

	/// <summary>
	/// Reverse does nothing here. Split adds a second ball at the current ball's position, launched
	/// with the horizontal velocity mirrored and both components scaled by 7.
	/// </summary>
	public void PowerUpHit(PowerUp powerUp) {
		switch(powerUp.powerUpType) {
		case PowerUpTypes.Bomb:
			Vector2 blastPos = new Vector2(powerUp.x,powerUp.y);
			AddBombBlast(blastPos);
			break;
		case PowerUpTypes.Reverse:
			break;
		case PowerUpTypes.Split:
			Ball ball = _world.AddBall(_ball.holder.GetPosition());
			ball.Launch(-_ball.velocityX * 7, _ball.velocityY * 7);
			
			_shakeAmount = Mathf.Max(4.0f, _shakeAmount);
			_shakeTime = 1.0f;
			break;
		}
	}

	/// <summary>
	/// Hands the coin to the coin bar, then refreshes the bombs button, whose progress depends on
	/// the coin balance.
	/// </summary>
	public void CoinHit(Coin coin) {
		AddFlash(coin.x, coin.y, Color.white, 0.3f, 3.0f);
		AddBlast(coin.x, coin.y, ThemeManager.instance.effectColor, 37.5f, 2.0f);
		AddSpikes(coin.x, coin.y, 10, ThemeManager.instance.effectColor);

		CoinBar.instance.CoinCollected(coin);

		_buttonBombs.UpdateProgress();
	}

	/// <summary>
	/// Only side walls bump the border; walls added by challenge paths have type Wall and are
	/// ignored.
	/// </summary>
	public void WallHit(Wall wall) {
		if(wall.wallType==WallTypes.Side) {
			_border.Bump();
		}
		
		if( JalneRen.Settings.instance.vibrationOn==true ) {
		}
	}
	
	public void FloaterCollected() {
	}
	
	/// <summary>
	/// Each loop walks its list backwards, because PutObject removes finished entries while the
	/// loop runs. Finished stars feed the throw line's counter unless the current ball is not a
	/// normal ball.
	/// </summary>
	private void UpdateBlastsAndFlashesAndFloaters(float time) {
		int amountOfBlasts = _blasts.objects.Count;
		for( int i=amountOfBlasts-1; i>=0; i-- ) {
			Blast blast = _blasts.objects[i];
			blast.Update( time );
			
			if( blast.obsolete ) {
				blast.Reset( 3.0f );
				blast.RemoveFromContainer();
				_blasts.PutObject( blast );
			}
		}
		
		int amountOfSquareBlasts = _squareBlasts.objects.Count;
		for( int i=amountOfSquareBlasts-1; i>=0; i-- ) {
			SquareBlast squareBlast = _squareBlasts.objects[i];
			squareBlast.Update( time );
			
			if( squareBlast.obsolete ) {
				squareBlast.Reset( 3.0f );
				squareBlast.RemoveFromContainer();
				_squareBlasts.PutObject( squareBlast );
			}
		}
		
		int amountOfFlashes = _flashes.objects.Count;
		for( int i=amountOfFlashes-1; i>=0; i-- ) {
			Flash flash = _flashes.objects[i];
			flash.Update( time );
			
			if( flash.obsolete ) {
				flash.Reset();
				flash.RemoveFromContainer();
				_flashes.PutObject( flash );
			}
		}
		
		for( int i=_floaters.objects.Count-1; i>=0; i-- ) {
			Floater floater = _floaters.objects[i];
			floater.Update(time);
			
			if(floater.state == FloaterStates.Done) {
				floater.RemoveFromContainer();
				_floaters.PutObject(floater);
			}
		}

		for( int i=_stars.objects.Count-1; i>=0; i-- )
		{
			Star star = _stars.objects[i];
			if( star.IsDone() )
			{
				if( _ball != null )
				{
					if( _ball.ballType == BallTypes.Normal )
						_throwLine.CollectStar();
				}
				else
					_throwLine.CollectStar();

				star.RemoveFromContainer();
				_stars.PutObject( star );
			}
		}

	}

	/// <summary>
	/// Adds one row of pegs at _spawnAtY and moves the scroll target down to it. If spare rows
	/// remain, one is consumed instead: the view moves 37.5 units and pegs are disabled from the
	/// row index given to DisablePegs, with no new pegs.
	/// </summary>
	public void SpawnPegs()
	{
		if( _spareRows > 0 ) {
			_spareRows--;

			Core.offsetDest.y = (-_spawnAtY - 37.5f * _spareRows - Core.gameHalfHeight) * Core.gameScale;

			_world.DisablePegs( _rowsCreated - _spareRows );

			return;
		}

		int pegsNeeded = Core.CalcPegsNeeded(_rowsCreated);
		
		// Score scaled so 50 points reach the limit of 1. It caps how many square pegs may exist.
		float scoreIndex = Stats.instance.scoreGame / 50.0f;
		scoreIndex = Mathf.Clamp01( scoreIndex );
		
		ShuffleBag<int> shuffleBagMaxHits = _shuffleBagMaxHitsEasy;
		
		// Multi-hit values come from the easy bag below 30 points, the normal bag from 30 to 59,
		// and the hard bag from 60 up.
		if ( Stats.instance.scoreGame >= 30 ) {
			if ( Stats.instance.scoreGame < 60 ) {
				shuffleBagMaxHits = _shuffleBagMaxHitsNormal;
			}
			else {
				shuffleBagMaxHits = _shuffleBagMaxHitsHard;
			}
		}
		
		List<int> indexes = new List<int>();
		
		for( int i=0; i<pegsNeeded; i++ ) {	
			indexes.Add( i );
		}
		
		int nrOfPegs = _shuffleBagNrOfPegs.Next();
		
		// The first three rows always get a single peg.
		if ( _rowsCreated == 0 || _rowsCreated == 2 ) {
			nrOfPegs = 1;
		}
		else if ( _rowsCreated == 1 ) {
			nrOfPegs = 1;
		}
		
		// Random positions are removed until nrOfPegs remain. If the bag asks for more pegs than
		// positions exist, the count is negative and every position is used.
		int amountOfPegsToRemove = indexes.Count - nrOfPegs;
		
		for( int i=amountOfPegsToRemove-1; i>=0; i-- ) {
			int r = NMRandom.Int( indexes.Count );
			indexes.RemoveAt( r );
		}
		
		// The increase is 0.0025 per row, so the rogue chance reaches its 20% cap after 80 rows.
		_rogue2Chance += 0.0025f;
		_rogue2Chance = Mathf.Min( _rogue2Chance, 0.2f); //up to a 20% chance
		
		_nextMultiHitNeeded--;

		// While a star set is waiting and at most one multi-hit peg exists, the countdown is
		// forced to zero so this row gets a multi-hit peg.
		if( _starRequested == true ) {
			int nrOfMultiHits = _world.CountMultiHitPegs();

			if( nrOfMultiHits <= 1 )
				_nextMultiHitNeeded = 0;
		}

		// Also allows at most one rogue 2-hit peg per row, and none in a row that already has the
		// scheduled multi-hit.
		bool nextPegIsMultiHit = _nextMultiHitNeeded <= 0;

		_shuffleBagPegHits = new ShuffleBag<int>();
		
		for( int i=0; i<indexes.Count; i++ ) {
			// Only the first entry can take the scheduled multi-hit, because the branch resets
			// _nextMultiHitNeeded. Its power is the bag draw capped at ceil(_maxMultiHitPower),
			// and the cap grows 0.4 per multi-hit: 1.7 to 2.1 to 2.5 raises the cap from 2 to 3.
			if( i == 0 && _nextMultiHitNeeded <= 0 ) { //first peg
				int maxPower = Mathf.CeilToInt( _maxMultiHitPower );
				int mhPower = shuffleBagMaxHits.Next();
				
				if( mhPower > maxPower ) {
					mhPower = maxPower;
				}
				
				_shuffleBagPegHits.Add( mhPower, 1 );
				
				_maxMultiHitPower += 0.4f;
				_nextMultiHitSpacing -= 0.05f;
				
				if( _nextMultiHitSpacing < 3 ) {
					_nextMultiHitSpacing = 3;
				}
				
				// Spacing goes from 3.95 down to 3.05 and stays above 3 for the first 19
				// multi-hits, so the ceiling keeps the gap at 4 rows. After 20 multi-hits it
				// settles at 3.
				_nextMultiHitNeeded = Mathf.CeilToInt( _nextMultiHitSpacing );
			}
			else if( nextPegIsMultiHit == false && NMRandom.Float( 1.0f ) < _rogue2Chance  ) {
				_shuffleBagPegHits.Add( 2, 1 );
				nextPegIsMultiHit = true;
			}
			else {
				_shuffleBagPegHits.Add( 1, 1 );
			}
		}

		int nrOfExistingSquarePegs = _world.CountSquarePegs();
		// Allows up to 5 squares in the world, scaled linearly by score. At 25 points the value is
		// 2.5, which the int cast truncates to 2.
		int maxNrOfSquarePegs = (int)NMMath.Lerp_clamp_ease( 0, 5, scoreIndex, EaseMethods.easeMethodLinear );
		
		for( int i=0; i<indexes.Count; i++ ) {
			float x = Core.CalcX( indexes[i], _rowsCreated );
			
			// A coin takes the place of a peg only on even rows, when no coin exists, once the
			// scheduled coin row is reached, and while the balance is under 99.
			if( Core.bombsEnabled==true && _rowsCreated % 2 == 0 && _world.coins.Count <= 0 && _rowsCreated >= _nextCoinAtRow && Stats.instance.coinsBalance<99 ) {
				_world.AddCoin( x, _spawnAtY, indexes[i], _rowsCreated );
				_nextCoinAtRow += _shuffleBagCoinSpacing.Next();
			}
			else {
				PegTypes pegType = PegTypes.Round;
				
				// Each peg has a 25% chance of being square, within the square cap.
				if ( NMRandom.Int( 100 ) < 25 ) {
					if ( nrOfExistingSquarePegs < maxNrOfSquarePegs ) {
						pegType = PegTypes.Square;
						nrOfExistingSquarePegs++;
					}
				}
				
				int pegHits = _shuffleBagPegHits.Next();
				
				// Only a 7-hit peg becomes a heptagon, whatever type was chosen above.
				if ( pegHits == 7 ) {
					pegType = PegTypes.Heptagon;
				}

				_world.AddPeg( x, _spawnAtY, pegHits, indexes[i], _rowsCreated, pegType );
			}
		}
		
		_rowsCreated++;
		_spawnAtY -= 37.5f;
		
		// The scroll target is the distance of the next spawn row below the play area's bottom, in
		// screen units. For example, after 3 rows _spawnAtY is -gameHalfHeight - 112.5, so the
		// target is 112.5 * gameScale.
		Core.offsetDest.y = (-_spawnAtY - Core.gameHalfHeight) * Core.gameScale;
	}

	/// <summary>
	/// Builds a row from the current challenge's data instead of random bags. For each position it
	/// first adds every moving path in route order until GetPathInfo returns null, then adds that
	/// position's static peg if one is defined.
	/// </summary>
	public void SpawnPegsForChallenge()
	{
		int needed = Core.CalcPegsNeeded(_rowsCreated);
		
		List<int> indexes = new List<int>();
		
		for(int i=0;i<needed;i++) {	
			indexes.Add(i);
		}

		for(int i=0;i<indexes.Count;i++) {
			int routeIndex = 0;
			PathInfo pathInfo = Core.currentChallenge.GetPathInfo(i, _rowsCreated, routeIndex);

			while( pathInfo != null ) {
				ControlPath path = _world.AddPath(pathInfo);

				if( pathInfo.pegInfo.pegType == EditorPegTypes.Wall ) {
					// For wall entries, the peg info's x and y are the wall's size in pegs, each
					// converted to units by 37.5.
					path.child = _world.AddWall(this, path.x, path.y, pathInfo.pegInfo.x * 37.5f, pathInfo.pegInfo.y * 37.5f, WallTypes.Wall).gameObject;
				}
				else {
					PegTypes type = PegTypes.Round;

					if( pathInfo.pegInfo.pegType == EditorPegTypes.Square ) {
						type = PegTypes.Square;
					}

					float x = Core.CalcX(pathInfo.startX, _rowsCreated);
					path.child = _world.AddPeg(x, _spawnAtY, pathInfo.pegInfo.pegValue, pathInfo.startX, _rowsCreated, type).gameObject;
				}

				routeIndex++;
				pathInfo = Core.currentChallenge.GetPathInfo(i, _rowsCreated, routeIndex);
			}

			PegInfo pegInfo = Core.currentChallenge.GetPegInfo(i, _rowsCreated);

			if( pegInfo != null ) {
				float x = Core.CalcX( indexes[i], _rowsCreated );

				PegTypes type = PegTypes.Round;
				
				if( pegInfo.pegType == EditorPegTypes.Square ) {
					type = PegTypes.Square;
				}

				if( pegInfo.pegValue == 7 ) {
					type = PegTypes.Heptagon;
				}

				_world.AddPeg( x, _spawnAtY, pegInfo.pegValue, indexes[i], _rowsCreated, type );
			}
		}
		
		_rowsCreated++;
		_spawnAtY -= 37.5f;
		
		Core.offsetDest.y = (-_spawnAtY - Core.gameHalfHeight) * Core.gameScale;
	}

	public void PreUpdate() {
		// Saved before Scroll moves Core.offset this frame, so Update can measure the scroll
		// delta.
		_oldOffsetY = Core.offset.y;

		float shakeX = 0.0f;
		float shakeY = 0.0f;
		
		// While shake time remains, each frame picks a fresh random offset within plus or minus
		// _shakeAmount on both axes.
		if(_shaking) {
			if(_shakeTime > 0.0f) {
				_shakeTime -= Core.time;
				shakeX = NMRandom.Range(-_shakeAmount, _shakeAmount);
				shakeY = NMRandom.Range(-_shakeAmount, _shakeAmount);
			}
			else {
				_shaking = false;
			}
		}
		
		// The amplitude decays every frame, even when not shaking, so a later Shake call sets it
		// anew.
		_shakeAmount = NMMath.Merge(_shakeAmount, 0.0f, 7.0f * Core.time);
		
		// Scrolling toward Core.offsetDest runs only in Shifting, Playing, Dropping and Delay.
		if( _state != GameStates.Idle &&
		   _state != GameStates.Intro &&
		   _state != GameStates.Game_Over &&
		   _state != GameStates.Medals ) {
			_gameLogic.Scroll();
		}
		
		// Peg and foreground stages follow the scroll plus the shake; the background and fixed
		// stages take only the shake.
		_pegStage.x = Core.offset.x + shakeX;
		_pegStage.y = Core.offset.y + shakeY;
		
		_stageForeground.x = Core.offset.x + shakeX;
		_stageForeground.y = Core.offset.y + shakeY;
		
		DropTheBallMain.stageBackground.x = shakeX;
		DropTheBallMain.stageBackground.y = shakeY;
		
		_stageBackgroundFixed.x = shakeX;
		_stageBackgroundFixed.y = shakeY;
		
		_stageFixed.x = shakeX;
		_stageFixed.y = shakeY;
		
		_recordContainer.scale = _border.scale;
		_ballStash.scale = _border.scale;
		
		// Core.offset is in screen units, so dividing by gameScale gives the visible bottom and
		// top of the play area in game units.
		Core.gameBottomY = -Core.offset.y * Core.gameScaleInv - Core.gameHalfHeight;
		Core.gameTopY = Core.gameBottomY + Core.gameHeight;
		
		// The throw line sits just above the visible top, clear of half the border's thickness.
		_throwLine.y = Core.gameBottomY + Core.gameHeight + 12.5f + _border.borderThickness * 0.5f + 15f;
		
		if( _ball != null ) {
			// While shifting or after game over, the waiting ball is pinned to the throw line's
			// centre as the view scrolls.
			if( _state == GameStates.Shifting || _state == GameStates.Game_Over ) {
				_ball.SetPosition(0, _throwLine.y);
			}
		}

		if( Core.feverModeEnabled==true ) {
			Vector2 collectPos = _throwLine.GetPosition();
			Core.starCollectX = collectPos.x;
			Core.starCollectY = collectPos.y;
		}
	}

	/// <summary>
	/// Replaces the current shake rather than combining with it, so a weaker call can shorten a
	/// stronger shake.
	/// </summary>
	public void Shake(float shakeTime, float shakeAmount) {
		_shaking = true;
		_shakeTime = shakeTime;
		_shakeAmount = shakeAmount;
	}
	
	/// <summary>
	/// The logic hides or animates the HUD it receives. Passing -1 to SetShakes and disabling the
	/// border warning clear the danger cues before the state becomes Game_Over.
	/// </summary>
	public void GameOver() {
		_gameLogic.GameOver( _recordLabel, _recordBadge, _ballStash, _buttonRetry, _buttonBombs );
		
		_world.SetShakes(-1);
		_border.SetWarning( false );
		
		_throwLine.Hide( false );
		
		_state = GameStates.Game_Over;
	}
	
	private void CheckForMedals() {
		float medalDelay = 0.0f;
		
		// Each score medal fires once, when the score crosses its threshold during this ball.
		// _scoreAtBallStart is raised so the threshold is not awarded again; the lower thresholds
		// raise it only to themselves, so a higher one crossed by the same ball is still awarded.
		if( _scoreAtBallStart < 50 && Stats.instance.scoreGame >= 50 ) {
			_scoreAtBallStart = 50;
			
			Stats.instance.medalsCollectedGame[Medals.Score_50]++;
			
			int medalAmount = Stats.instance.medalsCollected[Medals.Score_50] + Stats.instance.medalsCollectedGame[Medals.Score_50];
			
			var bar = new MedalBar(Medals.Score_50, medalAmount, ThemeManager.instance.tutorialBackgroundColor, ThemeManager.instance.textColor, medalDelay);
			_medalBarContainer.AddChild(bar);
			
			medalDelay += 0.35f;
		}
		
		if( _scoreAtBallStart < 100 && Stats.instance.scoreGame >= 100 ) {
			_scoreAtBallStart = 100;
			
			Stats.instance.medalsCollectedGame[Medals.Score_100]++;
			
			int medalAmount = Stats.instance.medalsCollected[Medals.Score_100] + Stats.instance.medalsCollectedGame[Medals.Score_100];
			
			var bar = new MedalBar(Medals.Score_100, medalAmount, ThemeManager.instance.tutorialBackgroundColor, ThemeManager.instance.textColor, medalDelay);
			_medalBarContainer.AddChild(bar);
			
			medalDelay += 0.35f;
		}
		
		if( _scoreAtBallStart < 200 && Stats.instance.scoreGame >= 200 ) {
			// Unlike the lower thresholds, this one stores the full current score.
			_scoreAtBallStart = Stats.instance.scoreGame;
			
			Stats.instance.medalsCollectedGame[Medals.Score_200]++;
			
			int medalAmount = Stats.instance.medalsCollected[Medals.Score_200] + Stats.instance.medalsCollectedGame[Medals.Score_200];
			
			var bar = new MedalBar(Medals.Score_200, medalAmount, ThemeManager.instance.tutorialBackgroundColor, ThemeManager.instance.textColor, medalDelay);
			_medalBarContainer.AddChild(bar);
			
			medalDelay += 0.35f;
		}
		
		// Counts 7-hit peg removals since the ball started. Several removed by one ball still give
		// one medal bar, and the baseline catches up.
		if( _nrOf7RemovedAtBallStart < Stats.instance.pegsRemoved[6] ) { // index 6 is the 7 hits peg
			_nrOf7RemovedAtBallStart = Stats.instance.pegsRemoved[6];
			
			Stats.instance.medalsCollectedGame[Medals.Remove_7]++;
			
			int medalAmount = Stats.instance.medalsCollected[Medals.Remove_7] + Stats.instance.medalsCollectedGame[Medals.Remove_7];
			
			var bar = new MedalBar(Medals.Remove_7, medalAmount, ThemeManager.instance.tutorialBackgroundColor, ThemeManager.instance.textColor, medalDelay);
			_medalBarContainer.AddChild(bar);
			
			medalDelay += 0.35f;
		}
		
		if( _world.CountEnabledPegs() <= 0 ) {
			Stats.instance.screenClearsGame++;
			Stats.instance.screenClearsTotal++;
			
			Stats.instance.medalsCollectedGame[Medals.Clear]++;
			
			int medalAmount = Stats.instance.medalsCollected[Medals.Clear] + Stats.instance.medalsCollectedGame[Medals.Clear];
			
			var bar = new MedalBar(Medals.Clear, medalAmount, ThemeManager.instance.tutorialBackgroundColor, ThemeManager.instance.textColor, medalDelay);
			_medalBarContainer.AddChild(bar);
			
			medalDelay += 0.35f;
		}
		
		// A combo of 7 or more removals by one ball gives a medal bar.
		if( _ball.comboCount >= 7 ) {
			Stats.instance.medalsCollectedGame[Medals.Remove_x7]++;
			
			int medalAmount = Stats.instance.medalsCollected[Medals.Remove_x7] + Stats.instance.medalsCollectedGame[Medals.Remove_x7];
			
			var bar = new MedalBar(Medals.Remove_x7, medalAmount, ThemeManager.instance.tutorialBackgroundColor, ThemeManager.instance.textColor, medalDelay);
			_medalBarContainer.AddChild(bar);
			
			medalDelay += 0.35f;
		}
		
		// Bars from one drop are staggered by 0.35 seconds each and shown in a slightly tilted
		// stack.
		_medalBarContainer.rotation = NMRandom.Range(-5, 5);
		
		_medalBarContainer.UpdatePositions();
	}
	
	/// <summary>
	/// Spawns the ball at the throw line's centre and records the medal baselines for this ball.
	/// </summary>
	public void AddBall() {
		Vector2 pos = new Vector2(0, _throwLine.y);
		
		_ball = _world.AddBall( pos );
		
		_scoreAtBallStart = Stats.instance.scoreGame;
		
		_nrOf6RemovedAtBallStart = Stats.instance.pegsRemoved[5];
		_nrOf7RemovedAtBallStart = Stats.instance.pegsRemoved[6];
	}

	/// <summary>
	/// Normal mode only. When the rows fill exactly the full height, the pegs from the overflow row
	/// index are set to shake and the border warns; any other height clears the warning.
	/// </summary>
	private void SetShakesAndWarnings( int gameHeight ) {
		switch(Core.gameMode) {
		case GameModes.Normal:
			if( gameHeight == Core.pegsHigh ) {
				_world.SetShakes(_rowsCreated - Core.pegsHigh);
				_border.SetWarning(true);
			}
			else {
				_border.SetWarning(false);
			}
			break;
		case GameModes.Challenge:
			break;
		}
	}

	/// <summary>
	/// Ignored while another encouragement is playing. Because of this, in UpdateEncouragements the
	/// first matching check wins: record, daily, session, previous, then average.
	/// </summary>
	private void StartEncouragement(string text) {
		if( _doingEncouragement==false ) {
			_encouragementLabel.text = text;
			_doingEncouragement = true;
			_encouragementProgress = 0.0f;
			_encouragementLabel.x = -10000;
			_encouragementShine.x = -10000;
		}
	}

	private void UpdateEncouragements() {
		if( Core.encouragementEnabled==false || Core.gameMode!=GameModes.Normal ) {
			return;
		}

		if( _doingEncouragement==true ) {
			float oldProgress = _encouragementProgress;

			// Progress rises 0.25 per second, so the full animation lasts 4 seconds. The label
			// slides in over the first 0.4 seconds and slides out over the last 0.4.
			_encouragementProgress += Core.time * 0.25f;

			if( _encouragementProgress < 0.1f ) {
				_encouragementLabel.x = NMMath.Lerp_ease( -Futile.screen.width, 0, _encouragementProgress * 10, EaseMethods.easeMethodOutBack );
			}

			if( _encouragementProgress > 0.1f && _encouragementProgress < 0.9f ) {
				// Maps progress from 0.1 to 0.9 onto 0 to 1. The shine uses (p - 0.2) * 4, so it
				// sweeps while p runs from 0.2 to 0.45. The label and score colours blend toward
				// the border colour along a curve of p.
				float progress = (_encouragementProgress - 0.1f) * 1.25f;
				_encouragementShine.x = NMMath.Lerp( -Futile.screen.halfWidth, Futile.screen.halfWidth, (progress - 0.2f) * 4 );
				progress = NMMath.C_curve(progress);
				_encouragementLabel.color = Color.Lerp( ThemeManager.instance.scoreColor, ThemeManager.instance.borderColor, progress );
				_scoreLabel.color = _encouragementLabel.color;
			}

			if( _encouragementProgress > 0.9f ) {
				_encouragementLabel.x = NMMath.Lerp_ease( 0, Futile.screen.width, (_encouragementProgress - 0.9f) * 10, EaseMethods.easeMethodInBack );
			}

			// The sound plays once, on the frame progress crosses 0.25, one second in.
			if( oldProgress < 0.25f && _encouragementProgress >= 0.25f ) {
				SoundPlayer.instance.PlaySound("Medal");
			}

			// At the end, the label is parked off screen and the score colour is restored, since
			// it was tinted during the animation.
			if( _encouragementProgress >= 1.0f ) {
				_encouragementLabel.x = -10000;
				_encouragementShine.x = -10000;

				_doingEncouragement = false;
				
				_scoreLabel.color = ThemeManager.instance.scoreColor;
			}
		}
		else {
			// Each check fires when the score crosses a positive target since the last displayed
			// value, for example from 49 to 50 when the previous score was 50.
			if( Stats.instance.scoreRecord > 0 && _displayedScore < Stats.instance.scoreRecord && Stats.instance.scoreGame >= Stats.instance.scoreRecord ) {
				StartEncouragement( TextManager.GetInstance().GetText("NEW_RECORD") );
			}

			if( Stats.instance.scoreDailyRecord > 0 && _displayedScore < Stats.instance.scoreDailyRecord && Stats.instance.scoreGame >= Stats.instance.scoreDailyRecord ) {
				StartEncouragement( TextManager.GetInstance().GetText("DAILY_RECORD") );
			}

			if( Stats.instance.scoreSessionRecord > 0 && _displayedScore < Stats.instance.scoreSessionRecord && Stats.instance.scoreGame >= Stats.instance.scoreSessionRecord ) {
				StartEncouragement( TextManager.GetInstance().GetText("SESSION_RECORD") );
			}

			if( Stats.instance.scorePrevious > 0 && _displayedScore < Stats.instance.scorePrevious && Stats.instance.scoreGame >= Stats.instance.scorePrevious ) {
				StartEncouragement( TextManager.GetInstance().GetText("PREVIOUS_SCORE") );
			}

			if( Stats.instance.scoreAverage > 0 && _displayedScore < Stats.instance.scoreAverage && Stats.instance.scoreGame >= Stats.instance.scoreAverage ) {
				StartEncouragement( TextManager.GetInstance().GetText("AVERAGE_SCORE") );
			}
		}
	}
	
	public void Update(float time) {
		// Runs before _displayedScore is refreshed below, because its crossing checks compare
		// against the old value.
		UpdateEncouragements();
		
		if( _displayedScore != Stats.instance.scoreGame && Core.gameMode==GameModes.Normal ) {
			_scoreLabel.text = "" + Stats.instance.scoreGame;
			
			_displayedScore = Stats.instance.scoreGame;
			
			// While the score is above the stored record, the record label shows the live score.
			if( _displayedScore > Stats.instance.scoreRecord ) {
				UpdateRecordLabel(_displayedScore);
			}
			
			if( _bumpingScore==false && _displayedScore > 0 ) {
				_bumpingScore = true;
				_bumpProgress = 0.0f;
			}
		}
		
		if( _bumpingScore==true ) {
			// Base scale grows linearly from 0.6 at 0 points to 1.0 at 100 points, times
			// gameScale. A half sine adds up to 0.1 over 0.2 seconds, then the scale settles on
			// the base.
			float scale = NMMath.Lerp_clamp_ease(0.6f, 1.0f, Stats.instance.scoreGame / 100.0f, EaseMethods.easeMethodLinear) * Core.gameScale;
			_bumpProgress += Core.time * 5.0f;
			_scoreLabel.scale = scale + Mathf.Sin(_bumpProgress * Mathf.PI) * 0.1f;
			
			_encouragementLabel.y = _scoreLabel.y + _scoreLabel.textRect.height * _scoreLabel.scale * 0.5f + _encouragementLabel.height * 0.5f;
			
			if( _bumpProgress >= 1.0f ) {
				_scoreLabel.scale = scale;
				_bumpingScore = false;
				_bumpProgress = 0.0f;
			}
		}
		
		switch(_state) {
		case GameStates.Intro:
			_progress += Core.time * 2.0f;
			
			if( _progress >= 1.0f ) {
				// Seeds the touch positions with fixed points below the origin before the first
				// aim.
				Core.touchPos = new Vector2(1.0f, -50.0f);
				Core.touchPosScreen = new Vector2(0.0f, -50.0f);
				_progress = 0.0f;
				_state = GameStates.Shifting;
			}
			
			break;
			
		case GameStates.Shifting:
			if( Core.touched == false ) {
				// While nothing is touched, this frame's scroll is subtracted from the stored
				// touch y.
				Core.touchPos.y -= Core.offset.y - _oldOffsetY;
			}
			
			// Shifting ends when the scroll is within 0.1 of its target. The logic then adds the
			// next ball, and a fever ball gets a burst of sparkles, blasts and sound.
			if( Mathf.Abs(Core.offset.y - Core.offsetDest.y) < 0.1f ) {
				_gameLogic.AddNewBall();
				
				if( _ball != null ) {
					_throwLine.Show(false);

					if( _ball.ballType == BallTypes.Fever ) {
						ParticleEmitter emitter = _particleSystem.AddParticleEmitter("Particles/Particle", _particleLayer);
						Effects.InitEmitter_Fever_Sparkle_Blast(emitter, _throwLine.GetPosition(), 50.0f,  ThemeManager.instance.effectColor ); 

						AddBlast(_throwLine.x, _throwLine.y, ThemeManager.instance.effectColor, 50, 2.0f, 3.0f, 0.0f);
						AddBlast(_throwLine.x, _throwLine.y, ThemeManager.instance.effectColor, 40, 2.0f, 3.0f, 0.25f);
						AddBlast(_throwLine.x, _throwLine.y, ThemeManager.instance.effectColor, 30, 2.0f, 3.0f, 0.5f);
						
						SoundPlayer.instance.PlaySound("Fever");
					}
				}
				
				// Re-disables the rows still held back as spare, with the same row index SpawnPegs
				// uses.
				if( _spareRows > 0 ) {
					_world.DisablePegs( _rowsCreated - _spareRows );
				}
				
				_state = GameStates.Playing;
			}
			break;
			
		case GameStates.Delay:
			if( _floaters.objects.Count <= 0 ) {
				_state = GameStates.Playing;
			}
			break;
			
		case GameStates.Playing:
			// After a second chance, the game-over check waits until at least one shot has been
			// taken.
			if( secondChanceUsed ) {
				if( shotsSinceSecondChance > 0 ) {
					_gameLogic.IsGameOver();
				}
			}
			else {
				_gameLogic.IsGameOver();
			}
			
			// The bomb is charged here and the balance is clamped at zero. Each purchase doubles
			// the price, for example 2, then 4, then 8.
			if( _state == GameStates.Playing && _bombRequested == true && _ball != null ) {
				Stats.instance.coinsBalance -= _buttonBombs.pricePerBomb;

				if( Stats.instance.coinsBalance < 0 ) {
					Stats.instance.coinsBalance = 0;
				}

				Stats.instance.Save();

				_buttonBombs.pricePerBomb *= 2;
				_buttonBombs.isEnabled = true;
				_buttonBombs.UpdateProgress();
				CoinBar.instance.ShowCoin( 5.0f, 0.0f );
				_ball.SetBallType( BallTypes.Bomb );
				_bombRequested = false;
			}

			// Clears a waiting star set once a ball exists, resetting the throw line's collected
			// stars.
			if( _state == GameStates.Playing && _starRequested == true && _ball != null ) {
				_starsCreated = 0;
				_throwLine.ResetCollectedStars();
				_starRequested = false;
			}
			
			break;
			
		case GameStates.Dropping:
			// The follow-up runs once the launched ball reports obsolete. Medals and the fever
			// reset apply in Normal mode only.
			if(_ball.obsolete) {
				if( Core.gameMode==GameModes.Normal ) {
					CheckForMedals();

					if( Core.feverModeEnabled == true && _ball.comboCount <= 1 ) {
						_starsCreated = 0;
						_throwLine.ResetCollectedStars();
						_starRequested = false;
					}
				}
				
				if(_ball.comboCount >= 7) {
					Stats.instance.sevenPlusPegsRemovedWithOneBall++;
				}
				
				if( _ball.comboCount > Stats.instance.pegsRemovedWithOneBallRecord ) {
					Stats.instance.pegsRemovedWithOneBallRecord = _ball.comboCount;
				}
				
				
				// Height is in peg rows, with rows held back as spare not counted.
				var gameHeight = _world.CalcGameHeightInPegs(_rowsCreated) - _spareRows;
				
				_oldOffsetY = Core.offset.y;
				
				if( Core.gameMode==GameModes.Normal ) {
					// A bomb ball adds a row only if it cleared every peg. Otherwise one row is
					// added when the height is within a row of full, and two rows when it is
					// lower.
					if( _ball.ballType == BallTypes.Bomb ) {
						if ( _world.CountEnabledPegs() <= 0 ) {
							SpawnPegs();
						}
					}
					else {
						if(gameHeight >= Core.pegsHigh - 1) {
							SpawnPegs();
						}
						else {
							SpawnPegs();
							SpawnPegs();
						}
					}
					
					// Drops power-ups and coins using the row index rowsCreated - pegsHigh, then
					// refreshes the paths of those left.
					_world.RemovePowerUps(_rowsCreated - Core.pegsHigh);
					_world.UpdatePowerUpPaths();
					
					_world.RemoveCoins(_rowsCreated - Core.pegsHigh);
					_world.UpdateCoinPaths();
				}
				
				gameHeight = _world.CalcGameHeightInPegs(_rowsCreated) - _spareRows;
				
				SetShakesAndWarnings( gameHeight );
				
				// If the rows still fit, the ball slot is cleared and, with fast controls, a new
				// ball is added unless a fever set is waiting. If they overflow, the overflowing
				// rows are marked with crosses.
				if(gameHeight <= Core.pegsHigh) {
					_ball = null;

					if( Core.controlMethod==ControlMethods.Fast ) {
						bool addBall = true;

						if( Core.feverModeEnabled && _starsCreated >= _starsNeeded ) {
							addBall = false;
						}

						if( addBall == true ) {
							_gameLogic.AddNewBall();
						}

						_throwLine.Show(false);
					}
				}
				else {
					_world.SetCrosses( _rowsCreated - Core.pegsHigh );
				}
				
				// Any medal bar from CheckForMedals routes through the Medals state, which lasts
				// 0.25 seconds at 4 per second, before scrolling resumes.
				if(_medalBarContainer.GetChildCount() > 0) {
					_state = GameStates.Medals;
					_progress = 0.0f;
				}
				else {
					_state = GameStates.Shifting;
				}
			}
			
			break;
			
		case GameStates.Medals:
			_progress += Core.time * 4.0f;
			
			if(_progress >= 1.0f) {
				_state = GameStates.Shifting;
			}
			
			break;
			
		case GameStates.Game_Over:
			float oldProgress = _progress;
			
			_progress += Core.time;
			
			// Hides the throw line once, half a second after game over.
			if( oldProgress < 0.5f && _progress >= 0.5f ) {
				_throwLine.Hide( false );
			}
			
			break;
		}
		
		// Effects, particles and world purging run every frame in every state, including Idle and
		// Game_Over.
		_spikes.Update(time);
		UpdateBlastsAndFlashesAndFloaters(time);
		
		_particleSystem.Update(time, 0, 0);
		
		_world.Purge();
		
		_spawnMarker.y = _spawnAtY;
	}
	
	/// <summary>
	/// Also set from outside; Intro uses it to enter the Intro state.
	/// </summary>
	public GameStates state {
		get { return _state; }
		set { _state = value; }
	}
	
	public BallStash ballStash {
		get { return _ballStash; }
	}
	
	public Ball ball {
		get { return _ball; }
	}

	public int rowsCreated {
		get { return _rowsCreated; }
	}

	public int spareRows {
		get { return _spareRows; }
	}
	
	public ThrowLine throwLine {
		get { return _throwLine; }
	}
	
	public World world {
		get { return _world; }
	}

	/// <summary>
	/// Exposed so other code can read and reset the fever star progress along with the throw line.
	/// </summary>
	public int starsCreated {
		get { return _starsCreated; }
		set { _starsCreated = value; }
	}

	public int starsNeeded {
		get { return _starsNeeded; }
		set { _starsNeeded = value; }
	}

	public bool starRequested {
		get { return _starRequested; }
		set { _starRequested = value; }
	}
}
