using Managers;
using UnityEngine;

/// <summary>
/// The page a game is played on. It hands touches to the game as aim and drop, and once the game
/// is over offers a second chance (once, in a normal game), a retry and the way back to the menu.
/// </summary>
public class GamePage : Page, FSingleTouchableInterface
{
	private BallGame _game;
	private FSpacer _gameOver;
	private float _gameOverTime;

	public GamePage() : base(PageTypes.Game)
	{
		_game = DropTheBallMain.instance.game;
	}

	public override void Start()
	{
		AddChild(_game);
		_game.RetryPressed += Restart;
	}

	/// <summary>
	/// Touches reach the game once the page is in place.
	/// </summary>
	public override void Begin()
	{
		EnableSingleTouch();
		Restart();
	}

	public override void Destroy()
	{
		_game.RetryPressed -= Restart;
		_game.CleanUp();
		_game.HideGui();
		HideGameOver();
	}

	private void Restart()
	{
		HideGameOver();
		_game.StartNewGame();
		_game.Intro();
	}

	public override void HandleRemovedFromStage()
	{
		base.HandleRemovedFromStage();
		DisableSingleTouch();
	}

	public override void HandleUpdate()
	{
		// Once the way back to the menu is taken, the panel does not come back during the slide.
		if (_game.state != GameStates.Game_Over || PageManager.instance.currentPage != this)
		{
			_gameOverTime = 0.0f;
			return;
		}
		_gameOverTime += Core.time;
		if (_gameOverTime >= 1.0f && _gameOver == null)
		{
			ShowGameOver();
		}
	}

	private void ShowGameOver()
	{
		TextManager texts = TextManager.GetInstance();
		_gameOver = new FSpacer(FSpacerType.Vertical, false);
		_gameOver.spacing = Defines.GUI_SPACING * 2;
		string title = Core.gameMode == GameModes.Normal ? "GAME_OVER" : (Core.animateCurrentChallenge ? "CHALLENGE_CLEARED" : "CHALLENGE_FAILED");
		NMLabel header = new NMLabel(Defines.font, texts.GetText(title), Defines.headerFontSize);
		header.color = ThemeManager.instance.gameOverHightLightColor;
		_gameOver.AddChild(header);
		if (Core.gameMode == GameModes.Normal)
		{
			NMLabel score = new NMLabel(Defines.font, string.Format(texts.GetText("SCORE_X"), Stats.instance.scoreLast), Defines.textFontSize);
			score.color = ThemeManager.instance.borderColor;
			_gameOver.AddChild(score);
			if (!_game.secondChanceUsed)
			{
				AddGameOverButton("SECOND_CHANCE");
			}
		}
		AddGameOverButton("RETRY");
		AddGameOverButton("MENU");
		_gameOver.UpdatePositions();
		DropTheBallMain.stageMessageBar.AddChild(_gameOver);
	}

	private void AddGameOverButton(string textKey)
	{
		NMButton button = NMButton.CreateWithLabel("Button", Defines.font, Defines.buttonFontSize, ThemeManager.instance.buttonTextColor, TextManager.GetInstance().GetText(textKey), Defines.buttonTextOffset, true, 10);
		button.SetColors(ThemeManager.instance.buttonColor, ThemeManager.instance.buttonColor);
		button.data = textKey;
		button.SignalRelease += HandleGameOverButton;
		_gameOver.AddChild(button);
	}

	private void HideGameOver()
	{
		if (_gameOver != null)
		{
			_gameOver.RemoveFromContainer();
			_gameOver = null;
		}
	}

	private void HandleGameOverButton(FButton button)
	{
		switch ((string)button.data)
		{
		case "SECOND_CHANCE":
			HideGameOver();
			Stats.instance.secondChancesUsedTotal++;
			_game.SecondChance();
			break;
		case "RETRY":
			Restart();
			break;
		case "MENU":
			HideGameOver();
			Menu menu = new Menu();
			PageManager.instance.GoToPage(menu, new TransitionSlideDown(this, menu));
			break;
		}
	}

	private void SetTouch(FTouch touch)
	{
		Core.touchPosScreen = touch.position;
		Core.touchPos = DropTheBallMain.stageGame.GlobalToLocal(touch.position);
	}

	public bool HandleSingleTouchBegan(FTouch touch)
	{
		SetTouch(touch);
		Core.touched = true;
		_game.TouchStart(Core.touchPos);
		return true;
	}

	public void HandleSingleTouchMoved(FTouch touch)
	{
		SetTouch(touch);
	}

	public void HandleSingleTouchEnded(FTouch touch)
	{
		SetTouch(touch);
		Core.touched = false;
		_game.TouchStop();
	}

	public void HandleSingleTouchCanceled(FTouch touch)
	{
		Core.touched = false;
	}
}
