using UnityEngine;

/// <summary>
/// A fever star: it bursts out from where it was made, then flies to the star collect point.
/// </summary>
public class Star : FContainer
{
	private FSprite _sprite;
	private Vector2 _start;
	private Vector2 _burst;
	private float _progress;

	public Star()
	{
		_sprite = new FSprite("Particles/Star");
		AddChild(_sprite);
		ListenForUpdate(HandleUpdate);
	}

	public void Reset(float x, float y, float angle)
	{
		_start = new Vector2(x, y);
		float radians = angle * Mathf.PI / 180.0f;
		_burst = new Vector2(x + Mathf.Cos(radians) * 40.0f, y + Mathf.Sin(radians) * 40.0f);
		_progress = 0.0f;
		this.x = x;
		this.y = y;
		_sprite.color = ThemeManager.instance.effectColor;
	}

	public bool IsDone()
	{
		return _progress >= 1.0f;
	}

	/// <summary>
	/// The first third of its second-long flight is the burst, the rest the way home.
	/// </summary>
	private void HandleUpdate()
	{
		_progress = Mathf.Min(1.0f, _progress + Core.time);
		if (_progress < 0.3f)
		{
			float p = EaseMethods.easeMethodOutCubic(_progress / 0.3f);
			x = NMMath.Lerp(_start.x, _burst.x, p);
			y = NMMath.Lerp(_start.y, _burst.y, p);
		}
		else
		{
			float p = EaseMethods.easeMethodInOutSine((_progress - 0.3f) / 0.7f);
			x = NMMath.Lerp(_burst.x, Core.starCollectX, p);
			y = NMMath.Lerp(_burst.y, Core.starCollectY, p);
		}
		rotation += 360.0f * Core.time;
	}
}
