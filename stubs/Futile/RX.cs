// Stand-in for the RX utilities that come with the Futile 2D library: a drag-and-fling scroller
// clamped between bounds, hex colours, a positive modulo and rect expansion.
using UnityEngine;

public class RXScroller
{
	private float _pos;
	private float _speed;
	private float _dragStartPos;
	private float _dragStartTouch;
	private float _lastTouch;
	private bool _isDragging;
	private float _boundsMin;
	private float _boundsMax;

	public RXScroller(float pos, float boundsMin, float boundsMax)
	{
		_pos = pos;
		_boundsMin = boundsMin;
		_boundsMax = boundsMax;
	}

	public float boundsMin { get { return _boundsMin; } }
	public float boundsMax { get { return _boundsMax; } }

	public float GetPos()
	{
		return _pos;
	}

	public void SetPos(float pos)
	{
		_pos = Mathf.Clamp(pos, _boundsMin, _boundsMax);
		_speed = 0;
	}

	public void BeginDrag(float touchPos)
	{
		_isDragging = true;
		_dragStartPos = _pos;
		_dragStartTouch = touchPos;
		_lastTouch = touchPos;
		_speed = 0;
	}

	/// <summary>
	/// Content follows the finger: moving the touch up lowers the position.
	/// </summary>
	public void UpdateDrag(float touchPos)
	{
		_speed = _lastTouch - touchPos;
		_lastTouch = touchPos;
		_pos = Mathf.Clamp(_dragStartPos - (touchPos - _dragStartTouch), _boundsMin, _boundsMax);
	}

	public void EndDrag(float touchPos)
	{
		UpdateDrag(touchPos);
		_isDragging = false;
	}

	/// <summary>
	/// After a drag, the position glides on with the last drag speed, slowing each frame.
	/// </summary>
	public bool Update()
	{
		if (_isDragging || _speed == 0)
			return false;
		_pos = Mathf.Clamp(_pos + _speed, _boundsMin, _boundsMax);
		_speed *= 0.9f;
		if (Mathf.Abs(_speed) < 0.1f)
			_speed = 0;
		return true;
	}
}

public static class RXColor
{
	public static Color GetColorFromHex(uint hex)
	{
		return new Color(((hex >> 16) & 0xFF) / 255.0f, ((hex >> 8) & 0xFF) / 255.0f, (hex & 0xFF) / 255.0f);
	}
}

public static class RXMath
{
	public static float Mod(float dividend, float divisor)
	{
		return ((dividend % divisor) + divisor) % divisor;
	}
}

public static class RXRectExtensions
{
	public static Rect CloneWithExpansion(this Rect rect, float expansionAmount)
	{
		return new Rect(rect.x - expansionAmount, rect.y - expansionAmount, rect.width + expansionAmount * 2, rect.height + expansionAmount * 2);
	}
}
