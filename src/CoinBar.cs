using UnityEngine;

/// <summary>
/// The coin balance at the top of the field, beside the bombs button. It is hidden until shown
/// for a while, then fades out.
/// </summary>
public class CoinBar : FContainer
{
	private static CoinBar _instance;

	private FSprite _coin;
	private FLabel _label;
	private float _showDelay;
	private float _showTime;

	public static CoinBar instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new CoinBar();
				DropTheBallMain.stageFixed.AddChild(_instance);
			}
			return _instance;
		}
	}

	private CoinBar()
	{
		_coin = new FSprite("Coin");
		_coin.scale = 0.75f;
		AddChild(_coin);

		_label = new FLabel("Font_Score", "0");
		AddChild(_label);

		alpha = 0.0f;
		ListenForUpdate(HandleUpdate);
	}

	public void CoinCollected(Coin coin)
	{
		Stats stats = Stats.instance;
		stats.coinsBalance++;
		stats.coinsCollectedGame++;
		stats.coinsCollectedTotal++;
		stats.Save();

		ShowCoin(2.0f, 0.0f);
	}

	/// <summary>
	/// Shows the bar for time seconds after delay, then fades it out.
	/// </summary>
	public void ShowCoin(float time, float delay)
	{
		_showDelay = delay;
		_showTime = time;
		UpdateLabel();
	}

	/// <summary>
	/// The bar sits just right of the bombs button, which is in the field's top left corner.
	/// </summary>
	private void UpdateLabel()
	{
		_label.text = "" + Stats.instance.coinsBalance;
		_label.color = ThemeManager.instance.borderColor;
		_coin.color = ThemeManager.instance.effectColor;

		Rect button = Futile.atlasManager.GetElementWithName("Button_Bombs").sourceRect;
		_coin.x = _coin.width * 0.5f;
		_label.x = _coin.width + Defines.GUI_SPACING + _label.textRect.width * 0.5f;
		x = -Core.gameHalfWidth + button.width + Defines.GUI_SPACING * 2.0f;
		y = Core.gameHalfHeight + button.height * 0.5f + Defines.GUI_SPACING;
	}

	private void HandleUpdate()
	{
		if (_showDelay > 0.0f)
		{
			_showDelay -= Core.time;
		}
		else if (_showTime > 0.0f)
		{
			_showTime -= Core.time;
			alpha = Mathf.Min(1.0f, alpha + Core.time * 4.0f);
		}
		else
		{
			alpha = Mathf.Max(0.0f, alpha - Core.time * 4.0f);
		}
	}

	public float height
	{
		get { return _coin.height; }
	}
}
