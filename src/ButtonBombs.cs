using System;
using UnityEngine;

/// <summary>
/// The button that buys a bomb ball, with the price in coins under its icon. The price is greyed
/// while the balance does not cover it or the button is off. It starts hidden.
/// </summary>
public class ButtonBombs : FContainer
{
	public event Action BombsPressed;

	public int pricePerBomb = 2;

	private NMButton _button;
	private FLabel _priceLabel;
	private bool _isEnabled = true;
	private float _showDelay;
	private float _showTime;
	private float _showProgress;

	public ButtonBombs()
	{
		_button = NMButton.Create("Button_Bombs");
		_button.SignalRelease += delegate(FButton button)
		{
			if (BombsPressed != null)
			{
				BombsPressed();
			}
		};
		AddChild(_button);

		_priceLabel = new FLabel("Font_Score", "" + pricePerBomb);
		_priceLabel.y = -_button.sprite.height * 0.5f + _priceLabel.textRect.height * 0.5f;
		AddChild(_priceLabel);

		UpdateProgress();
		alpha = 0.0f;
		ListenForUpdate(HandleUpdate);
	}

	public bool isEnabled
	{
		get { return _isEnabled; }
		set
		{
			_isEnabled = value;
			_button.isEnabled = value;
		}
	}

	public void UpdateProgress()
	{
		Color color = ThemeManager.instance.borderColor;
		float shade = Stats.instance.coinsBalance >= pricePerBomb && _isEnabled ? 1.0f : 0.4f;

		_priceLabel.text = "" + pricePerBomb;
		_priceLabel.color = color;
		_priceLabel.alpha = shade;
		_button.SetColors(color, color);
		_button.alpha = shade;
	}

	/// <summary>
	/// Pulses the price in the highlight colour for time seconds, after delay.
	/// </summary>
	public void ShowPrice(float time, float delay)
	{
		_showDelay = delay;
		_showTime = time;
		_showProgress = 0.0f;
	}

	private void HandleUpdate()
	{
		if (_showTime <= 0.0f)
		{
			return;
		}

		if (_showDelay > 0.0f)
		{
			_showDelay -= Core.time;
			return;
		}

		_showProgress += Core.time;

		if (_showProgress >= _showTime)
		{
			_showTime = 0.0f;
			_priceLabel.scale = 1.0f;
			UpdateProgress();
			return;
		}

		// Two pulses a second.
		float pulse = NMMath.C_curve(RXMath.Mod(_showProgress * 2.0f, 1.0f));
		_priceLabel.scale = 1.0f + pulse * 0.5f;
		_priceLabel.color = ThemeManager.instance.gameOverHightLightColor;
		_priceLabel.alpha = 1.0f;
	}

	public float width
	{
		get { return _button.sprite.width; }
	}

	public float height
	{
		get { return _button.sprite.height; }
	}
}
