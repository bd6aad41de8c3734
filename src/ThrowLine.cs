using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The throw point with its dotted aim line toward the touch, and the row of star slots that fill
/// in fever mode. Its position is the throw point, in world coordinates.
/// </summary>
public class ThrowLine : FContainer
{
	private const float Speed = 500.0f;
	private const float DotSpacing = 15.0f;
	private const int NrOfDots = 16;

	/// <summary>
	/// The aim always points at least this much downward, as a share of the launch speed.
	/// </summary>
	private const float MinDown = 0.1f;

	private FContainer _line;
	private FSprite[] _dots = new FSprite[NrOfDots];
	private FContainer _starSlots;
	private List<FSprite> _stars = new List<FSprite>();
	private int _starsCollected;
	private float _alphaDest;
	private float _lineAlphaDest;

	public ThrowLine()
	{
		_line = new FContainer();
		AddChild(_line);

		for (int i = 0; i < NrOfDots; i++)
		{
			_dots[i] = new FSprite("ThrowLine_Dot");
			_line.AddChild(_dots[i]);
		}

		_starSlots = new FContainer();
		_starSlots.y = 20.0f;
		AddChild(_starSlots);

		ListenForUpdate(HandleUpdate);
	}

	/// <summary>
	/// The launch velocity: from the throw point toward the touch at 500 units a second.
	/// </summary>
	public Vector2 throwAngle
	{
		get
		{
			float dx = Core.touchPos.x - x;
			float dy = Core.touchPos.y - y;
			float length = Mathf.Sqrt(dx * dx + dy * dy);

			if (length <= 0.0f)
			{
				return new Vector2(0.0f, -Speed);
			}

			dx /= length;
			dy = Mathf.Min(dy / length, -MinDown);
			float sideways = Mathf.Sqrt(1.0f - dy * dy);
			dx = dx < 0.0f ? -sideways : sideways;

			return new Vector2(dx * Speed, dy * Speed);
		}
	}

	public void Show(bool immediately)
	{
		_alphaDest = 1.0f;
		_lineAlphaDest = 1.0f;

		if (immediately)
		{
			alpha = 1.0f;
			_line.alpha = 1.0f;
		}
	}

	public void Hide(bool immediately)
	{
		_alphaDest = 0.0f;

		if (immediately)
		{
			alpha = 0.0f;
		}
	}

	/// <summary>
	/// Fades the aim line out after a throw; mode 0 fades the whole throw line with it.
	/// </summary>
	public void Fade(int mode)
	{
		_lineAlphaDest = 0.0f;

		if (mode == 0)
		{
			Hide(false);
		}
	}

	/// <summary>
	/// The slots show only in fever mode.
	/// </summary>
	public void ResetStars(int count)
	{
		_starSlots.RemoveAllChildren();
		_stars.Clear();

		float pitch = 16.0f + 2.0f;

		for (int i = 0; i < count; i++)
		{
			FSprite star = new FSprite("Star_Slot");
			star.x = (i - (count - 1) * 0.5f) * pitch;
			_starSlots.AddChild(star);
			_stars.Add(star);
		}

		_starSlots.isVisible = Core.feverModeEnabled;
		ResetCollectedStars();
	}

	public void CollectStar()
	{
		if (_starsCollected < _stars.Count)
		{
			_stars[_starsCollected].color = ThemeManager.instance.effectColor;
			_stars[_starsCollected].alpha = 1.0f;
			_starsCollected++;
		}
	}

	public void ResetCollectedStars()
	{
		_starsCollected = 0;

		foreach (FSprite star in _stars)
		{
			star.color = ThemeManager.instance.borderColor;
			star.alpha = 0.4f;
		}
	}

	private void HandleUpdate()
	{
		float step = Core.time * 4.0f;
		alpha = Mathf.Clamp01(alpha + Mathf.Clamp(_alphaDest - alpha, -step, step));
		_line.alpha = Mathf.Clamp01(_line.alpha + Mathf.Clamp(_lineAlphaDest - _line.alpha, -step, step));

		Vector2 aim = throwAngle * (1.0f / Speed);
		float dx = Core.touchPos.x - x;
		float dy = Core.touchPos.y - y;
		float length = Mathf.Clamp(Mathf.Sqrt(dx * dx + dy * dy), DotSpacing * 2.0f, DotSpacing * NrOfDots);
		Color color = ThemeManager.instance.throwLineColor;

		for (int i = 0; i < NrOfDots; i++)
		{
			float distance = (i + 1) * DotSpacing;
			FSprite dot = _dots[i];
			dot.isVisible = distance <= length;
			dot.x = aim.x * distance;
			dot.y = aim.y * distance;
			dot.color = color;
			dot.alpha = 1.0f - distance / (length + DotSpacing);
		}
	}
}
