/*
 * Draws a frame from four centred bars and animates it once a frame through HandleUpdate. Its
 * colour is worked out again on each update, and a bump makes the bars thicker for a short time.
 */
using UnityEngine;

/// <summary>
/// A rectangular frame of four bars. It takes the theme's border colour unless given one, blinks
/// toward the cross colour while warning, and thickens for a moment when bumped.
/// </summary>
public class Border : FContainer
{
	/// <summary>
	/// In order: top, bottom, left, right.
	/// </summary>
	private FSprite[] _bars = new FSprite[4];
	private float _width;
	private float _height;
	private bool _hasOwnColor;
	private Color _color;
	private bool _warning;
	private float _warningTime;
	private float _bump;

	public float borderThickness = 4.0f;
	public bool animate = true;

	public Border(float width, float height)
	{
		for (int i = 0; i < _bars.Length; i++)
		{
			_bars[i] = new FSprite("Blank");
			AddChild(_bars[i]);
		}
		SetDimensions(width, height);
		UpdateColor();
		ListenForUpdate(HandleUpdate);
	}

	public void SetDimensions(float width, float height)
	{
		_width = width;
		_height = height;
		LayoutBars();
	}

	private void LayoutBars()
	{
		float thickness = borderThickness * (1.0f + _bump);
		// Each bar is one thickness longer than its side, so the bars overlap at the corners and
		// close them.
		_bars[0].width = _width + thickness;
		_bars[0].height = thickness;
		_bars[0].y = _height * 0.5f;
		_bars[1].width = _width + thickness;
		_bars[1].height = thickness;
		_bars[1].y = -_height * 0.5f;
		_bars[2].width = thickness;
		_bars[2].height = _height + thickness;
		_bars[2].x = -_width * 0.5f;
		_bars[3].width = thickness;
		_bars[3].height = _height + thickness;
		_bars[3].x = _width * 0.5f;
	}

	public void SetColor(Color color)
	{
		_hasOwnColor = true;
		_color = color;
		UpdateColor();
	}

	public void SetWarning(bool warning)
	{
		_warning = warning;
		// Restarting the time starts the blink from the plain colour.
		_warningTime = 0.0f;
		UpdateColor();
	}

	public void Bump()
	{
		// At 1 the thickness doubles; it shrinks back within 0.25 s.
		_bump = 1.0f;
	}

	private void UpdateColor()
	{
		Color color = _hasOwnColor ? _color : ThemeManager.instance.borderColor;
		if (_warning)
		{
			// Time modulo 1 gives one blink a second.
			color = Color.Lerp(color, ThemeManager.instance.crossColor, NMMath.C_curve(RXMath.Mod(_warningTime, 1.0f)));
		}
		foreach (FSprite bar in _bars)
		{
			bar.color = color;
		}
	}

	private void HandleUpdate()
	{
		if (!animate)
		{
			// With animate off the bump and the blink both stop.
			return;
		}
		_warningTime += Core.time;
		if (_bump > 0.0f)
		{
			_bump = Mathf.Max(0.0f, _bump - Core.time * 4.0f);
			// Bars are laid out again only while the bump is shrinking.
			LayoutBars();
		}
		UpdateColor();
	}

	public float width
	{
		get { return _width; }
	}

	public float height
	{
		get { return _height; }
	}
}
